/*
 * Sets out what a hosted dialog gives its window: events for single selection, multiple selection
 * and cancel, entry points for OK and Cancel clicks, and button visibility and labels. It also
 * reports OK enablement through OkEnableChanged and exposes the owning window and an auto-size
 * flag.
 */
using System;
using System.Windows;

namespace solbeBex.Client.Presentation.BaseControl
{
	internal interface IDialogControl
	{
		event DataSelectedEventHandler DataSelected;
		event MultiDataSelectedEventHandler MultiDataSelected;
		event EventHandler CancelSelected;
		bool IsStandartOkCancelEnabled { get; }
		event BoolValueChangedHandler OkEnableChanged;
		void OkClicked();
		void CancelClicked();
		UIElement ParentWindow { get; set; }
		bool IsOkVisible { get; }
		object OkContent { get; }
		object CancelContent { get; }
		bool AutoSize { get;  }
	}


}
