namespace solbeBex.Client.Presentation.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Ink;
	using System.Windows.Markup;
	using System.ComponentModel.Design;
	using solbeBex.Utility.Extensions;
	using Client.Presentation.Common;
	using Client.Presentation.Controls;

	/// <summary>
	/// Контрол, широковещательно уведомляющий о том, что необходимо сбросить его значение.  
	/// В итоге передаётся значение null или -1.
	/// Аксессоры Combo, TextBox и TextBlock получают объект управления внутри контрола (или null).
	/// </summary>
	[ContentProperty("Content")]
	public class jNullableBox : ContentControl
	{
		#region конструктор

		/// <summary>
		/// Template parts exist only after the template is applied, so the clear button and the
		/// margin are looked up in Loaded rather than here.
		/// </summary>
		public jNullableBox()
		{
			this.DefaultStyleKey = typeof (jNullableBox);
			// The wrapper itself takes no tab stop; focus goes straight to the wrapped control.
			this.IsTabStop = false;
			this.Loaded += delegate
			               	{
			               		var deleteButton = this.GetTemplateChild("PART_deleteButton") as DeleteButton;
			               		if (deleteButton != null)
			               		{
			               			deleteButton.Click -= DeleteButton_Click;
			               			deleteButton.Click += DeleteButton_Click;
			               		}

								// Moves the content's margin onto the wrapper and zeroes it on the
								// content, so the clear button is positioned with the content
								// instead of sitting outside its margin. Content must be a
								// FrameworkElement here or the cast throws. The margin of the same
								// content is moved once, so a later Loaded keeps it on the wrapper.
								if (this.Content != null && this.Content != _marginMovedFrom)
								{
									_marginMovedFrom = Content;
									Margin = ((FrameworkElement)Content).Margin;
									((FrameworkElement)Content).Margin = new Thickness(0);
								}
			               	};
		}

		private object _marginMovedFrom;

		private void DeleteButton_Click(object sender, RoutedEventArgs e)
		{
			this.NullaleIt();
		}

		#endregion конструктор

		#region binder
		/// <summary>
		/// A Nullale subscriber replaces the default reset entirely: when one is attached, the
		/// inner controls are not touched.
		/// </summary>
		internal void NullaleIt()
		{
			if (Nullale != null)
			{
				InvokeNullale();
				return;
			}

			SLWPFSelectorNullale();

			// Selector reset uses index -1, which leaves no item selected.
			if (Combo != null)
				Combo.SelectedIndex = -1;

			// Text set from code raises neither KeyUp nor LostFocus, so the empty text is pushed
			// through the box's own jBinding.
			if (TextBox != null)
			{
				TextBox.Text = string.Empty;
				var binding = BaseControl.BaseControl.GetjBinding(TextBox);
				if (binding != null)
					binding.UpdateSource();
			}

			// A TextBlock gets null rather than an empty string, unlike the TextBox above.
			if (TextBlock != null)
				TextBlock.Text = null;
		}
		public event EventHandler Nullale;
		public void InvokeNullale()
		{
			EventHandler handler = Nullale;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion binder

		private void SLWPFSelectorNullale()
		{
		}

		/// <summary>
		/// Looks one level inside an ErrorBorder, where any Selector is accepted; without the
		/// border only a ComboBox is returned. Null when the content is neither.
		/// </summary>
		public System.Windows.Controls.Primitives.Selector Combo
		{
			get
			{
				var errorBorder = Content as ErrorBorder;
				if(errorBorder != null)
					return (errorBorder.Content as System.Windows.Controls.Primitives.Selector);
				return Content as ComboBox;
			}
		}
		public TextBox TextBox
		{
			get
			{
				var errorBorder = Content as ErrorBorder;
				if(errorBorder != null)
					return (errorBorder.Content as TextBox);
				return Content as TextBox;
			}
		}
		public TextBlock TextBlock
		{
			get
			{
				var errorBorder = Content as ErrorBorder;
				if(errorBorder != null)
					return (errorBorder.Content as TextBlock);
				return Content as TextBlock;
			}
		}

		private void OnLoaded(object sender, RoutedEventArgs args)
		{
			var deleteButton = this.GetTemplateChild("PART_deleteButton") as DeleteButton;
			if(deleteButton != null)
				deleteButton.Click += (o, eventArgs) => NullaleIt();

			if(Content != null)
			{
				Margin = ((FrameworkElement) Content).Margin;
				((FrameworkElement) Content).Margin = new Thickness(0);
			}
		}
	}
}
