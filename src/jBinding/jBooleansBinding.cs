/*
 * A jMultiBinding whose converter is a jBooleansMultiConverter created in the constructor, so the
 * missing-converter exception in GetValueForTarget doesn't arise unless the converter is replaced.
 * Operator and DefaultValue read and write that converter's settings.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;
using solbeBex.Client.Presentation.jBinding.BaseConverters.BaseMultiConverter;


namespace solbeBex.Client.Presentation.jBinding
{
    public class jBooleansBinding : jMultiBinding
    {
        #region Constructor
        public jBooleansBinding()
            : this(null)
        {
        }

        public jBooleansBinding(string elementPropertyPath)
            : base(elementPropertyPath)
        {
            base.MultiConverter = new jBooleansMultiConverter();
        }
        #endregion

        /// <summary>
        /// Hides the base property behind a typed view. Because it casts, Operator and DefaultValue
        /// need the base MultiConverter to still be a jBooleansMultiConverter.
        /// </summary>
        protected new jBooleansMultiConverter MultiConverter
        {
            get
            {
                return (jBooleansMultiConverter)base.MultiConverter;
            }
        }

        /// <summary>
        /// Gets or sets the оператор, который будет выполняться посредством конвертации.
        /// </summary>
        public BooleanOperatorType Operator
        {
            get { return MultiConverter.OperatorType; }
            set { MultiConverter.OperatorType = value; }
        }

        public bool DefaultValue
        {
            get { return MultiConverter.DefaultValue; }
            set { MultiConverter.DefaultValue = value; }
        }

        protected override string GetDefaultElementPropertyPath(FrameworkElement element)
        {
            return "Visibility";
        }
    }
}
