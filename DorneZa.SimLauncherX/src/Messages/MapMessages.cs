using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Messages
{
    /// <summary>
    /// Used to inform all subscribers of the start of an AI collection
    /// </summary>
    public class AiCollectionStartedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AiCollectionStartedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="aiCollection">The ai collection.</param>
        public AiCollectionStartedMessage(object source, ObservableCollection<Aircraft> aiCollection)
        {
            // The receiver gets the sender's live ObservableCollection. Items added to it later
            // still raise CollectionChanged to anyone who hooks it from this message.
            AiCollection = aiCollection;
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
        /// Gets the ai collection.
        /// </summary>
        /// <value>
        /// The ai collection.
        /// </value>
        public ObservableCollection<Aircraft> AiCollection { get; private set; }
    }

    /// <summary>
    /// Message to send if a new tab is selected on the aircraft selection panel
    /// </summary>
    public class AircraftTabSelectedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AircraftTabSelectedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="selectedTab">The selected tab.</param>
        public AircraftTabSelectedMessage(object source, string selectedTab)
        {
            // The tab is named by a plain string. Senders and receivers have to agree on the exact
            // text, because nothing here checks it.
            SelectedTab = selectedTab;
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
        /// Gets the selected tab.
        /// </summary>
        /// <value>
        /// The selected tab.
        /// </value>
        public string SelectedTab { get; private set; }
    }

    /// <summary>
    /// Message to send if the variation of the simulator-controlled aircraft changes
    /// </summary>
    public class AircraftVariationChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AircraftVariationChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newVariation">The new variation.</param>
        /// <param name="isSimAircraft">if set to <c>true</c> [is sim aircraft].</param>
        public AircraftVariationChangedMessage(object source, AircraftVariation newVariation, bool isSimAircraft = false)
        {
            // IsSimAircraft defaults to false. Callers reporting the simulator-controlled aircraft
            // must pass true explicitly, or receivers treat it as a user-selected variation.
            NewVariation = newVariation;
            IsSimAircraft = isSimAircraft;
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
        /// Gets the new variation.
        /// </summary>
        /// <value>
        /// The new variation.
        /// </value>
        public AircraftVariation NewVariation { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is sim aircraft].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is sim aircraft]; otherwise, <c>false</c>.
        /// </value>
        public bool IsSimAircraft { get; private set; }
    }

    /// <summary>
    /// Message to send when the status message should change on the main window
    /// </summary>
    public class BusyContentChangedMessage : MessageBase
    {
        /// <summary>
        /// Unlike most messages here, BusyContent and Source have public setters. Any receiver can
        /// change them, and later receivers of the same instance then see the changed values.
        /// </summary>
        private string busyContent;
        private object source;

        /// <summary>
        /// Gets a value indicating whether this <see cref="BusyContentChangedMessage" /> is indeterminate.
        /// </summary>
        /// <value>
        ///   <c>true</c> if indeterminate; otherwise, <c>false</c>.
        /// </value>
        public bool IsIndeterminate { get; private set; }

        /// <summary>
        /// Gets the progress.
        /// </summary>
        /// <value>
        /// The progress.
        /// </value>
        public int Progress { get; private set; }

        /// <summary>
        /// Gets or sets the busy content.
        /// </summary>
        /// <value>
        /// The busy content.
        /// </value>
        public string BusyContent
        {
            // This is a plain pass-through with no change notification, so a later write is seen
            // only by code that reads the property afterwards.
            get { return busyContent; }
            set { busyContent = value; }
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source
        {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BusyContentChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="busyContent">Content of the busy.</param>
        /// <param name="isIndeterminate">if set to <c>true</c> [is indeterminate].</param>
        /// <param name="progress">The progress.</param>
        public BusyContentChangedMessage(object source, string busyContent, bool isIndeterminate = true, int progress = 0)
        {
            // With the defaults (indeterminate = true, progress = 0), Progress is meaningless. It
            // only matters when isIndeterminate is false.
            Progress = progress;
            IsIndeterminate = isIndeterminate;
            Source = source;
            BusyContent = busyContent;
        }
    }

    /// <summary>
    /// Message to send to clear the KML data layers in the airport, parking and other view models
    /// </summary>
    public class ClearKmlLayersMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearKmlLayersMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="kmlFiles">The KML files.</param>
        public ClearKmlLayersMessage(object source, Collection<string> kmlFiles)
        {
            // This is the caller's own collection, not a copy. Changing it after sending also
            // changes what later receivers see.
            KmlFiles = kmlFiles;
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
        /// Gets the KML files.
        /// </summary>
        /// <value>
        /// The KML files.
        /// </value>
        public Collection<string> KmlFiles { get; private set; }
    }

    /// <summary>
    /// Message to send to clear the measure line on the map
    /// </summary>
    public class ClearMeasureLineMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClearMeasureLineMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ClearMeasureLineMessage(object source)
        {
            // The message carries no line data. It only signals receivers to drop whatever measure
            // line they hold.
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
    /// Message to inform interested parties that the closest airport has been changed
    /// </summary>
    public class ClosestAirportChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClosestAirportChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newClosestAirport">The new closest airport.</param>
        public ClosestAirportChangedMessage(object source, Airport newClosestAirport)
        {
            // NewClosestAirport may be null, because nothing here checks it.
            NewClosestAirport = newClosestAirport;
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
        /// Gets the new closest airport.
        /// </summary>
        /// <value>
        /// The new closest airport.
        /// </value>
        public Airport NewClosestAirport { get; private set; }
    }

    /// <summary>
    /// Sent to all loaded classes when flights are (re)loaded from the database (MainWindowViewModel)
    /// </summary>
    public class FlightsLoadedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FlightsLoadedMessage" /> class.
        /// </summary>
        /// <param name="newProfile">if set to <c>true</c> [new profile].</param>
        /// <param name="loadFlightPlans">if set to <c>true</c> [load flight plans].</param>
        public FlightsLoadedMessage(bool newProfile, bool loadFlightPlans = true)
        {
            // This is one of the few messages without a Source. Receivers cannot tell who sent it,
            // and Sender from MessageBase stays null.
            NewProfile = newProfile;
            // LoadFlightPlans defaults to true, so a caller that wants the flights without their
            // plans must pass false.
            LoadFlightPlans = loadFlightPlans;
        }

        /// <summary>
        /// Gets a value indicating whether [new profile].
        /// </summary>
        /// <value>
        /// <c>true</c> if [new profile]; otherwise, <c>false</c>.
        /// </value>
        public bool NewProfile { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [load flight plans].
        /// </summary>
        /// <value>
        /// <c>true</c> if [load flight plans]; otherwise, <c>false</c>.
        /// </value>
        public bool LoadFlightPlans { get; private set; }
    }

    /// <summary>
    /// Message to send if a metar has arrived
    /// </summary>
    public class MetarChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetarChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="metar">The metar.</param>
        public MetarChangedMessage(object source, string metar)
        {
            // The raw METAR text is passed unparsed. The decoded form travels separately in
            // MetarDecodedChangedMessage.
            Metar = metar;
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
        /// Gets the metar.
        /// </summary>
        /// <value>
        /// The metar.
        /// </value>
        public string Metar { get; private set; }
    }

    /// <summary>
    /// Message to inform interested parties that the decoded metar has been changed
    /// </summary>
    public class MetarDecodedChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetarDecodedChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="metarDecoded">The metar decoded.</param>
        public MetarDecodedChangedMessage(object source, string metarDecoded)
        {
            // This is already-decoded text. Receivers display it and do not parse it again.
            MetarDecoded = metarDecoded;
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
        /// Gets the metar decoded.
        /// </summary>
        /// <value>
        /// The metar decoded.
        /// </value>
        public string MetarDecoded { get; private set; }
    }

    /// <summary>
    /// Message to send if a ftx flightplan is selected in the tree view
    /// </summary>
    public class OpenKmlFileMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OpenKmlFileMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="isFtx">if set to <c>true</c> [is FTX].</param>
        public OpenKmlFileMessage(object source, string fileName, bool isFtx)
        {
            // IsFtx tells receivers how to treat FileName. The file itself is not checked for
            // existence here.
            Source = source;
            FileName = fileName;
            IsFtx = isFtx;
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

        /// <summary>
        /// Gets a value indicating whether this instance is FTX.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is FTX; otherwise, <c>false</c>.
        /// </value>
        public bool IsFtx { get; private set; }
    }

    /// <summary>
    /// Message to trigger recentering the map to the user aircraft
    /// </summary>
    public class RecenterMapMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecenterMapMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public RecenterMapMessage(object source)
        {
            // The message carries no position. Receivers must find the user aircraft themselves.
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
    /// Message sent when a new AircraftVariation is requested for nominal or range calculations
    /// </summary>
    public class RequestAircraftVariationMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestAircraftVariationMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="action">The action.</param>
        public RequestAircraftVariationMessage(object source, System.Action<AircraftVariation> action)
        {
            // This is a callback-style request. A subscriber answers by invoking Action with a
            // variation. If nobody is registered, Messenger does nothing and Action is never
            // called, so the sender must not wait on it.
            Source = source;
            // Action may be null, since nothing here checks it. A responder must test it before
            // invoking.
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
        public System.Action<AircraftVariation> Action { get; private set; }
    }

    /// <summary>
    /// Message to send when the application should exit
    /// </summary>
    public class RequestExitMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestExitMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public RequestExitMessage(object source)
        {
            // This only requests shutdown. Whether the application actually exits depends on the
            // receiver.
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
    /// Message to send when a location based on a nominal range calculation is requested
    /// </summary>
    public class RequestLocationMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestLocationMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public RequestLocationMessage(object source)
        {
            // The message carries no parameters. The responder works out the location from its own
            // range data.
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
    /// Message sent to notify interested parties of a new map center
    /// </summary>
    public class MapCenterChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapCenterChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="newCenter">The new center.</param>
        public MapCenterChangedMessage(object source, GeoLocation newCenter)
        {
            // GeoLocation is stored as passed. Receivers should not assume they own it or that it
            // is a copy.
            NewCenter = newCenter;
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
        /// Gets the new center.
        /// </summary>
        /// <value>
        /// The new center.
        /// </value>
        public GeoLocation NewCenter { get; private set; }
    }

    /// <summary>
    /// Message to send when the map center is locked to the user aircraft and the map center should be updated
    /// </summary>
    public class RequestMapCenterChangeToUserAircraftMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestMapCenterChangeToUserAircraftMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public RequestMapCenterChangeToUserAircraftMessage(object source)
        {
            // The lock-to-aircraft condition is not checked here. Senders are expected to send
            // this only while the center is locked.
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
    /// Message to clear payload selection
    /// </summary>
    public class ResetPayloadMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResetPayloadMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public ResetPayloadMessage(object source)
        {
            // The message carries no data. It only tells receivers to clear their payload
            // selection.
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
    /// Message to indicate that MeasureMode has changed
    /// </summary>
    public class MeasureModeChangedMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureModeChangedMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="measureMode">if set to <c>true</c> [measure mode].</param>
        public MeasureModeChangedMessage(object source, bool measureMode)
        {
            // true means measure mode is on, and false means it is off.
            MeasureMode = measureMode;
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
        /// Gets a value indicating whether [measure mode].
        /// </summary>
        /// <value>
        /// <c>true</c> if [measure mode]; otherwise, <c>false</c>.
        /// </value>
        public bool MeasureMode { get; private set; }
    }

    /// <summary>
    /// Message to request the currently active flight from the current profile
    /// </summary>
    public class RequestCurrentFlightMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestCurrentFlightMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="action">The action.</param>
        public RequestCurrentFlightMessage(object source, System.Action<Flight> action)
        {
            // The current flight is returned through Action, not a return value. Without a
            // registered responder the callback never runs, and the responder may pass null when
            // no flight is open.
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
        public System.Action<Flight> Action { get; private set; }
    }

    /// <summary>
    /// Message with the type of the flightplan to center the map on
    /// </summary>
    public class MapCenterOnFlightPlanMessage : MessageBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapCenterOnFlightPlanMessage" /> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="flightPlanType">Type of the flight plan.</param>
        public MapCenterOnFlightPlanMessage(object source, FlightPlanTypes flightPlanType)
        {
            // Only the plan type travels with this message. Receivers have to look up the plan of
            // that type themselves.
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
    }
}
