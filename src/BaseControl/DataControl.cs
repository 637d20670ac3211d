/*
 * A base control that loads its data, maps the Return and Escape keys to accept and cancel
 * actions, and runs background work through a SuperWorker. Loaded wires the named default buttons
 * and calls LoadInitialData the first time. KeyUp sends Return and Escape through
 * ProcessDefaultButtons and sends F5 to LoadInitialData. DoWork starts the worker, or queues the
 * job when the worker is busy, and does nothing once the control has been unloaded.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using solbeBex.Client.Presentation.ApplicationContainer;
using solbeBex.Client.Presentation.BaseControl.Validation;
using solbeBex.Client.Presentation.Common;
using solbeBex.Client.Presentation.jBinding;
using solbeBex.Client.Presentation.Util;
using System.Windows.Controls.Primitives;

namespace solbeBex.Client.Presentation.BaseControl
{
	public class DataControl : BaseControl
	{
		public DataControl()
		{

			Loaded+=DataUserControl_Loaded;
			KeyUp+=OnKeyUp;
			// Unloaded sets isUnloaded and Loaded clears it, so DoWork skips requests from a
			// control that is not in the tree.
			Unloaded += (sender,args) => isUnloaded = true;
		}

		private void OnKeyUp(object sender, KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.Key == Key.Return || keyEventArgs.Key == Key.Escape)
			{
				// A derived class can set DontProceedDetaultButtonOnce to swallow exactly one
				// Return or Escape; the flag is reset here, so the key after it acts normally.
				if (!DontProceedDetaultButtonOnce)
				{
					ProcessDefaultButtons(keyEventArgs);
				}
				else
				{
					DontProceedDetaultButtonOnce = false;
				}
			}
			// The key is marked handled and data is reloaded, unless a subclass overrides
			// RefreshOnF5 to return false.
			if (keyEventArgs.Key == Key.F5 && RefreshOnF5){
				keyEventArgs.Handled = true;
				LoadInitialData();				
			}
		}

		public virtual bool RefreshOnF5
		{
			get
			{
				return true;
			}
		}

		private bool isUnloaded;
		protected bool DontProceedDetaultButtonOnce;

		/// <summary>
		/// Default buttons are re-wired on every Loaded, each handler once, and a control loaded
		/// again takes work again, but initial data is loaded only on the first Loaded because
		/// isLoaded is never reset.
		/// </summary>
		private void DataUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			isUnloaded = false;
			InitDefaultButtons();

			if (!isLoaded)
			{
				LoadInitialData();
				isLoaded = true;
			}
		}

		public virtual void LoadInitialData()
		{
		}

		internal void ProcessDefaultButtons(KeyEventArgs keyEventArgs)
		{
			// Only Return and Escape are mapped. Handled is true only when ProcessDefaultButton
			// actually ran an action.
			switch (keyEventArgs.Key)
			{
				case Key.Return:
					keyEventArgs.Handled = ProcessDefaultButton(AcceptButtonName, keyEventArgs.Key);
					break;
				case Key.Escape:
					keyEventArgs.Handled = ProcessDefaultButton(CancelButtonName, keyEventArgs.Key);
					break;
			}
		}

		private bool ProcessDefaultButton(string buttonName, Key key)
		{
			// The focused element's validation binding is validated before any action runs, so the
			// value typed last is checked first.
			var focusedElement = SLWPFSelector.GetFocusedElement(this);
			if (focusedElement != null)
			{
				var validationBinding = GetjBinding(focusedElement) as jValidationBinding;
				if (validationBinding != null)
				{
					//force update
					validationBinding.Validate();
				}
			}
			// A named default button takes priority: its virtual handler runs and the key counts
			// as handled even if that button is hidden or disabled.
			if (!string.IsNullOrEmpty(buttonName))
			{
				switch (key)
				{
					case Key.Return:
						AcceptButtonClicked();
						break;
					case Key.Escape:
						CancelButtonClicked();
						break;
				}
				return true;
			}
			// This is the fallback for dialogs without named buttons. Return runs OkClicked only
			// when the standard OK/Cancel bar is on, OK is visible and enabled, the OK button
			// takes focus, and IsValid holds. Escape needs AllowCancel and a cancel button that
			// takes focus. IsStandartOkCancelEnabled is read for both keys, so a dialog reaching
			// this point must override it.
			if (this is DialogControl)
			{
				var dialogControl = (DialogControl) this;
				if (dialogControl.IsStandartOkCancelEnabled && key == Key.Return && dialogControl.IsOkVisible && ParentApplicationContainer.okCancel.OkIsEnabled)
				{
					var focused = ParentApplicationContainer.okCancel.okButton.Focus();
					//Если ничего не сфокусировалось, то значит ошибка была в node formatter'е и из-за этого произошло нажатие на кнопку ОК, что приводит к нарушению валидации Stops validations
					if (focused && IsValid)
					{
						dialogControl.OkClicked();
						return true;
					}
				}
				if (key == Key.Escape && dialogControl.AllowCancel)
				{
					if (ParentApplicationContainer.okCancel.cancelButton.Focus())
					{
						dialogControl.CancelClicked();
						return true;
					}
				}
			}
			return false;
		}

		protected virtual void AcceptButtonClicked()
		{
		}

		protected virtual void CancelButtonClicked()
		{
		}

		public string AcceptButtonName
		{
			get
			{
				return _acceptButtonName;
			}
			set
			{
				// The name can be set once. A first value of "ok" followed by "save" throws, while
				// a null or empty current value still allows a set.
				if (!string.IsNullOrEmpty(_acceptButtonName))
				{
					throw new InvalidOperationException("Кнопка по-умолчанию может быть задана только один раз");
				}
				_acceptButtonName = value;
			}
		}

		public string CancelButtonName
		{
			get
			{
				return _cancelButtonName;
			}
			set
			{
				if (!string.IsNullOrEmpty(_cancelButtonName))
				{
					throw new InvalidOperationException("Кнопка по-умолчанию может быть задана только один раз");
				}
				_cancelButtonName = value;
			}
		}

		private string _acceptButtonName;
		private string _cancelButtonName;

		private void InitDefaultButtons()
		{
			if (!string.IsNullOrEmpty(AcceptButtonName))
			{
				InitClickAccept();
			}
			if (!string.IsNullOrEmpty(CancelButtonName))
			{
				InitClickCancel();
			}
		}

		private void InitClickCancel()
		{
			var cancelButton = (ButtonBase) FindName(CancelButtonName);
			// The button is wired only if it is found, visible and enabled at Loaded time. The
			// cast throws if the name refers to an element that is not a ButtonBase. Removing the
			// handler before adding it keeps a single handler across repeated Loaded events.
			if (cancelButton != null && cancelButton.Visibility == Visibility.Visible && cancelButton.IsEnabled)
			{
				cancelButton.Click -= CancelButton_Click;
				cancelButton.Click += CancelButton_Click;
			}
		}

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			CancelButtonClicked();
		}

		private void InitClickAccept()
		{
			var okButton = (ButtonBase)FindName(AcceptButtonName);
			if (okButton != null && okButton.Visibility == Visibility.Visible && okButton.IsEnabled)
			{
				okButton.Click -= AcceptButton_Click;
				okButton.Click += AcceptButton_Click;
			}
		}

		private void AcceptButton_Click(object sender, RoutedEventArgs e)
		{
			AcceptButtonClicked();
		}



		private bool isLoaded;

		public void DoWork(MutliWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, params object[] initialData)
		{
			DoWork((string)null, doWorkEventHandler, runWorkerCompletedEventHandler, initialData);
		}

		public void DoWork(string splashContent, MutliWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, params object[] initialData)
		{
			DoWork((object)splashContent, doWorkEventHandler, runWorkerCompletedEventHandler, initialData);
		}

		/// <summary>
		/// A null splashContent means no splash screen.
		/// </summary>
		public void DoWork(object splashContent, MutliWorkEventHandler doWorkEventHandler, RunWorkerCompletedEventHandler runWorkerCompletedEventHandler, params object[] initialData)
		{
			var dontShowSplash = splashContent == null;
			// The worker is resolved before the unloaded check, so a missing container fails even
			// for an unloaded control.
			var superWorker = GetSuperWorker();
			if (isUnloaded)
			{
				return;
			}
			// The splash is shown before the busy check, so a job placed in the queue also gets a
			// splash.
			if (!dontShowSplash)
			{
				ShowSplashScreen(splashContent);
			}
			//проверка на busy еще в WorkerParams.DoWork, тем не менее важно, не помещать весь дальнейший код в else ветку, т.к. возможно выполнение кода уже будет недоступно, при том что в очередь он может быть помещен
			if (!superWorker._worker.IsBusy)
			{
				// An idle worker receives the job at once as WorkerParams. The dontShowSplash flag
				// is passed along with the splash content.
				var workerParams = new WorkerParams(initialData, doWorkEventHandler, runWorkerCompletedEventHandler, splashContent, dontShowSplash);
				superWorker._worker.RunWorkerAsync(workerParams);
			}
			else
			{
				// A busy worker gets the job as BackgroundWorkerParams that carry this control,
				// and the job is added to the SuperWorker's OperationQueue.
				var queuedParams = new BackgroundWorkerParams(initialData, doWorkEventHandler, runWorkerCompletedEventHandler, splashContent, this);
				superWorker.OperationQueue.Enqueue(queuedParams);
			}
		}

		protected SuperWorker GetSuperWorker()
		{
			// The content container's worker is preferred. If there is no content container, or
			// its worker is null, the application container's worker is used.
			if (ParentContentContainer == null)
			{
				return ParentApplicationContainer.SuperWorker;
			}
			return ParentContentContainer.SuperWorker ?? ParentApplicationContainer.SuperWorker;
		}
	}
}
