/*
 * Validation rule that accepts only values whose text parses as a uint greater than zero, and
 * reports every failure through ThrowInvalid with its fixed ErrorText.
 */
using System;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
    /// <summary>
    /// Значение должно быть целым положительным числом
    /// </summary>
    public class jIsUnsignedIntegerRule:jValidationRuleBase
    {
        public jIsUnsignedIntegerRule()
        {
            ErrorText = "Значение должно быть целым положительным числом";
        }

        #region Overrides of jValidationRuleBase

        public override void Validate(object value, object dataContext)
        {
            if (value == null)
                ThrowInvalid();
            uint result;
            if (!UInt32.TryParse(value.ToString(),out result))
                ThrowInvalid();
            // Zero parses as a uint but is rejected here. "-1", "1.5" and anything above
            // 4294967295 already fail the parse.
            if (result <= 0)
                ThrowInvalid();
        }

        #endregion
    }
}
