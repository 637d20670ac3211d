/*
 * Shows a modal message box with the info icon that can raise its own result after a delay. When
 * _time is positive, LoadInitialData passes it to DoWork, whose work step sleeps for args.Int
 * milliseconds, and once that finishes it calls InvokeDataSelected.
 */
using System.Windows;
using solbeBex.Client.Presentation.Util;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
    public class InfoBox : jMessageBox
    {
        /// <summary>
        /// Zero means no delayed result. Zero comes from the one-argument constructor and from the
        /// ShowDialog overload without a time, and negative values behave the same.
        /// </summary>
        private readonly int _time;

        public static void ShowDialog(string message, solbeBex.Client.Presentation.BaseControl.BaseControl parent)
        {
            ShowDialog(message, 0, parent);
        }

        public static void ShowDialog(string message,int time, solbeBex.Client.Presentation.BaseControl.BaseControl parent)
        {
            var infoBox = new InfoBox(message,time);
            infoBox.ShowDialog(parent);
        }

        public InfoBox(string message)
            : base(message, jMessageBoxIconType.Info)
        {
        }

        public InfoBox(string message,int time)
            : base(message, jMessageBoxIconType.Info)
        {
            _time = time;
        }

        #region Overrides of DataControl
       
        public override void LoadInitialData()
        {
            if (_time > 0)
            {
                DoWork(null, (sender, args) => System.Threading.Thread.Sleep(args.Int),
                       (sender, args) => InvokeDataSelected(), _time);
            }
        }

        #endregion
    }
}
