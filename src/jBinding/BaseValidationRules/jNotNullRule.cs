/*
 * Rejects a null value through ThrowInvalid; the default Russian error text says that a value must
 * be given.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
	public class jNotNullRule : jValidationRuleBase
	{
		public jNotNullRule()
		{
			ErrorText = "Необходимо указать значение";
		}

		public override void Validate(object value, object dataContext)
		{
			if (value == null)
				ThrowInvalid();
		}
	}
}
