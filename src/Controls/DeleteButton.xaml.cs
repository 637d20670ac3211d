/*
 * An ImageButton whose image, set in the constructor, is the delete icon loaded from a resource
 * path built by SLWPFSelector.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using solbeBex.Client.Presentation.Common;

namespace solbeBex.Client.Presentation.Controls
{
    public partial class DeleteButton : ImageButton
    {
        public DeleteButton() {
            InitializeComponent();

            Image = new BitmapImage(SLWPFSelector.CompileResourceString("Resources/delete.png"));
        }
    }
}
