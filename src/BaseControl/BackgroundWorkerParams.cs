/*
 * Holds one job waiting in SuperWorker.OperationQueue. When the running job finishes, the next
 * entry is dequeued and its splash content, handlers and initial data are passed to
 * DataControl.DoWork.
 */
using System.ComponentModel;
using System.Windows;
using solbeBex.Client.Presentation.jBinding;

namespace solbeBex.Client.Presentation.BaseControl
{
    public class BackgroundWorkerParams
    {
        /// <summary>
        /// SuperWorker casts this to object[] when it starts the queued job.
        /// </summary>
        public object InitialData;
        public MutliWorkEventHandler DoWorkEventHandler;
        public RunWorkerCompletedEventHandler RunWorkerCompletedEventHandler;

        private readonly object _splashContent;

        private readonly DataControl _dataControl;


        public BackgroundWorkerParams(object initialData, MutliWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, object splashContent, DataControl dataControl)
        {
            InitialData = initialData;
            DoWorkEventHandler = doWorkEventHandler;
            RunWorkerCompletedEventHandler = runWorkerCompletedEventHandler;
            _splashContent = splashContent;
            _dataControl = dataControl;
        }

        public DataControl DataControl
        {
            get { return _dataControl; }
        }

        /// <summary>
        /// A null value here makes the finishing job hide the splash screen before this one starts.
        /// </summary>
        public object SplashContent
        {
            get { return _splashContent; }
        }
    }
}
