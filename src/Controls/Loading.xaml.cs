/*
 * Plays the MainAnime storyboard from the control's resources as a loading indicator. Start begins
 * it and Stop stops it, looking it up again on each call.
 */
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace solbeBex.Client.Presentation.Controls
{
    public partial class Loading : UserControl
    {
        private Storyboard MainAnime
        {
            get { return (Storyboard)FindResource("MainAnime"); }
        }

        public Loading()
        {
            InitializeComponent();
        }
        public void Start()
        {
            MainAnime.Begin();
        }

        public void Stop()
        {
            MainAnime.Stop();
        }
    }
}
