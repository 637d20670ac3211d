/*
 * Carries the object of a selected row to RowSelected handlers; the value is fixed when the object
 * is built.
 */
using System;

namespace solbeBex.Client.Presentation.BaseControl.Selection
{
	public class RowSelectedEventArgs: EventArgs
	{
		private readonly object _rowObject;
		
		public RowSelectedEventArgs(object rowObject)
		{
			_rowObject = rowObject;
		}
		
		public object RowObject
		{
			get { return _rowObject; }
		}
	}
}
