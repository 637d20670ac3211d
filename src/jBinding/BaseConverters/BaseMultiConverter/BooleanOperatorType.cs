/*
 * Lists the boolean operators And and Or.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseConverters.BaseMultiConverter
{
	public enum BooleanOperatorType
	{
		And,
		Or
	}
}
