/*
 * Turns a text block into a clickable link: releasing the left mouse button over it raises Click,
 * and InvokeClick raises the same event from code.
 */
using System;
using System.Windows.Controls;

namespace solbeBex.Client.Presentation.Controls
{
	public class HyperlinkButton : TextBlock
	{
		public event EventHandler Click;

		public HyperlinkButton()
		{
			MouseLeftButtonUp += (sender, args) =>
			{
				InvokeClick();
			};
		}

		public void InvokeClick()
		{
			if (Click != null) Click(this, EventArgs.Empty);
		}
	}
}
