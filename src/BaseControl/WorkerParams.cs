/*
 * Carries one job through SuperWorker's BackgroundWorker in both directions. Going in, it holds
 * the job's argument array, its DoWork and completion handlers and its splash settings. Coming
 * back, SuperWorker builds a new instance with the job's result as Data, no DoWork handler or
 * splash content, and the caught exception in ServerException.
 */
using System;
using System.ComponentModel;
using solbeBex.Client.Presentation.BaseControl;

namespace solbeBex.Client.Presentation.BaseControl
{
    public class WorkerParams
    {

        private readonly object _data;
        private readonly MutliWorkEventHandler _doWorkEventHandler;
        private readonly object _splashContent;
        /// <summary>
        /// When true, a finished job that has no queued successor leaves the splash screen shown.
        /// </summary>
        public readonly bool dontShowSplash;
        private readonly RunWorkerCompletedEventHandler _runWorkerCompletedEventHandler;

        public WorkerParams(object data, MutliWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, object splashcontent,bool dontShowSplash)
        {
            _data = data;
            if (runWorkerCompletedEventHandler != null)
                _runWorkerCompletedEventHandler = runWorkerCompletedEventHandler;
            _doWorkEventHandler = doWorkEventHandler;
            _splashContent = splashcontent;
			this.dontShowSplash = dontShowSplash;
        }

        public object SplashContent
        {
            get { return _splashContent; }
        }

        public RunWorkerCompletedEventHandler RunWorkerCompletedEventHandler
        {
            get { return _runWorkerCompletedEventHandler; }
        }

        public MutliWorkEventHandler DoWorkEventHandler
        {
            get { return _doWorkEventHandler; }
        }

        public object Data
        {
            get { return _data; }
        }

        /// <summary>
        /// Null when the job's handler returned without throwing.
        /// </summary>
        public Exception ServerException { get; set; }
    }
}
