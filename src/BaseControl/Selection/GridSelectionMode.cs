/*
 * Lists grid selection modes: none, a single row, or several rows. None is 0, so it is the default
 * value.
 */
namespace solbeBex.Client.Presentation.BaseControl.Selection
{
	public enum GridSelectionMode
	{
		None = 0,
		SingleRow,
		MultiRow
	}
}
