/*
 * Main frame that shows one BaseControl page at a time in a ContentPresenter that a subclass
 * supplies. LoadInitialData creates the SuperWorker and, outside the designer, shows the
 * subclass's default page. Navigate and ShowPage both end in SetCurrentContent, which asks the
 * parent application container to fade and then replaces the presenter's content. CurrentContent
 * reads that content back.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using solbeBex.Client.Presentation.ApplicationContainer;
using solbeBex.Client.Presentation.BaseControl;
using solbeBex.Client.Presentation.Util;

namespace solbeBex.Client.Presentation
{
    public class ContentContainerBase : DataControl, IMainFrame
    {
        /// <summary>
        /// Null until LoadInitialData runs, so the SuperWorker property returns null before then
        /// too.
        /// </summary>
        internal SuperWorker _superWorker;

        public override void LoadInitialData()
        {
            _superWorker = new SuperWorker(this);
            // In the designer no page is shown, so GetDefaultPage and GetMainContentPresenter are
            // not called there.
            if (!DesignerProperties.GetIsInDesignMode(this))
                ShowPage(GetDefaultPage());
        }

        protected virtual BaseControl.BaseControl GetDefaultPage()
        {
            throw new NotImplementedException("You must override GetDefaultPage");
        }

        /// <summary>
        /// Virtual so a subclass can intercept page changes. Navigate goes through it, while
        /// calling SetCurrentContent directly skips it.
        /// </summary>
        public virtual void ShowPage(BaseControl.BaseControl control)
        {
            SetCurrentContent(control);
        }

        /// <summary>
        /// Show the specified page
        /// </summary>
        public void SetCurrentContent(BaseControl.BaseControl control)
        {
            ParentApplicationContainer.Fade();
            ContentPresenter presenter = TryGetMainContentPresenter();
            presenter.Content = control;
        }

        public BaseControl.BaseControl CurrentContent
        {
            get
            { 
                // Null when the presenter is empty or holds content that is not a BaseControl.
                return TryGetMainContentPresenter().Content as BaseControl.BaseControl; 
            }
        }

        private ContentPresenter TryGetMainContentPresenter()
        {
            var presenter = GetMainContentPresenter();
            // A null presenter is reported as NotImplementedException, the same way as a missing
            // override.
            if (presenter == null)
                throw new NotImplementedException("You must return ContentPresenter control, where the controls will be shown.");
            return presenter;
        }
        protected virtual ContentPresenter GetMainContentPresenter()
        {
            throw new NotImplementedException("You must override GetMainContentPresenter");
        }

        public FrameworkElement GetFrameworkElement()
        {
            return this;
        }

        public void Navigate(BaseControl.BaseControl baseControl)
        {
            ShowPage(baseControl);
        }

        public SuperWorker SuperWorker { get { return _superWorker; } }
    }
}
