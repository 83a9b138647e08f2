using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.Views;
using DorneZa.Utilities;
using NLog;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Device.Location;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Cursors = System.Windows.Input.Cursors;
using LocationRectangle = Telerik.Windows.Controls.Map.LocationRect;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace DorneZa.SimLauncherX.ViewModel {
  public partial class MapViewModel : GalaSoft.MvvmLight.ViewModelBase {
    #region Flight plan related properties

    /// <summary>
    /// The value is compared by reference, so setting the same plan again raises no notifications
    /// and does not re-center the map.
    /// </summary>
    public FlightPlan SelectedFlightPlan {
      get {
        return selectedFlightPlan;
      }

      set {
        if (selectedFlightPlan == value) {
          return;
        }

        // Report that SelectedFlightPlan is changing
        RaisePropertyChanging(SelectedFlightPlanPropertyName);

        selectedFlightPlan = value;

        // If the map center is not fixed and the user has a clicked on a Flight Plan on the list, 
        // zoom to the Flight Plan
        if (selectedFlightPlan != null && mapCenterLockMode == MapCenterLockModes.Unlocked && selectedFlightPlanVisible) {
          // The center message is sent before PropertyChanged, so anything that handles it still
          // sees the old value through the change notification that follows.
          Messenger.Default.Send(new MapCenterOnFlightPlanMessage(this, FlightPlanTypes.Selected));
        }

        // Report that SelectedFlightPlan has changed
        RaisePropertyChanged(SelectedFlightPlanPropertyName);
      }
    }



    /// <summary>
    /// Turning the selected plan layer on zooms to the plan straight away. Turning it off leaves
    /// the map where it is.
    /// </summary>
    public bool SelectedFlightPlanVisible {
      get {
        return selectedFlightPlanVisible;
      }

      set {
        if (selectedFlightPlanVisible == value) {
          return;
        }

        // Report that SelectedFlightPlanVisible is changing
        RaisePropertyChanging(SelectedFlightPlanVisiblePropertyName);

        selectedFlightPlanVisible = value;
        // Show the selected Flight Plan
        if (selectedFlightPlanVisible) {
          // The zoom runs after the field is updated and before PropertyChanged is raised, so the
          // command already sees the layer as visible.
          ZoomFlightPlanCommand.Execute(null);
        }
        // Report that SelectedFlightPlanVisible has changed
        RaisePropertyChanged(SelectedFlightPlanVisiblePropertyName);
      }
    }



    public bool ActiveFlightPlanVisible {
      get {
        return activeFlightPlanVisible;
      }

      set {
        if (activeFlightPlanVisible == value) {
          return;
        }

        // Report that ActiveFlightPlanVisible is changing
        RaisePropertyChanging(ActiveFlightPlanVisiblePropertyName);

        activeFlightPlanVisible = value;

        // Report that ActiveFlightPlanVisible has changed
        RaisePropertyChanged(ActiveFlightPlanVisiblePropertyName);
      }
    }



    public bool RequestedFlightPlanVisible {
      get {
        return requestedFlightPlanVisible;
      }

      set {
        if (requestedFlightPlanVisible == value) {
          return;
        }

        // Report that RequestedFlightPlanVisible is changing
        RaisePropertyChanging(RequestedFlightPlanVisiblePropertyName);

        requestedFlightPlanVisible = value;

        // Report that RequestedFlightPlanVisible has changed
        RaisePropertyChanged(RequestedFlightPlanVisiblePropertyName);
      }
    }




    #endregion



    public bool IsConnected {
      get {
        return isConnected;
      }

      set {
        if (isConnected == value) {
          return;
        }

        // Report that IsConnected is changing
        RaisePropertyChanging(IsConnectedPropertyName);

        isConnected = value;

        // Report that IsConnected has changed
        RaisePropertyChanged(IsConnectedPropertyName);

      }
    }




    #region Overlay Visibility related properties

    /// <summary>
    /// Overlay flags such as this one combine the user's own choice with the master showOverlays
    /// switch. The getter returns true only when both are on, so hiding all overlays never erases
    /// the individual choices.
    /// </summary>
    public bool AirportsVisible {
      get {
        return airportsVisible && showOverlays;
      }

      // This setter has no equality guard, so it always raises both notifications, even for an
      // unchanged value. That lets a bulk refresh make every binding re-read the combined getter.
      set {
        // Report that AirportsVisible is changing
        RaisePropertyChanging(AirportsVisiblePropertyName);

        // While changingOverlaysVisibility is set, values written back by bindings are dropped.
        // This keeps the stored choice from being replaced by the false that the getter reports
        // while showOverlays is off. Notifications are still raised either way.
        if (!changingOverlaysVisibility) {
          airportsVisible = value;
        }

        // Report that AirportsVisible has changed
        RaisePropertyChanged(AirportsVisiblePropertyName);
      }
    }



    public bool TaxiWaysVisible {
      get {
        return taxiWaysVisible && showOverlays;
      }

      set {
        // Report that TaxiWaysVisible is changing
        RaisePropertyChanging(TaxiWaysVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          taxiWaysVisible = value;
        }

        // Report that TaxiWaysVisible has changed
        RaisePropertyChanged(TaxiWaysVisiblePropertyName);
      }
    }



    public bool ParkingsVisible {
      get {
        return parkingsVisible && showOverlays;
      }

      set {
        // Report that ParkingsVisible is changing
        RaisePropertyChanging(ParkingsVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          parkingsVisible = value;
        }

        // Report that ParkingsVisible has changed
        RaisePropertyChanged(ParkingsVisiblePropertyName);
      }
    }



    public bool RunwaysVisible {
      get {
        return runwaysVisible && showOverlays;
      }

      set {
        // Report that RunwaysVisible is changing
        RaisePropertyChanging(RunwaysVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          runwaysVisible = value;
        }

        // Report that RunwaysVisible has changed
        RaisePropertyChanged(RunwaysVisiblePropertyName);
      }
    }



    public bool HelipadsVisible {
      get {
        return helipadsVisible && showOverlays;
      }

      set {
        // Report that HelipadsVisible is changing
        RaisePropertyChanging(HelipadsVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          helipadsVisible = value;
        }

        // Report that HelipadsVisible has changed
        RaisePropertyChanged(HelipadsVisiblePropertyName);
      }
    }



    public bool NdbsVisible {
      get {
        return ndbsVisible && showOverlays;
      }

      set {
        // Report that NdbsVisible is changing
        RaisePropertyChanging(NdbsVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          ndbsVisible = value;
        }

        // Report that NdbsVisible has changed
        RaisePropertyChanged(NdbsVisiblePropertyName);
      }
    }



    public bool VorsVisible {
      get {
        return vorsVisible && showOverlays;
      }

      set {
        // Report that VorsVisible is changing
        RaisePropertyChanging(VorsVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          vorsVisible = value;
        }

        // Report that VorsVisible has changed
        RaisePropertyChanged(VorsVisiblePropertyName);
      }
    }



    public bool IlssVisible {
      get {
        return ilssVisible && showOverlays;
      }

      set {
        // Report that IlssVisible is changing
        RaisePropertyChanging(IlssVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          ilssVisible = value;
        }

        // Report that IlssVisible has changed
        RaisePropertyChanged(IlssVisiblePropertyName);
      }
    }



    public bool WaypointsNamedVisible {
      get {
        return waypointsNamedVisible && showOverlays;
      }

      set {
        // Report that WaypointsNamedVisible is changing
        RaisePropertyChanging(WaypointsNamedVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          waypointsNamedVisible = value;
        }

        // Report that WaypointsNamedVisible has changed
        RaisePropertyChanged(WaypointsNamedVisiblePropertyName);
      }
    }



    public bool WaypointsUnnamedVisible {
      get {
        return waypointsUnnamedVisible && showOverlays;
      }

      set {
        // Report that WaypointsUnnamedVisible is changing
        RaisePropertyChanging(WaypointsUnnamedVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          waypointsUnnamedVisible = value;
        }

        // Report that WaypointsUnnamedVisible has changed
        RaisePropertyChanged(WaypointsUnnamedVisiblePropertyName);
      }
    }



    public bool JetAirwaysVisible {
      get {
        return jetAirwaysVisible && showOverlays;
      }

      set {
        // Report that JetAirwaysVisible is changing
        RaisePropertyChanging(JetAirwaysVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          jetAirwaysVisible = value;
        }

        // Report that JetAirwaysVisible has changed
        RaisePropertyChanged(JetAirwaysVisiblePropertyName);
      }
    }


    public bool VictorAirwaysVisible {
      get {
        return victorAirwaysVisible && showOverlays;
      }

      set {
        // Report that VictorAirwaysVisible is changing
        RaisePropertyChanging(VictorAirwaysVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          victorAirwaysVisible = value;
        }

        // Report that VictorAirwaysVisible has changed
        RaisePropertyChanged(VictorAirwaysVisiblePropertyName);
      }
    }



    public bool MarkersVisible {
      get {
        return markersVisible && showOverlays;
      }

      set {
        // Report that MarkersVisible is changing
        RaisePropertyChanging(MarkersVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          markersVisible = value;
        }

        // Report that MarkersVisible has changed
        RaisePropertyChanged(MarkersVisiblePropertyName);
      }
    }



    public bool AirspacesAVisible {
      get {
        return airspacesAVisible && showOverlays;
      }

      set {
        // Report that AirspacesAVisible is changing
        RaisePropertyChanging(AirspacesAVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesAVisible = value;
        }

        // Report that AirspacesAVisible has changed
        RaisePropertyChanged(AirspacesAVisiblePropertyName);
      }
    }



    public bool AirspacesBVisible {
      get {
        return airspacesBVisible && showOverlays;
      }

      set {
        // Report that AirspacesBVisible is changing
        RaisePropertyChanging(AirspacesBVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesBVisible = value;
        }

        // Report that AirspacesBVisible has changed
        RaisePropertyChanged(AirspacesBVisiblePropertyName);
      }
    }



    public bool AirspacesCVisible {
      get {
        return airspacesCVisible && showOverlays;
      }

      set {
        // Report that AirspacesCVisible is changing
        RaisePropertyChanging(AirspacesCVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesCVisible = value;
        }

        // Report that AirspacesCVisible has changed
        RaisePropertyChanged(AirspacesCVisiblePropertyName);
      }
    }



    public bool AirspacesDVisible {
      get {
        return airspacesDVisible && showOverlays;
      }

      set {
        // Report that AirspacesDVisible is changing
        RaisePropertyChanging(AirspacesDVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesDVisible = value;
        }

        // Report that AirspacesDVisible has changed
        RaisePropertyChanged(AirspacesDVisiblePropertyName);
      }
    }



    public bool AirspacesEVisible {
      get {
        return airspacesEVisible && showOverlays;
      }

      set {
        // Report that AirspacesEVisible is changing
        RaisePropertyChanging(AirspacesEVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesEVisible = value;
        }

        // Report that AirspacesEVisible has changed
        RaisePropertyChanged(AirspacesEVisiblePropertyName);
      }
    }



    public bool AirspacesFVisible {
      get {
        return airspacesFVisible && showOverlays;
      }

      set {
        // Report that AirspacesFVisible is changing
        RaisePropertyChanging(AirspacesFVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesFVisible = value;
        }

        // Report that AirspacesFVisible has changed
        RaisePropertyChanged(AirspacesFVisiblePropertyName);
      }
    }



    public bool AirspacesGVisible {
      get {
        return airspacesGVisible && showOverlays;
      }

      set {
        // Report that AirspacesGVisible is changing
        RaisePropertyChanging(AirspacesGVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesGVisible = value;
        }

        // Report that AirspacesGVisible has changed
        RaisePropertyChanged(AirspacesGVisiblePropertyName);
      }
    }



    public bool AirspacesCenterVisible {
      get {
        return airspacesCenterVisible && showOverlays;
      }

      set {
        // Report that AirspacesCenterVisible is changing
        RaisePropertyChanging(AirspacesCenterVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesCenterVisible = value;
        }

        // Report that AirspacesCenterVisible has changed
        RaisePropertyChanged(AirspacesCenterVisiblePropertyName);
      }
    }



    public bool AirspacesMoaVisible {
      get {
        return airspacesMoaVisible && showOverlays;
      }

      set {
        // Report that AirspacesMoaVisible is changing
        RaisePropertyChanging(AirspacesMoaVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesMoaVisible = value;
        }

        // Report that AirspacesMoaVisible has changed
        RaisePropertyChanged(AirspacesMoaVisiblePropertyName);
      }
    }



    public bool AirspacesRestrictedVisible {
      get {
        return airspacesRestrictedVisible && showOverlays;
      }

      set {
        // Report that AirspacesRestrictedVisible is changing
        RaisePropertyChanging(AirspacesRestrictedVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesRestrictedVisible = value;
        }

        // Report that AirspacesRestrictedVisible has changed
        RaisePropertyChanged(AirspacesRestrictedVisiblePropertyName);
      }
    }



    public bool AirspacesProhibitedVisible {
      get {
        return airspacesProhibitedVisible && showOverlays;
      }

      set {
        // Report that AirspacesProhibitedVisible is changing
        RaisePropertyChanging(AirspacesProhibitedVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesProhibitedVisible = value;
        }

        // Report that AirspacesProhibitedVisible has changed
        RaisePropertyChanged(AirspacesProhibitedVisiblePropertyName);
      }
    }



    public bool AirspacesWarningVisible {
      get {
        return airspacesWarningVisible && showOverlays;
      }

      set {
        // Report that AirspacesWarningVisible is changing
        RaisePropertyChanging(AirspacesWarningVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesWarningVisible = value;
        }

        // Report that AirspacesWarningVisible has changed
        RaisePropertyChanged(AirspacesWarningVisiblePropertyName);
      }
    }



    public bool AirspacesAlertVisible {
      get {
        return airspacesAlertVisible && showOverlays;
      }

      set {
        // Report that AirspacesAlertVisible is changing
        RaisePropertyChanging(AirspacesAlertVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesAlertVisible = value;
        }

        // Report that AirspacesAlertVisible has changed
        RaisePropertyChanged(AirspacesAlertVisiblePropertyName);
      }
    }



    public bool AirspacesDangerVisible {
      get {
        return airspacesDangerVisible && showOverlays;
      }

      set {
        // Report that AirspacesDangerVisible is changing
        RaisePropertyChanging(AirspacesDangerVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesDangerVisible = value;
        }

        // Report that AirspacesDangerVisible has changed
        RaisePropertyChanged(AirspacesDangerVisiblePropertyName);
      }
    }



    public bool AirspacesNationalParkVisible {
      get {
        return airspacesNationalParkVisible && showOverlays;
      }

      set {
        // Report that AirspacesNationalParkVisible is changing
        RaisePropertyChanging(AirspacesNationalParkVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesNationalParkVisible = value;
        }

        // Report that AirspacesNationalParkVisible has changed
        RaisePropertyChanged(AirspacesNationalParkVisiblePropertyName);
      }
    }



    public bool AirspacesModeCVisible {
      get {
        return airspacesModeCVisible && showOverlays;
      }

      set {
        // Report that AirspacesModeCVisible is changing
        RaisePropertyChanging(AirspacesModeCVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesModeCVisible = value;
        }

        // Report that AirspacesModeCVisible has changed
        RaisePropertyChanged(AirspacesModeCVisiblePropertyName);
      }
    }



    public bool AirspacesRadarVisible {
      get {
        return airspacesRadarVisible && showOverlays;
      }

      set {
        // Report that AirspacesRadarVisible is changing
        RaisePropertyChanging(AirspacesRadarVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesRadarVisible = value;
        }

        // Report that AirspacesRadarVisible has changed
        RaisePropertyChanged(AirspacesRadarVisiblePropertyName);
      }
    }



    public bool AirspacesTrainingVisible {
      get {
        return airspacesTrainingVisible && showOverlays;
      }

      set {
        // Report that AirspacesTrainingVisible is changing
        RaisePropertyChanging(AirspacesTrainingVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          airspacesTrainingVisible = value;
        }

        // Report that AirspacesTrainingVisible has changed
        RaisePropertyChanged(AirspacesTrainingVisiblePropertyName);
      }
    }


    /// <summary>
    /// Approach, missed approach and transition elements are held as whole collections. Replacing
    /// the reference raises the notifications, but changing the items of the current collection
    /// does not.
    /// </summary>
    public Collection<FrameworkElement> ApproachElements {
      get {
        return approachElements;
      }

      set {
        if (approachElements == value) {
          return;
        }

        // Report that ApproachElements is changing
        RaisePropertyChanging(ApproachElementsPropertyName);

        approachElements = value;
        // Report that ApproachElements has changed
        RaisePropertyChanged(ApproachElementsPropertyName);
      }
    }

    public Collection<FrameworkElement> MissedApproachElements {
      get {
        return missedApproachElements;
      }

      set {
        if (missedApproachElements == value) {
          return;
        }

        // Report that MissedApproachElements is changing
        RaisePropertyChanging(MissedApproachElementsPropertyName);

        missedApproachElements = value;
        // Report that MissedApproachElements has changed
        RaisePropertyChanged(MissedApproachElementsPropertyName);
      }
    }

    public Collection<FrameworkElement> TransitionElements {
      get {
        return transitionElements;
      }

      set {
        if (transitionElements == value) {
          return;
        }

        // Report that TransitionElements is changing
        RaisePropertyChanging(TransitionElementsPropertyName);

        transitionElements = value;
        // Report that TransitionElements has changed
        RaisePropertyChanged(TransitionElementsPropertyName);
      }
    }


    /// <summary>
    /// This is gated like the other overlays. It reads false whenever showOverlays is off, whatever
    /// the stored value.
    /// </summary>
    public bool SelectedApproachVisible {
      get {
        return selectedApproachVisible && showOverlays;
      }

      set {
        // Report that SelectedApproachVisible is changing
        RaisePropertyChanging(SelectedApproachVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          selectedApproachVisible = value;
        }

        // Report that SelectedApproachVisible has changed
        RaisePropertyChanged(SelectedApproachVisiblePropertyName);
      }
    }

    public bool SelectedTransitionVisible {
      get {
        return selectedTransitionVisible && showOverlays;
      }

      set {
        // Report that SelectedTransitionVisible is changing
        RaisePropertyChanging(SelectedTransitionVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          selectedTransitionVisible = value;
        }

        // Report that SelectedTransitionVisible has changed
        RaisePropertyChanged(SelectedTransitionVisiblePropertyName);
      }
    }

    public bool MissedApproachVisible {
      get {
        return missedApproachVisible && showOverlays;
      }

      set {
        // Report that MissedApproachVisible is changing
        RaisePropertyChanging(MissedApproachVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          missedApproachVisible = value;
        }

        // Report that MissedApproachVisible has changed
        RaisePropertyChanged(MissedApproachVisiblePropertyName);
      }
    }



    /// <summary>
    /// This getter ignores showOverlays, but the setter still drops writes while
    /// changingOverlaysVisibility is set. So the trail stays shown through a bulk overlay toggle.
    /// </summary>
    public bool FpsTrailVisible {
      get {
        return fpsTrailVisible;
      }

      set {
        // Report that FpsTrailVisible is changing
        RaisePropertyChanging(FpsTrailVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          fpsTrailVisible = value;
        }

        // Report that FpsTrailVisible has changed
        RaisePropertyChanged(FpsTrailVisiblePropertyName);
      }
    }



    /// <summary>
    /// Like FpsTrailVisible, this is not hidden by showOverlays, but its writes are still blocked
    /// during a bulk overlay change.
    /// </summary>
    public bool TrailVisible {
      get {
        return trailVisible;
      }

      set {
        // Report that TrailVisible is changing
        RaisePropertyChanging(TrailVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          trailVisible = value;
        }

        // Report that TrailVisible has changed
        RaisePropertyChanged(TrailVisiblePropertyName);
      }
    }



    /// <summary>
    /// A change goes to two places: the settings value and SimConnectService, so the service's beep
    /// behaviour follows the map toggle. This setter raises PropertyChanged only, not
    /// PropertyChanging.
    /// </summary>
    public bool BeepOnWaypointPassed {
      get {
        return beepOnWaypointPassed;
      }

      set {
        if (beepOnWaypointPassed == value) {
          return;
        }
        beepOnWaypointPassed = value;
        // Save to configuration
        Settings.Default.BeepOnWaypointPassed = beepOnWaypointPassed;
        // Store in SimConnectService
        SimConnectService.BeepOnWaypointPassed = beepOnWaypointPassed;
        RaisePropertyChanged(BeepOnWaypointPassedPropertyName);
      }
    }





    #endregion


    /// <summary>
    /// Setting a provider also records its name in Settings.Default.MapViewMode and saves the
    /// settings at once, so the choice survives a restart.
    /// </summary>
    public TiledProvider TileProvider {
      get {
        return tileProvider;
      }

      set {
        if (tileProvider == value) {
          return;
        }

        // Report that TileProvider is changing
        RaisePropertyChanging(TileProviderPropertyName);

        // Store in settings
        tileProvider = value;

        // Providers are matched by reference against the known provider instances. Renaming one of
        // these strings changes the value that is written to settings.
        if (tileProvider == MapQuestOsmProvider) {
          Settings.Default.MapViewMode = "Terrain";
        } else if (tileProvider == MapQuestAerialProvider) {
          Settings.Default.MapViewMode = "Satellite";
        } else if (tileProvider == OpenStreetMapProvider) {
          Settings.Default.MapViewMode = "Street";
        } else if (tileProvider == OpenCycleMapProvider) {
          Settings.Default.MapViewMode = "Cycle";
        } else if (tileProvider == BingMapAerialProvider) {
          Settings.Default.MapViewMode = "BingAerial";
        } else if (tileProvider == BingMapRoadProvider) {
          Settings.Default.MapViewMode = "BingRoad";
        } else if (tileProvider == ArcGisTopoProvider) {
          Settings.Default.MapViewMode = "ArcGisTopo";
        }
        // Save runs even when the provider matched none of the known instances. In that case
        // MapViewMode keeps its previous value.
        Settings.Default.Save();

        // Report that TileProvider has changed
        RaisePropertyChanged(TileProviderPropertyName);
      }
    }

    /// <summary>
    /// This is gated by showOverlays, and MefVisible can also switch it on.
    /// </summary>
    public bool GraticuleVisible {
      get {
        return graticuleVisible && showOverlays;
      }

      set {
        // Report that GraticuleVisible is changing
        RaisePropertyChanging(GraticuleVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          // Update internal variable
          graticuleVisible = value;
        }

        // Report that GraticuleVisible has changed
        RaisePropertyChanged(GraticuleVisiblePropertyName);
      }
    }

    /// <summary>
    /// Day/night, time zones, footer, scale and the aircraft flags are not tied to showOverlays or
    /// changingOverlaysVisibility. They use a normal equality guard instead.
    /// </summary>
    public bool DayNightVisible {
      get {
        return dayNightVisible;
      }

      set {
        if (dayNightVisible == value) {
          return;
        }

        // Report that DayNightVisible is changing
        RaisePropertyChanging(DayNightVisiblePropertyName);

        // Update internal variable
        dayNightVisible = value;

        // Report that DayNightVisible has changed
        RaisePropertyChanged(DayNightVisiblePropertyName);
      }
    }

    /// <summary>
    /// Replacing the list reference raises the notifications. Changes made inside the existing list
    /// are not reported.
    /// </summary>
    public List<FrameworkElement> TimeZoneElements {
      get {
        return timeZoneElements;
      }

      set {
        if (timeZoneElements == value) {
          return;
        }

        // Report that TimeZoneElements is changing
        RaisePropertyChanging(TimeZoneElementsPropertyName);

        // Update internal variable
        timeZoneElements = value;

        // Report that TimeZoneElements has changed
        RaisePropertyChanged(TimeZoneElementsPropertyName);
      }
    }


    public bool TimeZonesVisible {
      get {
        return timeZonesVisible;
      }

      set {
        if (timeZonesVisible == value) {
          return;
        }

        // Report that TimeZonesVisible is changing
        RaisePropertyChanging(TimeZonesVisiblePropertyName);

        // Update internal variable
        timeZonesVisible = value;

        // Report that TimeZonesVisible has changed
        RaisePropertyChanged(TimeZonesVisiblePropertyName);

      }
    }



    public bool MefVisible {
      get {
        return mefVisible && showOverlays;
      }

      set {
        // Report that MefVisible is changing
        RaisePropertyChanging(MefVisiblePropertyName);

        // The graticule is only forced on when MEF is enabled outside a bulk overlay change.
        // Turning MEF off leaves the graticule as it is.
        if (!changingOverlaysVisibility) {
          // Update internal variable
          mefVisible = value;

          // Make sure the Graticule is visible as well
          if (mefVisible) {
            // This goes through the property, not the field, so graticule bindings are notified
            // too.
            GraticuleVisible = true;
          }
        }

        // Report that MefVisible has changed
        RaisePropertyChanged(MefVisiblePropertyName);
      }
    }



    /// <summary>
    /// Toggling the footer also drives the scale's visibility.
    /// </summary>
    public bool FooterVisible {
      get {
        return footerVisible;
      }

      set {
        if (footerVisible == value) {
          return;
        }

        // Report that FooterVisible is changing
        RaisePropertyChanging(FooterVisiblePropertyName);

        // Update internal variable
        footerVisible = value;

        // Change the vibility of the map scale
        ScaleVisibility = footerVisible ? Visibility.Visible : Visibility.Collapsed;

        // Report that FooterVisible has changed
        RaisePropertyChanged(FooterVisiblePropertyName);
      }
    }

    public Visibility ScaleVisibility {
      get {
        return scaleVisibility;
      }

      set {
        if (scaleVisibility == value) {
          return;
        }

        // Report that ScaleVisibility is changing
        RaisePropertyChanging(ScaleVisibilityPropertyName);

        // Update internal variable
        scaleVisibility = value;

        // Report that ScaleVisibility has changed
        RaisePropertyChanged(ScaleVisibilityPropertyName);
      }
    }

    public bool FlightAircraftVisible {
      get {
        return flightAircraftVisible;
      }

      set {
        if (flightAircraftVisible == value) {
          return;
        }

        // Report that FlightAircraftVisible is changing
        RaisePropertyChanging(FlightAircraftVisiblePropertyName);

        flightAircraftVisible = value;

        // Report that FlightAircraftVisible has changed
        RaisePropertyChanged(FlightAircraftVisiblePropertyName);
      }
    }

    public bool UserAircraftVisible {
      get {
        return userAircraftVisible;
      }

      set {
        if (userAircraftVisible == value) {
          return;
        }

        // Report that UserAircraftVisible is changing
        RaisePropertyChanging(UserAircraftVisiblePropertyName);

        // Update private field
        userAircraftVisible = value;

        // Report that UserAircraftVisible has changed
        RaisePropertyChanged(UserAircraftVisiblePropertyName);
      }
    }

    public bool AiTrafficVisible {
      get {
        return aiTrafficVisible;
      }

      set {
        if (aiTrafficVisible == value) {
          return;
        }

        // Report that AiAircraftVisible is changing
        RaisePropertyChanging(AiAircraftVisiblePropertyName);

        aiTrafficVisible = value;

        // Report that AiAircraftVisible has changed
        RaisePropertyChanged(AiAircraftVisiblePropertyName);
      }
    }

    /// <summary>
    /// Collection of AI Aircraft (currently in sim's range radius)
    /// </summary>
    public ObservableCollection<Aircraft> AiAircraft {
      // Swapping in a new collection raises the notifications. Adding or removing aircraft relies
      // on ObservableCollection's own change events.
      get {
        return aiAircraft;
      }

      set {
        if (aiAircraft == value) {
          return;
        }

        // Report that AiAircraft is changing
        RaisePropertyChanging(AiAircraftPropertyName);

        // Update private field
        aiAircraft = value;

        // Report that AiAircraft has changed
        RaisePropertyChanged(AiAircraftPropertyName);
      }
    }

    public bool UserAircraftWindVisible {
      get {
        return userAircraftWindVisible;
      }

      set {
        if (userAircraftWindVisible == value) {
          return;
        }

        // Report that UserAircraftWindVisible is changing
        RaisePropertyChanging(UserAircraftWindVisiblePropertyName);

        // Update private field
        userAircraftWindVisible = value;

        // Report that UserAircraftWindVisible has changed
        RaisePropertyChanged(UserAircraftWindVisiblePropertyName);
      }
    }

    /// <summary>
    /// This is gated like the other overlays, and it also decides whether the show and hide
    /// commands below are enabled.
    /// </summary>
    public bool RangeRingVisible {
      get {
        return rangeRingVisible && showOverlays;
      }

      set {
        // Report that RangeRingVisible is changing
        RaisePropertyChanging(RangeRingVisiblePropertyName);

        if (!changingOverlaysVisibility) {
          rangeRingVisible = value;
        }

        // Report that RangeRingVisible has changed
        RaisePropertyChanged(RangeRingVisiblePropertyName);
      }
    }

    /// <summary>
    /// Setting the range also sets the half range, for example a range of 50 gives a half range of
    /// 25. It then broadcasts the new range before raising its own PropertyChanged.
    /// </summary>
    public double RangeRingRange {
      get {
        return rangeRingRange;
      }

      set {
        if (rangeRingRange == value) {
          return;
        }

        // Report that RangeRingRange is changing
        RaisePropertyChanging(RangeRingRangePropertyName);

        rangeRingRange = value;
        // This goes through the property so the half range raises its own notifications. Its guard
        // skips any notification when the half is unchanged.
        RangeRingHalfRange = value/2;

        // Listeners get the new full range, not the half.
        Messenger.Default.Send(new RangeRingRangeMessage(this, rangeRingRange));

        // Report that RangeRingRange has changed
        RaisePropertyChanged(RangeRingRangePropertyName);
      }
    }

    public double RangeRingHalfRange {
      get {
        return rangeRingHalfRange;
      }

      set {
        if (rangeRingHalfRange == value) {
          return;
        }

        // Report that RangeRingHalfRange is changing
        RaisePropertyChanging(RangeRingHalfRangePropertyName);

        rangeRingHalfRange = value;

        // Report that RangeRingHalfRange has changed
        RaisePropertyChanged(RangeRingHalfRangePropertyName);
      }
    }

    /// <summary>
    /// This command is enabled only while the getter reads false. The getter also reads false when
    /// showOverlays is off, so the command stays available then.
    /// </summary>
    public RelayCommand ShowRangeRingCommand {
      get {
        return showRangeRingCommand ?? (showRangeRingCommand = new RelayCommand(() => {
          RangeRingVisible = true;
          // The message carries the getter's value, not the value that was just set. While
          // showOverlays is off, or during a bulk overlay change, it reports false.
          Messenger.Default.Send(new RangeRingVisibilityMessage(this, RangeRingVisible));
        }, () => !RangeRingVisible));
      }
    }

    public RelayCommand HideRangeRingCommand {
      get {
        // This mirrors the show command. It is enabled only while the ring currently reads as
        // visible.
        return hideRangeRingCommand ?? (hideRangeRingCommand = new RelayCommand(() => {
          RangeRingVisible = false;
          // The message reports the combined getter value, which is false after this setter runs.
          Messenger.Default.Send(new RangeRingVisibilityMessage(this, RangeRingVisible));
        }, () => RangeRingVisible));
      }
    }



    /// <summary>
    /// The NAV and NDB indicator flags follow the same overlay gating as the layers above.
    /// </summary>
    public bool Nav1Visible {
      get {
        return nav1Visible && showOverlays;
      }

      set {
        // Report that Nav1Visible is changing
        RaisePropertyChanging(Nav1VisiblePropertyName);

        if (!changingOverlaysVisibility) {
          nav1Visible = value;
        }

        // Report that Nav1Visible has changed
        RaisePropertyChanged(Nav1VisiblePropertyName);
      }
    }

    public bool Nav2Visible {
      get {
        return nav2Visible && showOverlays;
      }

      set {
        // Report that Nav2Visible is changing
        RaisePropertyChanging(Nav2VisiblePropertyName);

        if (!changingOverlaysVisibility) {
          nav2Visible = value;
        }

        // Report that Nav2Visible has changed
        RaisePropertyChanged(Nav2VisiblePropertyName);
      }
    }

    public bool Ndb1Visible {
      get {
        return ndb1Visible && showOverlays;
      }

      set {
        // Report that Ndb1Visible is changing
        RaisePropertyChanging(Ndb1VisiblePropertyName);

        if (!changingOverlaysVisibility) {
          ndb1Visible = value;
        }

        // Report that Ndb1Visible has changed
        RaisePropertyChanged(Ndb1VisiblePropertyName);
      }
    }

    public bool Ndb2Visible {
      get {
        return ndb2Visible && showOverlays;
      }

      set {
        // Report that Ndb2Visible is changing
        RaisePropertyChanging(Ndb2VisiblePropertyName);

        if (!changingOverlaysVisibility) {
          ndb2Visible = value;
        }

        // Report that Ndb2Visible has changed
        RaisePropertyChanged(Ndb2VisiblePropertyName);
      }
    }

    /// <summary>
    /// The radial is stored as given. The setter does not check or wrap its range.
    /// </summary>
    public int Nav1Radial {
      get {
        return nav1Radial;
      }

      set {
        if (nav1Radial == value) {
          return;
        }

        // Report that Nav1Radial is changing
        RaisePropertyChanging(Nav1RadialPropertyName);

        nav1Radial = value;

        // Report that Nav1Radial has changed
        RaisePropertyChanged(Nav1RadialPropertyName);
      }
    }

    public int Nav2Radial {
      get {
        return nav2Radial;
      }

      set {
        if (nav2Radial == value) {
          return;
        }

        // Report that Nav2Radial is changing
        RaisePropertyChanging(Nav2RadialPropertyName);

        nav2Radial = value;

        // Report that Nav2Radial has changed
        RaisePropertyChanged(Nav2RadialPropertyName);
      }
    }

    /// <summary>
    /// Clearing asks for confirmation first. The actual delete happens in OnConfirmClearPlacemarks.
    /// </summary>
    public RelayCommand ClearPlacemarksCommand {
      get {
        return clearPlacemarksCommand ?? (clearPlacemarksCommand = new RelayCommand(() => {
          // Ask the user if they are sure they want to delete all Placemarks
          ConfirmDialog.Confirm("Are you sure you want to delete all placemarks?", OnConfirmClearPlacemarks);
        }, () => {
          // This command is enabled only when both the placemark service and the placemark
          // collection exist, because the confirm handler uses both without checks.
          return pms != null && placemarks != null;
        }));


      }
    }

    /// <summary>
    /// DialogResult is a nullable bool. Only an explicit true clears the placemarks; closing the
    /// dialog or cancelling leaves them untouched.
    /// </summary>
    private void OnConfirmClearPlacemarks(object sender, WindowClosedEventArgs e) {
      if (e.DialogResult == true) {
        // The collection is cleared in memory first and then saved, so the saved file ends up
        // empty as well.
        placemarks.Clear();
        pms.Save();
      }
    }

    public RelayCommand AddPlacemarkCommand {
      get {
        return addPlacemarkCommand ?? (addPlacemarkCommand = new RelayCommand(() => {
          // Nothing happens when no map location has been clicked, so a placemark is never created
          // without a position.
          if (!MapClickLocation.IsEmpty) {
            // One dialog instance is created on first use and reused after that. Its view model is
            // reset each time before it is shown.
            if (placemarkDialog == null) {
              placemarkDialog = new PlacemarkDialog();
            }
            // A fresh Placemark is assigned on every add, so values from an earlier add or edit do
            // not carry over.
            placemarkDialog.Vm.Placemark = new Placemark();
            placemarkDialog.Vm.IsNew = true;
            placemarkDialog.ShowDialog();
            // The placemark is only kept when the dialog returns true.
            if (placemarkDialog.DialogResult == true) {
              Placemark placemark = placemarkDialog.Vm.Placemark;

              // The location is taken from the last map click after the dialog closes, not from
              // the dialog.
              placemark.Location = (GeoLocation)MapClickLocation;

              placemarks.Add(placemark);
              pms.Save();
              // The placemark layer is switched on so the new placemark can be seen right away.
              PlacemarksVisible = true;
            }
          }
        }, () => {
          // The same guard as for clearing applies, since the add path uses both placemarks and
          // pms.
          return pms != null && placemarks != null;
        }));


      }
    }

    /// <summary>
    /// Editing reuses the shared dialog, but the dialog works on a clone. Cancelling it leaves the
    /// original placemark unchanged.
    /// </summary>
    private void EditPlacemark(Placemark placemark) {
      if (placemarkDialog == null) {
        placemarkDialog = new PlacemarkDialog();
      }
      placemarkDialog.Vm.Placemark = placemark.Clone();
      placemarkDialog.Vm.IsNew = false;
      placemarkDialog.ShowDialog();
      if (placemarkDialog.DialogResult == true) {
        // Only the description is copied back from the clone. Other fields changed in the dialog
        // are dropped.
        placemark.Description = placemarkDialog.Vm.Placemark.Description;
        // The edit is saved only when the placemark service exists. Otherwise the change stays in
        // memory only.
        if (pms != null) {
          pms.Save();
        }
      }
    }
  }
}
