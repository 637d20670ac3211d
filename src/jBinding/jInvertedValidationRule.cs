using System.Windows.Markup;

namespace solbeBex.Client.Presentation.jBinding
{
    /// <summary>
    /// Правило валидации, инвертирующее результат валидации
    /// </summary>
    [ContentProperty("InvertedRule")]
    public class jInvertedValidationRule : solbeBex.Client.Presentation.jBinding.BaseValidationRules.jValidationRuleBase
    {
        /// <summary>
        /// Passes when the inner rule fails and fails when it passes; any exception other than
        /// jValidationException still propagates.
        /// </summary>
        public override void Validate(object value, object dataContext)
        {
            // InvertedRule is the XAML content property, so it is usually written as the element's
            // child.
            if (InvertedRule == null)
                throw new System.InvalidOperationException("Для jInvertedValidationRule необходимо указать правило для инвертации");
            try
            {
                InvertedRule.Validate(value, dataContext);
            }
            catch (jValidationException)
            {
                return;
            }

            // The default ErrorText is a template, so its slots are filled with the value.
            throw new jValidationException(InvalidResultType, FormatError(value));
        }

        public jValidationRule InvertedRule { get; set; }
    }
}
