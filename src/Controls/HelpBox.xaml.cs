/*
 * Wraps an element named txt, so the control's Text property reads and writes that element's Text
 * directly.
 */
using System.Windows.Controls;

namespace solbeBex.Client.Presentation.Controls
{
    public partial class HelpBox : UserControl
    {
        public HelpBox()
        {
            this.InitializeComponent();
        }
	    public string Text
	    {
			get { return txt.Text; }
	    	set { txt.Text = value; }
	    }
    }
}
