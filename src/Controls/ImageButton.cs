/*
 * Provides an image button. ImageButtonBase adds the image source and its width and height as
 * dependency properties, both sizes defaulting to 24, and ImageButton selects its default style by
 * its own type. FillSpace maps to the Stretch of the template part PART_image; a value set before
 * the template exists is remembered and applied in OnApplyTemplate. Hovering stretches the button
 * vertically by 6 percent around its centre, and leaving resets the scale.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace solbeBex.Client.Presentation.Controls
{
    public class ImageButtonBase : ButtonBase
    {
        #region Public Properties

        #region Image (DependencyProperty)
        /// <summary>
        /// Icon to display.
        /// </summary>
        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(ImageSource), typeof(ImageButtonBase), null);
        #endregion

        #region ImageWidth (DependencyProperty)
        public double ImageWidth
        {
            get { return (double)GetValue(ImageWidthProperty); }
            set { SetValue(ImageWidthProperty, value); }
        }

        public static readonly DependencyProperty ImageWidthProperty =
            DependencyProperty.Register("ImageWidth", typeof(double), typeof(ImageButtonBase), new PropertyMetadata(DEFAULT_DIMENSIONS));
        #endregion

        #region ImageHeight (DependencyProperty)
        /// <summary>
        /// Height of the image.
        /// </summary>
        public double ImageHeight
        {
            get { return (double)GetValue(ImageHeightProperty); }
            set { SetValue(ImageHeightProperty, value); }
        }

        public static readonly DependencyProperty ImageHeightProperty =
            DependencyProperty.Register("ImageHeight", typeof(double), typeof(ImageButtonBase), new PropertyMetadata(DEFAULT_DIMENSIONS));
        #endregion

        #region Miscellaneous Public Members
        /// <summary>
        /// Default dimension (height and width) of the image
        /// </summary>
        private const double DEFAULT_DIMENSIONS = 24d;
        #endregion
        #endregion
    }

    public class ImageButton : ImageButtonBase
    {
        #region Constructors
        public ImageButton()
        {
            DefaultStyleKey = typeof(ImageButton);
        }
        #endregion

        /// <summary>
        /// The getter reads the template part every time and ignores the stored value, so it needs
        /// the template applied and PART_image to be an Image.
        /// </summary>
        public bool FillSpace
        {
            get
            {
                return ((Image)GetTemplateChild("PART_image")).Stretch == Stretch.Fill;
            }
            set
            {
                // Before the template is applied the part is missing and the failure is swallowed
                // here; the value is kept and OnApplyTemplate sets the Stretch then.
                _fillSpace = value;
                try { ((Image)GetTemplateChild("PART_image")).Stretch = value ? Stretch.Fill : Stretch.None; }
                catch { }
            }
        }

        /// <summary>
        /// Null means FillSpace was never set, and then OnApplyTemplate leaves the template's own
        /// Stretch in place.
        /// </summary>
        private bool? _fillSpace;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (_fillSpace.HasValue)
                FillSpace = _fillSpace.Value;
        }



        private void SetSmaller(FrameworkElement sender)
        {
            // Sets a new identity scale instead of clearing the transform; the centre origin set
            // by SetBigger stays.
            sender.RenderTransform = new ScaleTransform
            {
                ScaleX = 1,
                ScaleY = 1
            };
        }

        private void SetBigger(FrameworkElement sender)
        {
            ScaleTransform scaleTransform = new ScaleTransform()
            {
                ScaleX = 1,
                ScaleY = 1.06
            };
            // The centre origin makes the stretch symmetric: a 50-pixel-high button renders 53
            // pixels high, growing 1.5 pixels above and below. RenderTransform changes only
            // drawing, not layout, so neighbouring elements don't move.
            sender.RenderTransformOrigin = new Point(0.5, 0.5);
            sender.RenderTransform = scaleTransform;
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            SetBigger(this);
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            SetSmaller(this);
        }
    }
}
