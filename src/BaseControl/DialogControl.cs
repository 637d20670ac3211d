/*
 * A dialog base built on DataControl. Each ShowDialog overload passes its handlers to the
 * five-argument form, which hands the dialog to the parent's ApplicationContainer. Derived dialogs
 * report their result by raising DataSelected, MultiDataSelected or CancelSelected. A change in
 * validation errors re-raises OkEnableChanged with IsValid, and the default accept and cancel keys
 * map to OkClicked and CancelClicked. OkClicked and IsStandartOkCancelEnabled throw in this class,
 * so subclasses that use them must override them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using solbeBex.Client.Presentation.ApplicationContainer;
using solbeBex.Client.Presentation.Common;
using solbeBex.Client.Presentation.BaseControl.Validation;

namespace solbeBex.Client.Presentation.BaseControl
{
	public class DialogControl : DataControl, IDialogControl 
	{

		public event BoolValueChangedHandler OkEnableChanged;

		protected void InvokeOkEnableChanged(bool val)
		{
			if (OkEnableChanged != null)
			{
				OkEnableChanged(val);
			} 
		}

		public void ShowDialog(BaseControl parent)
		{
			// The short overloads always allow cancelling, and each supplies only the handler it
			// names.
			ShowDialog(null, null, null, true, parent);
		}

		public void ShowDialog(MultiDataSelectedEventHandler multiDataSelectedEventHandler, BaseControl parent)
		{
			ShowDialog(null, multiDataSelectedEventHandler, null, true, parent);
		}

		public void ShowDialog(DataSelectedEventHandler dataSelectedEventHandler, BaseControl parent)
		{
			ShowDialog(dataSelectedEventHandler, null, null, true, parent);
		}

		/// <summary>
		/// Handling of all dialog states
		/// </summary>
		/// <param name="dataSelectedEventHandler">What to do on single object selection</param>
		/// <param name="multiDataSelectedEventHandler">What to do on multiple objects selection</param>
		/// <param name="cancelHandler">what to do when dialog is canceled</param>
		/// <param name="allowCancel">is it is allowed to cancel dialog</param>
		/// <param name="parent">what control should be blocked during dialog showing</param>
		public void ShowDialog(DataSelectedEventHandler dataSelectedEventHandler, MultiDataSelectedEventHandler multiDataSelectedEventHandler, EventHandler cancelHandler,  bool allowCancel, BaseControl parent)
		{
			// The container is taken from the parent. A parent that is not yet inside an
			// ApplicationContainer throws instead of showing the dialog.
			var container = parent.ParentApplicationContainer;
			if (container == null)
			{
				throw new InvalidOperationException("Provided parent BaseControl does not belong to any ApplicationContainer. Show parent control first");
			}
			container.ShowDialog(this, dataSelectedEventHandler, multiDataSelectedEventHandler, cancelHandler, allowCancel, parent);
		}


		#region IDialogControl Members

		internal void CheckIsOkEnabled()
		{
			// IsValid becomes the OK-enabled state, so subscribers can enable or disable OK as
			// errors change.
			InvokeOkEnableChanged(IsValid);
		}

		public virtual bool IsOkVisible
		{
			get { return true; }
		}

		public virtual void OkClicked()
		{
			throw new NotImplementedException("Необходимо переопределить OkClicked");
		}

		public bool IsDataSelectedHandling
		{
			// This is true when at least one handler is subscribed to DataSelected.
			get { return DataSelected != null; }
		}

		public event DataSelectedEventHandler DataSelected;

		protected void InvokeDataSelected(object data)
		{
			if (DataSelected != null)
			{
				DataSelected(this, data);
			}
		}

		protected void InvokeDataSelected()
		{
			InvokeDataSelected(null);
		}

		public bool IsMultiDataSelectedHandling
		{
			get { return MultiDataSelected != null; }
		}

		public event MultiDataSelectedEventHandler MultiDataSelected;

		protected void InvokeMultiDataSelected(IEnumerable<object> data)
		{
			if (MultiDataSelected != null)
			{
				MultiDataSelected(this, data);
			}
		}

		public event EventHandler CancelSelected;

		protected void InvokeCancelSelected()
		{
			if (CancelSelected != null)
				CancelSelected(this, EventArgs.Empty);
		}

		public virtual void CancelClicked()
		{
			// Cancelling only raises CancelSelected; overrides that replace this method must raise
			// it themselves if listeners need it.
			InvokeCancelSelected();
		}

		public DialogControl Current
		{
			get
			{
				// Current is the dialog the container is showing now, or null while this dialog
				// has no container. IsCurrent compares references.
				if (ParentApplicationContainer != null)
				{
					return ParentApplicationContainer.Dialog;
				}
				return null;
			}
		}

		public bool IsCurrent
		{
			get { return this == Current; }
		}

		public bool AllowCancel
		{
			get; set;
		}

		public virtual bool IsStandartOkCancelEnabled
		{
			get { throw new NotImplementedException("Необходимо переопределить IsStandartOkCancelEnabled"); }
		}

		public virtual object OkContent
		{
			get { return "Принять"; }
		}

		public virtual object CancelContent
		{
			get { return "Отмена"; }
		}

		public virtual bool AutoSize
		{
			get { return false; }
		}

		


		#endregion


		public UIElement ParentWindow { get; set; }

		#region Override methods Wpf

		protected override void InvokeErrorsChanged(object sender, EventArgs eventArgs)
		{
			base.InvokeErrorsChanged(sender, eventArgs);
			// OK availability is rechecked after the base has handled the errors change.
			CheckIsOkEnabled();
		}

		protected override void AcceptButtonClicked()
		{
			//SLWPFSelector.GetFocusedElement(this) - нельзя использовать, т.к. на момент вызова этого метода элемент может быть уже не в фокусе (т.к. кнопка ОК, как правило не фокусируется при оборачивании в этот вызов)
			OkClicked();
		}

		protected override void CancelButtonClicked()
		{
			CancelClicked();
		}

		protected override void TrySetInitialFocus()
		{
			// Focus goes to OK if it is visible, otherwise to Cancel when cancelling is allowed.
			// The base focus logic runs in every case. IsStandartOkCancelEnabled is read only when
			// a container exists.
			if (ParentApplicationContainer != null && IsStandartOkCancelEnabled)
			{
				if (IsOkVisible)
				{
					ParentApplicationContainer.okCancel.okButton.Focus();
				}
				else if (AllowCancel)
				{
					ParentApplicationContainer.okCancel.cancelButton.Focus();
				}
			}
			base.TrySetInitialFocus();
		}
		#endregion
	}
}
