/*
 * Marks an element-backed block that can navigate to and show a given BaseControl.
 */
using solbeBex.Client.Presentation.BaseControl;
using System.Windows;
using System.Windows.Controls;

namespace solbeBex.Client.Presentation.ApplicationContainer
{
	public interface IFrame : IFrameworkElementBased
	{
		void Navigate(BaseControl.BaseControl baseControl);
	}
}
