using GalaSoft.MvvmLight.Threading;
using SlxServer.Properties;
using SlxServer.ViewModel;
using System.Windows;

namespace SlxServer
{
    /// <summary>
    /// The main window's binding to Locator.Main makes the MainViewModel, which starts listening.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherHelper.Initialize();

            // Takes the previous version's settings over once; Reset sets UpdateSettings to false
            // so the restarted process keeps the defaults.
            if (Settings.Default.UpdateSettings) {
                Settings.Default.Upgrade();
                Settings.Default.UpdateSettings = false;
            }
            Settings.Default.Save();

            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            ((ViewModelLocator)Resources["Locator"]).Main.Dispose();
            ViewModelLocator.Cleanup();
            base.OnExit(e);
        }
    }
}
