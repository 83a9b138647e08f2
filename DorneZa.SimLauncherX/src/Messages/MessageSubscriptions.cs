using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;
using Telerik.Windows.Controls;
using Theme = DorneZa.SimLauncherX.Common.Theme;

namespace DorneZa.SimLauncherX.Messages
{
    /// <summary>
    /// Used when the database has been initialised by SimLauncherPrepareDatabaseWindow 
    /// </summary>
    public class DatabaseInitialisedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DatabaseInitialisedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public DatabaseInitialisedMessage(object source)
        {
            // The message carries no database reference. Receivers open or query the database
            // themselves once it arrives.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to inform interested parties that the docking has been loaded and configured
    /// </summary>
    public class DockingLoadedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DockingLoadedMessage" /> class.
        /// </summary>
        public DockingLoadedMessage(object source, RadDocking docking)
        {
            // The live RadDocking control is passed. Receivers touch a UI element and so must run
            // on its dispatcher thread.
            Docking = docking;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the docking.
        /// </summary>
        /// <value>
        /// The docking.
        /// </value>
        public RadDocking Docking { get; private set; }
    }

    /// <summary>
    /// Message sent when the user has selected a different flight
    /// </summary>
    public class FlightChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlightChangedMessage" /> class.
        /// </summary>
        /// <param name="oldFlight">The old flight.</param>
        /// <param name="newFlight">The new flight.</param>
        public FlightChangedMessage(Flight oldFlight, Flight newFlight)
        {
            // There is no Source here. Either flight may be null, for example when no flight was
            // open before.
            OldFlight = oldFlight;
            // NewFlight and OldFlight have public setters, so a receiver can replace them on the
            // shared instance. Receivers that run later then see the changed values.
            NewFlight = newFlight;
        }

        /// <summary>
        /// Gets or sets the new flight.
        /// </summary>
        /// <value>
        /// The new flight.
        /// </value>
        public Flight NewFlight { get; set; }

        /// <summary>
        /// Gets or sets the old flight.
        /// </summary>
        /// <value>
        /// The old flight.
        /// </value>
        public Flight OldFlight { get; set; }
    }

    /// <summary>
    /// Message to notify any interested parties that a new flight plan of any type was loaded
    /// </summary>
    public class FlightPlanChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlightPlanChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newFlightPlan">The new flight plan.</param>
        public FlightPlanChangedMessage(object source, FlightPlan newFlightPlan)
        {
            // This covers plans of any type. Receivers tell them apart through the plan object
            // itself.
            NewFlightPlan = newFlightPlan;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the new flight plan.
        /// </summary>
        /// <value>
        /// The new flight plan.
        /// </value>
        public FlightPlan NewFlightPlan { get; private set; }
    }

    /// <summary>
    /// Message sent when a help file requested
    /// </summary>
    public class HelpRequestedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HelpRequestedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public HelpRequestedMessage(object source)
        {
            // The message names no topic. The receiver decides which help to show.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to inform interested parties that the lock mode for the Map Center has been changed
    /// </summary>
    public class MapCenterLockModeChangedMessage : MessageBase
    {
        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the lock mode.
        /// </summary>
        /// <value>
        /// The lock mode.
        /// </value>
        public MapCenterLockModes LockMode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapCenterLockModeChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="lockMode">The map center lock mode.</param>
        public MapCenterLockModeChangedMessage(object source, MapCenterLockModes lockMode)
        {
            // Here the properties are declared before the constructor, unlike the neighbouring
            // messages. The contents are the same.
            Source = source;
            LockMode = lockMode;
        }
    }

    /// <summary>
    /// Message to inform interested parties that the ViewMode for the map has been changed
    /// </summary>
    public class MapViewModeChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapViewModeChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="mapViewMode">The map view mode.</param>
        public MapViewModeChangedMessage(object source, MapViewModes mapViewMode)
        {
            // The message carries only the mode. Receivers apply the view change themselves.
            MapViewMode = mapViewMode;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the map view mode.
        /// </summary>
        /// <value>
        /// The map view mode.
        /// </value>
        public MapViewModes MapViewMode { get; private set; }
    }

    /// <summary>
    /// Message to indicate that a different RadPane in the docking system was selected
    /// </summary>
    public class PaneActivatedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaneActivatedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="oldPane">The old pane.</param>
        /// <param name="newPane">The new pane.</param>
        /// <param name="pane">The pane.</param>
        public PaneActivatedMessage(object source, PaneTypes oldPane, PaneTypes newPane, RadPane pane)
        {
            // Both the pane types and the RadPane control are passed. OldPane and NewPane allow
            // comparison without touching the UI element.
            OldPane = oldPane;
            NewPane = newPane;
            Pane = pane;
            // Pane is a live UI control and must only be used on the UI thread.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the old pane.
        /// </summary>
        /// <value>
        /// The old pane.
        /// </value>
        public PaneTypes OldPane { get; private set; }

        /// <summary>
        /// Gets the new pane.
        /// </summary>
        /// <value>
        /// The new pane.
        /// </value>
        public PaneTypes NewPane { get; private set; }

        /// <summary>
        /// Gets the pane.
        /// </summary>
        /// <value>
        /// The pane.
        /// </value>
        public RadPane Pane { get; private set; }
    }

    /// <summary>
    /// Message to send when a new profile is requested, for instance at start-up
    /// </summary>
    public class ProfileRequestedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileRequestedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="action">The action.</param>
        public ProfileRequestedMessage(object source, System.Action<Profile> action)
        {
            // This is a callback-style request. The responder hands the profile back through
            // Action, and if nobody is registered the callback never runs.
            Action = action;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public System.Action<Profile> Action { get; private set; }
    }

    /// <summary>
    /// Message sent to inform all subscribed view models, that the airports should be scrolled to their "top"
    /// </summary>
    public class ScrollAirportsToTopMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollAirportsToTopMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ScrollAirportsToTopMessage(object source)
        {
            // The message carries no data. It only asks receivers to reset their scroll position.
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to set the flight to dirty if it it open and the object passed as Target is part of it or if the source is a flight plan with source Manual
    /// </summary>
    public class SetFlightDirtyMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetFlightDirtyMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        public SetFlightDirtyMessage(object source, object target)
        {
            // Target is not declared in this class. It is the Target property inherited from
            // MessageBase, and it holds the object to test against the open flight.
            Source = source;
            // Target is typed as object, so receivers must test its runtime type before using it.
            Target = target;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to inform the viewmodels to reset the textbox filters on the airports
    /// </summary>
    public class ResetAirportsFilterMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetAirportsFilterMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="selectedAirport">The selected airport.</param>
        public ResetAirportsFilterMessage(object source, Airport selectedAirport)
        {
            // SelectedAirport travels with the reset, so receivers can clear their filters and
            // still keep this airport selected. It may be null.
            SelectedAirport = selectedAirport;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the selected airport.
        /// </summary>
        /// <value>
        /// The selected airport.
        /// </value>
        public Airport SelectedAirport { get; private set; }
    }

    /// <summary>
    /// Message to align the parking list with the map pushpin.
    /// </summary>
    internal class SetSelectedParkingMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SetSelectedParkingMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="selectedParking">The selected parking.</param>
        public SetSelectedParkingMessage(object source, Parking selectedParking)
        {
            // This class is internal, so only code in this assembly can send or receive it.
            SelectedParking = selectedParking;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the selected parking.
        /// </summary>
        /// <value>
        /// The selected parking.
        /// </value>
        public Parking SelectedParking { get; private set; }
    }

    /// <summary>
    /// Message to send to trigger showing the grid in stead of the treeview
    /// </summary>
    public class ShowAircraftGridViewMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowAircraftGridViewMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="showGridView">if set to <c>true</c> [show grid view].</param>
        public ShowAircraftGridViewMessage(object source, bool showGridView)
        {
            // true shows the grid, and false shows the tree view.
            ShowGridView = showGridView;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [show grid view].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show grid view]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowGridView { get; private set; }
    }

    /// <summary>
    /// Message to send to switch the list of aircraft to show all aircraft variations for the selected aircraft
    /// </summary>
    public class ShowAllAircraftVariationsMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowAllAircraftVariationsMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="showAll">if set to <c>true</c> [show all].</param>
        public ShowAllAircraftVariationsMessage(object source, bool showAll)
        {
            // false goes back to the reduced variation list.
            ShowAll = showAll;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [show all].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show all]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowAll { get; private set; }
    }

    /// <summary>
    /// Message to show or hide flightplan on the map
    /// </summary>
    internal class ShowFlightPlanOnMapMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowFlightPlanOnMapMessage" /> class.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        /// <param name="flightPlanType">Type of the flight plan.</param>
        /// <param name="source">The source.</param>
        public ShowFlightPlanOnMapMessage(object source, FlightPlanTypes flightPlanType, bool show)
        {
            // This class is internal. The constructor parameter order is source, type, show, which
            // differs from the order in the param tags above.
            Show = show;
            FlightPlanType = flightPlanType;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the type of the flight plan.
        /// </summary>
        /// <value>
        /// The type of the flight plan.
        /// </value>
        public FlightPlanTypes FlightPlanType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [show].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show]; otherwise, <c>false</c>.
        /// </value>
        public bool Show { get; private set; }
    }

    /// <summary>
    /// Message to send to show or hide a KML data layer on the map
    /// </summary>
    public class ShowKmlLayerMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowKmlLayerMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="layerName">Name of the layer.</param>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public ShowKmlLayerMessage(object source, string layerName, bool show)
        {
            // LayerName has to match the name the receiver used when it created the layer. Nothing
            // here checks that it does.
            Show = show;
            LayerName = layerName;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the name of the layer.
        /// </summary>
        /// <value>
        /// The name of the layer.
        /// </value>
        public string LayerName { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [show].
        /// </summary>
        /// <value>
        /// <c>true</c> if [show]; otherwise, <c>false</c>.
        /// </value>
        public bool Show { get; private set; }
    }

    /// <summary>
    /// Message to send to show a PDF file
    /// </summary>
    public class ShowPdfMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ShowPdfMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="fileName">Name of the file.</param>
        public ShowPdfMessage(object source, string fileName)
        {
            // The file name is passed unchecked. Existence and readability are left to the
            // receiver.
            FileName = fileName;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>
        /// The name of the file.
        /// </value>
        public string FileName { get; private set; }
    }

    /// <summary>
    /// Message to request the current theme from the view model locator
    /// </summary>
    public class RequestThemeMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestThemeMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="action">The action.</param>
        public RequestThemeMessage(object source, System.Action<Theme> action)
        {
            // The theme is returned through Action. Without a registered responder the sender
            // never gets a value.
            Source = source;
            Action = action;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>
        /// The action.
        /// </value>
        public System.Action<Theme> Action { get; private set; }
    }

    /// <summary>
    /// Message to inform interested parties that the selected location has been changed
    /// </summary>
    public class SelectedLocationChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectedLocationChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="selectedObject">The selected object.</param>
        public SelectedLocationChangedMessage(object source, object selectedObject)
        {
            // SelectedObject is untyped and may be an airport, a parking position or another kind
            // of object. Receivers must check its type.
            Source = source;
            SelectedObject = selectedObject;
        }

        /// <summary>
        /// Gets the selected object.
        /// </summary>
        /// <value>
        /// The selected object.
        /// </value>
        public object SelectedObject { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to send if a change in simconnect status has been observed.
    /// </summary>
    public class SimConnectStatusChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SimConnectStatusChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="simStatus">The sim status.</param>
        public SimConnectStatusChangedMessage(object source, SimConnectStatuses simStatus)
        {
            // The status enum value is copied into the message, so later status changes do not
            // alter it.
            SimStatus = simStatus;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the sim status.
        /// </summary>
        /// <value>
        /// The sim status.
        /// </value>
        public SimConnectStatuses SimStatus { get; private set; }
    }

    /// <summary>
    /// Message to send if a taf has arrived
    /// </summary>
    public class TafChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TafChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="taf">The taf.</param>
        public TafChangedMessage(object source, string taf)
        {
            // The raw TAF text is passed unparsed and may be null or empty.
            Taf = taf;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the taf.
        /// </summary>
        /// <value>
        /// The taf.
        /// </value>
        public string Taf { get; private set; }
    }

    /// <summary>
    /// For theming purposes
    /// </summary>
    public class ThemeChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ThemeChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newTheme">The new theme.</param>
        public ThemeChangedMessage(object source, Theme newTheme)
        {
            // The theme object is passed as is. Receivers apply it rather than copying it.
            Source = source;
            NewTheme = newTheme;
        }

        /// <summary>
        /// Gets the new theme.
        /// </summary>
        /// <value>
        /// The new theme.
        /// </value>
        public Theme NewTheme { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to tune a radio on the simulated aircraft
    /// </summary>
    internal class TuneRadioMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TuneRadioMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="radio">The radio.</param>
        /// <param name="frequency">The frequency.</param>
        public TuneRadioMessage(object source, RadioType radio, double frequency)
        {
            // The frequency is a double in whatever unit RadioType's receiver expects. No range
            // check is done here.
            Frequency = frequency;
            Radio = radio;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the radio.
        /// </summary>
        /// <value>
        /// The radio.
        /// </value>
        public RadioType Radio { get; private set; }

        /// <summary>
        /// Gets the frequency.
        /// </summary>
        /// <value>
        /// The frequency.
        /// </value>
        public double Frequency { get; private set; }
    }

    /// <summary>
    /// Message sent when the aircraft pane should update it's data
    /// </summary>
    public class UpdateAircraftPaneMessage : MessageBase
    {
    }

    /// <summary>
    /// Message to inform all interested parties that the a new user aircraft has been set
    /// </summary>
    public class UserAircraftChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserAircraftChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="aircraft">The aircraft.</param>
        public UserAircraftChangedMessage(object source, Aircraft aircraft)
        {
            // Aircraft is the new user aircraft object itself. Receivers share it with the sender.
            Aircraft = aircraft;
            Source = source;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the aircraft.
        /// </summary>
        /// <value>
        /// The aircraft.
        /// </value>
        public Aircraft Aircraft { get; private set; }
    }

    /// <summary>
    /// Message to inform all interested parties that the sim aircraft status data (after receiving a Fsuipc3Message) has been changed
    /// </summary>
    public class UserAircraftDataChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserAircraftDataChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="aircraft">The aircraft.</param>
        public UserAircraftDataChangedMessage(object source, Aircraft aircraft)
        {
            // This can be sent often, once per data update. Receivers should keep their handling
            // light.
            Source = source;
            Aircraft = aircraft;
        }

        /// <summary>
        /// Gets the aircraft.
        /// </summary>
        /// <value>
        /// The aircraft.
        /// </value>
        public Aircraft Aircraft { get; private set; }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }
    }

    /// <summary>
    /// Message to send if a new UTC has been decoded from a received metar
    /// </summary>
    public class UtcChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UtcChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="dateTimeLocation">The date time location.</param>
        /// <param name="isSimAircraft">if set to <c>true</c> [is sim aircraft].</param>
        public UtcChangedMessage(object source, DateTimeLocation dateTimeLocation, bool isSimAircraft)
        {
            // IsSimAircraft tells receivers whether the time belongs to the simulator aircraft's
            // position or to another location.
            Source = source;
            DateTimeLocation = dateTimeLocation;
            IsSimAircraft = isSimAircraft;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get; private set; }

        /// <summary>
        /// Gets the date time location.
        /// </summary>
        /// <value>
        /// The date time location.
        /// </value>
        public DateTimeLocation DateTimeLocation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is sim aircraft].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is sim aircraft]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSimAircraft { get; private set; }
    }
}
