/*
 * Lays out a label and a value side by side in a three-column grid: an auto-width label column, a
 * 10-unit gap and a value column that fills the rest. Each loaded instance sits in one static
 * list. On each layout pass of its label, an instance looks for loaded instances with the same
 * IsWindowShared flag, ShareGroupName and logical Parent, and sets their label widths to the
 * widest label among them, so the labels in a group line up. An instance joins the list on Loaded
 * and leaves it on Unloaded.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using solbeBex.Client.Presentation.BaseControl;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.Controls
{
	/// <summary>
	/// Content written in XAML goes to ValueContent, and so into the value column.
	/// </summary>
	[ContentPropertyAttribute("ValueContent")]
	public class LeftHeaderContainer : UserControl
	{
		/// <summary>
		/// The change callbacks copy the new value into the inner content controls; reading Header
		/// returns only what was set through this property.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(LeftHeaderContainer), new PropertyMetadata(LeftContent_Changed));
		public static readonly DependencyProperty ValueContentProperty = DependencyProperty.Register("ValueContent", typeof(object), typeof(LeftHeaderContainer), new PropertyMetadata(RightContent_Changed));
		/// <summary>
		/// Filled on Loaded with the nearest BaseControl ancestor, or null if there is none.
		/// </summary>
		internal BaseControl.BaseControl BaseControl;
		/// <summary>
		/// The list is shared by all instances and holds each one until its Unloaded runs.
		/// </summary>
		private static ObservableCollection<LeftHeaderContainer> controls = new ObservableCollection<LeftHeaderContainer>();
		private ColumnDefinition leftColumn;
		private ColumnDefinition splitterColumn;
		private ColumnDefinition rightColumn;
		/// <summary>
		/// Part of the grouping key: only instances whose flags are equal align with each other.
		/// </summary>
		private bool isWindowShared;

		// ReSharper disable InconsistentNaming
		public ContentControl leftContent;
		/// <summary>
		/// Holds the value content in column 2.
		/// </summary>
		public ContentControl tightContent;
		// ReSharper restore InconsistentNaming

		private static void RightContent_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var header = d as LeftHeaderContainer;

			if (header != null)
				header.tightContent.Content = e.NewValue;
		}

		private static void LeftContent_Changed(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var header = d as LeftHeaderContainer;

			if (header != null)
				header.leftContent.Content = e.NewValue;
		}

		public object Header
		{
			get { return this.GetValue(HeaderProperty); }
			set { this.SetValue(HeaderProperty, value); }
		}

		public object ValueContent
		{
			get { return this.GetValue(ValueContentProperty); }
			set { this.SetValue(ValueContentProperty, value); }
		}

		public LeftHeaderContainer()
		{
			// With a null group name, all ungrouped containers that share a parent and the flag
			// align together.
			ShareGroupName = null;

			IsTabStop = false;

			var mainGrid = new Grid();

			leftColumn = new ColumnDefinition { Width = GridLength.Auto };
			splitterColumn = new ColumnDefinition { Width = new GridLength(10) };
			rightColumn = new ColumnDefinition();

			mainGrid.ColumnDefinitions.Add(leftColumn);
			mainGrid.ColumnDefinitions.Add(splitterColumn);
			mainGrid.ColumnDefinitions.Add(rightColumn);

			leftContent = new ContentControl
						  	{
						  		IsTabStop = false,
						  		VerticalAlignment = VerticalAlignment.Center,
								HorizontalContentAlignment = HorizontalAlignment.Stretch
						  	};

			tightContent = new ContentControl
						  	{
						  		IsTabStop = false,
						  		VerticalAlignment = VerticalAlignment.Center,
								HorizontalContentAlignment = HorizontalAlignment.Stretch
						  	};

			Loaded += (sender, args) =>
			{
				controls.Add(this);

				// The search runs on Loaded because parents exist only once the element is placed
				// in a tree.
				BaseControl = this.FindAncestor<BaseControl.BaseControl>();

				// The handler is added on each Loaded and removed on Unloaded, so a row loaded
				// again recalculates once per layout pass.
				leftContent.LayoutUpdated += LeftContent_LayoutUpdated;

				};

			mainGrid.Children.Add(leftContent);
			mainGrid.Children.Add(tightContent);

			// Column 1 holds no child, so it serves only as spacing.
			Grid.SetColumn(leftContent, 0);
			Grid.SetColumn(tightContent, 2);

			Content = mainGrid;

			// The net effect of the two assignments is that the value stretches across its column.
			IsContentFillGrid = false;
			IsContentFillGrid = true;

			// Unloaded takes the instance out of the shared list and detaches the layout handler.
			Unloaded += OnUnloaded;

		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
		{
			controls.Remove(this);
			leftContent.LayoutUpdated -= LeftContent_LayoutUpdated;
		}

		private void LeftContent_LayoutUpdated(object sender, System.EventArgs e)
		{
			ResetLeftSize();
		}

		public VerticalAlignment LeftAlignment
		{
			get { return leftContent.VerticalAlignment; }
			set { leftContent.VerticalAlignment = value; }
		}

		public VerticalAlignment RightAlignment
		{
			get { return tightContent.VerticalAlignment; }
			set { tightContent.VerticalAlignment = value; }
		}

		public string ShareGroupName { get; set; }

		/// <summary>
		/// Example: labels that measure 80, 120 and 95 in one group give a max of 120, and every
		/// member except the caller gets a Width of 120. A max of 0 (nothing measured yet) writes
		/// nothing. Widths written here feed back into ActualWidth, so the shared width can grow
		/// but does not drop when a label's content shrinks.
		/// </summary>
		private void ResetLeftSize()
		{
			// ReSharper disable PossibleMultipleEnumeration
			if (controls.Count > 0)
			{
				var shared = controls.Where(c => c.isWindowShared == isWindowShared 
					&& ShareGroupName == c.ShareGroupName
					&& c.Parent == Parent);
				if (shared.Any())
				{
					var max = shared.Max(c => c.leftContent.ActualWidth);

					foreach (var c in shared)
						if (max != 0 && c != this)
							c.leftContent.Width = max;
				
				}
			}
			// ReSharper restore PossibleMultipleEnumeration
		}

		/// <summary>
		/// True stretches the value across column 2; false left-aligns it at its natural width.
		/// </summary>
		public bool IsContentFillGrid
		{
			get { return tightContent.HorizontalAlignment == HorizontalAlignment.Stretch; }
			set { tightContent.HorizontalAlignment = value ? HorizontalAlignment.Stretch : HorizontalAlignment.Left; }
		}

		public bool IsWindowShared
		{
			get { return isWindowShared; }
			set { isWindowShared = value; }
		}

		/// <summary>
		/// These limits apply to the column, while ResetLeftSize sets the Width of the label
		/// control inside it.
		/// </summary>
		public double LeftMaxWidth
		{
			get { return leftColumn.MaxWidth; }
			set { leftColumn.MaxWidth = value; }
		}

		public double LeftMinWidth
		{
			get { return leftColumn.MinWidth; }
			set { leftColumn.MinWidth = value; }
		}

		public GridLength LeftWidth
		{
			get { return leftColumn.Width; }
			set { leftColumn.Width = value; }
		}

		/// <summary>
		/// This is the rendered width of the column, not the label width that ResetLeftSize
		/// compares.
		/// </summary>
		public double LeftActualWidth
		{
			get { return leftColumn.ActualWidth; }
		}

		/// <summary>
		/// Writes the label control directly, so Header keeps its previous value.
		/// </summary>
		public object LeftContent
		{
			get { return leftContent.Content; }
			set { leftContent.Content = value; }
		}

		/// <summary>
		/// Column 1 holds no splitter control; its width only sets the gap.
		/// </summary>
		public GridLength SplitterWidth
		{
			get { return splitterColumn.Width; }
			set { splitterColumn.Width = value; }
		}

		public double RightActualWidth
		{
			get { return rightColumn.ActualWidth; }
		}

		public double RightMaxWidth
		{
			get { return rightColumn.MaxWidth; }
			set { rightColumn.MaxWidth = value; }
		}

		public double RightMinWidth
		{
			get { return rightColumn.MinWidth; }
			set { rightColumn.MinWidth = value; }
		}

		public GridLength RightWidth
		{
			get { return rightColumn.Width; }
			set { rightColumn.Width = value; }
		}

		/// <summary>
		/// Writes the value control directly, so ValueContent keeps its previous value.
		/// </summary>
		public object RightContent
		{
			get { return tightContent.Content; }
			set { tightContent.Content = value; }
		}
	}
}
