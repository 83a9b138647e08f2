using System;
using System.Windows;
using System.Windows.Media;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Properties;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// The program's start: reads the command line and sends the session end on to the main window.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The simulator named on the command line (/fsx or /p3d); None starts with the last current profile.
        /// </summary>
        public static Simulator SimArgument = Simulator.None;

        /// <summary>
        /// Closed by the main window once the profiles are loaded.
        /// </summary>
        public static ISplashScreen splashScreen = new NoSplashScreen();

        protected override void OnStartup(StartupEventArgs e)
        {
            DispatcherHelper.Initialize();
            SimArgument = ParseSimArgument(e.Args);
            // The saved accent colour, before MainViewModel starts from the palette's and the main
            // window applies the theme.
            Windows8Palette.Palette.AccentColor = (Color)ColorConverter.ConvertFromString(Settings.Default.Windows8AccentColor);
            base.OnStartup(e);
        }

        protected override void OnSessionEnding(SessionEndingCancelEventArgs e)
        {
            Messenger.Default.Send(new ApplicationSessionEndingMessage(this));
            base.OnSessionEnding(e);
        }

        /// <summary>
        /// The last of /fsx and /p3d (case-insensitive, also with '-') wins; anything else is ignored.
        /// </summary>
        public static Simulator ParseSimArgument(string[] args)
        {
            var simulator = Simulator.None;
            foreach (var arg in args)
            {
                switch (arg.TrimStart('/', '-').ToLowerInvariant())
                {
                    case "fsx":
                        simulator = Simulator.FSX;
                        break;
                    case "p3d":
                        simulator = Simulator.Prepar3D;
                        break;
                }
            }
            return simulator;
        }

        /// <summary>
        /// There is no splash window; LoadComplete has nothing to close.
        /// </summary>
        private class NoSplashScreen : ISplashScreen
        {
            public void LoadComplete()
            {
            }
        }
    }
}
