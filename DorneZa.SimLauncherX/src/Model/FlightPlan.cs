#region Using
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Messaging;
using NLog;
#endregion

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// A flight plan: a simulator .PLN file in the profile's flight plans folder (FSX XML, or the
    /// older INI form with a [flightplan] section), or the ATC flight plan section of a flight.
    /// The first waypoint is the departure airport and the last the destination.
    /// </summary>
    public class FlightPlan : ObservableINotifyDataErrorInfoObject
    {
        #region Fields
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private const string Fs9Section = "flightplan";
        private Profile profile;
        private string section;
        private bool isActive;
        private bool isRequested;
        private bool loaded;
        private bool isDirty;
        private bool isCurrent;
        private string fileName = string.Empty;
        private string title = string.Empty;
        private string description = string.Empty;
        private FlightPlanTypes type = FlightPlanTypes.Ifr;
        private RouteTypes routeType = RouteTypes.Direct;
        private int cruisingAltitude;
        private string departureId = string.Empty;
        private string destinationId = string.Empty;
        private GeoLocation departureLocation;
        private GeoLocation destinationLocation;
        private string departurePosition = string.Empty;
        private string departureName = string.Empty;
        private string destinationName = string.Empty;
        private XElement appVersion;
        private Airport departureAirport;
        private Airport destinationAirport;
        private ObservableCollection<Waypoint> waypoints = new ObservableCollection<Waypoint>();
        private Waypoint selectedWaypoint;
        private Waypoint activeLegPoint1;
        private Waypoint activeLegPoint2;
        private System.Drawing.Color navigationLogAccentColor = System.Drawing.Color.Black;
        private bool refreshElevationPointsNeeded = true;
        private bool calculateFuel;
        private List<ElevationPoint> elevationPoints = new List<ElevationPoint>();
        private ObservableCollection<object> mapElements = new ObservableCollection<object>();
        #endregion

        #region Constructors
        public FlightPlan()
        {
            // The collection is never replaced, so this one subscription lasts the plan's life.
            // Clones come through this constructor too.
            this.waypoints.CollectionChanged += this.WaypointsCollectionChanged;
        }

        /// <summary>
        /// A new, empty plan, saved at once under the first free name "New flight plan",
        /// "New flight plan (2)", ... of the profile's flight plans folder.
        /// </summary>
        public FlightPlan(Profile profile)
            : this()
        {
            this.profile = profile;
            var name = "New flight plan";
            // PathOf needs a profile. Probing stops at the first name with no .pln file in the
            // folder.
            for (var i = 2; File.Exists(this.PathOf(name)); i++)
            {
                name = string.Format("New flight plan ({0})", i);
            }
            this.fileName = this.title = name;
            // Loaded is whether the first write worked. A plan whose file could not be written
            // stays unloaded, and waypoint changes then neither mark it dirty nor recalculate.
            this.loaded = this.Save();
        }

        /// <summary>
        /// Reads a .PLN file; Loaded tells whether it could be read.
        /// </summary>
        public FlightPlan(Profile profile, string fullPath)
            : this()
        {
            this.profile = profile;
            this.fileName = Path.GetFileNameWithoutExtension(fullPath);
            // The plan is later saved as FlightPlansPath\FileName.pln, which is not fullPath when
            // the file was read from another folder.
            this.loaded = this.Read(fullPath);
        }

        /// <summary>
        /// Builds the plan from the ATC_activeflightplan.0 or ATC_requestedflightplan.0 section of
        /// a flight.
        /// </summary>
        public FlightPlan(SimIniData flt, string section, bool isActive, bool isRequested)
            : this()
        {
            this.section = section;
            this.isActive = isActive;
            this.isRequested = isRequested;
            this.ReadSection(flt, section, false);
            this.CalculateRoute();
            // Set after CalculateRoute, so building from a flight sends no modified message.
            this.loaded = true;
        }
        #endregion

        #region Properties
        public const string FileNamePropertyName = "FileName";

        /// <summary>
        /// The file name without folder and extension: the file is
        /// &lt;FlightPlansPath&gt;\&lt;FileName&gt;.pln.
        /// </summary>
        public string FileName
        {
            get { return this.fileName; }
            set
            {
                if (this.fileName == value)
                {
                    return;
                }
                RaisePropertyChanging(FileNamePropertyName);
                this.fileName = value;
                RaisePropertyChanged(FileNamePropertyName);
            }
        }

        public const string TitlePropertyName = "Title";

        public string Title
        {
            get { return this.title; }
            set
            {
                if (this.title == value)
                {
                    return;
                }
                RaisePropertyChanging(TitlePropertyName);
                this.title = value;
                // Only the title marks the plan dirty. FileName names the file, and SaveAs sets it
                // after writing.
                this.IsDirty = true;
                RaisePropertyChanged(TitlePropertyName);
            }
        }

        public string Description
        {
            get { return this.description; }
        }

        public bool Loaded
        {
            get { return this.loaded; }
        }

        public const string IsDirtyPropertyName = "IsDirty";

        public bool IsDirty
        {
            get { return this.isDirty; }
            set
            {
                if (this.isDirty == value)
                {
                    return;
                }
                RaisePropertyChanging(IsDirtyPropertyName);
                this.isDirty = value;
                RaisePropertyChanged(IsDirtyPropertyName);
                // Recipients hear of every change of this flag, with this plan as sender and
                // target.
                Messenger.Default.Send(new FlightPlanIsDirtyChangedMessage(this, this, value));
            }
        }

        public const string IsCurrentPropertyName = "IsCurrent";

        public bool IsCurrent
        {
            get { return this.isCurrent; }
            set
            {
                if (this.isCurrent == value)
                {
                    return;
                }
                RaisePropertyChanging(IsCurrentPropertyName);
                this.isCurrent = value;
                RaisePropertyChanged(IsCurrentPropertyName);
            }
        }

        /// <summary>
        /// Setting true makes this the requested ATC flight plan of a flight: SaveToFlight then
        /// writes the ATC_requestedflightplan.0 section.
        /// </summary>
        public bool IsRequested
        {
            get { return this.isRequested; }
            set
            {
                // Setting false leaves section and isActive as they were.
                this.isRequested = value;
                if (value)
                {
                    this.isActive = false;
                    this.section = "ATC_RequestedFlightPlan.0";
                }
            }
        }

        public const string DepartureAirportPropertyName = "DepartureAirport";

        /// <summary>
        /// The airport of the departure id, looked up in the database on first read. Setting it
        /// replaces the first waypoint, or inserts one when the plan had no departure.
        /// </summary>
        public Airport DepartureAirport
        {
            // A null lookup result is not cached, so an unknown id is looked up again on every
            // read.
            get { return this.departureAirport ?? (this.departureAirport = FindAirport(this.departureId)); }
            set
            {
                // A null (a picker with no airport of this plan) leaves the plan as it is.
                if (value == null || this.DepartureAirport == value)
                {
                    return;
                }
                RaisePropertyChanging(DepartureAirportPropertyName);
                // The first waypoint is replaced only when the plan already had a departure id and
                // at least one waypoint. Otherwise the new departure is inserted in front.
                var replace = !string.IsNullOrEmpty(this.departureId) && this.waypoints.Count > 0;
                this.departureAirport = value;
                this.departureId = value.IcaoId;
                this.departureName = value.IcaoName;
                this.departureLocation = value.Location;
                this.departurePosition = string.Empty;
                var waypoint = this.ToWaypoint(value);
                if (replace)
                {
                    // Once loaded, the collection change marks the plan dirty and recalculates the
                    // route.
                    this.waypoints[0] = waypoint;
                }
                else
                {
                    this.waypoints.Insert(0, waypoint);
                }
                RaisePropertyChanged(DepartureAirportPropertyName);
            }
        }

        public const string DestinationAirportPropertyName = "DestinationAirport";

        /// <summary>
        /// Like DepartureAirport, for the last waypoint.
        /// </summary>
        public Airport DestinationAirport
        {
            get { return this.destinationAirport ?? (this.destinationAirport = FindAirport(this.destinationId)); }
            set
            {
                if (value == null || this.DestinationAirport == value)
                {
                    return;
                }
                RaisePropertyChanging(DestinationAirportPropertyName);
                // A single waypoint that is the departure is kept, the destination comes after it.
                var replace = !string.IsNullOrEmpty(this.destinationId) && (this.waypoints.Count > 1 || (this.waypoints.Count == 1 && string.IsNullOrEmpty(this.departureId)));
                this.destinationAirport = value;
                this.destinationId = value.IcaoId;
                this.destinationName = value.IcaoName;
                this.destinationLocation = value.Location;
                var waypoint = this.ToWaypoint(value);
                if (replace)
                {
                    // The last waypoint is the destination and is replaced in place.
                    this.waypoints[this.waypoints.Count - 1] = waypoint;
                }
                else
                {
                    this.waypoints.Add(waypoint);
                }
                RaisePropertyChanged(DestinationAirportPropertyName);
            }
        }

        public GeoLocation DepartureLocation
        {
            get { return this.departureLocation; }
        }

        public const string CruisingAltitudePropertyName = "CruisingAltitude";

        /// <summary>
        /// In feet.
        /// </summary>
        public int CruisingAltitude
        {
            get { return this.cruisingAltitude; }
            set
            {
                if (this.cruisingAltitude == value)
                {
                    return;
                }
                RaisePropertyChanging(CruisingAltitudePropertyName);
                this.cruisingAltitude = value;
                this.IsDirty = true;
                // Each waypoint carries the cruising altitude, and fuel flow depends on it, so the
                // legs are recalculated.
                this.CalculateRoute();
                RaisePropertyChanged(CruisingAltitudePropertyName);
            }
        }

        public ObservableCollection<Waypoint> Waypoints
        {
            get { return this.waypoints; }
        }

        public const string SelectedWaypointPropertyName = "SelectedWaypoint";

        public Waypoint SelectedWaypoint
        {
            get { return this.selectedWaypoint; }
            set
            {
                // Reference comparison: a distinct waypoint with equal values still moves the
                // selection.
                if (ReferenceEquals(this.selectedWaypoint, value))
                {
                    return;
                }
                RaisePropertyChanging(SelectedWaypointPropertyName);
                // Only the selected waypoint has IsSelected set.
                if (this.selectedWaypoint != null)
                {
                    this.selectedWaypoint.IsSelected = false;
                }
                this.selectedWaypoint = value;
                if (this.selectedWaypoint != null)
                {
                    this.selectedWaypoint.IsSelected = true;
                }
                RaisePropertyChanged(SelectedWaypointPropertyName);
            }
        }

        public const string ActiveLegPoint1PropertyName = "ActiveLegPoint1";

        /// <summary>
        /// Start of the leg the user aircraft flies (set by the radio stack's HSI), or null.
        /// </summary>
        public Waypoint ActiveLegPoint1
        {
            get { return this.activeLegPoint1; }
            set
            {
                if (ReferenceEquals(this.activeLegPoint1, value))
                {
                    return;
                }
                RaisePropertyChanging(ActiveLegPoint1PropertyName);
                this.activeLegPoint1 = value;
                RaisePropertyChanged(ActiveLegPoint1PropertyName);
            }
        }

        public const string ActiveLegPoint2PropertyName = "ActiveLegPoint2";

        public Waypoint ActiveLegPoint2
        {
            get { return this.activeLegPoint2; }
            set
            {
                if (ReferenceEquals(this.activeLegPoint2, value))
                {
                    return;
                }
                RaisePropertyChanging(ActiveLegPoint2PropertyName);
                this.activeLegPoint2 = value;
                RaisePropertyChanged(ActiveLegPoint2PropertyName);
            }
        }

        /// <summary>
        /// The accent colour of the navigation log report.
        /// </summary>
        public System.Drawing.Color NavigationLogAccentColor
        {
            get { return this.navigationLogAccentColor; }
            set { this.navigationLogAccentColor = value; }
        }

        /// <summary>
        /// Set when the route moved; the next CalculateRoute then samples the elevation profile
        /// again.
        /// </summary>
        public bool RefreshElevationPointsNeeded
        {
            get { return this.refreshElevationPointsNeeded; }
            set { this.refreshElevationPointsNeeded = value; }
        }

        public const string ElevationPointsPropertyName = "ElevationPoints";

        /// <summary>
        /// Ground elevation and MEF along the route, for the altitude profile chart.
        /// </summary>
        public List<ElevationPoint> ElevationPoints
        {
            get { return this.elevationPoints; }
        }

        public const string MapElementsPropertyName = "MapElements";

        /// <summary>
        /// The route line and the waypoint markers, for the map's flight plan layer (built on the
        /// first read, on the UI thread).
        /// </summary>
        public ObservableCollection<object> MapElements
        {
            get
            {
                // Markers are built only once there are waypoints. Afterwards
                // WaypointsCollectionChanged keeps them in step.
                if (this.mapElements.Count == 0 && this.waypoints.Count > 0)
                {
                    this.SetMapElements();
                }
                return this.mapElements;
            }
        }

        private string FullPath
        {
            get { return this.PathOf(this.fileName); }
        }
        #endregion

        #region Methods
        public bool Save()
        {
            // Plans built from a flight section have no profile, so Save returns false for them.
            if (this.profile == null || !this.Write(this.FullPath))
            {
                return false;
            }
            this.IsDirty = false;
            return true;
        }

        /// <summary>
        /// Renames the plan: writes it as &lt;newName&gt;.pln and deletes the old file.
        /// </summary>
        public bool SaveAs(string newName)
        {
            var oldPath = this.FullPath;
            // The new file is written before the old one is deleted, so a failed write leaves the
            // old file in place.
            if (this.profile == null || !this.Write(this.PathOf(newName)))
            {
                return false;
            }
            // A change of case only names the same file on Windows.
            if (!string.Equals(oldPath, this.PathOf(newName), StringComparison.OrdinalIgnoreCase) && File.Exists(oldPath))
            {
                File.Delete(oldPath);
            }
            // FileName changes only after the write succeeded.
            this.FileName = newName;
            this.IsDirty = false;
            return true;
        }

        /// <summary>
        /// Writes the plan as &lt;newName&gt;.pln; this plan keeps its own file.
        /// </summary>
        public void Copy(string newName)
        {
            // A failed write is only logged, and the caller is not told.
            this.Write(this.PathOf(newName));
        }

        public void Delete()
        {
            try
            {
                File.Delete(this.FullPath);
            }
            catch (Exception ex)
            {
                logger.Error("Unable to delete flight plan {0}: {1}", this.FullPath, ex.Message);
            }
        }

        /// <summary>
        /// Reads the file again, dropping unsaved changes.
        /// </summary>
        public void Reload()
        {
            // Clearing and refilling with loaded false keeps each removed or added waypoint from
            // marking the plan dirty. The airports are reset so they are looked up again from the
            // new ids.
            this.loaded = false;
            this.waypoints.Clear();
            this.departureAirport = this.destinationAirport = null;
            // When the read fails, loaded stays false with whatever the failed read left in the
            // plan.
            this.loaded = this.Read(this.FullPath);
            this.IsDirty = false;
            this.RefreshElevationPointsNeeded = true;
            this.CalculateRoute();
            // An empty property name reports every property as changed.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// A copy with copies of the waypoints, so changes to one plan leave the other as it is.
        /// </summary>
        public FlightPlan Clone()
        {
            // The initializer sets fields directly, so no setter marks the clone dirty or sends
            // messages. The clone's loaded is still false, so the waypoint adds below do not mark
            // it dirty either. Selection, active leg, fuel switch, elevation points and map
            // elements are not copied.
            var clone = new FlightPlan
            {
                profile = this.profile, section = this.section, isActive = this.isActive, isRequested = this.isRequested,
                fileName = this.fileName, title = this.title, description = this.description, type = this.type,
                routeType = this.routeType, cruisingAltitude = this.cruisingAltitude, departureId = this.departureId,
                destinationId = this.destinationId, departureLocation = this.departureLocation, destinationLocation = this.destinationLocation,
                departurePosition = this.departurePosition, departureName = this.departureName, destinationName = this.destinationName,
                appVersion = this.appVersion, departureAirport = this.departureAirport, destinationAirport = this.destinationAirport
            };
            foreach (var waypoint in this.waypoints)
            {
                var copy = waypoint.Clone();
                copy.ParentFlightPlan = clone;
                clone.waypoints.Add(copy);
            }
            // This runs before loaded is copied, so the clone sends no FlightPlanModifiedMessage
            // and leaves its elevation profile to be sampled later.
            clone.CalculateRoute();
            clone.loaded = this.loaded;
            return clone;
        }

        /// <summary>
        /// Adds a waypoint, VOR, NDB or airport before the destination (at the end when the plan
        /// has no destination yet).
        /// </summary>
        public void AddWaypoint(object objectToAdd)
        {
            var waypoint = objectToAdd as Waypoint;
            if (objectToAdd is Vor vor)
            {
                waypoint = new Waypoint { IcaoId = vor.IcaoId, Ident = vor.IcaoId, Location = vor.Location, MagneticVariation = vor.MagneticVariation, Region = vor.Region, Type = WaypointTypes.V, Frequency = vor.Frequency };
            }
            else if (objectToAdd is Ndb ndb)
            {
                waypoint = new Waypoint { IcaoId = ndb.IcaoId, Ident = ndb.IcaoId, Location = ndb.Location, MagneticVariation = ndb.MagneticVariation, Region = ndb.Region, Type = WaypointTypes.N, Frequency = ndb.Frequency * 1000 };
            }
            else if (objectToAdd is Airport airport)
            {
                waypoint = this.ToWaypoint(airport);
            }
            if (waypoint == null)
            {
                return;
            }
            waypoint.ParentFlightPlan = this;
            // With no destination the waypoint goes at the end. Otherwise it goes before the last
            // waypoint: 3 waypoints means index 2. Math.Max keeps index 0 when a destination id
            // exists but the list is empty.
            this.waypoints.Insert(string.IsNullOrEmpty(this.destinationId) ? this.waypoints.Count : Math.Max(this.waypoints.Count - 1, 0), waypoint);
        }

        /// <summary>
        /// Leg headings (magnetic, from the leg's start), distances and the running total in
        /// nautical miles; then tells the radio stack the route changed.
        /// </summary>
        public void CalculateRoute()
        {
            Waypoint previous = null;
            double total = 0;
            double totalTime = 0;
            double totalFuel = 0;
            AircraftVariation variation = null;
            if (this.calculateFuel)
            {
                // The variation is only set if a recipient answers inside Send. Otherwise it stays
                // null and speed is 0.
                Messenger.Default.Send(new RequestAircraftVariationMessage(this, v => variation = v));
            }
            // Without an aircraft type the speed is 0, and leg time and fuel stay 0.
            var speed = variation != null && variation.AircraftType != null ? variation.AircraftType.CruiseSpeed : 0;
            // This walks a copy of the list, so the list itself may change during the walk without
            // invalidating this loop.
            foreach (var waypoint in this.waypoints.ToList())
            {
                waypoint.ParentFlightPlan = this;
                waypoint.CruisingAltitude = this.cruisingAltitude;
                if (previous == null)
                {
                    waypoint.DistanceFromPrevious = 0;
                    waypoint.HeadingFromPrevious = string.Empty;
                }
                else
                {
                    // Metres converted to nautical miles.
                    waypoint.DistanceFromPrevious = previous.Location.GetDistanceTo(waypoint.Location) / Constants.NMILE_TO_METER;
                    // Magnetic heading from the true bearing minus the start's variation, kept in
                    // 0..359 as three digits. Bearing 5.2 with variation 10 gives 355.2 and then
                    // "355". Bearing 359.7 with variation 0 rounds to 360, and the outer % 360
                    // turns it into "000".
                    waypoint.HeadingFromPrevious = string.Format("{0:000}", Math.Round((previous.Location.BearingTo(waypoint.Location) - previous.MagneticVariation + 360) % 360) % 360);
                }
                total += waypoint.DistanceFromPrevious;
                waypoint.TotalDistance = total;
                // Hours and pounds; without an estimate both stay 0.
                waypoint.LegTime = speed > 0 ? waypoint.DistanceFromPrevious / speed : 0;
                // Fuel flow per hour at cruise speed and altitude, times the leg's hours.
                waypoint.LegFuel = speed > 0 ? variation.FuelFlow(speed, this.cruisingAltitude) * waypoint.LegTime : 0;
                totalTime += waypoint.LegTime;
                totalFuel += waypoint.LegFuel;
                waypoint.TotalTime = totalTime;
                waypoint.TotalFuel = totalFuel;
                previous = waypoint;
            }
            // Plans still being built skip the sampling, and the flag stays set for the first
            // CalculateRoute after loading.
            if (this.refreshElevationPointsNeeded && this.loaded)
            {
                this.RefreshElevationPoints(total);
            }
            if (this.loaded)
            {
                Messenger.Default.Send(new FlightPlanModifiedMessage(this));
            }
        }

        /// <summary>
        /// The flight plans pane's Calculate Fuel switch: while on, CalculateRoute also estimates
        /// each leg's time and fuel at the current flight's aircraft cruise speed.
        /// </summary>
        public bool CalculateFuel
        {
            get { return this.calculateFuel; }
            set
            {
                this.calculateFuel = value;
                foreach (var waypoint in this.waypoints)
                {
                    waypoint.CalculateFuel = value;
                }
                this.CalculateRoute();
            }
        }

        /// <summary>
        /// A runway or parking becomes the plan's departure position.
        /// </summary>
        public void SetDepartureLocation(ILocation location)
        {
            // Only the departure position changes. The departure id and the waypoints stay as they
            // are.
            this.departureLocation = location.Location;
            this.departurePosition = location.ToString();
            this.IsDirty = true;
        }

        public Task CalculateRouteAsync()
        {
            // CalculateRoute then updates waypoints and sends its messages from a thread-pool
            // thread.
            return Task.Run(() => this.CalculateRoute());
        }

        /// <summary>
        /// Rebuilds the map markers of the waypoints and the route line through them.
        /// </summary>
        public void SetMapElements()
        {
            this.mapElements.Clear();
            // These are WPF and Telerik objects, so this runs on the thread that owns the map.
            var route = new Telerik.Windows.Controls.Map.MapPolyline { Points = new Telerik.Windows.Controls.Map.LocationCollection(), Stroke = System.Windows.Media.Brushes.Magenta, StrokeThickness = 2 };
            foreach (var waypoint in this.waypoints)
            {
                route.Points.Add(waypoint.Location.ToTelerikLocation());
            }
            this.mapElements.Add(route);
            foreach (var waypoint in this.waypoints)
            {
                this.mapElements.Add(waypoint.ToPolygon(System.Windows.Media.Colors.White));
            }
        }

        /// <summary>
        /// Writes the plan into its ATC section of a flight and sets the flight's flag for it.
        /// </summary>
        public void SaveToFlight(SimIniData flt)
        {
            // The section is removed first, so keys of an earlier plan, such as extra waypoint.N
            // entries, do not survive.
            flt.Sections.RemoveSection(this.section);
            flt.Write(this.section, "title", this.title);
            flt.Write(this.section, "description", this.description);
            flt.Write(this.section, "type", this.type.ToDescription());
            flt.Write(this.section, "routetype", (int)this.routeType);
            flt.Write(this.section, "cruising_altitude", this.cruisingAltitude);
            // This writes the "id, position" form that ReadLocation splits again. Without a
            // location, only the id is written.
            flt.Write(this.section, "departure_id", LocationString(this.departureId, this.departureLocation));
            flt.Write(this.section, "departure_position", this.departurePosition);
            flt.Write(this.section, "destination_id", LocationString(this.destinationId, this.destinationLocation));
            flt.Write(this.section, "departure_name", this.departureName);
            flt.Write(this.section, "destination_name", this.destinationName);
            for (var i = 0; i < this.waypoints.Count; i++)
            {
                this.waypoints[i].Save(flt, this.section, i);
            }
            // The flag goes into ATC_Aircraft.0 under the key chosen by FlagKey.
            flt.Write("ATC_Aircraft.0", this.FlagKey, "True");
        }

        /// <summary>
        /// Removes the plan's ATC section from a flight and clears the flight's flag for it.
        /// </summary>
        public void RemoveFromFlight(SimIniData flt)
        {
            flt.Sections.RemoveSection(this.section);
            flt.Write("ATC_Aircraft.0", this.FlagKey, "False");
        }

        public override string ToString()
        {
            return this.title;
        }
        #endregion

        #region Private methods
        private string FlagKey
        {
            // Every plan that is not the active one uses RequestedFlightPlan, including plans read
            // from .PLN files.
            get { return this.isActive ? "ActiveFlightPlan" : "RequestedFlightPlan"; }
        }

        private string PathOf(string name)
        {
            return Path.Combine(this.profile.FlightPlansPath, string.Format("{0}.pln", name));
        }

        private static string LocationString(string id, GeoLocation location)
        {
            return location == null ? id : string.Format("{0}, {1}", id, location.ToFlightPlanString());
        }

        private static Airport FindAirport(string icaoId)
        {
            if (string.IsNullOrWhiteSpace(icaoId))
            {
                return null;
            }
            try
            {
                // Exact id match. A database failure is logged at trace level and treated as not
                // found.
                return DatabaseService.GetContext().Airports.FirstOrDefault(x => x.IcaoId == icaoId);
            }
            catch (Exception ex)
            {
                logger.Trace("Unable to look up airport {0}: {1}", icaoId, ex.Message);
                return null;
            }
        }

        private Waypoint ToWaypoint(Airport airport)
        {
            return new Waypoint { IcaoId = airport.IcaoId, Ident = airport.IcaoId, Location = airport.Location, MagneticVariation = airport.MagneticVariation, Region = airport.Region, Type = WaypointTypes.A, ParentFlightPlan = this };
        }

        private void WaypointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Loading fills the list without making the plan dirty.
            if (!this.loaded)
            {
                return;
            }
            this.IsDirty = true;
            this.RefreshElevationPointsNeeded = true;
            this.CalculateRoute();
            // Markers are rebuilt only if they were built already. Otherwise MapElements builds
            // them when first read.
            if (this.mapElements.Count > 0)
            {
                this.SetMapElements();
            }
        }

        /// <summary>
        /// Reads a .PLN: SimBase.Document XML, or the FS9 INI form.
        /// </summary>
        private bool Read(string path)
        {
            try
            {
                // The format is told by the first non-blank character. A document with no
                // FlightPlan.FlightPlan element throws in ReadXml and is reported as unreadable.
                if (File.ReadAllText(path).TrimStart().StartsWith("<"))
                {
                    this.ReadXml(XDocument.Load(path).Root.Element("FlightPlan.FlightPlan"));
                }
                else
                {
                    var data = new SimIniData(path);
                    if (!data.Sections.ContainsSection(Fs9Section))
                    {
                        // An INI file without a [flightplan] section is not a flight plan.
                        return false;
                    }
                    this.ReadSection(data, Fs9Section, true);
                }
                // Read runs while loaded is still false, both in the constructor and in Reload. So
                // this pass neither samples elevation nor sends FlightPlanModifiedMessage.
                this.CalculateRoute();
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Unable to read flight plan {0}: {1}", path, ex.Message);
                return false;
            }
        }

        private void ReadXml(XElement plan)
        {
            this.title = (string)plan.Element("Title") ?? string.Empty;
            this.type = ((string)plan.Element("FPType")).ToEnum(FlightPlanTypes.Ifr);
            this.routeType = ((string)plan.Element("RouteType")).ToEnum(RouteTypes.Direct);
            // A fractional altitude is truncated: "10500.5" gives 10500.
            this.cruisingAltitude = (int)((string)plan.Element("CruisingAlt") ?? "0").ToDouble();
            this.departureId = (string)plan.Element("DepartureID") ?? string.Empty;
            this.departureLocation = new GeoLocation((string)plan.Element("DepartureLLA") ?? string.Empty);
            this.destinationId = (string)plan.Element("DestinationID") ?? string.Empty;
            this.destinationLocation = new GeoLocation((string)plan.Element("DestinationLLA") ?? string.Empty);
            this.description = (string)plan.Element("Descr") ?? string.Empty;
            this.departurePosition = (string)plan.Element("DeparturePosition") ?? string.Empty;
            this.departureName = (string)plan.Element("DepartureName") ?? string.Empty;
            this.destinationName = (string)plan.Element("DestinationName") ?? string.Empty;
            // Kept as read and written back unchanged. When absent it is null, and Write leaves it
            // out.
            this.appVersion = plan.Element("AppVersion");
            foreach (var element in plan.Elements("ATCWaypoint"))
            {
                this.AddRead(element);
            }
        }

        private void AddRead(XElement element)
        {
            this.waypoints.Add(new Waypoint(element.CreateReader(), this, this.routeType));
        }

        /// <summary>
        /// The keys of a flight's ATC section, which are also those of an FS9 .PLN.
        /// </summary>
        private void ReadSection(SimIniData data, string section, bool fs9)
        {
            this.title = data.Read<string>(section, "title");
            this.description = data.Read<string>(section, "description");
            this.type = data.Read<string>(section, "type").ToEnum(FlightPlanTypes.Ifr);
            this.routeType = (RouteTypes)data.Read<int>(section, "routetype");
            this.cruisingAltitude = data.Read<int>(section, "cruising_altitude");
            this.departureLocation = ReadLocation(data.Read<string>(section, "departure_id"), out this.departureId);
            this.departurePosition = data.Read<string>(section, "departure_position");
            this.destinationLocation = ReadLocation(data.Read<string>(section, "destination_id"), out this.destinationId);
            this.departureName = data.Read<string>(section, "departure_name");
            this.destinationName = data.Read<string>(section, "destination_name");
            // Waypoints are read as waypoint.0, waypoint.1, ... until the first missing index, so
            // a gap ends the list. A missing section gives none.
            for (var i = 0; data.Sections[section] != null && data.Sections[section].ContainsKey(string.Format("waypoint.{0}", i)); i++)
            {
                this.AddRead(data.Read<string>(section, string.Format("waypoint.{0}", i)), fs9);
            }
        }

        private void AddRead(string waypoint, bool fs9)
        {
            this.waypoints.Add(new Waypoint(waypoint, this, fs9, this.routeType));
        }

        /// <summary>
        /// "KSEA, N47° 26.89', W122° 18.54', +000433.00": the id, then the position.
        /// </summary>
        private static GeoLocation ReadLocation(string value, out string id)
        {
            // Without a comma the whole value is the id, and the location is built from an empty
            // string.
            var comma = value.IndexOf(',');
            id = (comma < 0 ? value : value.Substring(0, comma)).Trim();
            return new GeoLocation(comma < 0 ? string.Empty : value.Substring(comma + 1));
        }

        private bool Write(string path)
        {
            try
            {
                // RouteType is left out for Direct, which is also what ReadXml assumes when it is
                // missing.
                var plan = new XElement("FlightPlan.FlightPlan",
                    new XElement("Title", this.title),
                    new XElement("FPType", this.type.ToDescription()),
                    this.routeType == RouteTypes.Direct ? null : new XElement("RouteType", this.routeType.ToString()),
                    new XElement("CruisingAlt", this.cruisingAltitude),
                    new XElement("DepartureID", this.departureId),
                    new XElement("DepartureLLA", this.departureLocation == null ? string.Empty : this.departureLocation.ToFlightPlanString()),
                    new XElement("DestinationID", this.destinationId),
                    new XElement("DestinationLLA", this.destinationLocation == null ? string.Empty : this.destinationLocation.ToFlightPlanString()),
                    new XElement("Descr", this.description),
                    new XElement("DeparturePosition", this.departurePosition),
                    new XElement("DepartureName", this.departureName),
                    new XElement("DestinationName", this.destinationName),
                    this.appVersion);
                foreach (var waypoint in this.waypoints)
                {
                    plan.Add(ToXml(waypoint));
                }
                // Read looks for FlightPlan.FlightPlan directly under this root element.
                new XDocument(new XDeclaration("1.0", "UTF-8", null),
                    new XElement("SimBase.Document", new XAttribute("Type", "AceXML"), new XAttribute("version", "1,0"),
                        new XElement("Descr", "AceXML Document"), plan)).Save(path);
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Unable to save flight plan {0}: {1}", path, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The ATCWaypoint element that Waypoint(XmlReader, ...) reads.
        /// </summary>
        private static XElement ToXml(Waypoint waypoint)
        {
            // The id attribute and ICAOIdent both come from IcaoId, with null written as empty.
            // Empty airway, region and airport are left out.
            return new XElement("ATCWaypoint", new XAttribute("id", waypoint.IcaoId ?? string.Empty),
                new XElement("ATCWaypointType", waypoint.TypeString),
                new XElement("WorldPosition", waypoint.Location.ToFlightPlanString()),
                string.IsNullOrEmpty(waypoint.AirwayId) ? null : new XElement("ATCAirway", waypoint.AirwayId),
                new XElement("ICAO",
                    string.IsNullOrEmpty(waypoint.Region) ? null : new XElement("ICAORegion", waypoint.Region),
                    new XElement("ICAOIdent", waypoint.IcaoId ?? string.Empty),
                    string.IsNullOrEmpty(waypoint.AirportId) ? null : new XElement("ICAOAirport", waypoint.AirportId)));
        }

        /// <summary>
        /// About a hundred samples along the route: the ground elevation and the MEF of the
        /// half-degree cell at each.
        /// </summary>
        private void RefreshElevationPoints(double totalDistance)
        {
            var points = new List<ElevationPoint>();
            // With fewer than two waypoints the profile is empty.
            if (this.waypoints.Count > 1)
            {
                // The step is at least 0.1 nm. A 250 nm route steps by 2.5 and samples 0, 2.5, ...
                // 250, which is up to 101 points. A 3 nm route steps by 0.1. A zero-length route
                // gives one sample at 0.
                var step = Math.Max(totalDistance / 100, 0.1);
                for (var distance = 0.0; distance <= totalDistance; distance += step)
                {
                    var location = GeoLocation.GetLocation(this, distance);
                    location.Altitude = Dem.GetElevation(location);
                    // The MEF is looked up at the centre of the half-degree cell. Latitude 47.44
                    // gives floor(94.88) = 94, so 47.0 + 0.25 = 47.25. Longitude -122.31 gives
                    // floor(-244.62) = -245, so -122.5 + 0.25 = -122.25.
                    points.Add(new ElevationPoint { Distance = distance, Location = location, Mef = Dem.GetMef(Math.Floor(location.Latitude * 2) * 0.5 + 0.25, Math.Floor(location.Longitude * 2) * 0.5 + 0.25) });
                }
            }
            // A new list is assigned rather than the old one refilled, with change events raised
            // around the swap.
            this.refreshElevationPointsNeeded = false;
            RaisePropertyChanging(ElevationPointsPropertyName);
            this.elevationPoints = points;
            RaisePropertyChanged(ElevationPointsPropertyName);
        }
        #endregion
    }
}
