using System.Windows;

namespace solbeBex.Client.Presentation.ApplicationContainer
{
	/// <summary>
	/// Exposes the element that actually implements a window, frame or tab.
	/// </summary>
	public interface IFrameworkElementBased
	{
		/// <summary>
		/// Возвращает FrameworkElement, который реализует блок
		/// (окно, фрейм, табуляция etc)
		/// </summary>
		FrameworkElement GetFrameworkElement();
	}
}
