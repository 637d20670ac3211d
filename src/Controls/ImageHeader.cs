/*
 * Templated control that exposes a header string, an image source and a corner radius as
 * dependency properties for its default style's template. The CLR wrappers only call GetValue and
 * SetValue, so styles and bindings can set the values as well as code.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace solbeBex.Client.Presentation.Controls
{
    public class ImageHeader : Control
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(string), typeof(ImageHeader), null);
        
        public static DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageHeader), null);
        
        /// <summary>
        /// With null metadata, CornerRadius defaults to zero on every corner, and Header and Image
        /// default to null.
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius",typeof(CornerRadius),typeof(ImageHeader),null);

        public ImageHeader()
        {
            DefaultStyleKey = typeof(ImageHeader);
            // Left out of the keyboard tab order.
            IsTabStop = false;
        }

        public string Header
        {
            get
            {
                return (string)GetValue(HeaderProperty);
            }
            set
            {
                SetValue(HeaderProperty, value);
            }
        }

        public ImageSource Image
        {
            get
            {
                return (ImageSource)GetValue(ImageProperty);
            }
            set
            {
                SetValue(ImageProperty, value);
            }
        }

        public CornerRadius CornerRadius
        {
            get
            {
                return (CornerRadius)GetValue(CornerRadiusProperty);
            }
            set
            {
                SetValue(CornerRadiusProperty, value);
            }
        }
    }
}
