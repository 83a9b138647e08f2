/*
 * Code-behind for the main ribbon window, tying docking, window and ribbon events to the MainModel
 * taken from the DataContext. On load it caches the model and its sub-models, runs the model's
 * init, and starts the SimConnect client when settings enable it. On unload it stops that client
 * and saves settings. The dock layout is loaded when the docking control loads and saved after
 * each layout change. An enabled single-purpose mode (map, instruments, radio stack, G1000) takes
 * priority over the main layout, and MainDockIsReady is held false during a change so the main
 * layout is saved only once the change has ended.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using DorneZa.SimLauncherX.Modules.FlightData;
using DorneZa.SimLauncherX.Modules.HardwareMonitor;
using DorneZa.SimLauncherX.Modules.Kml;
using DorneZa.SimLauncherX.Modules.Map;
using DorneZa.SimLauncherX.Modules.MissedApproach;
using DorneZa.SimLauncherX.Modules.ModelMatching;
using DorneZa.SimLauncherX.Modules.Orbx;
using DorneZa.SimLauncherX.Modules.OverlayAirports;
using DorneZa.SimLauncherX.Modules.OverlayNdbs;
using DorneZa.SimLauncherX.Modules.OverlayStates;
using DorneZa.SimLauncherX.Modules.OverlayVors;
using DorneZa.SimLauncherX.Modules.Placemarks;
using DorneZa.SimLauncherX.Modules.Profiles;
using DorneZa.SimLauncherX.Modules.SimConnectClient;
using DorneZa.SimLauncherX.Modules.Updates;
using DorneZa.SimLauncherX.Modules.WorldCameras;
using DorneZa.SimLauncherX.Utilities;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
	public partial class MainView : RadRibbonWindow
	{
        #region Fields

        private readonly ILogger _logger;
        /// <summary>
        /// Latch recording that MainDockIsReady was true when a layout change started. The end
        /// handler restores the flag from it and then clears it.
        /// </summary>
        private bool _restoreDockReady;

        #endregion Fields

        #region Constructors

        public MainView()
        {
            InitializeComponent();
            _logger = LoggerService.GetLogger(this);
            // Runs after InitializeComponent, so the elements declared in XAML already exist.
            PrepareUiInModules();
        }

        #endregion Constructors

        #region Methods

        #region EventHandling

        /// <summary>
        /// Restores dock readiness, then saves the layout for whichever mode is active. Modes are
        /// checked in a fixed order and only the first enabled one is saved. The main layout file
        /// is written only when no mode is enabled and the dock is ready.
        /// </summary>
        private void xRadDockingLayoutChangeEnded(object sender, EventArgs e)
        {
            if (MainModel == null)
            {
                return;
            }

            // This must run before the checks below, or the final branch would still see
            // MainDockIsReady as false and the main layout would never be saved.
            if (_restoreDockReady)
            {
                MainModel.MainDockIsReady = true;
                _restoreDockReady = false;
            }

            if (MainModel.MapOnlyModel != null && MainModel.MapOnlyModel.Enable)
            {
                SaveMapOnlyLayout();
            }
            else if (MainModel.InstrumentsOnlyModel != null && MainModel.InstrumentsOnlyModel.Enable)
            {
                SaveInstrumentsOnlyLayout();
            }
            else if (MainModel.RadioStackOnlyModel != null && MainModel.RadioStackOnlyModel.Enable)
            {
                SaveRadioStackOnlyLayout();
            }
            else if (MainModel.G1000OnlyModel != null && MainModel.G1000OnlyModel.Enable)
            {
                SaveG1000OnlyLayout();
            }
            else if (MainModel.MainDockIsReady)
            {
                TryToSaveLayout(FileIo.MainLayoutFile);
            }
        }

        private void xRadDockingLayoutChangeStarted(object sender, EventArgs e)
        {
            if (MainModel == null)
            {
                return;
            }

            // The OR keeps the latch true if a second start event arrives before an end event,
            // when MainDockIsReady has already been set false by the first.
            _restoreDockReady = _restoreDockReady || MainModel.MainDockIsReady;
            MainModel.MainDockIsReady = false;
        }

        /// <summary>
        /// Picks the first enabled mode layout, in the same order the save handler uses. Otherwise
        /// it loads the saved main layout and falls back to the default when that load reports
        /// failure.
        /// </summary>
        private void xRadDockingLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                _logger.Trace("MainView.RadDockingLoaded: Loading Layout...");
                if (MainModel.MapOnlyModel.Enable)
                {
                    LoadMapOnlyLayout();
                }

                else if (MainModel.InstrumentsOnlyModel.Enable)
                {
                    LoadInstrumentsOnlyLayout();
                }

                else if (MainModel.RadioStackOnlyModel.Enable)
                {
                    LoadRadioStackOnlyLayout();
                }

                else if (MainModel.G1000OnlyModel.Enable)
                {
                    LoadG1000OnlyLayout();
                }

                else if (!TryToLoadLayout())
                {
                    SetDefaultLayout();
                }

                // Reached only when a load path finishes without throwing, so after an exception
                // the dock stays not ready and main-layout saves are skipped.
                MainModel.MainDockIsReady = true;
                _logger.Trace("MainView.RadDockingLoaded: Layout loaded.");
            }
            catch (Exception ex)
            {
                // Any exception, including one from a null sub-model, is logged here rather than
                // propagated.
                _logger.Error("MainView.RadDockingLoaded: Exception occured while loading Layout.", ex);
            }
        }

        private void xRadDockingPaneStateChange(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            ShowAppropriateRibbonTab();
        }

        private void xMainViewContentRendered(object sender, EventArgs e)
        {
            SetMinMaxSize();
        }

        private void xMainViewUnloaded(object sender, RoutedEventArgs e)
        {
            // The missed-approach flag is set only when both the transition file and the
            // missed-approach file exist.
            if (FileIo.TransitionFile.Exists && FileIo.MissedApproachFile.Exists)
            {
                MainModel.LaunchModel.MissedApproachExists = true;
            }

            // The client is stopped before settings are saved, and only when SimConnect is
            // enabled, matching the condition used to start it on load.
            if (MainModel.SettingsModel.SimConnectEnabled)
            {
                MainModel.SimConnectClientModel.Stop();
            }

            MainModel.SettingsModel.Save();
        }

        private void xMainViewLoaded(object sender, RoutedEventArgs e)
        {
            // The as cast yields null for any other DataContext type, and the lines below
            // dereference the result, so the DataContext must be a MainModel.
            MainModel = DataContext as MainModel;
            SettingsModel = MainModel.SettingsModel;
            IInstrumentsOnlyModel = MainModel.InstrumentsOnlyModel;
            IRadioStackOnlyModel = MainModel.RadioStackOnlyModel;
            IG1000OnlyModel = MainModel.G1000OnlyModel;
            MainModel.ManageGlobalVariables();

            MainModel.WindowModel.WindowsWith(this);

            LaunchTextBoxes.UpdateBxFormats(this);

            // When init fails, the app is flagged for restart and this window is closed.
            if (!MainModel.Init())
            {
                App.IsRestartRequired = true;
                Close();
            }

            if (MainModel.SettingsModel.SimConnectEnabled)
            {
                MainModel.SimConnectClientModel.Init();
            }
        }

        private void xMainViewSizeChanged(object sender, SizeChangedEventArgs e)
        {
            SetMinMaxSize();
        }

        private void xShowRibbonGridMouseEnter(object sender, MouseEventArgs e)
        {
            // Each mouse entry flips the ribbon between minimized and expanded rather than only
            // expanding it.
            rvMain.IsMinimized = !rvMain.IsMinimized;
        }

        private void xRadDockingActivePaneChanged(object sender, ActivePangeChangedEventArgs e)
        {
            ShowAppropriateRibbonTab();
        }

        /// <summary>
        /// Selects the ribbon tab for the first pane that is both active and on screen, in the
        /// listed order. If no pane matches, the current selection is left as it is.
        /// </summary>
        private void ShowAppropriateRibbonTab()
        {
            if (xMapPane.IsActive && xMapPane.IsOnScreen)
            {
                MapGroup.IsSelected = true;
            }
            else if (xFlightsPane.IsActive && xFlightsPane.IsOnScreen)
            {
                FlightGroup.IsSelected = true;
            }
            else if (xFlightPlansPane.IsActive && xFlightPlansPane.IsOnScreen)
            {
                FlightPlanGroup.IsSelected = true;
            }
            else if (xProfilesPane.IsActive && xProfilesPane.IsOnScreen)
            {
                ProfileGroup.IsSelected = true;
            }
            else if (xAircraftPane.IsActive && xAircraftPane.IsOnScreen)
            {
                AircraftGroup.IsSelected = true;
            }
            else if (xFuelPayloadPane.IsActive && xFuelPayloadPane.IsOnScreen)
            {
                FuelPayloadGroup.IsSelected = true;
            }
            else if (xSystemsPane.IsActive && xSystemsPane.IsOnScreen)
            {
                SystemsGroup.IsSelected = true;
            }
            else if (xAirportsPane.IsActive && xAirportsPane.IsOnScreen)
            {
                AirportsGroup.IsSelected = true;
            }
            else if (xTimePane.IsActive && xTimePane.IsOnScreen)
            {
                TimeGroup.IsSelected = true;
            }
            else if (xWeatherPane.IsActive && xWeatherPane.IsOnScreen)
            {
                WeatherGroup.IsSelected = true;
            }
            else if (xRadioStackPane.IsActive && xRadioStackPane.IsOnScreen)
            {
                RadioStackGroup.IsSelected = true;
            }
            else if (xLaunchPane.IsActive && xLaunchPane.IsOnScreen)
            {
                LaunchGroup.IsSelected = true;
            }
            else if (xInstrumentsPane.IsActive && xInstrumentsPane.IsOnScreen)
            {
                InstrumentsGroup.IsSelected = true;
            }
            else if (xG1000Pane.IsActive && xG1000Pane.IsOnScreen)
            {
                G1000Group.IsSelected = true;
            }
        }

        #endregion EventHandling

        #region Window

        /// <summary>
        /// Called on first render and on every size change.
        /// </summary>
        private void SetMinMaxSize()
        {
            if (WindowState == WindowState.Maximized)
            {
                var resolution = Win32.GetScreenResolution();
                // Adds 16 to each screen dimension. For example, 1920×1080 gives a maximum of
                // 1936×1096, and that same size becomes the right and bottom glass thickness.
                var maxWidth = resolution.Width + 16;
                var maxHeight = resolution.Height + 16;
                MaxWidth = maxWidth;
                MaxHeight = maxHeight;

                BusinessLogic.SetAeroGlassSize(new Thickness(0, 0, maxWidth, maxHeight));

                BusinessLogic.MaximizeWindow(this);
            }
            else
            {
                // Outside the maximized state, the glass margin is reset to zero on all sides.
                BusinessLogic.SetAeroGlassSize(new Thickness(0));
            }
        }

        #endregion Window

        #region Ribbon

        private void RadToolsMenuItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            if (MainModel != null)
            {
                // The clicked menu item's Name is the identifier handed to the model to choose
                // which program to run.
                MainModel.ExecuteExternalProgram(((RadMenuItem) sender).Name);
            }
        }

        private void RadMenuItemClick(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            var radMenuItem = (RadMenuItem) sender;
            // Only items whose Name appears in MakaiPoi.Items open the model-matching view, with
            // that name as the command parameter. Any other item is ignored.
            if (MainModel.OtherModel.MakaiPoi.Items.Contains(radMenuItem.Name))
            {
                ModelMatchingModel.GetInstance.OpenViewCommand.Execute(radMenuItem.Name);
            }
        }

        #endregion Ribbon

        #endregion Methods
    }
}
