/*
 * A content control with an image, a header, a corner radius and a scrollbar setting, all held as
 * dependency properties for its template to bind to. ImageGroupBox gives it a default style key of
 * its own and keeps it out of tab order. Template parts are looked up by name on each access.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using solbeBex.Client.Presentation.Common;

namespace solbeBex.Client.Presentation.Controls {
    public class ImageGroupBoxBase
            : ContentControl {

        public ImageSource ImageSource {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register(
                "ImageSource", typeof(ImageSource), typeof(ImageGroupBoxBase),
                null);

        /// <summary>
        /// Returns null until the template is applied, or when the template has no PART_image.
        /// </summary>
        public Image imContent {
            get { return (Image)GetTemplateChild("PART_image"); }
        }

        public object Header {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
                "Header", typeof(object), typeof(ImageGroupBoxBase),
                null);

        protected ContentPresenter headerContent {
            get { return (ContentPresenter)GetTemplateChild("PART_header"); }
        }

        public ScrollBarVisibility ScrollBarVisible {
            get { return (ScrollBarVisibility)GetValue(ScrollBarVisibleProperty); }
            set { SetValue(ScrollBarVisibleProperty, value); }
        }

        public static readonly DependencyProperty ScrollBarVisibleProperty = DependencyProperty.Register(
                "ScrollBarVisible", typeof(ScrollBarVisibility), typeof(ImageGroupBoxBase),
                new PropertyMetadata(ScrollBarVisibility.Disabled));

        /// <summary>
        /// A bool view of ScrollBarVisible that is true only for Auto, so Visible or Hidden read as
        /// false; setting false gives Disabled, which is also the default.
        /// </summary>
        public bool AllowScroll {
            get { return (ScrollBarVisible == ScrollBarVisibility.Auto); }
            set { ScrollBarVisible = value ? ScrollBarVisibility.Auto : ScrollBarVisibility.Disabled; }
        }

        public CornerRadius CornerRadius {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register(
                "CornerRadius", typeof(CornerRadius), typeof(ImageGroupBoxBase),
                null);

    }

    public class ImageGroupBox
            : ImageGroupBoxBase {

        public ImageGroupBox() {
            // Makes the style keyed by ImageGroupBox the default, so the control's template comes
            // from the style for this type.
            DefaultStyleKey = typeof(ImageGroupBox);
            IsTabStop = false;
        }
    }

}
