/*
 * Any entry that is not a boolean true counts as false, so null and values of other types never
 * make the conversion fail.
 */
using System.Collections.Generic;
using System.Linq;

namespace solbeBex.Client.Presentation.jBinding.BaseConverters.BaseMultiConverter
{
    /// <summary>
    /// Convert multiple bool value to one bool value by AND or OR operation
    /// </summary>
    public class jBooleansMultiConverter : IMultiConverter
    {
        #region Implementation of IMultiConverter

        public object Convert(object[] values)
        {
            IEnumerable<bool> valuesCasted;
            try
            {
                valuesCasted = values.Select(v => v is bool && ((bool)v));
            }
            catch (System.InvalidCastException)
            {
                return DefaultValue;
            }

            // Returned unchanged when OperatorType is neither And nor Or.
            bool result = DefaultValue;

            switch (OperatorType)
            {
                case BooleanOperatorType.And:
                    // An empty array gives DefaultValue, not true for And or false for Or.
                    // Example: over {true, "x"}, And gives false and Or gives true.
                    if (valuesCasted.Count() == 0)
                        return DefaultValue;
                    result = true;
                    foreach (bool value in valuesCasted)
                        result = result && value;
                    break;
                case BooleanOperatorType.Or:
                    if (valuesCasted.Count() == 0)
                        return DefaultValue;
                    result = false;
                    foreach (bool value in valuesCasted)
                        result = result || value;
                    break;
            }

            return result;
        }

        #endregion

        public BooleanOperatorType OperatorType { get; set; }

        public bool DefaultValue { get; set; }
    }
}
