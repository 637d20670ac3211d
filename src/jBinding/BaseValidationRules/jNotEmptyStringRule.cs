/*
 * Fails through ThrowInvalid when the value is null or its ToString is empty. A string of only
 * spaces passes.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
    /// <summary>
    /// Проверяет строку на пустоту
    /// </summary>
    public class jNotEmptyStringRule : jValidationRuleBase
    {
        public jNotEmptyStringRule()
        {
            ErrorText = "Строка не должна быть пустой";
        }

		public override void Validate(object value, object dataContext)
		{
			if (value == null || string.IsNullOrEmpty(value.ToString()))
			{
				ThrowInvalid();
			}
		}
	}
}
