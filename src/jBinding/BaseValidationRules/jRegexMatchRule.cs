/*
 * Validation rule that fails when a value's text does not match Pattern, ignoring case; a null
 * value always passes.
 */
using System.Text.RegularExpressions;

namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
    public class jRegexMatchRule : jValidationRuleBase
    {
        private const string BaseErrorText = "Неверный формат значения";

        public jRegexMatchRule()
        {
            ErrorText = BaseErrorText;
        }

        /// <summary>
        /// Write-only. Each set rebuilds ErrorText as the base message, a colon and the given text,
        /// replacing any earlier ErrorText.
        /// </summary>
        public string AboutFormatText
        {
            set
            {
                ErrorText = BaseErrorText + ":" + value;
            }
        }

        public string Pattern { get; set; }

        #region Overrides of jValidationRuleBase

        public override void Validate(object value, object dataContext)
        {
            if (value == null)
                return;//Если не указано значение, то валидироваться ничего не будет
            // The Regex is built on every call, so Pattern may change between validations; a null
            // Pattern makes the constructor throw.
            var regex = new Regex(Pattern, RegexOptions.IgnoreCase);
            var isMatch = regex.IsMatch(value.ToString());
            if (!isMatch)
                ThrowInvalid();
        }

        #endregion
    }
}
