/*
 * Shows a message box with a warning icon as a dialog over the given parent control.
 */
namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
	public class WarningBox: jMessageBox
	{
		public static void ShowDialog(string message, BaseControl parent)
		{
			new WarningBox(message).ShowDialog(parent);
		}

		public WarningBox(string message)
			: base(message, jMessageBoxIconType.Warning)
		{

		}
	}
}
