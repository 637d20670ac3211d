/*
 * Declares a handler that receives a sender and a MultiDoWorkEventArgs for a work event.
 */
namespace solbeBex.Client.Presentation.BaseControl
{
	public delegate void MutliWorkEventHandler(object sender, MultiDoWorkEventArgs args);
}
