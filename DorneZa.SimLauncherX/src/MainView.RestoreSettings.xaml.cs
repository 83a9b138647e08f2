// MainView Code Behind


#region Using Directives

using System;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Persistence.Storage;

using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;

#endregion


namespace DorneZa.SimLauncherX
{
  // ReSharper disable RedundantNameQualifier
  public partial class MainView : Telerik.Windows.Controls.RadRibbonWindow
  // ReSharper restore RedundantNameQualifier
  {
    // Restores the docking layout and the saved settings of the window.
    // =================================================================
    private async void AttachMenuEvents()
    {
      // The assembly version is read from the entry assembly, so the text shows the launched
      // program's version even if this code sits in a library; the result is formatted with its
      // default four-part form.
      Version entryVersion = Assembly.GetEntryAssembly().GetName().Version;
      // The update preference is copied into the form's field here, before any awaited work, so it
      // is already set when the method yields during pane activation.
      this.checkForUpdate = Properties.Settings.Default.CheckForUpdate;
      this.xVersionTextBlock.Text = string.Format("You have version: {0}", entryVersion);
      // The store is scoped to the current user and this assembly, so each Windows user keeps
      // separate layout files; it is disposed in the finally block even if activating or saving a
      // layout throws.
      IsolatedStorageFile isolatedStorageFile = IsolatedStorageFile.GetUserStoreForAssembly();
      try
      {
        // With no default layout stored, the map pane is activated and the docking state that
        // results is written twice: once as the default to fall back on, once as the working
        // layout. Both files share one snapshot, so they match on first run.
        if (!isolatedStorageFile.FileExists("DefaultRadDockingLayout.xml"))
        {
          // The pane must be active before saving; otherwise the stored layout would capture
          // whatever pane happened to be in front.
          await this.ActivatePane(PaneTypes.Map);
          this.SaveLayout("DefaultRadDockingLayout.xml");
          this.SaveLayout("RadDockingLayout.xml");
        }
        else if (!isolatedStorageFile.FileExists("RadDockingLayout.xml") || this.resetLayout)
        {
          // Runs when the default exists but the working layout is missing or a reset was
          // requested. It rebuilds the working layout from the map pane and overwrites only that
          // file, leaving the default untouched. In every other case the saved working layout is
          // loaded.
          await this.ActivatePane(PaneTypes.Map);
          this.SaveLayout("RadDockingLayout.xml");
        }
        else this.LoadLayout("RadDockingLayout.xml");
      }
      finally
      {
        // The store is released before the rest of the settings are applied. Because the method is
        // async void, a layout exception would escape to the dispatcher rather than to a caller.
        if (isolatedStorageFile != null) isolatedStorageFile.Dispose();
      }
      // Topmost is driven by the TopMost setting, while the check box below reads the separate
      // AlwaysOnTop setting, so the two can differ on start.
      this.Topmost = Properties.Settings.Default.TopMost;
      this.xAlwaysOnTop.IsChecked = Properties.Settings.Default.AlwaysOnTop;
      // The saved flag is a bool: true restores Maximized, false restores Normal. A minimized
      // window therefore never comes back minimized.
      this.WindowState = Properties.Settings.Default.WindowState ? WindowState.Maximized : WindowState.Normal;
      // Each menu check box takes its saved bool directly. These assignments only set check state;
      // any handlers tied to IsChecked changes on these controls will run as each value is set.
      this.xAirspacesAMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesA;
      this.xAirspacesBMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesB;
      this.xAirspacesCMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesC;
      this.xAirspacesDMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesD;
      this.xAirspacesEMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesE;
      this.xAirspacesFMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesF;
      this.xAirspacesGMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesG;
      this.xAirspacesCenterMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesCenter;
      this.xAirspacesMoaMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesMoa;
      this.xAirspacesRestrictedMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesRestricted;
      this.xAirspacesProhibitedMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesProhibited;
      this.xAirspacesWarningMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesWarning;
      this.xAirspacesAlertMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesAlert;
      this.xAirspacesDangerMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesDanger;
      this.xAirspacesNationalParkMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesNationalPark;
      this.xAirspacesModeCMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesModeC;
      this.xAirspacesRadarMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesRadar;
      this.xAirspacesTrainingMenuItem.IsChecked = Properties.Settings.Default.ShowAirspacesTraining;
      this.xShowFlightAircraft.IsChecked = Properties.Settings.Default.ShowFlightAircraft;
      this.xShowUserAircraft.IsChecked = Properties.Settings.Default.ShowUserAircraft;
      this.xShowUserAircraftWind.IsChecked = Properties.Settings.Default.ShowUserAircraftWind;
      this.xBeepOnNextWaypointPassed.IsChecked = Properties.Settings.Default.BeepOnWaypointPassed;
      this.xShowAiTraffic.IsChecked = Properties.Settings.Default.ShowAiTraffic;
      this.xShowSelectedFlightPlan.IsChecked = Properties.Settings.Default.ShowSelectedFlightPlan;
      this.xShowActiveFlightPlan.IsChecked = Properties.Settings.Default.ShowActiveFlightPlan;
      this.xShowRequestedFlightPlan.IsChecked = Properties.Settings.Default.ShowRequestedFlightPlan;
      this.xShowAllAircraftVariations.IsChecked = Properties.Settings.Default.ShowAllAircraftVariations;
      this.xShowAircraftGridView.IsChecked = Properties.Settings.Default.ShowAircraftGridView;
      this.xShowAirports.IsChecked = Properties.Settings.Default.ShowAirports;
      this.xShowTaxiWays.IsChecked = Properties.Settings.Default.ShowTaxiWays;
      this.xShowParkings.IsChecked = Properties.Settings.Default.ShowParkings;
      this.xShowRunways.IsChecked = Properties.Settings.Default.ShowRunways;
      this.xShowHelipads.IsChecked = Properties.Settings.Default.ShowHelipads;
      this.xShowVors.IsChecked = Properties.Settings.Default.ShowVors;
      this.xShowIlss.IsChecked = Properties.Settings.Default.ShowIlss;
      this.xShowNdbs.IsChecked = Properties.Settings.Default.ShowNdbs;
      this.xShowMarkers.IsChecked = Properties.Settings.Default.ShowMarkers;
      this.xShowNamedWaypoints.IsChecked = Properties.Settings.Default.ShowNamedWaypoints;
      this.xShowUnnamedWaypoints.IsChecked = Properties.Settings.Default.ShowUnnamedWaypoints;
      this.xShowJetAirways.IsChecked = Properties.Settings.Default.ShowJetAirways;
      this.xShowVictorAirways.IsChecked = Properties.Settings.Default.ShowVictorAirways;
      this.xShowGraticule.IsChecked = Properties.Settings.Default.ShowGraticule;
      this.xShowMef.IsChecked = Properties.Settings.Default.ShowMef;
      this.xShowFooter.IsChecked = Properties.Settings.Default.ShowFooter;
      this.xShowApproach.IsChecked = Properties.Settings.Default.ShowApproach;
      this.xShowTransition.IsChecked = Properties.Settings.Default.ShowTransition;
      this.xShowMissedApproach.IsChecked = Properties.Settings.Default.ShowMissedApproach;
      this.xShowPlacemarks.IsChecked = Properties.Settings.Default.ShowPlacemarks;
      this.xShowWorldCameras.IsChecked = Properties.Settings.Default.ShowWorldCameras;
      this.xShowUserAircraftTrail.IsChecked = Properties.Settings.Default.ShowUserAircraftTrail;
      this.xShowNav1.IsChecked = Properties.Settings.Default.ShowNav1;
      this.xShowNav2.IsChecked = Properties.Settings.Default.ShowNav2;
      this.xShowNdb1.IsChecked = Properties.Settings.Default.ShowNdb1;
      this.xShowNdb2.IsChecked = Properties.Settings.Default.ShowNdb2;
      this.xShowOnlyFilteredAirports.IsChecked = Properties.Settings.Default.ShowOnlyFilteredAirports;
      this.xZoomInOut.IsChecked = Properties.Settings.Default.ZoomInOut;
      this.xSpringAnimations.IsChecked = Properties.Settings.Default.SpringAnimations;
      this.xDayNight.IsChecked = Properties.Settings.Default.ShowDayNight;
      this.xTimeZones.IsChecked = Properties.Settings.Default.ShowTimeZones;
      this.xShowClouds.IsChecked = Properties.Settings.Default.ShowClouds;
      this.xShowWind.IsChecked = Properties.Settings.Default.ShowWind;
      this.xShowRain.IsChecked = Properties.Settings.Default.ShowRain;
      this.xShowSnow.IsChecked = Properties.Settings.Default.ShowSnow;
      this.xShowTemperature.IsChecked = Properties.Settings.Default.ShowTemperature;
      this.xShowPressureContour.IsChecked = Properties.Settings.Default.ShowPressure;
      // The range ring value is assigned as stored, with no clamping here.
      this.xRangeRingRange.Value = Properties.Settings.Default.RangeRingRange;
      this.xShowOverlays.IsChecked = !Properties.Settings.Default.ShowOverlays;
      // The map center starts unlocked on every launch regardless of any saved value.
      this.xMapCenterUnlocked.IsChecked = true;
      this.xKilograms.IsChecked = Properties.Settings.Default.Kilograms;
      this.xVolume.IsChecked = Properties.Settings.Default.Volume;
      this.xCalculateFuel.IsChecked = Properties.Settings.Default.CalculateFuel;
      this.xFlightRadioStack.IsChecked = Properties.Settings.Default.RadioStackControlsFlight;
      this.xFlightInstruments.IsChecked = Properties.Settings.Default.InstrumentsControlFlight;
      this.xFlightG1000.IsChecked = Properties.Settings.Default.G1000ControlsFlight;
      // The bounds string uses WPF Rect text form "x,y,width,height". For example,
      // "100,50,800,600" places the window at Left 100 and Top 50 with size 800 by 600.
      string sWindowBounds = Properties.Settings.Default.WindowBounds;
      // A null, empty or whitespace string skips the restore, and the window keeps its default
      // position and size.
      if (!string.IsNullOrWhiteSpace(sWindowBounds))
      {
        try
        {
          // Rect.Parse throws on text it can't read. The catch discards that error, leaving
          // whatever bounds were already in place, so one bad setting does not stop the remaining
          // restore steps.
          Rect boundsRect = Rect.Parse(sWindowBounds);
          this.Left = boundsRect.Left;
          this.Top = boundsRect.Top;
          this.Width = boundsRect.Width;
          this.Height = boundsRect.Height;
        }
        catch (Exception) { }
      }
      // Each quick access toolbar entry is a checkable menu item that sends its CommandParameter
      // to QatClickCommand. The IsChecked values given in these initializers are replaced a few
      // lines down by bits from the saved mask.
      this.qatFlyNowMenuItem = new RadMenuItem { Header = "Fly Now (Ctr-R)", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "FlyNow" };
      this.qatSaveMenuItem = new RadMenuItem { Header = "Save (Ctrl-S)", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "Save" };
      this.qatUndoMenuItem = new RadMenuItem { Header = "Undo (Ctrl-Z)", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "Undo" };
      this.qatCenterOnFlightMenuItem = new RadMenuItem { Header = "Center on Flight", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "CenterOnFlight" };
      this.qatCenterOnUserAircraftMenuItem = new RadMenuItem { Header = "Center on user aircraft", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "CenterOnUserAircraft" };
      this.qatMapOnlyMenuItem = new RadMenuItem { Header = "Map only (Ctrl-M)", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "MapOnly" };
      this.qatInstrumentsOnlyMenuItem = new RadMenuItem { Header = "Instruments only (Ctrl-I)", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "InstrumentsOnly" };
      this.qatRadioStackOnlyMenuItem = new RadMenuItem { Header = "Radio stack only (Ctrl-K)", IsCheckable = true, IsChecked = true, Command = this.QatClickCommand, CommandParameter = "RadioStackOnly" };
      this.qatG1000OnlyMenuItem = new RadMenuItem { Header = "G1000 only (Ctrl-G)", IsCheckable = true, IsChecked = false, Command = this.QatClickCommand, CommandParameter = "G1000Only" };
      this.qatAlwaysOnTopMenuItem = new RadMenuItem { Header = "Always on top", IsCheckable = true, IsChecked = false, Command = this.QatClickCommand, CommandParameter = "AlwaysOnTop" };
      this.qatRestartSimConnectMenuItem = new RadMenuItem { Header = "Reconnect", IsCheckable = true, IsChecked = false, Command = this.QatClickCommand, CommandParameter = "RestartSimConnect" };
      this.qatCheckForUpdateMenuItem = new RadMenuItem { Header = "Check for update", IsCheckable = true, IsChecked = false, Command = this.QatClickCommand, CommandParameter = "CheckForUpdate" };
      // QatVisibility is a bit mask with one bit per toolbar entry. The bit order is not the order
      // of creation above: 64 is G1000, 128 is radio stack, 1024 is center on user aircraft and
      // 2048 is reconnect. For example, a mask of 5 (1 + 4) checks only Fly Now and Undo.
      this.qatFlyNowMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 1u) != 0u;
      this.qatSaveMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 2u) != 0u;
      this.qatUndoMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 4u) != 0u;
      this.qatCenterOnFlightMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 8u) != 0u;
      this.qatMapOnlyMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 16u) != 0u;
      this.qatInstrumentsOnlyMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 32u) != 0u;
      this.qatG1000OnlyMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 64u) != 0u;
      this.qatRadioStackOnlyMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 128u) != 0u;
      this.qatAlwaysOnTopMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 256u) != 0u;
      this.qatCheckForUpdateMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 512u) != 0u;
      this.qatCenterOnUserAircraftMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 1024u) != 0u;
      this.qatRestartSimConnectMenuItem.IsChecked = (Properties.Settings.Default.QatVisibility & 2048u) != 0u;
      // Each toolbar button is shown when its menu item is checked and collapsed otherwise, so the
      // menu items and buttons start in the same state.
      this.xQatFlyNow.Visibility = this.qatFlyNowMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatSave.Visibility = this.qatSaveMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatUndo.Visibility = this.qatUndoMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatCenterOnFlight.Visibility = this.qatCenterOnFlightMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatMapOnly.Visibility = this.qatMapOnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatInstrumentsOnly.Visibility = this.qatInstrumentsOnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatG1000Only.Visibility = this.qatG1000OnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatRadioStackOnly.Visibility = this.qatRadioStackOnlyMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatAlwaysOnTop.Visibility = this.qatAlwaysOnTopMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatCheckForUpdate.Visibility = this.qatCheckForUpdateMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      this.xQatCenterOnUserAircraft.Visibility = this.qatCenterOnUserAircraftMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      // The reconnect button needs both its mask bit and a view model that auto-connects. A null
      // view model counts as auto-connect, so before the view model exists only the bit decides.
      this.xQatRestartSimConnect.Visibility = ((this.Vm == null) || this.Vm.AutoConnect) && this.qatRestartSimConnectMenuItem.IsChecked ? Visibility.Visible : Visibility.Collapsed;
      // Floating pane sizes are restored after the docking layout has been loaded or saved above,
      // so they apply to the panes that layout produced.
      this.LoadFloatingPaneSizes();
      // The Telerik persistence provider reads previously saved object state from isolated storage
      // in a fresh provider instance.
      new IsolatedStorageProvider().LoadFromStorage();
      // Contextual tabs are set last, after the panes and check boxes they depend on have been
      // restored.
      this.SetContextualTabs();
    }

    // Starts the view model on the first start.
    // =========================================
    private async void SetupApplicationDeployment()
    {
      // Start runs once per window. If the view model is still null the flag stays true, so a
      // later call can still start it.
      if ((this.Vm != null) && this.firstStart)
      {
        // The flag is cleared before the await, so a second call made while Start is still running
        // does not start the view model again.
        this.firstStart = false;
        // The splash screen is told loading has finished before Start is awaited, so it does not
        // wait on the view model's startup work.
        App.splashScreen.LoadComplete();
        await this.Vm.Start();
      }
    }

    // Activate a pane.
    // ================
    private async void ActivatePaneReceived(ActivatePaneMessage message)
    {
      // Handles an incoming message by activating the pane it names. Being async void, the sender
      // does not wait for activation to finish.
      await this.ActivatePane(message.Pane);
    }
  }
}
