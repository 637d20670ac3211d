using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using solbeBex.Client.Presentation.Common;

namespace solbeBex.Client.Presentation.Controls
{
	public class jSLCloseDialogButton:Button
	{

		public jSLCloseDialogButton()
		{
			DefaultStyleKey = typeof(jSLCloseDialogButton);
			// The image is loaded from the Wpf assembly's resources; a missing file fails when the
			// image is loaded, not here.
			var img = new Image() {
			                      	Source =new BitmapImage(SLWPFSelector.CompileResourceString("Resources/ExitButton.png")), 
									Stretch = Stretch.Fill,
			                      };
			Content = img;
		}
	}
}
