/*
 * Hosts the application's main content, a modal overlay of stacked dialogs and a splash screen.
 * When the control has loaded, the element of the frame passed to the constructor becomes the main
 * content. ShowDialog wires a DialogControl's events and hands it to EnqueueDialog, which pushes
 * the visible dialog onto _dialogQueue and binds the new one. BindDialog wraps the dialog in a
 * Frame inside dialogGrid and sets the shared header and OK/Cancel bar from it. The visible dialog
 * is whichever Frame is Visible; closing it removes that Frame and rebinds the dialog popped from
 * _dialogQueue, or hides the overlay and re-enables main content once the stack is empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using solbeBex.Client.Presentation.BaseControl;
using solbeBex.Client.Presentation.BaseControl.Validation;
using solbeBex.Client.Presentation.Common;
using solbeBex.Client.Presentation.Controls;
using solbeBex.Client.Presentation.Util;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.ApplicationContainer {
    public partial class ApplicationContainer
        : UserControl {


        /// <summary>
        /// Supplies the main content element and the maximum sizes that BindDialog uses to cap
        /// dialogs; the constructor rejects null, so it is set from then on.
        /// </summary>
        private readonly IMainFrame _contentContainer;
        internal SuperWorker SuperWorker;

        private void StartShowingForms() {
            ShowMainContentContainer();
        }

        private void ShowMainContentContainer() {
            CheckAndSetMainContent();
        }

        /// <summary>
        /// Storyboards are looked up by key on each access, so they come from the resources merged
        /// in the constructor.
        /// </summary>
        private Storyboard dialogFadeIn {
            get { return (Storyboard) FindResource("dialogFadeIn"); }
        }

        private Storyboard dialogFadeOut {
            get { return (Storyboard) FindResource("dialogFadeOut"); }
        }

        private Storyboard FadeInOut {
            get { return (Storyboard)FindResource("FadeInOut"); }
        }

        /// <summary>
        /// When false, the overlay is shown and hidden by setting dialogContainer's visibility
        /// directly, Fade does nothing, and splash visual states change without transitions.
        /// </summary>
        public bool UseAnimation {
            get { return _useAnimation; }
            set { _useAnimation = value; }
        }
        private bool _useAnimation = true;

        /// <summary>
        /// Holds the dialogs covered by the visible one, with the most recently covered on top; the
        /// visible dialog is not in the stack but is found through ActiveDialogPresenter.
        /// </summary>
        private Stack<DialogControl> _dialogQueue = new Stack<DialogControl>();

        public ApplicationContainer(IMainFrame contentContainer) {
            if (contentContainer == null) {
                throw new ArgumentNullException("contentContainer");
            }

            _contentContainer = contentContainer;
            InitializeComponent();

            // Dictionaries are merged in this order, and for a key defined in more than one of
            // them WPF uses the one merged last.
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = SLWPFSelector.CompileResourceString("CommonDictionary.xaml") });
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = SLWPFSelector.CompileResourceString("DefaultVisualStyle.xaml") });
            Resources.MergedDictionaries.Add(SLWPFSelector.LoadVisualResource());
            Resources.MergedDictionaries.Add(new ResourceDictionary { Source = SLWPFSelector.CompileResourceString("ErrorToolTipTemplate.xaml") });
            // Main content is only set once the control has loaded, through StartShowingForms.
            Loaded += ApplicationSimpleLoaded;

            SuperWorker = new SuperWorker(this);
        }

        public IMainFrame ContentContainer {
            get { return _contentContainer; }
        }

        public bool AllowF5 { get; set; }

        private UIElement MainContent {
            get { return (UIElement)mainContent.Content; }
            set { mainContent.Content = value; }
        }

        /// <summary>
        /// Shows dialogControl above any current dialog. The caller's handlers are attached first,
        /// then handlers that close the dialog, together with any stacked dialogs that have it as
        /// ParentWindow, on data selection, or on cancel when cancel is allowed.
        /// </summary>
        internal void ShowDialog(DialogControl dialogControl, DataSelectedEventHandler dataSelectedEventHandler, MultiDataSelectedEventHandler multiDataSelectedEventHandler,
            EventHandler cancelHandler, bool allowCancel, UIElement parentWindow) {
            // A cancel handler with allowCancel false is rejected because no cancel button would
            // be shown; null handlers are simply not attached.
            if (!allowCancel && cancelHandler != null) {
                throw new ArgumentNullException("allowCancel", "You provide cancelHandler, but allowCancel is false");
            }
            if (cancelHandler != null) {
                dialogControl.CancelSelected += cancelHandler;
            }
            if (dataSelectedEventHandler != null) {
                dialogControl.DataSelected += dataSelectedEventHandler;
            }
            if (multiDataSelectedEventHandler != null) {
                dialogControl.MultiDataSelected += multiDataSelectedEventHandler;
            }

            // Both are set before EnqueueDialog because BindDialog reads AllowCancel to show the
            // cancel buttons, and CloseDialogAndChildren matches children by ParentWindow.
            dialogControl.AllowCancel = allowCancel;
            dialogControl.ParentWindow = parentWindow;
            EnqueueDialog(dialogControl);

            if (allowCancel) {
                dialogControl.CancelSelected += (sender, args) => {
                                                    CloseDialogAndChildren((DialogControl)sender);
                };
            }

            dialogControl.DataSelected += (sender, data) => {
                                              CloseDialogAndChildren((DialogControl)sender);
            };

            dialogControl.MultiDataSelected += (sender, data) => {
                                                        CloseDialogAndChildren((DialogControl)sender);
            };
        }

        /// <summary>
        /// If parent is the visible dialog it is simply dequeued, which reveals the next stacked
        /// dialog. Otherwise its stacked children are closed first, recursively, and then its Frame
        /// is removed and it is taken out of _dialogQueue.
        /// </summary>
        private void CloseDialogAndChildren(DialogControl parent) {
            if (Dialog == parent) {
                DequeueDialog();
                return;
            }

            // Where is lazy and runs over the stack instance held at this point; the recursive
            // calls assign a new Stack to _dialogQueue instead of changing this instance.
            IEnumerable<DialogControl> childrenDialogs = _dialogQueue.Where(d => d.ParentWindow == parent);

            foreach (DialogControl child in childrenDialogs) {
                // Unbinding keeps a closed child from still driving the shared OK button.
                UnbindDialog(child);
                CloseDialogAndChildren(child);
            }

            {
                // Stack has no Remove, so the stack is copied to a list and rebuilt. ToArray
                // yields top first and the Stack constructor pushes in order, so the list is
                // pushed bottom first to keep the order of the dialogs left.
                var tmp = _dialogQueue.ToArray().ToList();
                PopDialog(parent);
                tmp.Remove(parent);
                tmp.Reverse();
                _dialogQueue = new Stack<DialogControl>(tmp);
            }
        }

        /// <summary>
        /// PushDialog collapses the current Frame before it shows another, so the first Visible
        /// child is the dialog on top; the result is null when no Frame is visible.
        /// </summary>
        internal Frame ActiveDialogPresenter {
            get { return (Frame)dialogGrid.Children.Cast<FrameworkElement>().FirstOrDefault(child => child.Visibility == Visibility.Visible); }
        }

        public DialogControl Dialog {
            get {
                if (ActiveDialogPresenter == null) {
                    return null;
                }
                return ActiveDialogPresenter.Content as DialogControl;
            }
        }

        /// <summary>
        /// Subscribed only to the bound dialog's OkEnableChanged, so only the visible dialog drives
        /// the shared OK button.
        /// </summary>
        private void SetOkEnabled(bool val) {
            okCancel.OkIsEnabled = val;
        }

        /// <summary>
        /// The covered dialog is unbound before it is pushed, so it stops driving okCancel until it
        /// is popped and bound again. The overlay is faded in or made visible even when it is
        /// already showing.
        /// </summary>
        private void EnqueueDialog(DialogControl dialogControl) {
            if (Dialog != null) {
                UnbindDialog(Dialog);
                _dialogQueue.Push(Dialog);
            }
            BindDialog(dialogControl);
            if (UseAnimation) {
                dialogFadeIn.Begin();
            }
            else {
                dialogContainer.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Makes dialogControl's Frame the only visible one: the current Frame is collapsed and
        /// disabled, or for a first dialog the main content is disabled. A dialog without a Frame
        /// ancestor gets a new Frame in dialogGrid; a dialog popped back still sits in its
        /// collapsed Frame, which is shown again.
        /// </summary>
        private void PushDialog(DialogControl dialogControl) {
            if (Dialog != null) {
                Frame frame = ActiveDialogPresenter;
                frame.Visibility = Visibility.Collapsed;
                frame.IsEnabled = false;
            }
            else {
                DisableMainContent();
            }

            var contentPresenter = dialogControl.FindAncestor<Frame>();
            if (contentPresenter == null) {
                contentPresenter = new Frame { Content = dialogControl };
                dialogGrid.Children.Add(contentPresenter);
                return;
            }

            contentPresenter.Visibility = Visibility.Visible;
            contentPresenter.IsEnabled = true;


        }

        /// <summary>
        /// Removes the visible dialog's Frame. If dialogs are left, the top one is popped and
        /// bound, and PushDialog then finds no visible Frame and shows that dialog's existing
        /// Frame. If none are left, the overlay is hidden.
        /// </summary>
        private void DequeueDialog() {
            if (Dialog != null) {
                UnbindDialog(Dialog);
                PopDialog(Dialog);
            }

            if (_dialogQueue.Count > 0) {
                var dialog = _dialogQueue.Pop();
                BindDialog(dialog);
                return;
            }
            HideDialog();
        }

        /// <summary>
        /// Removes only the Frame from dialogGrid; callers update _dialogQueue themselves.
        /// </summary>
        private void PopDialog(DialogControl dialog) {
            var activeElement = dialog.FindAncestor<Frame>();
            dialogGrid.Children.Remove(activeElement);
        }

        /// <summary>
        /// The Frames are cleared and main content is enabled at once, while the fade-out
        /// storyboard is only started.
        /// </summary>
        private void HideDialog() {
            if (UseAnimation) {
                dialogFadeOut.Begin();
            }
            else {
                dialogContainer.Visibility = Visibility.Collapsed;
            }

            dialogGrid.Children.Clear();
            EnableMainContent();
        }

        private void EnableMainContent() {
            mainContent.IsEnabled = true;
        }

        private void DisableMainContent() {
            mainContent.IsEnabled = false;
        }

        /// <summary>
        /// Unbinds the visible dialog, empties _dialogQueue, hides the overlay and clears the
        /// presenters, so no closed dialog comes back.
        /// </summary>
        public void CloseAllDialogs() {
            if (Dialog != null) {
                UnbindDialog(Dialog);
            }
            _dialogQueue.Clear();
            HideDialog();
        }

        /// <summary>
        /// Applies the dialog's settings to the shared chrome around it: size limits, scrolling,
        /// header and OK/Cancel bar. It runs both for a new dialog and for one popped back from the
        /// stack, so every setting is assigned again each time.
        /// </summary>
        private void BindDialog(DialogControl dialogControl) {
            okCancel.Width = dialogControl.Width;
            PushDialog(dialogControl);

            // DoWorkByDialog dialogs are shown with zero opacity, for a new dialog and for one
            // popped back alike. Opacity is a 0 to 1 value, so 100 simply means fully opaque.
            if (dialogControl is BaseControl.Advanced.DoWorkByDialog) {
                dialogContainer.Opacity = 0;
            }
            else {
                dialogContainer.Opacity = 100;
            }

            // AutoSize dialogs are centred at their own size and scroll as needed; other dialogs
            // stretch to fill the space and do not scroll.
            if (dialogControl.AutoSize) {
                dlgPlusHeader.HorizontalAlignment = HorizontalAlignment.Center;
                dlgPlusHeader.VerticalAlignment = VerticalAlignment.Center;

                dialogScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
                dialogScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            }
            else {
                dlgPlusHeader.HorizontalAlignment = HorizontalAlignment.Stretch;
                dlgPlusHeader.VerticalAlignment = VerticalAlignment.Stretch;

                dialogScroll.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
                dialogScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
            }

            if (_contentContainer != null) {
                if (!dialogControl.AutoSize) {
                    // The smaller limit wins: for example, a container MaxWidth of 1000 and a
                    // dialog MaxWidth of 600 give 600. AutoSize dialogs take only the container's
                    // limits.
                    dlgPlusHeader.MaxWidth = Math.Min(_contentContainer.GetFrameworkElement().MaxWidth, dialogControl.MaxWidth);
                    dlgPlusHeader.MaxHeight = Math.Min(_contentContainer.GetFrameworkElement().MaxHeight, dialogControl.MaxHeight);
                }
                else {
                    dlgPlusHeader.MaxWidth = _contentContainer.GetFrameworkElement().MaxWidth;
                    dlgPlusHeader.MaxHeight = _contentContainer.GetFrameworkElement().MaxHeight;
                }
            }

            okCancel.errorBox.BaseControl = dialogControl;

            // The header is shown when there is either an icon or a non-empty title.
            if (dialogControl.Icon != null || !String.IsNullOrEmpty(dialogControl.Title)) {
                dlgHeader.Image = dialogControl.Icon;
                dlgHeader.Header = dialogControl.Title;
                dlgHeader.Visibility = Visibility.Visible;
            }
            else {
                dlgHeader.Visibility = Visibility.Collapsed;
            }

            okCancel.Visibility = dialogControl.IsStandartOkCancelEnabled ? Visibility.Visible : Visibility.Collapsed;

            SetCancelIsVisible(dialogControl.AllowCancel);
            // OK is reset to enabled before the dialog checks its own state, so a value left by
            // the previous dialog does not carry over.
            dialogControl.OkEnableChanged += SetOkEnabled;
            okCancel.OkIsEnabled = true;
            dialogControl.CheckIsOkEnabled();

            okCancel.OkIsVisible = dialogControl.IsOkVisible;
            okCancel.BaseControl = dialogControl;
            okCancel.OkContent = dialogControl.OkContent;
            okCancel.CancelContent = dialogControl.CancelContent;

        }

        /// <summary>
        /// The Cancel button on the bar and the upper close button are shown or hidden together.
        /// </summary>
        private void SetCancelIsVisible(bool value) {
            okCancel.CancelIsVisible = value;
            upperCloseButton.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Removes only SetOkEnabled; the closing handlers attached in ShowDialog stay on the
        /// dialog.
        /// </summary>
        private void UnbindDialog(IDialogControl dialogControl) {
            dialogControl.OkEnableChanged -= SetOkEnabled;
        }

        /// <summary>
        /// Closes the visible dialog without raising its cancel or data events, and reveals the
        /// previous stacked dialog if there is one.
        /// </summary>
        public void CloseDialog() {
            DequeueDialog();
        }

        /// <summary>
        /// Forwards OK to the visible dialog and throws InvalidOperationException when no dialog is
        /// shown.
        /// </summary>
        private void dialogOk_Clicked(object sender, EventArgs e) {
            if (Dialog != null) {
                Dialog.OkClicked();
            }
            else {
                throw new InvalidOperationException("Нажали ok, но не было диалога");
            }
        }

        private void dialogCancel_Clicked(object sender, EventArgs e) {
            CloseCurrentDialog();
        }

        /// <summary>
        /// The bar's Cancel button and the upper close button both lead here; with no dialog shown
        /// it throws InvalidOperationException.
        /// </summary>
        private void CloseCurrentDialog() {
            if (Dialog != null) {
                Dialog.CancelClicked();
            }
            else {
                throw new InvalidOperationException("Нажали Cancel, но не было диалога");
            }
        }

        /// <summary>
        /// The getter casts the first child of splashScreen, so it throws while splashScreen has no
        /// child; the setter replaces whatever child is there.
        /// </summary>
        public ISplashScreen SplashScreen {
            get { return (ISplashScreen)splashScreen.Children[0]; }
            set {
                splashScreen.Children.Clear();
                splashScreen.Children.Add((UIElement)value);
            }
        }

        /// <summary>
        /// A string is wrapped in a bold 14-point TextBlock with a margin of 10; any other content
        /// becomes the header as it is.
        /// </summary>
        internal void ShowSplashScreen(object content) {
            if (content is string) {
                content = new TextBlock {
                                            Text = (string)content,
                                            FontSize = 14,
                                            FontWeight = FontWeights.Bold,
                                            Margin = new Thickness(10)
                                        };
            }

            SplashScreen.HeaderContent = content;

            // The splashScreen grid is collapsed until its visual state shows it, whatever splash
            // screen it holds; UseAnimation only decides the transitions.
            VisualStateManager.GoToState(this, "SplashScreenVisible", UseAnimation);

            SplashScreen.IsBusy = true;
        }

        /// <summary>
        /// IsBusy is cleared before the state change, and again when the hide animation completes.
        /// </summary>
        internal void HideSplashScreen() {
            SplashScreen.IsBusy = false;
            VisualStateManager.GoToState(this, "SplashScreenInvisible", UseAnimation);
        }

        private void splashScreenHide_Completed(object sender, EventArgs e) {
            SplashScreen.IsBusy = false;
        }

        public void Fade() {
            if (UseAnimation) {
                FadeInOut.Begin();
            }
        }


        private void ApplicationSimpleLoaded(object sender, RoutedEventArgs e) {
            StartShowingForms();
        }

        /// <summary>
        /// The container's element becomes the main content, and this control takes the same
        /// Language as that element.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private void CheckAndSetMainContent() {
            FrameworkElement ce = _contentContainer.GetFrameworkElement();

            MainContent = ce;

            Language = ce.Language;
        }

        /// <summary>
        /// Keeps the OK/Cancel bar as wide as the dialog content, replacing the dialog Width set in
        /// BindDialog.
        /// </summary>
        private void dialogContentSizeChanged(object sender, SizeChangedEventArgs e) {
            okCancel.Width = e.NewSize.Width;
        }

        /// <summary>
        /// Only Escape is passed to the dialog's default-button handling; other keys are ignored
        /// here.
        /// </summary>
        private void okCancel_Key(object sender, KeyEventArgs e) {
            if (e.Key == Key.Escape) {
                if (Dialog != null) {
                    Dialog.ProcessDefaultButtons(e);
                }
            }
        }

        private void upperCloseDialog_Clicked(object sender, RoutedEventArgs e) {
            CloseCurrentDialog();
        }

    }

}
