/*
 * Lists the icon kinds a message box can show: info, warning, error or question.
 */
namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
	public enum jMessageBoxIconType
	{
		Info,
		Warning,
		Error,
		Question
	}
}
