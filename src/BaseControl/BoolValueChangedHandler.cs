/*
 * Declares a callback that reports a changed boolean value; IDialogControl uses it for OK-button
 * enablement.
 */
namespace solbeBex.Client.Presentation.BaseControl
{
	public delegate void BoolValueChangedHandler(bool val);
}
