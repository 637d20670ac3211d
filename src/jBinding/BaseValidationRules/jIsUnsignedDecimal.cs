/*
 * Accepts a value whose text parses as a positive decimal, or a non-negative one when CanBeZero is
 * set, and lets null pass unchecked.
 */
using solbeBex.Client.Presentation.jBinding;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
    public class jIsUnsignedDecimal: jValidationRuleBase
    {
        private bool _canBeZero;

		public jIsUnsignedDecimal()
        {
            CanBeZero = false;
        }

        /// <summary>
        /// Setting it also switches ErrorText to the matching message, so a custom ErrorText has to
        /// be assigned after it.
        /// </summary>
        public bool CanBeZero
        {
            get { return _canBeZero; }
            set
            {
                _canBeZero = value;
                if (value)
                    ErrorText = "Значение должно быть неотрицательным";
                else ErrorText = "Значение должно быть положительным";
            }
        }

        public override void Validate(object value, object dataContext)
        {
            if (value == null) 
				return;

            decimal val;
            // Parses value.ToString() with the current culture: "0" is rejected unless CanBeZero
            // is set, "-3" is always rejected, and "abc" is rejected because it does not parse.
            if (decimal.TryParse(value.ToString(), out val))
            {
                if (val < 0)
                {
                    ThrowInvalid();
                }
                if (val == 0 && !CanBeZero)
                {
                    ThrowInvalid();
                }
            }
            else
            {
                ThrowInvalid();
            }
        }
    }
}
