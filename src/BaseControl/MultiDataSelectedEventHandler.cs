/*
 * Declares a callback that reports several selected data objects at once, together with their
 * sender.
 */
using System.Collections.Generic;

namespace solbeBex.Client.Presentation.BaseControl
{
	public delegate void MultiDataSelectedEventHandler(object sender, IEnumerable<object> data);
}
