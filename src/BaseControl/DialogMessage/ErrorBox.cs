/*
 * Shows a modal message box with the error icon; the static helper builds one from a message and
 * shows it over the given parent control.
 */
using System.Windows;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
    public class ErrorBox : jMessageBox
    {
        public static void ShowDialog(string message, solbeBex.Client.Presentation.BaseControl.BaseControl parent)
        {
            var errorBox = new ErrorBox(message);
            errorBox.ShowDialog(parent);
        }

        public ErrorBox(string message)
            : base(message, jMessageBoxIconType.Error)
        {
        }
    }
}
