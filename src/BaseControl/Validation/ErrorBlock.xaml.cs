/*
 * Shows in the text block txt the first validation error of a BaseControl, filtered by
 * BindingGroupName. On Loaded it chooses the control to watch, subscribes to its FirstErrorChanged
 * and copies the current error, and each later event refreshes the text. Setting BaseControl or
 * BaseControlName after loading moves the subscription from the old control to the new one. Before
 * loading, the setters only store the value and binding waits for OnLoaded.
 */
using System.Windows;
using System.Windows.Controls;
using solbeBex.Client.Presentation.BaseControl;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.BaseControl.Validation
{
    public partial class ErrorBlock : UserControl
    {
        /// <summary>
        /// Set once Loaded fires and never cleared.
        /// </summary>
        private bool isLoaded;
        public ErrorBlock()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        public string BindingGroupName { get; set; }

        private string _baseControlName;
        public string BaseControlName
        {
            get
            {
                return _baseControlName;
            }
            set
            {
                if (isLoaded) UnbindToBaseControl(FindNameInParentScope(_baseControlName) as BaseControl);
                _baseControlName = value;
                if (isLoaded) BindToBaseControl(FindNameInParentScope(_baseControlName) as BaseControl);
            }
        }

        private BaseControl _baseControl;
        public BaseControl BaseControl
        {
            get { return _baseControl; }
            set
            {
                if (isLoaded) UnbindToBaseControl(_baseControl);
                _baseControl = value;
                if (isLoaded) BindToBaseControl(_baseControl);
            }
        }

        /// <summary>
        /// Chooses the target by priority: an explicit BaseControl wins over BaseControlName, and
        /// both win over the nearest BaseControl ancestor found by FindAncestor. A name that
        /// resolves to something other than a BaseControl makes the direct cast throw.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            isLoaded = true;
            BaseControl bc = null;
            if (!string.IsNullOrEmpty(BaseControlName))
                bc = (BaseControl)FindNameInParentScope(BaseControlName);
            if (BaseControl != null)
                bc = BaseControl;
            if (bc == null)
                bc = this.FindAncestor<BaseControl>();
            BindToBaseControl(bc);
        }

        /// <summary>
        /// The ErrorBlock's own name scope holds only txt, so names are looked up in the scopes it
        /// stands in, its parents', from the nearest outward; the first match wins.
        /// </summary>
        private object FindNameInParentScope(string name)
        {
            for (var element = (Parent as FrameworkElement) ?? this; element != null; element = element.Parent as FrameworkElement)
            {
                var found = element.FindName(name);
                if (found != null) return found;
            }
            return null;
        }

        #region Bind to object

        private void BindToBaseControl(BaseControl baseControl)
        {
            if (baseControl != null)
            {
                // Removed first, so a control bound again on a later Loaded holds one handler.
                baseControl.FirstErrorChanged -= FirstErrorChanged;
                baseControl.FirstErrorChanged += FirstErrorChanged;
                UpdateError(baseControl);
            }
        }

        /// <summary>
        /// After unsubscribing it still copies that control's error into txt. If the new target is
        /// null, that text stays.
        /// </summary>
        private void UnbindToBaseControl(BaseControl baseControl)
        {
            if (baseControl != null)
            {
                baseControl.FirstErrorChanged -= FirstErrorChanged;
                UpdateError(baseControl);
            }
        }

        #endregion

        private void FirstErrorChanged(object sender, System.EventArgs e)
        {
            UpdateError((BaseControl)sender);
        }

        /// <summary>
        /// GetFirstError receives BindingGroupName, which is null when unset, and each call
        /// replaces the whole text.
        /// </summary>
        private void UpdateError(BaseControl sender)
        {
            txt.Text = sender.GetFirstError(BindingGroupName);
        }
    }
}
