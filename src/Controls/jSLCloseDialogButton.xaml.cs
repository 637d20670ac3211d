/*
 * An ImageButton whose image, set in the constructor from a resource path built by SLWPFSelector,
 * is the upper close-dialog picture; beyond that it adds no behaviour of its own.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using solbeBex.Client.Presentation.Common;

namespace solbeBex.Client.Presentation.Controls
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class jSLCloseDialogButton : ImageButton {

        public jSLCloseDialogButton() {
            InitializeComponent();

            Image = new BitmapImage(SLWPFSelector.CompileResourceString("Resources/cancel_close_dialog_upper_btn.png"));
        }

    }
}
