/*
 * Lists when a rule runs: on the raw target value, or after conversion.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseValidationRules
{
	public enum ValidationRuleOrder
	{
		ValueFromTarget,
		AfterConvert
	}
}
