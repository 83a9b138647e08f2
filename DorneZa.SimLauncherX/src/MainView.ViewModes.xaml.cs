/*
 * Persists the window's view state and adds the ribbon event handlers for the main window. It also
 * switches between four full-window modes: map, instruments, radio stack and G1000. SaveSettings
 * copies check-box states, window geometry, mode flags and a bitmask of quick-access items into
 * Settings.Default, then saves Telerik persistence and the layout. Each mode lifts its view out of
 * its docking pane into xPaneOnlyGrid and hides the ribbon; leaving the mode puts the view back.
 * The fields mapOnly, instrumentsOnly, radioStackOnly, g1000Only, isRibbonMinimized,
 * isMiniMapExpanded and footerVisible are shared by the save, load and mode-switch code.
 */
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Properties;
using GalaSoft.MvvmLight.Messaging;
using System;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using NLog;
using Telerik.Windows.Controls.Map;
using System.Windows.Media.Animation;
using Telerik.Windows.Persistence.Storage;
using System.Windows;

namespace DorneZa.SimLauncherX
{
    /// <summary>
    /// Interaction logic for MainView.xaml
    /// </summary>
    public partial class MainView : RadRibbonWindow
    {
        private void SaveSettings()
        {
            // Any exception skips every later step, including Settings.Default.Save,
            // SaveFloatingPaneSize and SaveLayout. For example, a null IsChecked read through
            // .Value throws and is only logged.
            try
            {
                // General
                Settings.Default.OldVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();
                Settings.Default.TopMost = Topmost;
                Settings.Default.AlwaysOnTop = xAlwaysOnTop.IsChecked.Value;
                Settings.Default.ActivePane = xMapPane.Name;
                // Stored as a bool that is true only when maximized. A minimized window is saved
                // as false, the same as a normal one.
                Settings.Default.WindowState = WindowState == System.Windows.WindowState.Maximized ? true : false;
                // RestoreBounds holds the normal-state rectangle, so a maximized window still
                // saves its size from before it was maximized.
                Settings.Default.WindowBounds = RestoreBounds.ToString();
                Settings.Default.MapOnly = mapOnly;
                Settings.Default.InstrumentsOnly = instrumentsOnly;
                Settings.Default.RadioStackOnly = radioStackOnly;
                Settings.Default.G1000Only = g1000Only;
                Settings.Default.IsRibbonMinimized = mapOnly ? isRibbonMinimized : false;
                Settings.Default.IsMiniMapExpanded = mapOnly ? isMiniMapExpanded : true;

                // Map
                Settings.Default.ShowAirspacesA = xAirspacesAMenuItem.IsChecked;
                Settings.Default.ShowAirspacesB = xAirspacesBMenuItem.IsChecked;
                Settings.Default.ShowAirspacesC = xAirspacesCMenuItem.IsChecked;
                Settings.Default.ShowAirspacesD = xAirspacesDMenuItem.IsChecked;
                Settings.Default.ShowAirspacesE = xAirspacesEMenuItem.IsChecked;
                Settings.Default.ShowAirspacesF = xAirspacesFMenuItem.IsChecked;
                Settings.Default.ShowAirspacesG = xAirspacesGMenuItem.IsChecked;
                Settings.Default.ShowAirspacesCenter = xAirspacesCenterMenuItem.IsChecked;
                Settings.Default.ShowAirspacesMoa = xAirspacesMoaMenuItem.IsChecked;
                Settings.Default.ShowAirspacesRestricted = xAirspacesRestrictedMenuItem.IsChecked;
                Settings.Default.ShowAirspacesProhibited = xAirspacesProhibitedMenuItem.IsChecked;
                Settings.Default.ShowAirspacesWarning = xAirspacesWarningMenuItem.IsChecked;
                Settings.Default.ShowAirspacesAlert = xAirspacesAlertMenuItem.IsChecked;
                Settings.Default.ShowAirspacesDanger = xAirspacesDangerMenuItem.IsChecked;
                Settings.Default.ShowAirspacesNationalPark = xAirspacesNationalParkMenuItem.IsChecked;
                Settings.Default.ShowAirspacesModeC = xAirspacesModeCMenuItem.IsChecked;
                Settings.Default.ShowAirspacesRadar = xAirspacesRadarMenuItem.IsChecked;
                Settings.Default.ShowAirspacesTraining = xAirspacesTrainingMenuItem.IsChecked;
                Settings.Default.ShowFlightAircraft = xShowFlightAircraft.IsChecked.Value;
                Settings.Default.ShowUserAircraft = xShowUserAircraft.IsChecked.Value;
                Settings.Default.ShowUserAircraftWind = xShowUserAircraftWind.IsChecked.Value;
                Settings.Default.BeepOnWaypointPassed = xBeepOnNextWaypointPassed.IsChecked.Value;
                Settings.Default.ShowAiTraffic = xShowAiTraffic.IsChecked.Value;
                Settings.Default.ShowSelectedFlightPlan = xShowSelectedFlightPlan.IsChecked.Value;
                Settings.Default.ShowActiveFlightPlan = xShowActiveFlightPlan.IsChecked.Value;
                Settings.Default.ShowRequestedFlightPlan = xShowRequestedFlightPlan.IsChecked.Value;
                Settings.Default.ShowAllAircraftVariations = xShowAllAircraftVariations.IsChecked.Value;
                Settings.Default.ShowAircraftGridView = xShowAircraftGridView.IsChecked.Value;
                Settings.Default.ShowAirports = xShowAirports.IsChecked.Value;
                Settings.Default.ShowTaxiWays = xShowTaxiWays.IsChecked.Value;
                Settings.Default.ShowParkings = xShowParkings.IsChecked.Value;
                Settings.Default.ShowRunways = xShowRunways.IsChecked.Value;
                Settings.Default.ShowHelipads = xShowHelipads.IsChecked.Value;
                Settings.Default.ShowVors = xShowVors.IsChecked.Value;
                Settings.Default.ShowIlss = xShowIlss.IsChecked.Value;
                Settings.Default.ShowNdbs = xShowNdbs.IsChecked.Value;
                Settings.Default.ShowMarkers = xShowMarkers.IsChecked.Value;
                Settings.Default.ShowNamedWaypoints = xShowNamedWaypoints.IsChecked.Value;
                Settings.Default.ShowUnnamedWaypoints = xShowUnnamedWaypoints.IsChecked.Value;
                Settings.Default.ShowJetAirways = xShowJetAirways.IsChecked.Value;
                Settings.Default.ShowVictorAirways = xShowVictorAirways.IsChecked.Value;
                Settings.Default.ShowGraticule = xShowGraticule.IsChecked.Value;
                Settings.Default.ShowMef = xShowMef.IsChecked.Value;
                Settings.Default.ShowFooter = xShowFooter.IsChecked.Value;
                // Stores the negation of the check box, so a checked xShowOverlays saves false.
                Settings.Default.ShowOverlays = !xShowOverlays.IsChecked.Value;
                Settings.Default.ShowApproach = xShowApproach.IsChecked.Value;
                Settings.Default.ShowTransition = xShowTransition.IsChecked.Value;
                Settings.Default.ShowMissedApproach = xShowMissedApproach.IsChecked.Value;
                Settings.Default.ShowPlacemarks = xShowPlacemarks.IsChecked;
                Settings.Default.ShowWorldCameras = xShowWorldCameras.IsChecked.Value;
                Settings.Default.ShowUserAircraftTrail = xShowUserAircraftTrail.IsChecked.Value;
                Settings.Default.ShowNav1 = xShowNav1.IsChecked.Value;
                Settings.Default.ShowNav2 = xShowNav2.IsChecked.Value;
                Settings.Default.ShowNdb1 = xShowNdb1.IsChecked.Value;
                Settings.Default.ShowNdb2 = xShowNdb2.IsChecked.Value;
                Settings.Default.ShowOnlyFilteredAirports = xShowOnlyFilteredAirports.IsChecked.Value;
                Settings.Default.FooterVisible = mapOnly ? footerVisible : true;
                Settings.Default.RangeRingRange = xRangeRingRange.Value.Value;
                Settings.Default.ZoomInOut = xZoomInOut.IsChecked.Value;
                Settings.Default.SpringAnimations = xSpringAnimations.IsChecked.Value;

                // Environment
                Settings.Default.ShowDayNight = xDayNight.IsChecked.Value;
                Settings.Default.ShowTimeZones = xTimeZones.IsChecked.Value;
                Settings.Default.ShowClouds = xShowClouds.IsChecked.Value;
                Settings.Default.ShowWind = xShowWind.IsChecked.Value;
                Settings.Default.ShowRain = xShowRain.IsChecked.Value;
                Settings.Default.ShowSnow = xShowSnow.IsChecked.Value;
                Settings.Default.ShowTemperature = xShowTemperature.IsChecked.Value;
                Settings.Default.ShowPressure = xShowPressureContour.IsChecked.Value;

                // Payload & Fuel
                Settings.Default.Kilograms = xKilograms.IsChecked.Value;
                Settings.Default.Volume = xVolume.IsChecked.Value;
                Settings.Default.CalculateFuel = xCalculateFuel.IsChecked.Value;


                // Flight
                Settings.Default.RadioStackControlsFlight = xFlightRadioStack.IsChecked.Value;
                Settings.Default.InstrumentsControlFlight = xFlightInstruments.IsChecked.Value;
                Settings.Default.G1000ControlsFlight = xFlightG1000.IsChecked.Value;

                //Minimap
                bool isExpanded = true;
                // Reading the minimap state depends on a recipient invoking the callback before
                // Send returns. If nothing answers, or the map or expander is missing, isExpanded
                // keeps its default of true.
                Messenger.Default.Send<RequestMapMessage>(new RequestMapMessage(this, (map) =>
                {
                    if (map != null)
                    {
                        RadExpander expander = map.FindChildByType<RadExpander>();

                        if (expander != null)
                        {
                            isExpanded = expander.IsExpanded;
                        }
                    }
                }));
                Settings.Default.ShowMiniMap = isExpanded;
                
                // QAT
                Settings.Default.QatVisibility =
                    (uint)((qatFlyNowMenuItem.IsChecked ? 1 : 0)
                        + (qatSaveMenuItem.IsChecked ? 2 : 0)
                        + (qatUndoMenuItem.IsChecked ? 4 : 0)
                        + (qatCenterOnFlightMenuItem.IsChecked ? 8 : 0)
                        + (qatMapOnlyMenuItem.IsChecked ? 16 : 0)
                        + (qatInstrumentsOnlyMenuItem.IsChecked ? 32 : 0)
                        + (qatG1000OnlyMenuItem.IsChecked ? 64 : 0)
                        + (qatRadioStackOnlyMenuItem.IsChecked ? 128 : 0)
                        + (qatAlwaysOnTopMenuItem.IsChecked ? 256 : 0)
                        + (qatCheckForUpdateMenuItem.IsChecked ? 512 : 0)
                        + (qatCenterOnUserAircraftMenuItem.IsChecked ? 1024 : 0)
                        + (qatRestartSimConnectMenuItem.IsChecked ? 2048 : 0));

                // Every assignment to Settings.Default happens before this Save call. Values
                // written by SaveFloatingPaneSize are included as well.
                SaveFloatingPaneSize();

                Settings.Default.Save();

                // Save Telerik settings
                IsolatedStorageProvider storage = new IsolatedStorageProvider();

                storage.SaveToStorage();

                SaveLayout();
            }
            catch (Exception ex)
            {
                logger.Trace("Error saving settings", ex);
            }
        }

        /// <summary>
        /// Topmost follows the Always On Top check box directly. Its current value is also what
        /// SaveSettings stores as TopMost.
        /// </summary>
        private void xAlwaysOnTopChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            Topmost = true;
        }

        private void xAlwaysOnTopUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            Topmost = false;
        }

        private void xRestartClick(object sender, System.Windows.RoutedEventArgs e)
        {
            Restart(false);
        }
        
        /// <summary>
        /// Every contextual ribbon group is first cleared, then each group is made active exactly
        /// when its matching docking pane is active.
        /// </summary>
        private void SetContextualTabs()
        {
            // Contextual groups
            MapGroup.IsActive = AircraftGroup.IsActive = AirportsGroup.IsActive = TimeGroup.IsActive
                = WeatherGroup.IsActive = FuelPayloadGroup.IsActive = SystemsGroup.IsActive
                = RadioStackGroup.IsActive = LaunchGroup.IsActive = FlightGroup.IsActive
                = FlightPlanGroup.IsActive = ProfileGroup.IsActive = InstrumentsGroup.IsActive = false;

            MapGroup.IsActive = xMapPane.IsActive;
            AircraftGroup.IsActive = xAircraftPane.IsActive;
            AirportsGroup.IsActive = xAirportsPane.IsActive;
            TimeGroup.IsActive = xTimePane.IsActive;
            WeatherGroup.IsActive = xWeatherPane.IsActive;
            FuelPayloadGroup.IsActive = xFuelPayloadPane.IsActive;
            SystemsGroup.IsActive = xSystemsPane.IsActive;
            RadioStackGroup.IsActive = xRadioStackPane.IsActive;
            LaunchGroup.IsActive = xLaunchPane.IsActive;
            FlightGroup.IsActive = xFlightsPane.IsActive;
            FlightPlanGroup.IsActive = xFlightPlansPane.IsActive;
            ProfileGroup.IsActive = xProfilesPane.IsActive;
            InstrumentsGroup.IsActive = xInstrumentsPane.IsActive;
            G1000Group.IsActive = xG1000Pane.IsActive;
        }

        /// <summary>
        /// Clicking an item closes its drop-down button; the next two handlers do the same for the
        /// Windows and Airspaces menus.
        /// </summary>
        private void RadToolsMenuItemClick(object sender, RadRoutedEventArgs e)
        {
            xToolsDropDownButton.IsOpen = false;
        }

        private void RadMenuItemClick(object sender, RadRoutedEventArgs e)
        {
            xWindowsDropDownButton.IsOpen = false;
        }

        private void RadAirspacesMenuItem_Click(object sender, RadRoutedEventArgs e)
        {
            xAirspacesDropDownButton.IsOpen = false;
        }

        /// <summary>
        /// Help is requested by message, so this view does not handle showing it.
        /// </summary>
        private void MainHelpRequested(object sender, RadRoutedEventArgs e)
        {
            Messenger.Default.Send<HelpRequestedMessage>(new HelpRequestedMessage(this));
        }

        /// <summary>
        /// Clicking the color picker opens its drop-down directly. The two launch-entry pickers
        /// below work the same way.
        /// </summary>
        private void xPaletteAccentColorPickerClick(object sender, System.Windows.RoutedEventArgs e)
        {
            xPaletteAccentColorPicker.IsDropDownOpen = true;
        }
        
        private void xLaunchEntryForegroundColorPickerClick(object sender, System.Windows.RoutedEventArgs e)
        {
            xLaunchEntryForegroundColorPicker.IsDropDownOpen = true;
        }

        private void xLaunchEntryBackgroundColorPickerClick(object sender, System.Windows.RoutedEventArgs e)
        {
            xLaunchEntryBackgroundColorPicker.IsDropDownOpen = true;
        }
        
        /// <summary>
        /// Broadcasts the loaded docking control to message recipients. The payload is null when
        /// the event's original source is not a RadDocking.
        /// </summary>
        private void xRadDockingLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Messenger.Default.Send<DockingLoadedMessage>(new DockingLoadedMessage(this, e.OriginalSource as RadDocking));
        }
        
        /// <summary>
        /// Reset goes through a confirmation dialog. The restart happens in OnConfirmReset, with a
        /// different Restart argument than the plain restart button.
        /// </summary>
        private void xResetClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ConfirmDialog.Confirm("SimLauncherX needs to restart.\nAre you sure?", OnConfirmReset);
        }

        private void OnConfirmReset(object sender, WindowClosedEventArgs e)
        {
            // DialogResult is a nullable bool, so a dialog closed with false or with no result
            // does not restart.
            if (e.DialogResult == true)
            {
                Restart(true);
            }
        }

        /// <summary>
        /// Marking the request handled stops it from bubbling, so ancestors such as scroll viewers
        /// do not scroll to bring the element into view.
        /// </summary>
        private void AirportsViewRequestBringIntoView(object sender, System.Windows.RequestBringIntoViewEventArgs e)
        {
            e.Handled = true;
        }

        private void xMainViewContentRendered(object sender, EventArgs e)
        {
            // The layout-loading flag is cleared only once the window's content has first been
            // rendered.
            loadingLayout = false;
            SetupApplicationDeployment();
        }

        private void xExitBackstageItemClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void xMainViewLoaded(object sender, RoutedEventArgs e)
        {
            // The window is the nearest Window ancestor, or the view itself when it has none. Its
            // StateChanged is forwarded so that WindowState follows it.
            window = this.ParentOfType<Window>();

            if (window == null)
            {
                window = this;
            }

            if (window != null)
            {
                window.ShowInTaskbar = true;
                window.StateChanged += windowStateChanged;
            }

            // Fades the view in from its current opacity to 1 over one second.
            DoubleAnimation fadeInAnimation = new DoubleAnimation();
            fadeInAnimation.To = 1;
            fadeInAnimation.Duration = TimeSpan.FromSeconds(1);

            fadeInAnimation.Completed += delegate
            {
                // Removing the animation in Completed lets the local Opacity value take effect.
                // Otherwise the finished animation keeps holding the property.
                this.BeginAnimation(OpacityProperty, null);
                this.Opacity = 1;
            };

            this.BeginAnimation(MainView.OpacityProperty, fadeInAnimation);

            // Each saved mode flag is restored into both its check box and its field. A mode that
            // is off is still explicitly left, so its view sits in its pane and the ribbon is
            // shown.
            xInstrumentsOnly.IsChecked = instrumentsOnly = Settings.Default.InstrumentsOnly;

            if (!instrumentsOnly)
            {
                SetInstrumentsOnly(false);
            }

            xRadioStackOnly.IsChecked = radioStackOnly = Settings.Default.RadioStackOnly;

            if (!radioStackOnly)
            {
                SetRadioStackOnly(false);
            }

            xG1000Only.IsChecked = g1000Only = Settings.Default.G1000Only;

            if (!g1000Only)
            {
                SetG1000Only(false);
            }

            xMapOnly.IsChecked = mapOnly = Settings.Default.MapOnly;

            // In map-only mode the saved ribbon, minimap and footer values are loaded so that
            // leaving the mode later can restore them. Otherwise the minimap is forced expanded
            // before SetMapOnly(false) applies it to the expander.
            if (mapOnly)
            {
                isRibbonMinimized = Settings.Default.IsRibbonMinimized;
                isMiniMapExpanded = Settings.Default.IsMiniMapExpanded;
                footerVisible = Settings.Default.FooterVisible;
            }
            else
            {
                isMiniMapExpanded = true;
                SetMapOnly(false);
            }
        }

        private void windowStateChanged(object sender, EventArgs e)
        {
            // Mirrors the host window's state onto this view's WindowState property.
            WindowState = window.WindowState;
        }

        private void xMainViewUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaching here keeps the host window's event from holding on to this view after
            // unload.
            if (window != null)
            {
                window.StateChanged -= windowStateChanged;
            }
        }

        /// <summary>
        /// Every step after setting the flag needs the map returned through the message callback.
        /// If no recipient supplies one, the flag changes but the layout, expander, footer and
        /// active pane stay as they are.
        /// </summary>
        private void SetMapOnly(bool mapOnly)
        {
            this.mapOnly = mapOnly;

            RadExpander expander = null;
            RadMap map = null;

            Messenger.Default.Send<RequestMapMessage>(new RequestMapMessage(this, (rMap) =>
            {
                map = rMap;
            }));

            if (map != null)
            {
                expander = map.FindChildByType<RadExpander>();

                if (mapOnly)
                {
                    // The Parent check moves the map only when it is in the other container. The
                    // pane's Content is cleared first so the element has no parent when it is
                    // added to the grid.
                    if (xMap.Parent == xMapPane)
                    {
                        xMapPane.Content = null;
                        xPaneOnlyGrid.Children.Add(xMap);
                    }

                    // The minimap's current expanded state is saved before collapsing it, and
                    // restored when map-only mode ends.
                    if (expander != null)
                    {
                        isMiniMapExpanded = expander.IsExpanded;
                        expander.IsExpanded = false;
                    }

                    // The footer check box state is remembered, then the footer is hidden by
                    // message. Leaving the mode sends the remembered value back.
                    footerVisible = xShowFooter.IsChecked.Value;
                    Messenger.Default.Send<FooterVisibilityMessage>(new FooterVisibilityMessage(this, false));

                    HideRibbon();
                    ShowPaneOnly();

                    // Forces a layout pass right away, so the moved element is measured before the
                    // active pane changes.
                    xRootGrid.UpdateLayout();
                }
                else
                {
                    if (xMap.Parent == xPaneOnlyGrid)
                    {
                        xPaneOnlyGrid.Children.Remove(xMap);
                        xMapPane.Content = xMap;
                    }

                    if (expander != null)
                    {
                        expander.IsExpanded = isMiniMapExpanded;
                    }

                    Messenger.Default.Send<FooterVisibilityMessage>(new FooterVisibilityMessage(this, footerVisible));

                    ShowRibbon();
                    HidePaneOnly();

                    xRootGrid.UpdateLayout();
                }

                // The map pane becomes the active docking pane whether the mode was entered or
                // left.
                xRadDocking.ActivePane = xMapPane;
            }
        }

        /// <summary>
        /// Works like SetMapOnly but moves xInstrumentsView directly, with no map lookup. Entering
        /// saves the ribbon's minimized state and leaving restores it.
        /// </summary>
        private void SetInstrumentsOnly(bool instrumentsOnly)
        {
            this.instrumentsOnly = instrumentsOnly;

            if (instrumentsOnly)
            {
                if (xInstrumentsView.Parent == xInstrumentsPane)
                {
                    xInstrumentsPane.Content = null;
                    xPaneOnlyGrid.Children.Add(xInstrumentsView);
                }

                // Captured before HideRibbon, so the value restored on exit is the user's choice
                // rather than the hidden state.
                isRibbonMinimized = rvMain.IsMinimized;

                HideRibbon();
                ShowPaneOnly();

                xRootGrid.UpdateLayout();
            }
            else
            {
                if (xInstrumentsView.Parent == xPaneOnlyGrid)
                {
                    xPaneOnlyGrid.Children.Remove(xInstrumentsView);
                    xInstrumentsPane.Content = xInstrumentsView;
                }

                rvMain.IsMinimized = isRibbonMinimized;

                ShowRibbon();
                HidePaneOnly();

                xRootGrid.UpdateLayout();
            }

            xRadDocking.ActivePane = xInstrumentsPane;
        }

        /// <summary>
        /// Same steps as SetInstrumentsOnly, applied to xRadioStackView and xRadioStackPane.
        /// </summary>
        private void SetRadioStackOnly(bool radioStackOnly)
        {
            this.radioStackOnly = radioStackOnly;

            if (radioStackOnly)
            {
                if (xRadioStackView.Parent == xRadioStackPane)
                {
                    xRadioStackPane.Content = null;
                    xPaneOnlyGrid.Children.Add(xRadioStackView);
                }

                isRibbonMinimized = rvMain.IsMinimized;

                HideRibbon();
                ShowPaneOnly();

                xRootGrid.UpdateLayout();
            }
            else
            {
                if (xRadioStackView.Parent == xPaneOnlyGrid)
                {
                    xPaneOnlyGrid.Children.Remove(xRadioStackView);
                    xRadioStackPane.Content = xRadioStackView;
                }

                rvMain.IsMinimized = isRibbonMinimized;

                ShowRibbon();
                HidePaneOnly();

                xRootGrid.UpdateLayout();
            }

            xRadDocking.ActivePane = xRadioStackPane;
        }

        /// <summary>
        /// Same steps as SetInstrumentsOnly, applied to xG1000View and xG1000Pane.
        /// </summary>
        private void SetG1000Only(bool g1000Only)
        {
            this.g1000Only = g1000Only;

            if (g1000Only)
            {
                if (xG1000View.Parent == xG1000Pane)
                {
                    xG1000Pane.Content = null;
                    xPaneOnlyGrid.Children.Add(xG1000View);
                }

                isRibbonMinimized = rvMain.IsMinimized;

                HideRibbon();
                ShowPaneOnly();

                xRootGrid.UpdateLayout();
            }
            else
            {
                if (xG1000View.Parent == xPaneOnlyGrid)
                {
                    xPaneOnlyGrid.Children.Remove(xG1000View);
                    xG1000Pane.Content = xG1000View;
                }

                rvMain.IsMinimized = isRibbonMinimized;

                ShowRibbon();
                HidePaneOnly();

                xRootGrid.UpdateLayout();
            }

            xRadDocking.ActivePane = xG1000Pane;
        }

        /// <summary>
        /// The other modes' check boxes are cleared before entering this one, so at most one stays
        /// checked. Where their Unchecked handlers are wired, those handlers return each view to
        /// its pane before this mode takes over the grid.
        /// </summary>
        private void xMapOnlyChecked(object sender, RoutedEventArgs e)
        {
            if (instrumentsOnly)
            {
                xInstrumentsOnly.IsChecked = false;
            }

            if (radioStackOnly)
            {
                xRadioStackOnly.IsChecked = false;
            }

            if (g1000Only)
            {
                xG1000Only.IsChecked = false;
            }

            SetMapOnly(true);
        }

        /// <summary>
        /// Unchecking the box leaves the mode. The same happens when another mode's Checked handler
        /// clears this box.
        /// </summary>
        private void xMapOnlyUnchecked(object sender, RoutedEventArgs e)
        {
            SetMapOnly(false);
        }

        /// <summary>
        /// Same exclusion as xMapOnlyChecked: the map, radio stack and G1000 boxes are cleared,
        /// then instruments-only mode is entered.
        /// </summary>
        private void xInstrumentsOnlyChecked(object sender, RoutedEventArgs e)
        {
            if (mapOnly)
            {
                xMapOnly.IsChecked = false;
            }

            if (radioStackOnly)
            {
                xRadioStackOnly.IsChecked = false;
            }

            if (g1000Only)
            {
                xG1000Only.IsChecked = false;
            }

            SetInstrumentsOnly(true);
        }

        private void xInstrumentsOnlyUnchecked(object sender, RoutedEventArgs e)
        {
            SetInstrumentsOnly(false);
        }

        /// <summary>
        /// Clears the map, instruments and G1000 boxes, then enters radio-stack-only mode.
        /// </summary>
        private void xRadioStackOnlyChecked(object sender, RoutedEventArgs e)
        {
            if (mapOnly)
            {
                xMapOnly.IsChecked = false;
            }

            if (instrumentsOnly)
            {
                xInstrumentsOnly.IsChecked = false;
            }

            if (g1000Only)
            {
                xG1000Only.IsChecked = false;
            }

            SetRadioStackOnly(true);
        }

        private void xRadioStackOnlyUnchecked(object sender, RoutedEventArgs e)
        {
            SetRadioStackOnly(false);
        }

        /// <summary>
        /// Clears the map, instruments and radio stack boxes, then enters G1000-only mode.
        /// </summary>
        private void xG1000OnlyChecked(object sender, RoutedEventArgs e)
        {
            if (mapOnly)
            {
                xMapOnly.IsChecked = false;
            }

            if (instrumentsOnly)
            {
                xInstrumentsOnly.IsChecked = false;
            }

            if (radioStackOnly)
            {
                xRadioStackOnly.IsChecked = false;
            }

            SetG1000Only(true);
        }

        private void xG1000OnlyUnchecked(object sender, RoutedEventArgs e)
        {
            SetG1000Only(false);
        }
    }
}
