/*
 * Wraps an OK and Cancel button pair and an errorBox. BaseControl, BaseControlName and
 * BindingGroupName pass straight through to errorBox. Button clicks are raised again as the
 * OkClicked and CancelClicked events. The content, enabled and visibility properties read and
 * write the buttons themselves, so they have no state of their own.
 */
using System;
using System.Windows;
using solbeBex.Client.Presentation.Common;
using solbeBex.Client.Presentation.BaseControl.Validation;

namespace solbeBex.Client.Presentation.BaseControl.Validation
{
	public partial  class OkCancelControl
	{
		public OkCancelControl()
		{
			InitializeComponent();
		}

		public BaseControl BaseControl
		{
			get
			{
				return errorBox.BaseControl;
			}
			set
			{
				errorBox.BaseControl = value;
			}
		}

		public string BaseControlName
		{
			get
			{
				return errorBox.BaseControlName;
			}
			set
			{
				errorBox.BaseControlName = value;
			}
		}

		public string BindingGroupName
		{
			get
			{
				return errorBox.BindingGroupName;
			}
			set
			{
				errorBox.BindingGroupName = value;
			}
		}

		public event EventHandler OkClicked;
		/// <summary>
		/// Raises the OkClicked event with empty arguments; with no subscribers nothing happens.
		/// </summary>
		private void dialogOk_Clicked(object sender, RoutedEventArgs e)
		{
			InvokeOkClicked(EventArgs.Empty);
		}

		private void InvokeOkClicked(System.EventArgs e)
		{
			if (OkClicked != null)
				OkClicked(this, e);
		}

		public event EventHandler CancelClicked;

		/// <summary>
		/// Raises the CancelClicked event with empty arguments; with no subscribers nothing
		/// happens.
		/// </summary>
		private void dialogCancel_Clicked(object sender, RoutedEventArgs e)
		{
			InvokeCancelClicked(EventArgs.Empty);
		}

		private void InvokeCancelClicked(System.EventArgs e)
		{
			if (CancelClicked != null) 
				CancelClicked(this, e);
		}

		public object OkContent
		{
			get
			{
				return okButton.Content;
			}
			set
			{
				okButton.Content = value;
			}
		}

		public object CancelContent
		{
			get
			{
				return cancelButton.Content;
			}
			set
			{
				cancelButton.Content = value;
			}
		}

		public bool OkIsEnabled
		{
			get
			{
				return okButton.IsEnabled;
			}
			set
			{
				okButton.IsEnabled = value;
			}
		}

		public bool OkIsVisible
		{
			get
			{
				return okButton.Visibility == Visibility.Visible;
			}
			set
			{
				// False collapses the button rather than hiding it, so it takes no layout space,
				// and the getter reports true only for Visible.
				okButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		public bool CancelIsVisible
		{
			get
			{
				return cancelButton.Visibility == Visibility.Visible;
			}
			set
			{
				cancelButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
			}
		}
	}
}
