/*
 * A message box dialog. The constructor sets the text and picks an icon image by type. The
 * overrides give it the standard button bar with OK hidden, a Cancel button used as a close
 * button, and automatic sizing.
 */
using solbeBex.Client.Presentation.Common;
using System.Windows.Media.Imaging;

namespace solbeBex.Client.Presentation.BaseControl.DialogMessage
{
	public partial class jMessageBox : DialogControl
	{

		public jMessageBox(string message, jMessageBoxIconType iconType)
		{
			InitializeComponent();
			txt.Text = message;

			// An icon type other than these four leaves img.Source unset.
			switch (iconType)
			{
				case jMessageBoxIconType.Error:
					img.Source = new BitmapImage(SLWPFSelector.CompileResourceString("Resources/Error.png"));
					break;
				case jMessageBoxIconType.Warning:
					img.Source = new BitmapImage(SLWPFSelector.CompileResourceString("Resources/Warning.png"));
					break;
				case jMessageBoxIconType.Info:
					img.Source = new BitmapImage(SLWPFSelector.CompileResourceString("Resources/Info.png"));
					break;
				case jMessageBoxIconType.Question:
					img.Source = new BitmapImage(SLWPFSelector.CompileResourceString("Resources/Question.png"));
					break;
			}

		}

		#region DialogControl Members

		public override object CancelContent
		{
			get { return "Закрыть"; }
		}

		public override bool AutoSize
		{
			get { return true; }
		}

		public override bool IsStandartOkCancelEnabled
		{
			get { return true; }
		}

		/// <summary>
		/// OkClicked reports a selection with null data. It can still run through a named accept
		/// button even though the standard OK is hidden.
		/// </summary>
		public override void OkClicked()
		{
			InvokeDataSelected(null);
		}

		public override bool IsOkVisible
		{
			// With OK hidden, Return does not trigger the standard OK, and initial focus goes to
			// Cancel only when AllowCancel is set.
			get { return false; }
		}

		#endregion
	}
}
