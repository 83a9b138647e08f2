/*
 * Holds the state of the main ribbon window. This includes static install flags and paths shared
 * process-wide, private layout and busy flags, and a typed view of the window's data context.
 * Read-only accessors let outside code reach the four masked filter inputs.
 */
using Microsoft.Win32;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Views;
using DorneZa.SimLauncherX.ViewModel;
using NLog;
using System.Windows;
using Telerik.Windows.Controls;
using System.Windows.Controls;

namespace DorneZa.SimLauncherX {
    public partial class MainView : RadRibbonWindow {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private bool resetLayout;
        private bool restartingToDefault;
        private bool loadingLayout = false;
        /// <summary>
        /// These are static, so every MainView instance and any other class read the same values,
        /// which start false or empty until assigned.
        /// </summary>
        public static bool FsxInstalled = false;
        public static bool P3dInstalled = false;
        public static string FsxPath = string.Empty;
        public static string P3dPath = string.Empty;
        public MainViewModel Vm {
            get {
                // This direct cast throws InvalidCastException if the DataContext holds another
                // type, and yields null if it is unset.
                return (MainViewModel)this.DataContext;
            }
        }
        private Window window;
        private int busyCount;
        private bool isRibbonMinimized;
        private GalaSoft.MvvmLight.Command.RelayCommand<string> qatClickCommand;

        /// <summary>
        /// Returns the element itself, so callers outside the window can work with the filter input
        /// directly.
        /// </summary>
        public Telerik.Windows.Controls.RadMaskedTextInput AircraftFilter {
            get { return xAircraftFilter; }
        }

        public Telerik.Windows.Controls.RadMaskedTextInput AirportFilter {
            get { return xAirportFilter; }
        }

        public Telerik.Windows.Controls.RadMaskedTextInput FlightFilter {
            get { return xFlightFilter; }
        }

        public Telerik.Windows.Controls.RadMaskedTextInput FlightPlanFilter {
            get { return xFlightPlanFilter; }
        }
    }
}
