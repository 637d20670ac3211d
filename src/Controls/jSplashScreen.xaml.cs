/*
 * A splash screen whose busy state is the loading indicator's visibility. Setting IsBusy shows and
 * starts the indicator or collapses and stops it, and reading it reports whether the indicator is
 * visible; HeaderContent passes straight through to loadingContent.
 */
using System.Windows.Controls;

namespace solbeBex.Client.Presentation.Controls {

    public partial class jSplashScreen : UserControl, ISplashScreen
    {
        public jSplashScreen() {
            InitializeComponent();
        }

        #region ISplashScreen Members

        public bool IsBusy {
            get { return loading.Visibility == System.Windows.Visibility.Visible; }
            set {
                loading.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                if (value) {
                    loading.Start();
                }
                else {
                    loading.Stop();
                }
            }
        }

        public object HeaderContent {
            get { return loadingContent.Content; }
            set { loadingContent.Content = value; }
        }

        #endregion
    }
}
