/*
 * Describes a grid whose selection mode can be set and whose selected rows can be read, with
 * events for selection changes and for a selected row.
 */
using System;
using System.Windows.Controls;

namespace solbeBex.Client.Presentation.BaseControl.Selection
{
	public interface ISelectableGrid
	{
		object[] GetSelectedRows();

		GridSelectionMode SelectionMode { get; set; }

		event EventHandler SelectionChanged;
		event EventHandler<RowSelectedEventArgs> RowSelected;
	}
}
