/*
 * Lists the severities of a validation result: error or warning.
 */
namespace solbeBex.Client.Presentation.jBinding
{
	public enum jValidationResultType
	{
		Error,
		Warning
	}
}
