/*
 * Lists whether added text goes after or before a value.
 */
namespace solbeBex.Client.Presentation.jBinding.BaseConverters
{
	public enum AddTextMode
	{
		Suffix,
		Prefix
	}
}
