/*
 * Content control that wraps an input and carries a ToolTip placed to its right. After loading it
 * finds the wrapped element, looking inside a jNullableBox first. On the element's first layout
 * update it moves the element's Margin onto itself and zeroes the element's own, so the spacing
 * sits outside the border.
 */
using System.Windows;
using System.Windows.Controls;
using solbeBex.Client.Presentation.BaseControl.Validation;

namespace solbeBex.Client.Presentation.Controls
{
    public class ErrorBorder : ContentControl
    {
        /// <summary>
        /// True until the first LayoutUpdated after loading; the handler stays subscribed but does
        /// nothing after that.
        /// </summary>
        private bool firstApply;

        public ErrorBorder(){
            firstApply=true;
            DefaultStyleKey = typeof(ErrorBorder);
            ToolTip = new ToolTip { Placement = System.Windows.Controls.Primitives.PlacementMode.Right };
            Loaded += (o, eventArgs) =>
                          {
                              FrameworkElement element = null;
                              // For a jNullableBox the inner content is used. If that inner
                              // content is not a FrameworkElement, the box itself is taken.
                              var nullableBox = Content as jNullableBox;
                              if (nullableBox != null)
                                  element = nullableBox.Content as FrameworkElement;
                              if (element == null)
                                  element = Content as FrameworkElement;
                              if (element != null)
                                  element.LayoutUpdated += (sender, args) =>
                                                               {
                                                                   if (firstApply)
                                                                   {
                                                                       Margin = element.Margin;
                                                                       element.Margin = new Thickness(0);
                                                                       firstApply = false;
                                                                   }
                                                               };
                          };
        }

        /// <summary>
        /// Registered under the name ToolTip with ErrorBorder as owner; the property below hides
        /// FrameworkElement.ToolTip.
        /// </summary>
        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register("ToolTip", typeof (ToolTip), typeof (ErrorBorder));

        public ToolTip ToolTip
        {
            get { return (ToolTip) GetValue(ToolTipProperty); }
            set
            { SetValue(ToolTipProperty, value); }
        }
    }
}
