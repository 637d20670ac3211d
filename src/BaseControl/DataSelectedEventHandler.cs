/*
 * Declares a callback that reports one selected data object together with the object that sent it.
 */
namespace solbeBex.Client.Presentation.BaseControl
{
	public delegate void DataSelectedEventHandler(object sender, object data);
}
