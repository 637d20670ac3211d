/*
 * Shows a modal dialog that runs one background job as soon as its initial data loads, then closes
 * itself with the outcome. A static ShowDialogAndDoWork builds the dialog through the private
 * constructor, which stores the job handler, its arguments, the splash text and the cancel flag.
 * LoadInitialData then hands them to DoWork. On completion a result goes to InvokeDataSelected,
 * and an error goes either there or to InvokeCancelSelected, depending on sucsOnFail.
 */
using System.ComponentModel;
using System.Windows;
using solbeBex.Client.Presentation.jBinding;

// ReSharper disable CheckNamespace
namespace solbeBex.Client.Presentation.BaseControl.Advanced
// ReSharper restore CheckNamespace
{
	public partial class DoWorkByDialog : DialogControl
    {
        private readonly bool _allowCancel;
        private string _splashScreenText;
        private object[] _pars;
        private MutliWorkEventHandler _doWorkEventHandler;
        /// <summary>
        /// It is read only when the job completes, so it must be set before ShowDialog starts the
        /// work; only the first ShowDialogAndDoWork overload sets it.
        /// </summary>
        public bool sucsOnFail = false;

	    public DoWorkByDialog()
        {
            InitializeComponent();
        }

        public static void ShowDialogAndDoWork(MutliWorkEventHandler doWorkEventHandler, string splashScreenText, bool allowCancel, DataSelectedEventHandler onSucceded, bool callSuccesOnFail, BaseControl parent, params object[] pars)
        {
            var dialog = new DoWorkByDialog(doWorkEventHandler, pars, splashScreenText, allowCancel);
            dialog.sucsOnFail = callSuccesOnFail;
            dialog.ShowDialog(onSucceded, parent);
        }
        /// <summary>
        /// Same as the overload above but with sucsOnFail left false, so a failed job closes the
        /// dialog as cancelled.
        /// </summary>
        public static void ShowDialogAndDoWork(MutliWorkEventHandler doWorkEventHandler, string splashScreenText, bool allowCancel, DataSelectedEventHandler onSucceded, BaseControl parent, params object[] pars)
        {
            var dialog = new DoWorkByDialog(doWorkEventHandler, pars, splashScreenText, allowCancel);
            dialog.ShowDialog(onSucceded, parent);
        }
       
        private DoWorkByDialog(MutliWorkEventHandler doWorkEventHandler, object[] pars, string splashScreenText, bool allowCancel)
        {
            _allowCancel = allowCancel;
            _splashScreenText = splashScreenText;
            _pars = pars;
            _doWorkEventHandler = doWorkEventHandler;
	        InitializeComponent();
        }

	    public override bool AutoSize
        {
            get { return true; }
        }
        public override object CancelContent
        {
            get
            {
                return "Отмена";
            }
        }
        public override bool IsStandartOkCancelEnabled
        {
            // The standard buttons, of which only Cancel is visible, are enabled only when the
            // caller allowed cancelling.
            get {return _allowCancel; }
        }
        public override bool IsOkVisible
        {
            get { return false; }
        }


        public override void LoadInitialData()
        {
            DoWork(_splashScreenText, _doWorkEventHandler, delegate(object sender, RunWorkerCompletedEventArgs args)
            {
                // args.Error is the exception left after the SuperWorker.ExceptionByDoWork
                // handlers ran, so a handler that clears it sends a failed job down this branch
                // with whatever Result the job set.
                if (args.Error == null)
                    InvokeDataSelected(args.Result);
                else
                {
                    // Without sucsOnFail a failed job reports nothing to the caller and the
                    // dialog is only closed; with it the error is passed as the selected data
                    // instead of a result.
                    if (sucsOnFail)
                    {
                        InvokeDataSelected(args.Error);
                    }
                    else
                    {
                        InvokeCancelSelected();
                    }
                }
            }, _pars);
        }
	}
}
