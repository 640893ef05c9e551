namespace Dial.PlugIns.Standard.Offline
{
    /// <summary>
    /// Shown while the catalogue is read; App hides and closes it once the main window is up.
    /// </summary>
    public partial class SplashScreen
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
