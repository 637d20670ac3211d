/*
 * Shows a single image in a modal dialog that has only a Close button. The static ShowDialog wraps
 * the image in a new dialog and opens it over the parent, and LoadInitialData then puts the stored
 * image into the img element.
 */
using System.Windows;
using System.Windows.Media;

namespace solbeBex.Client.Presentation.BaseControl.Advanced
{
	public partial class ShowImageDialog : DialogControl
	{
		private readonly ImageSource _imageSource;

		/// <summary>
		/// This constructor leaves _imageSource unset, so LoadInitialData puts null into
		/// img.Source.
		/// </summary>
		public ShowImageDialog()
		{
			InitializeComponent();
		}

		public static void ShowDialog(ImageSource imageSource, BaseControl parent)
		{
			var dlg = new ShowImageDialog(imageSource);
			dlg.ShowDialog(parent);
		}


		private ShowImageDialog(ImageSource imageSource)
		{
			InitializeComponent();

			_imageSource = imageSource;
		}

		/// <summary>
		/// The OK button is hidden, and the Cancel button, labelled "Close", is the only way out.
		/// </summary>
		public override bool IsOkVisible
		{
			get { return false; }
		}

		public override bool IsStandartOkCancelEnabled
		{
			get { return true; }
		}

		public override object CancelContent
		{
			get { return "Закрыть"; }
		}

		public override void LoadInitialData()
		{
			img.Source = _imageSource;
		}
	}
}
