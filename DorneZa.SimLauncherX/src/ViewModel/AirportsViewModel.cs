/*
 * Keeps the airport, runway, parking, helipad, approach and transition selections in step with the
 * selected flight, and talks to the rest of the program only through the default Messenger. A
 * DatabaseInitialisedMessage builds a QueryableCollectionView over every airport in the database,
 * and a RecreatingDatabaseMessage drops it again. Choosing an airport or one of its runways,
 * parkings or helipads writes that item's location and heading into the selected flight's aircraft
 * data through SetSelectedFlightData. The changingFlight flag stops that write while the code
 * itself moves the selection, either to follow a flight change or a map pick. Approach and
 * transition choices are broadcast as messages for other panes.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using NLog;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// All wiring happens in the constructor, so an instance reacts to messages as soon as it is
    /// built, even before any flight or airport collection exists.
    /// </summary>
    public class AirportsViewModel : ViewModelBase, IDisposable
    {
        #region Constructors and Destructors

        public AirportsViewModel(IFlightService flightService, IProfileService profileService)
        {
            this.flightService = flightService;
            this.profileService = profileService;

            Messenger.Default.Register<RecreatingDatabaseMessage>(
                this,
                message =>
                {
                    // The SelectedAirport setter ignores null, so this line leaves the current
                    // airport in the field, and SetupAirportsCollection later uses that airport's
                    // IcaoId to select the matching airport in the rebuilt collection.
                    SelectedAirport = null;
                    SelectedRunway = null;
                    SelectedParking = null;
                    SelectedHelipad = null;
                    // The approach and transition fields are cleared directly, bypassing their
                    // setters, so no ApproachElementsChanged or SelectedTransitionChanged message
                    // and no property change is raised for them.
                    this.selectedApproach = null;
                    this.selectedTransition = null;
                    // With the collection null, SetAirport and SetSelectedFlight return early
                    // until the next DatabaseInitialisedMessage rebuilds it.
                    AirportsCollection = null;
                });

            Messenger.Default.Register<DatabaseInitialisedMessage>(
                this,
                _ =>
                {
                    SetupAirportsCollection();
                });

            Messenger.Default.Register<FlightChangedMessage>(this, SetSelectedFlight);
            Messenger.Default.Register<SelectedLocationChangedMessage>(this, SetLocation);
            Messenger.Default.Register<MoveToAirportMessage>(
                this,
                message =>
                {
                    // SetAirport selects the airport with changingFlight set, so the setter's own
                    // flight-data write is skipped; this explicit call is what moves the aircraft,
                    // and it must come first because SetAirport returns early when the airport is
                    // already selected.
                    SetSelectedFlightData(message.Airport);
                    SetAirport(message.Airport.IcaoId);
                });
            Messenger.Default.Register<ProfileChangedMessage>(
                this,
                _ =>
                {
                    // Reads the settings of whichever profile the profile service now reports as
                    // current.
                    SimSettings = this.profileService.CurrentProfile.SimSettings;
                });

            Messenger.Default.Register<UndoMessage>(
                this,
                message =>
                {
                    // Undo messages for other panes are ignored; for this pane undo means
                    // resetting the aircraft position.
                    if (message.Pane == PaneTypes.Airports)
                    {
                        ResetPositionCommand.Execute(null);
                    }
                });
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Sets and gets the AirportsCollection property.
        ///     Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public QueryableCollectionView AirportsCollection
        {
            get
            {
                return this.airportsCollection;
            }

            set
            {
                if (this.airportsCollection == value)
                {
                    return;
                }

                RaisePropertyChanging(AirportsCollectionPropertyName);
                this.airportsCollection = value;
                RaisePropertyChanged(AirportsCollectionPropertyName);
            }
        }

        /// <summary>
        ///     Sets and gets the SelectedAirport property.
        ///     Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public Airport SelectedAirport
        {
            get
            {
                return this.selectedAirport;
            }

            set
            {
                // Null is dropped, but there is no equality check, so assigning the same airport
                // again re-runs approach selection, the flight-data write and the scroll message.
                if (value == null)
                {
                    return;
                }

                RaisePropertyChanging(SelectedAirportPropertyName);
                // The approach picked below orders the airport's approaches by the leading digits
                // of RunwayId, then by its trailing non-digit suffix as a string, and takes the
                // first; for runways "27L", "09R" and "9" the keys are (27,"L"), (9,"R") and
                // (9,""), so "9" is chosen.
                this.selectedAirport = value;

                // Get approach
                SelectedApproach = this.selectedAirport == null
                                       ? null
                                       : this.selectedAirport.Approaches.Select(
                                           a => new
                                                    {
                                                        a,
                                                        rwNr =
                                           System.Text.RegularExpressions.Regex.Match(a.RunwayId, @"^\d*").Value.ToInt()
                                                    })
                                           .Select(a => new
                                                            {
                                                                a,
                                                        rwLRC = System.Text.RegularExpressions.Regex.Match(a.a.RunwayId, "\\D*$").Value
                                                            })
                                           .OrderBy(a => a.a.rwNr)
                                           .ThenBy(a => a.rwLRC)
                                           .Select(a => a.a.a)
                                           .FirstOrDefault();

                // Get transition
                SelectedTransition = this.selectedApproach == null
                                         ? null
                                         : this.selectedApproach.Transitions.OrderBy(x => x.FixId).FirstOrDefault();

                // Moves the aircraft to the airport unless changingFlight is set; the transition
                // above reads the approach field that SelectedApproach has just assigned.
                SetSelectedFlightData(this.selectedAirport);
                RaisePropertyChanged(SelectedAirportPropertyName);
                // Sent after the property change, so listeners scroll the airport list once the
                // new selection is visible.
                Messenger.Default.Send(new ScrollAirportsToTopMessage(this));
            }
        }

        public Parking SelectedParking
        {
            get
            {
                return this.selectedParking;
            }

            set
            {
                if (this.selectedParking == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedParkingPropertyName);
                this.selectedParking = value;
                // A null parking passes the guard in SetSelectedFlightData, so clearing the
                // selection never moves the aircraft.
                SetSelectedFlightData(this.selectedParking);
                RaisePropertyChanged(SelectedParkingPropertyName);
            }
        }

        public Runway SelectedRunway
        {
            get
            {
                return this.selectedRunway;
            }

            set
            {
                if (this.selectedRunway == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedRunwayPropertyName);
                this.selectedRunway = value;
                // Same pattern as parking: a non-null runway moves the aircraft onto it, and null
                // only clears the selection.
                SetSelectedFlightData(this.selectedRunway);
                RaisePropertyChanged(SelectedRunwayPropertyName);
            }
        }

        public Helipad SelectedHelipad
        {
            get
            {
                return this.selectedHelipad;
            }

            set
            {
                if (this.selectedHelipad == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedHelipadPropertyName);
                this.selectedHelipad = value;
                // Same pattern as parking and runway, applied to helipads.
                SetSelectedFlightData(this.selectedHelipad);
                RaisePropertyChanged(SelectedHelipadPropertyName);
            }
        }

        public Approach SelectedApproach
        {
            get
            {
                return this.selectedApproach;
            }

            set
            {
                if (this.selectedApproach == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedApproachPropertyName);
                this.selectedApproach = value;

                // The message goes out before PropertyChanged, so subscribers see the new approach
                // first; null is sent when the airport has no approaches.
                Messenger.Default.Send(new ApproachElementsChangedMessage(this, this.selectedApproach));

                RaisePropertyChanged(SelectedApproachPropertyName);
            }
        }

        public Transition SelectedTransition
        {
            get
            {
                return this.selectedTransition;
            }

            set
            {
                if (this.selectedTransition == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedTransitionPropertyName);
                this.selectedTransition = value;

                // Broadcasts the chosen transition, or null when the approach has none, before the
                // property change is raised.
                Messenger.Default.Send(new SelectedTransitionChangedMessage(this, this.selectedTransition));

                RaisePropertyChanged(SelectedTransitionPropertyName);
            }
        }

        public SimSettings SimSettings
        {
            get
            {
                return this.simSettings;
            }

            set
            {
                if (this.simSettings == value)
                {
                    return;
                }

                RaisePropertyChanging(SimSettingsPropertyName);
                this.simSettings = value;
                RaisePropertyChanged(SimSettingsPropertyName);
            }
        }

        public bool HasCustomFilter
        {
            get
            {
                return this.hasCustomFilter;
            }

            set
            {
                if (this.hasCustomFilter == value)
                {
                    return;
                }

                RaisePropertyChanging(HasCustomFilterPropertyName);
                this.hasCustomFilter = value;
                RaisePropertyChanged(HasCustomFilterPropertyName);
            }
        }

        public bool ShowOnlyFilteredAirports
        {
            get
            {
                return this.showOnlyFilteredAirports;
            }

            set
            {
                if (this.showOnlyFilteredAirports == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowOnlyFilteredAirportsPropertyName);
                this.showOnlyFilteredAirports = value;
                // FilterMapAirports ignores its arguments, so it is called with nulls to hand the
                // map layer the filtered view or null straight away.
                FilterMapAirports(null, null);
                RaisePropertyChanged(ShowOnlyFilteredAirportsPropertyName);
            }
        }

        public RelayCommand ResetPositionCommand
        {
            get
            {
                // Resets the aircraft's flight data, then sends a FlightChangedMessage with the
                // same flight as old and new; SetSelectedFlight in this class receives it and
                // reselects the closest airport. The command can run only when a flight is
                // selected and the service holds more than one flight.
                return this.resetPositionCommand ?? (this.resetPositionCommand = new RelayCommand(
                                                           () =>
                                                               {
                                                                   this.selectedFlight.Aircraft.ResetFlightData();

                           Messenger.Default.Send(new FlightChangedMessage(this.selectedFlight, this.selectedFlight));
                                                               },
                                                           () =>
                                       this.selectedFlight != null && this.flightService.Flights != null
                                                               && this.flightService.Flights.Count > 1));
            }
        }

        public RelayCommand ClearAirportFiltersCommand
        {
            get
            {
                // Only broadcasts the request; whichever view owns the filter descriptors clears
                // them.
                return this.clearAirportFiltersCommand ?? (this.clearAirportFiltersCommand = new RelayCommand(
                           () =>
                               {
                                   Messenger.Default.Send(new ClearAirportFiltersMessage(this));
                               }));
            }
        }

        public RelayCommand GoToOurAirportsCommand
        {
            get
            {
                return this.goToOurAirportsCommand ?? (this.goToOurAirportsCommand = new RelayCommand(
                           () =>
                               {
                                   // Opens the OurAirports page of the airport closest to the
                                   // aircraft in the default browser; an IcaoId of "abcd" gives
                                   // ".../airports/ABCD/". When no airport is close, nothing
                                   // happens.
                                   if (this.selectedFlight.Aircraft.FlightData.DateTimeLocation.Location.ClosestAirport() != null)
                                   {
                                       Process.Start(
                                           new ProcessStartInfo(
                                               "http://www.ourairports.com/airports/" +
                                               this.selectedFlight.Aircraft.FlightData.DateTimeLocation.Location.ClosestAirport().IcaoId.ToUpper()
                                                   + "/"));
                                   }
                               },
                                       () => this.selectedFlight != null));
            }
        }

        public RelayCommand ExportToExcelCommand
        {
            get
            {
                return this.exportToExcelCommand ?? (this.exportToExcelCommand = new RelayCommand(
                           () =>
                               {
                                       // Export is done by a listener of this message, not here.
                                       Messenger.Default.Send(
                                           new ExportAirportsToExcelMessage(
                                               this));
                               }));
            }
        }

        #endregion

        private void SetupAirportsCollection()
        {
            // Captured before the collection is replaced, because the new view holds new Airport
            // instances and only the IcaoId can find the same airport again.
            var selectedAirportIcaoId = this.selectedAirport != null ? this.selectedAirport.IcaoId : null;

            // Loads all airports into memory with ToList, so the view filters and sorts an
            // in-memory list rather than querying the database.
            AirportsCollection = new QueryableCollectionView(DatabaseService.GetContext().Airports.ToList(), typeof(Airport));
            // Each change the view reports refreshes the map layer through FilterMapAirports.
            this.airportsCollection.CollectionChanged += FilterMapAirports;

            if (selectedAirportIcaoId != null)
            {
                    var airport =
                            this.airportsCollection.OfType<Airport>().FirstOrDefault(x => x.IcaoId == selectedAirportIcaoId);
                if (airport != null)
                {
                    // Goes through the setter, so the approach is picked again and, unless
                    // changingFlight is set, the aircraft is moved to this airport.
                    SelectedAirport = airport;
                }
            }
        }

        private void FilterMapAirports(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The static map source gets the filtered view only when ShowOnlyFilteredAirports is
            // on, otherwise null.
            AirportLayerVirtualizationSource.FilteredCollection = ShowOnlyFilteredAirports ? this.airportsCollection : null;

            Messenger.Default.Send(new PublishersChangedMessage(this));
        }

        #region Private

        private void SetSelectedFlight(FlightChangedMessage message)
        {
            // The flight is stored before the early return, so the commands and
            // SetSelectedFlightData use it even while no collection exists.
            this.selectedFlight = message.NewFlight;

            if (this.selectedFlight == null || this.airportsCollection == null)
            {
                return;
            }

            // With changingFlight set, selecting the closest airport and clearing runway, parking
            // and helipad leave the flight's own position untouched.
            this.changingFlight = true;
            try
            {
                SelectedAirport = this.airportsCollection.OfType<Airport>().FirstOrDefault(
                    x => x == this.selectedFlight.Aircraft.FlightData.DateTimeLocation.Location.ClosestAirport());
            }
            catch
            {
                // Any exception while finding the closest airport lands here; the setter ignores
                // null, so the previous airport stays selected.
                SelectedAirport = null;
            }

            SelectedRunway = null;
            SelectedParking = null;
            SelectedHelipad = null;
            this.changingFlight = false;
        }

        private void SetSelectedFlightData(ILocation item)
        {
            // Skips the write while the view model follows a flight or map pick, and when there is
            // nothing to move to.
            if (this.changingFlight || item == null)
            {
                return;
            }

            // Any exception is swallowed, including the one raised when no flight has been
            // selected yet and selectedFlight is still null.
            try
            {
                this.selectedFlight.Aircraft.FlightData.DateTimeLocation.Location = item.Location;
                // Heading plus magnetic variation is wrapped with %; for heading 355 and variation
                // 10 the sum 365 becomes 5.
                this.selectedFlight.Aircraft.FlightData.Heading = (item.Heading + item.MagneticVariation) % 360.0;
                this.selectedFlight.Aircraft.FlightData.SimOnGround = true;
                this.selectedFlight.Aircraft.FlightData.OnPlatformHeight = -9.999999999e+009;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Checks the picked object as Airport, Parking, Runway and Helipad in turn; any other type
        /// changes nothing.
        /// </summary>
        private void SetLocation(SelectedLocationChangedMessage message)
        {
            // Check what type the selected object is and update the selections
            var currentAirport = message.SelectedObject as Airport;
            if (currentAirport != null)
            {
                // SetAirport does not move the aircraft, so the next line moves it to the airport
                // itself.
                SetAirport(currentAirport.IcaoId);
                SetSelectedFlightData(currentAirport);
                return;
            }

            var currentParking = message.SelectedObject as Parking;
            if (currentParking != null)
            {
                SetAirport(currentParking.AirportId);
                if (this.selectedAirport != null)
                {
                    // The parking is looked up in the newly selected airport's own list, and its
                    // setter moves the aircraft; if no element matches, null is assigned and the
                    // aircraft stays put.
                    SelectedParking = this.selectedAirport.Parkings.FirstOrDefault(x => x == currentParking);
                }

                return;
            }

            var currentRunway = message.SelectedObject as Runway;
            if (currentRunway != null)
            {
                SetAirport(currentRunway.AirportId);
                if (this.selectedAirport != null)
                {
                    // As for parking: the runway comes from the selected airport's Runways, and
                    // its setter does the move.
                    SelectedRunway = this.selectedAirport.Runways.FirstOrDefault(x => x == currentRunway);
                }

                return;
            }

            var currentHelipad = message.SelectedObject as Helipad;
            if (currentHelipad != null)
            {
                SetAirport(currentHelipad.AirportId);
                if (this.selectedAirport != null)
                {
                    // As for parking and runway, using the selected airport's Helipads.
                    SelectedHelipad = this.selectedAirport.Helipads.FirstOrDefault(x => x == currentHelipad);
                }
            }
        }

        private void SetAirport(string icaoId)
        {
            // Reselecting the airport that is already selected is a no-op, so approach, transition
            // and scroll position are kept.
            if (this.airportsCollection == null || (this.selectedAirport != null && this.selectedAirport.IcaoId == icaoId))
            {
                return;
            }

            var airport = this.airportsCollection.OfType<Airport>().FirstOrDefault(ap => ap.IcaoId == icaoId);
            if (airport == null)
            {
                // Sent when the airport is missing from the view; Messenger.Send runs handlers
                // synchronously, so a handler that clears the filter lets the lookup below find
                // the airport.
                Messenger.Default.Send(new ResetAirportsFilterMessage(this, airport));
            }

            // Selecting the airport here never moves the aircraft; callers that want the move call
            // SetSelectedFlightData or a runway, parking or helipad setter afterwards.
            this.changingFlight = true;
            SelectedAirport = this.airportsCollection.OfType<Airport>().FirstOrDefault(ap => ap.IcaoId == icaoId);
            this.changingFlight = false;
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Records disposal once; the flag is the only state this method changes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }

        ~AirportsViewModel()
        {
            Dispose(false);
        }

        #endregion

        #region Variables

        private bool disposed;

        /// <summary>
        /// True only while SetSelectedFlight or SetAirport assigns selections, and it blocks
        /// SetSelectedFlightData for that span.
        /// </summary>
        private bool changingFlight;

        /// <summary>
        /// Null until the first FlightChangedMessage; the commands and SetSelectedFlightData read
        /// the aircraft through it.
        /// </summary>
        private Flight selectedFlight;

        #endregion

        #region Services

        private readonly IFlightService flightService;

        private readonly IProfileService profileService;

        #endregion

        #region CommandFields

        private RelayCommand resetPositionCommand;

        private RelayCommand clearAirportFiltersCommand;

        private RelayCommand goToOurAirportsCommand;

        private RelayCommand exportToExcelCommand;

        #endregion

        #region Logger

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        /// <summary>
        ///     The <see cref="AirportsCollection" /> property's name.
        /// </summary>
        public const string AirportsCollectionPropertyName = "AirportsCollection";

        /// <summary>
        /// Null before the database is initialised and after it is recreated; SetAirport and
        /// SetSelectedFlight test for that.
        /// </summary>
        private QueryableCollectionView airportsCollection;

        /// <summary>
        ///     The <see cref="SelectedAirport" /> property's name.
        /// </summary>
        public const string SelectedAirportPropertyName = "SelectedAirport";

        /// <summary>
        /// Starts null and is written only by the setter, which rejects null, so once an airport is
        /// chosen this field always holds one.
        /// </summary>
        private Airport selectedAirport;

        /// <summary>
        ///     The <see cref="SelectedParking" /> property's name.
        /// </summary>
        public const string SelectedParkingPropertyName = "SelectedParking";

        private Parking selectedParking;

        /// <summary>
        ///     The <see cref="SelectedRunway" /> property's name.
        /// </summary>
        public const string SelectedRunwayPropertyName = "SelectedRunway";

        private Runway selectedRunway;

        /// <summary>
        ///     The <see cref="SelectedHelipad" /> property's name.
        /// </summary>
        public const string SelectedHelipadPropertyName = "SelectedHelipad";

        private Helipad selectedHelipad;

        /// <summary>
        ///     The <see cref="SelectedApproach" /> property's name.
        /// </summary>
        public const string SelectedApproachPropertyName = "SelectedApproach";

        /// <summary>
        /// Written by its setter when an airport is chosen, and set directly to null when the
        /// database is recreated.
        /// </summary>
        private Approach selectedApproach;

        /// <summary>
        ///     The <see cref="SelectedTransition" /> property's name.
        /// </summary>
        public const string SelectedTransitionPropertyName = "SelectedTransition";

        /// <summary>
        /// Follows selectedApproach: reset with it on database recreation, otherwise assigned only
        /// by its setter.
        /// </summary>
        private Transition selectedTransition;

        /// <summary>
        ///     The <see cref="SimSettings" /> property's name.
        /// </summary>
        public const string SimSettingsPropertyName = "SimSettings";

        private SimSettings simSettings;

        /// <summary>
        ///     The <see cref="HasCustomFilter" /> property's name.
        /// </summary>
        public const string HasCustomFilterPropertyName = "HasCustomFilter";

        private bool hasCustomFilter;

        /// <summary>
        ///     The <see cref="ShowOnlyFilteredAirports" /> property's name.
        /// </summary>
        public const string ShowOnlyFilteredAirportsPropertyName = "ShowOnlyFilteredAirports";

        /// <summary>
        /// Decides whether FilterMapAirports hands the map layer the filtered airport view.
        /// </summary>
        private bool showOnlyFilteredAirports;
    }
}
