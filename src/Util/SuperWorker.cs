using System;
using System.Collections.Generic;
using System.ComponentModel;
using solbeBex.Client.Presentation.ApplicationContainer;
using solbeBex.Client.Presentation.BaseControl;
using solbeBex.Client.Presentation.BaseControl.DialogMessage;
using solbeBex.Client.Presentation.jBinding;

namespace solbeBex.Client.Presentation.Util
{
    public class SuperWorker
    {
        /// <summary>
        /// Handlers receive the caught exception as Parameter1; Parameter2 starts as the same
        /// exception and is the one shown and passed on: a handler may replace it, or set it to
        /// null so that no error is shown or passed on.
        /// </summary>
        public static event EventHandler<GenericEventArgs2<Exception, Exception>> ExceptionByDoWork;//Второй экс - тот, котоый будет 

        public static void InvokeExceptionByDoWork(GenericEventArgs2<Exception, Exception> e)
        {
            // Copied first so an unsubscribe between the check and the call cannot leave a null
            // delegate.
            var temp = ExceptionByDoWork;
            if (temp != null)
                temp(null, e);
        }


        private readonly DataControl _baseControl;

        /// <summary>
        /// Jobs started while one is running wait here and are run one at a time when the current
        /// job completes.
        /// </summary>
        public Queue<BackgroundWorkerParams> OperationQueue = new Queue<BackgroundWorkerParams>();

        internal readonly BackgroundWorker _worker = new BackgroundWorker()
                                                {
                                                    WorkerReportsProgress = false,
                                                    WorkerSupportsCancellation = false
                                                };

        internal ApplicationContainer.ApplicationContainer _applicationContainer;

        /// <summary>
        /// Accepts an ApplicationContainer or a DataControl; any other BaseControl fails on the
        /// DataControl cast. Null throws.
        /// </summary>
        public SuperWorker(object control)
        {
            if (control != null)
            {
                if (control is ApplicationContainer.ApplicationContainer)
                    _applicationContainer = (ApplicationContainer.ApplicationContainer)control;
                else
                {
                    _applicationContainer = ((BaseControl.BaseControl)control).ParentApplicationContainer;
					_baseControl = (DataControl)control;
                }
            }
            else
                throw new InvalidOperationException("Необходимо передать BaseControl");

            _worker.DoWork += BackgroundWorker_DoWork;
            _worker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            var callerParams = e.Argument as WorkerParams; //Получение переданных параметров
            // Data must be an object[] or null; any other type throws here.
            var callerArgs = new MultiDoWorkEventArgs((object[])callerParams.Data) ;
            Exception serverException = null;

            try
            {
                if (callerParams.DoWorkEventHandler != null)
                    callerParams.DoWorkEventHandler(sender, callerArgs); //Вызов DoWork из переданных параметров   
            }
            catch (Exception ex)
            {
                serverException = ex;
            }

            // The worker's result carries the handler's Result as Data and the captured exception,
            // so the completion step needs no other state.
            var result = new WorkerParams(callerArgs.Result, null, callerParams.RunWorkerCompletedEventHandler, null,callerParams.dontShowSplash);
            result.ServerException = serverException;
            e.Result = result;
        }

        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var callerParams = e.Result as WorkerParams; //Получение переданных параметров (которые вернул DoWork)
            Exception exception = callerParams.ServerException;

            var exArg = new GenericEventArgs2<Exception, Exception>(exception, exception);
            // Subscribers decide which exception, if any, reaches the user and the callback.
            LookAtException(exArg);

            // ReSharper disable DoNotCallOverridableMethodsInConstructor
            Exception exceptionFinal = exArg.Parameter2;

            // Shown before the caller's callback runs, so the user sees the error first.
            if (exceptionFinal != null)
                new ErrorBox(exceptionFinal.Message).ShowDialog(_baseControl);
            // ReSharper restore DoNotCallOverridableMethodsInConstructor

            // The splash is hidden before the caller's callback runs, so a job that the callback
            // starts keeps its own splash. With jobs queued, it is hidden only when the next one
            // has no splash content of its own; otherwise only when the finished job had a splash.
            var hideSplashScreen = OperationQueue.Count > 0
                ? OperationQueue.Peek().SplashContent == null
                : !callerParams.dontShowSplash;
            if (hideSplashScreen)
                _applicationContainer.HideSplashScreen();

            if (callerParams.RunWorkerCompletedEventHandler != null)
                callerParams.RunWorkerCompletedEventHandler(sender, new RunWorkerCompletedEventArgs(callerParams.Data, exceptionFinal, e.Cancelled)); //Вызов RunWorkerCompleted из переданных параметров

            if (OperationQueue.Count > 0)
            {
                var param = OperationQueue.Dequeue();
                if (_baseControl != null)
                {
                    _baseControl.DoWork(param.SplashContent, param.DoWorkEventHandler, param.RunWorkerCompletedEventHandler, (object[])param.InitialData);
                }
                else
                    throw new NotImplementedException("DoWorkByDialog не поддерживает очереди заданий. Вызывайте DoWorkByDialog только по завершению предыдущего");
            }
        }

        private void LookAtException(GenericEventArgs2<Exception, Exception> exArg)
        {
            InvokeExceptionByDoWork(exArg);
        }
    }
}
