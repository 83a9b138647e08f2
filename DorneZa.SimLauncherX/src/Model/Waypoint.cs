/*
 * Represents one route point of a flight plan, and is also a persistent type registered with the
 * OpenAccess registry. An instance is built from a comma-separated plan line (in either of two
 * layouts), from an XML plan fragment or from a binary navigation record. Validate then resolves
 * the point against the database once, through CleanUp, which fills in region, magnetic variation
 * and radio frequency or turns the point into a user point. Property setters raise change
 * notifications for binding, mark the owning flight plan dirty and can trigger a route
 * recalculation. The map-element methods build a WPF shape whose styling follows IsSelected, and
 * the persistence section keeps eleven numbered slots that a state manager reads and writes.
 */
#region Using
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Windows.Media.Effects;
using System.Xml;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Common.Behaviors;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Messages;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.Utilities;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Location = DorneZa.Utilities.GeoLocation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Shapes;
#endregion

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Equals and the == and != operators compare IcaoId, Region and Type only, so two instances at
    /// different positions or on different airways are equal when those three match. Position state
    /// is split between the Location object and the backing fields: the constructors and the
    /// Location setter copy latitude, longitude and altitude out of it, while the Location getter
    /// rebuilds it from them only when it is null.
    /// </summary>
    public class Waypoint : ObservableINotifyDataErrorInfoObject, ILocation, INotifyPropertyChanging, INotifyPropertyChanged, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
    {
        #region Fields
        /// <summary>
        /// Records which plan-line layout the instance came from: the comma constructor sets it
        /// from its flag and the XML constructor clears it.
        /// </summary>
        private bool isFs9;
        /// <summary>
        /// A single airway name shared by both route kinds. The JetAirway and VictorAirway setters
        /// copy their value here, Save writes it out, and Validate checks it against the list that
        /// matches the route type.
        /// </summary>
        private string airwayId = string.Empty;
        /// <summary>
        /// Set by CleanUp or ConvertToUserWaypoint when the point has no database match. The airway
        /// list getters then return a one-entry list holding only an empty string instead of
        /// querying.
        /// </summary>
        private bool notInDatabase = false;
        private string ident = string.Empty;
        /// <summary>
        /// The constructors fill this position object first and then copy it into latitude,
        /// longitude and altitude. It stays null when the comma constructor returns early or the
        /// binary constructor runs, until the Location getter builds it.
        /// </summary>
        private Location location;
        private Location locationBackup;
        /// <summary>
        /// Starts at negative infinity in both coordinates. TelerikLocation replaces it from
        /// Latitude and Longitude while it reports IsEmpty.
        /// </summary>
        private Telerik.Windows.Controls.Map.Location telerikLocation = new Telerik.Windows.Controls.Map.Location(double.NegativeInfinity, double.NegativeInfinity);
        /// <summary>
        /// double.MinValue here and in groundLevel means "not computed yet"; the Mef and
        /// GroundLevel getters fill these lazily from the elevation data.
        /// </summary>
        private double mef = double.MinValue;
        private double groundLevel = double.MinValue;
        /// <summary>
        /// Holds the matched Vor or Ndb record after CleanUp, or null when no match was found.
        /// </summary>
        private object tag;
        /// <summary>
        /// Setting Frequency rebuilds frequencyText with a unit chosen by the current type.
        /// </summary>
        private double frequency;
        private string frequencyText = string.Empty;
        /// <summary>
        /// The shape last built by ToPolygon or ToEllipse. IsSelected restyles it only when it is
        /// non-null.
        /// </summary>
        private Shape mapElement;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private SolidColorBrush fill;
        /// <summary>
        /// Leg figures shown with the plan. This class only stores them and raises notifications;
        /// nothing here computes them.
        /// </summary>
        private string headingFromPrevious = string.Empty;
        private double distanceFromPrevious = 0;
        private double legTime = 0;
        private double totalTime = 0;
        private double legFuel = 0;
        private double totalFuel = 0;
        private double totalDistance = 0;
        private double legWind;
        /// <summary>
        /// Chooses which airway field the constructors fill (jet for HighAlt, victor for LowAlt)
        /// and which list Validate and AirwayString use.
        /// </summary>
        private RouteTypes routeType;
        private int myVar;

        /// <summary>
        /// Filled only by the binary constructor, one entry per counted record. It is also a
        /// persisted slot.
        /// </summary>
        private IList<AirwayEntry> airwayEntries = new List<AirwayEntry>();
        /// <summary>
        /// The owning plan. IsDirty forwards to it, Altitude asks it to recalculate, and
        /// ConvertToUserWaypoint scans its waypoints for a free name. With it null, the first two
        /// skip their step and the last throws.
        /// </summary>
        private FlightPlan parentFlightPlan;
        private bool isDirty;
        /// <summary>
        /// The backing fields from here to airport are the persistent slots listed in the static
        /// constructor. That constructor finds them by name through reflection, so renaming one
        /// must be mirrored in its string literal there.
        /// </summary>
        private double latitude;
        private double longitude;
        private double magneticVariation;
        private string region;
        private string airportId;
        private int id;
        private string filename;
        private string icaoId;
        private WaypointTypes type;
        private Airport airport;
        #endregion

        #region Constructors

        /// <summary>
        /// Parameterless constructor used by the persistence factories at the end of the class. It
        /// leaves every field at its initializer, so icaoId and region are null.
        /// </summary>
        public Waypoint() { }

        /// <summary>
        /// Parses one comma-separated plan line. With fs9Plan the layout is ident, type, latitude,
        /// longitude, altitude and an optional airway. Otherwise it is region, ident, airport, ICAO
        /// id, type, latitude, longitude, altitude and airway, the order Save writes. Missing
        /// trailing fields fall back to empty strings, type V or an empty Location. The shared tail
        /// copies the position out, mirrors Ident and IcaoId, and seeds the route-type airway.
        /// </summary>
        public Waypoint(string wpstr, FlightPlan flightplan, bool fs9Plan = false, RouteTypes routeType = RouteTypes.Direct)
        {
            isFs9 = fs9Plan;
            this.parentFlightPlan = flightplan;

            if (fs9Plan)
            {
                // A line that starts with a comma carries three leading fields before the ident.
                // For ",a,b,ID,I,…" the split gives "", "a", "b", "ID", …, and skipping three
                // leaves "ID" first.
                var parts = wpstr.Split(',');
                if (wpstr.StartsWith(","))
                {
                    parts = parts.ToList().Skip(3).ToArray();
                }

                // At least five fields are needed for ident, type and the three position parts; a
                // sixth, when present, is the airway.
                if (parts.Length >= 5)
                {
                    airwayId = string.Empty;
                    if (parts.Length >= 6)
                    {
                        airwayId = parts[5].Trim();
                    }
                    this.IcaoId = parts[0].Trim();
                    this.Type = parts[1].Trim().ToEnum(WaypointTypes.I);
                    this.location = new Location(parts[2], parts[3], parts[4]);
                }
                else
                {
                    // Short lines return here, before the shared tail. Location stays null,
                    // Latitude, Longitude and altitude stay zero, RouteType keeps its default, and
                    // Ident is not mirrored from IcaoId.
                    return;
                }
            }
            else
            {
                // A null or empty line is treated as one empty field. Every index check below then
                // takes its default, so the point gets an empty region, type V and an empty
                // Location.
                var parts = new string[] {""};
                if (!string.IsNullOrEmpty(wpstr))
                {
                    parts = wpstr.Split(',');
                }
                this.Region = parts.Length > 0 ? parts[0].Trim() : "";
                this.ident = parts.Length > 1 ? parts[1].Trim() : "";
                this.AirportId = parts.Length > 2 ? parts[2].Trim() : "";
                this.IcaoId = parts.Length > 3 ? parts[3].Trim() : "";
                // A line of four fields or fewer gets type V directly.
                this.Type = parts.Length > 4 ? parts[4].Trim().ToEnum(WaypointTypes.V) : WaypointTypes.V;
                // All three position parts must be present, which needs more than seven fields.
                // Otherwise the position comes from Location's empty-string constructor.
                if (parts.Length > 7) {
                    this.location = new Location(parts[5], parts[6], parts[7]);
                }
                else {
                    this.location = new Location("");
                }
                this.airwayId = parts.Length > 8 ? parts[8].Trim() : "";
            }

            // Copies the parsed position into the persisted latitude and longitude, and writes the
            // altitude field directly. The Altitude setter's validation, dirty flag and route
            // recalculation therefore do not run during construction.
            this.Latitude = this.location.Latitude;
            this.Longitude = this.location.Longitude;
            this.altitude = this.location.Altitude;

            // Ident and IcaoId mirror each other: whichever is blank takes the other's value, and
            // if both are blank both stay blank.
            if (string.IsNullOrWhiteSpace(this.ident) && !string.IsNullOrWhiteSpace(IcaoId))
            {
                this.ident = IcaoId;
            }
            if (!string.IsNullOrWhiteSpace(this.ident) && string.IsNullOrWhiteSpace(IcaoId))
            {
                this.IcaoId = this.ident;
            }

            // The airway goes straight into the jet or victor backing field rather than through
            // the setters, so construction neither validates nor marks the plan dirty. With
            // Direct, neither field is set.
            this.RouteType = routeType;
            if (this.RouteType == RouteTypes.HighAlt)
            {
                this.jetAirway = this.airwayId;
            }
            else if (this.RouteType == RouteTypes.LowAlt)
            {
                this.victorAirway = this.airwayId;
            }
        }

        /// <summary>
        /// Created on first read and then cached: white, or black for the one literal ident
        /// compared here. A later IcaoId change does not recolour it.
        /// </summary>
        public SolidColorBrush Fill
        {
            get { return fill ?? (fill = new SolidColorBrush(this.IcaoId == "TAMAK" ? Colors.Black : Colors.White)); }
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy. The copy shares the Location, airway lists, map
        /// shape, tag, parent plan and event subscribers with the original, and it inherits
        /// cleanedUp, so CleanUp does not rerun on a copy of a validated point.
        /// </summary>
        public Waypoint Clone()
        {
            return this.MemberwiseClone() as Waypoint;
        }

        /// <summary>
        /// Reads one waypoint from an XML plan. It steps through the reader until EOF, handling
        /// start elements by name and advancing past every other node. Every matching element up to
        /// EOF is applied to this one instance, so the reader must cover a single waypoint.
        /// ReadElementString both reads a value and moves past its element, so those cases need no
        /// extra Read.
        /// </summary>
        public Waypoint(XmlReader rdr, FlightPlan flightplan, RouteTypes routeType = RouteTypes.Direct)
        {
            this.isFs9 = false;
            this.ParentFlightPlan = flightplan;

            rdr.Read();
            while (!rdr.EOF)
            {
                if (!rdr.IsStartElement())
                {
                    rdr.Read();
                    continue;
                }

                switch (rdr.Name)
                {
                    // The id attribute gives an early IcaoId, and Read then moves into the
                    // element's children. A later ICAOIdent element overwrites this value.
                    case "ATCWaypoint":
                        this.IcaoId = rdr.GetAttribute("id");
                        rdr.Read();
                        break;
                    case "ATCWaypointType":
                        this.Type = rdr.ReadElementString().ToEnum(WaypointTypes.I);
                        break;
                    // The WorldPosition text is passed whole to Location's string constructor,
                    // then copied into Latitude, Longitude and the altitude field as the comma
                    // constructor does.
                    case "WorldPosition":
                        {
                            this.location = new Location(rdr.ReadElementString());
                            this.Latitude = this.location.Latitude;
                            this.Longitude = this.location.Longitude;
                            this.altitude = this.location.Altitude;
                            break;
                        }
                    case "ATCAirway":
                        // The airway is trimmed; the other text values are stored exactly as read.
                        this.airwayId = rdr.ReadElementString().Trim();
                        break;
                    case "ICAORegion":
                        this.Region = rdr.ReadElementString();
                        break;
                    case "ICAOIdent":
                        this.IcaoId = rdr.ReadElementString();
                        break;
                    case "ICAOAirport":
                        this.AirportId = rdr.ReadElementString();
                        break;
                    // Unrecognised elements are skipped one node at a time, which also walks into
                    // their children.
                    default:
                        rdr.Read();
                        break;
                }
            }

            // Ident is never read from XML, so this mirroring gives it the IcaoId whenever one was
            // set.
            if (string.IsNullOrWhiteSpace(this.ident) && !string.IsNullOrWhiteSpace(IcaoId))
            {
                this.ident = IcaoId;
            }
            if (!string.IsNullOrWhiteSpace(this.ident) && string.IsNullOrWhiteSpace(IcaoId))
            {
                this.IcaoId = this.ident;
            }

            // Seeds the route-type airway the same way as the comma constructor: into the backing
            // field, without validation.
            this.RouteType = routeType;
            if (this.RouteType == RouteTypes.HighAlt)
            {
                this.jetAirway = this.airwayId;
            }
            else if (this.RouteType == RouteTypes.LowAlt)
            {
                this.victorAirway = this.airwayId;
            }
        }

        /// <summary>
        /// Reads one fixed-layout navigation record in this order: type byte, airway-entry count
        /// byte, longitude, latitude, a float magnetic variation, a packed ident word, a word
        /// packing region and airport, and then the airway entries. Filename is set to empty.
        /// </summary>
        public Waypoint(BinaryReader reader, string fileName)
        {
            this.Filename = string.Empty;
            this.airwayEntries = new List<AirwayEntry>();

            this.Type = (WaypointTypes)reader.ReadByte();
            this.NrAirwayEntries = reader.ReadByte();
            this.Longitude = BglFile.ReadLongitude(reader);
            this.Latitude = BglFile.ReadLatitude(reader);
            // The stored variation is negated, then wrapped once if it falls below -180. A stored
            // 200 becomes -200 and then 160; a stored 10 becomes -10.
            this.MagneticVariation = -reader.ReadSingle();
            if (this.MagneticVariation < -180)
            {
                this.MagneticVariation += 360;
            }
            // One decoded word fills both ident and IcaoId, so the two always agree for binary
            // records.
            this.ident = this.IcaoId = BglFile.IcaoDecode(reader.ReadUInt32(), true);
            var airportRegion = reader.ReadUInt32();
            // The second word is split at bit 11: the low 11 bits become Region and the bits above
            // them become AirportId. Each part is decoded by BglFile.IcaoDecode with its flag
            // false.
            this.Region = BglFile.IcaoDecode(airportRegion & 0x7FF, false);
            this.AirportId = BglFile.IcaoDecode(airportRegion >> 11, false);

            // Each AirwayEntry reads its own bytes from the same reader, so the count byte has to
            // match the stream for later reads to stay aligned.
            for (var i = 0; i < NrAirwayEntries; i++)
            {
                this.AirwayEntries.Add(new AirwayEntry(reader));
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// The count byte from a binary record; the other constructors leave it at zero.
        /// </summary>
        public int NrAirwayEntries { get; set; }

        public FlightPlan ParentFlightPlan
        {
            get { return this.parentFlightPlan; }
            set { this.parentFlightPlan = value; }
        }

        /// <summary>
        /// Setting true also sets the parent plan's flag. Setting false clears only this point, and
        /// the plan stays dirty.
        /// </summary>
        public bool IsDirty
        {
            get { return this.isDirty; }
            set
            {
                this.isDirty = value;
                if (this.isDirty && this.parentFlightPlan != null)
                {
                    this.parentFlightPlan.IsDirty = true;
                }
            }
        }

        public const string CruisingAltitudPropertyName = "CruisingAltitude";

        private double cruisingAltitude;

        /// <summary>
        /// Stores the value and notifies only; unlike Altitude it triggers no validation, dirty
        /// flag or recalculation.
        /// </summary>
        public double CruisingAltitude
        {
            get
            {
                return this.cruisingAltitude;
            }
            set
            {
                if (this.cruisingAltitude == value)
                {
                    return;
                }

                OnPropertyChanging(CruisingAltitudPropertyName);
                this.cruisingAltitude = value;
                OnPropertyChanged(CruisingAltitudPropertyName);
            }
        }

        public const string JetAirwaysPropertyName = "JetAirways";

        private List<string> jetAirways;

        /// <summary>
        /// On first read, loads the distinct ids of jet airway segments that have this point's
        /// icaoId and region at either end, ordered by id. It caches them with an empty string at
        /// index 0 so a picker can offer "no airway". Points marked not in the database get a
        /// fresh, uncached list holding only the empty string. Assigning null clears the cache, so
        /// the next read queries again.
        /// </summary>
        public List<string> JetAirways
        {
            get
            {
                if (jetAirways != null)
                {
                    return jetAirways;
                }

                if (notInDatabase)
                {
                    return new List<string>() { string.Empty };
                }

                // Both ends are checked because a point can be the A or the B end of a segment.
                // Matching needs the ident and the region together, so a point with a different
                // region finds no airways.
                var result = DatabaseService.GetContext().JetAirwaySegments.Where(s => (s.WaypointAId == this.icaoId && s.WaypointARegion == this.region) || (s.WaypointBId == this.icaoId && s.WaypointBRegion == this.region)).OrderBy(s => s.AirwayId).Select(s => s.AirwayId).Distinct();
                this.jetAirways = result.ToList();
                this.jetAirways.Insert(0, string.Empty);
                return this.jetAirways;
            }
            set
            {
                if (this.jetAirways == value)
                {
                    return;
                }

                OnPropertyChanging(JetAirwaysPropertyName);
                this.jetAirways = value;
                OnPropertyChanged(JetAirwaysPropertyName);
            }
        }

        public const string JetAirwayPropertyName = "JetAirway";

        private string jetAirway = string.Empty;

        /// <summary>
        /// Setting this also overwrites the shared airwayId, revalidates and marks the point and
        /// plan dirty. The first Validate runs CleanUp and may query the database. The
        /// notifications bracket all of this, so Changed listeners already see the errors Validate
        /// set.
        /// </summary>
        public string JetAirway
        {
            get
            {
                return this.jetAirway;
            }
            set
            {
                if (this.jetAirway == value)
                {
                    return;
                }

                OnPropertyChanging(JetAirwayPropertyName);
                this.jetAirway = value;
                this.airwayId = this.jetAirway;
                this.Validate();
                this.IsDirty = true;
                OnPropertyChanged(JetAirwayPropertyName);
            }
        }

        public const string VictorAirwaysPropertyName = "VictorAirways";

        private List<string> victorAirways;

        /// <summary>
        /// Same lazy load, caching and null reset as JetAirways, run against the victor airway
        /// segments.
        /// </summary>
        public List<string> VictorAirways
        {
            get
            {
                if (victorAirways != null)
                {
                    return victorAirways;
                }

                if (notInDatabase)
                {
                    return new List<string>() { string.Empty };
                }

                var result = DatabaseService.GetContext().VictorAirwaySegments.Where(s => (s.WaypointAId == this.icaoId && s.WaypointARegion == this.region) || (s.WaypointBId == this.icaoId && s.WaypointBRegion == this.region)).OrderBy(s => s.AirwayId).Select(s => s.AirwayId).Distinct();
                this.victorAirways = result.ToList();
                this.victorAirways.Insert(0, string.Empty);
                return this.victorAirways;
            }
            set
            {
                if (this.victorAirways == value)
                {
                    return;
                }

                OnPropertyChanging(VictorAirwaysPropertyName);
                this.victorAirways = value;
                OnPropertyChanged(VictorAirwaysPropertyName);
            }
        }

        public const string VictorAirwayPropertyName = "VictorAirway";

        private string victorAirway = string.Empty;

        /// <summary>
        /// Mirror of JetAirway: updates airwayId, validates and marks the point and plan dirty.
        /// </summary>
        public string VictorAirway
        {
            get
            {
                return this.victorAirway;
            }
            set
            {
                if (this.victorAirway == value)
                {
                    return;
                }

                OnPropertyChanging(VictorAirwayPropertyName);
                this.victorAirway = value;
                this.airwayId = this.victorAirway;
                this.Validate();
                this.IsDirty = true;
                OnPropertyChanged(VictorAirwayPropertyName);
            }
        }

        public const string IsSelectedPropertyName = "IsSelected";

        private bool isSelected;

        /// <summary>
        /// Setting this posts a SelectedWaypointChangedMessage and, when a map shape exists, the
        /// shape restyling. CheckBeginInvokeOnUI runs each action at once on the UI thread and
        /// queues it otherwise, so from a worker thread both happen after this setter has returned.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                OnPropertyChanging(IsSelectedPropertyName);
                this.isSelected = value;
                DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new SelectedWaypointChangedMessage(this, this)));
                if (this.mapElement != null)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() => this.SetMapElementEffect());
                }
                OnPropertyChanged(IsSelectedPropertyName);
            }
        }

        public const string HasBeenVisitedPropertyName = "HasBeenVisited";

        private bool hasBeenVisited;

        /// <summary>
        /// Set for the waypoints of a plan up to the start of the leg the user aircraft flies.
        /// </summary>
        public bool HasBeenVisited
        {
            get
            {
                return this.hasBeenVisited;
            }
            set
            {
                if (this.hasBeenVisited == value)
                {
                    return;
                }

                OnPropertyChanging(HasBeenVisitedPropertyName);
                this.hasBeenVisited = value;
                OnPropertyChanged(HasBeenVisitedPropertyName);
            }
        }

        public const string CalculateFuelPropertyName = "CalculateFuel";

        private bool calculateFuel = false;

        public bool CalculateFuel {
            get
            {
                return this.calculateFuel;
            }
            set
            {
                if (this.calculateFuel == value)
                {
                    return;
                }

                OnPropertyChanging(CalculateFuelPropertyName);
                this.calculateFuel = value;
                OnPropertyChanged(CalculateFuelPropertyName);
            }
        }

        /// <summary>
        /// The fill chosen when the shape was built; SetMapElementEffect restores it on
        /// deselection.
        /// </summary>
        private Brush mapElementFill;

        /// <summary>
        /// A selected shape gets a red fill and a red glow (a drop shadow with zero depth and blur
        /// radius 10). A deselected shape loses the effect and gets its build-time fill back.
        /// mapElement must be non-null; IsSelected checks that before scheduling this.
        /// </summary>
        public void SetMapElementEffect()
        {
            if (this.isSelected)
            {
                this.mapElement.Effect = new DropShadowEffect() { ShadowDepth = 0, BlurRadius = 10, Color = Colors.Red };
                this.mapElement.Fill = Brushes.Red;
            }
            else
            {
                this.mapElement.Effect = null;
                this.mapElement.Fill = this.mapElementFill;
            }
        }

        private bool cleanedUp = false;

        /// <summary>
        /// Resolves the point against the database once per instance. It picks a table by type and
        /// looks for a record matching both ident and region. For intersections, VORs and NDBs it
        /// falls back to the same-ident record nearest to this.location. A match fills a blank
        /// region, the magnetic variation and, for VORs and NDBs, tag and frequency. No match turns
        /// the point into type U, not in the database.
        /// </summary>
        private void CleanUp()
        {
            if (this.cleanedUp)
            {
                return;
            }

            // The flag is set before any query, so a later call returns at once even if this
            // lookup found nothing or a query threw.
            this.cleanedUp = true;

            Waypoint waypoint = null;
            Vor vor = null;
            Ndb ndb = null;
            Airport airport = null;

            switch (this.type)
            {
                case WaypointTypes.Named:
                case WaypointTypes.UnNamed:
                case WaypointTypes.OffRoute:
                case WaypointTypes.Iaf:
                case WaypointTypes.Faf:
                case WaypointTypes.I:
                case WaypointTypes.T:
                    waypoint =
                        DatabaseService.GetContext().Waypoints.FirstOrDefault(
                            x => x.IcaoId == this.icaoId && x.Region.ToLower() == this.region);

                    // Fallback when no record matches on region: every record with the same ident
                    // is loaded and the nearest by GetDistanceTo wins. With candidates 5 and 40
                    // units away, the 5-unit one is taken.
                    if (waypoint == null)
                    {
                        var waypointResult = DatabaseService.GetContext().Waypoints.Where(x => x.IcaoId == this.icaoId);
                        if (waypointResult != null && waypointResult.Any())
                        {
                            waypoint =
                                waypointResult.ToList().OrderBy(x => x.Location.GetDistanceTo(this.location)).First();
                        }
                    }

                    if (waypoint != null)
                    {
                        // A region the point already has is kept; only a blank one is taken from
                        // the match.
                        this.region = string.IsNullOrWhiteSpace(this.region) ? waypoint.Region : this.region;
                        this.MagneticVariation = waypoint.MagneticVariation;
                    }
                    else
                    {
                        // The type field is written directly, so no Type notification is raised.
                        // notInDatabase makes the airway lists stop querying.
                        this.type = WaypointTypes.U;
                        this.notInDatabase = true;
                    }
                    break;

                // VOR matching follows the same two steps, and also keeps the record in tag and
                // copies its frequency, which is formatted as MHz.
                case WaypointTypes.Vor:
                case WaypointTypes.V:
                    vor =
                        DatabaseService.GetContext().Vors.FirstOrDefault(
                            x => x.IcaoId == this.icaoId && x.Region.ToLower() == this.region);

                    if (vor == null)
                    {
                        var vorResult = DatabaseService.GetContext().Vors.Where(x => x.IcaoId == this.icaoId);
                        if (vorResult != null && vorResult.Any())
                        {
                            vor = vorResult.ToList().OrderBy(x => x.Location.GetDistanceTo(this.location)).First();
                        }
                    }

                    if (vor != null)
                    {
                        this.region = string.IsNullOrWhiteSpace(this.region) ? vor.Region : this.region;
                        this.MagneticVariation = vor.MagneticVariation;
                        this.tag = vor;
                        // Frequency is set after the type is known, so its setter formats the text
                        // for this type.
                        this.Frequency = vor.Frequency;
                    }
                    else
                    {
                        this.type = WaypointTypes.U;
                        this.notInDatabase = true;
                        this.tag = null;
                        this.Frequency = 0.0;
                    }
                    break;

                case WaypointTypes.Ndb:
                case WaypointTypes.N:
                    ndb =
                        DatabaseService.GetContext().Ndbs.FirstOrDefault(
                            x => x.IcaoId == this.icaoId && x.Region.ToLower() == this.region);

                    if (ndb == null)
                    {
                        var ndbResult = DatabaseService.GetContext().Ndbs.Where(x => x.IcaoId == this.icaoId);
                        if (ndbResult != null && ndbResult.Any())
                        {
                            ndb = ndbResult.ToList().OrderBy(x => x.Location.GetDistanceTo(this.location)).First();
                        }
                    }

                    if (ndb != null)
                    {
                        this.region = string.IsNullOrWhiteSpace(this.region) ? ndb.Region : this.region;
                        this.MagneticVariation = ndb.MagneticVariation;
                        this.tag = ndb;
                        // NDB frequencies are multiplied by 1000 before storing. A record value of
                        // 0.375 becomes 375, displayed as "375.00 kHz".
                        this.Frequency = ndb.Frequency*1000;
                    }
                    else
                    {
                        this.type = WaypointTypes.U;
                        this.notInDatabase = true;
                        this.tag = null;
                        this.Frequency = 0.0;
                    }
                    break;

                // Airports are matched by ident alone, with no region check and no nearest-record
                // fallback. Region and frequency are left unchanged.
                case WaypointTypes.A:
                case WaypointTypes.Adep:
                case WaypointTypes.Ades:
                    airport =
                        DatabaseService.GetContext().Airports.FirstOrDefault(
                            x => x.IcaoId == this.icaoId);

                    if (airport != null)
                    {
                        this.MagneticVariation = airport.MagneticVariation;
                    }
                    else
                    {
                        this.type = WaypointTypes.U;
                        this.notInDatabase = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Prefixes N for zero and above and S below to the degrees-minutes text from
        /// Location.DegrMinFromDouble; Save uses this format.
        /// </summary>
        private string LatitudeToString(double latitude)
        {
            return (latitude >= 0 ? "N" : "S") + Location.DegrMinFromDouble(latitude);
        }

        /// <summary>
        /// Same scheme with E for zero and above and W below.
        /// </summary>
        private string LongitudeToString(double longitude)
        {
            return (longitude >= 0 ? "E" : "W") + Location.DegrMinFromDouble(longitude);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Writes this point as key "waypoint.N" in the given section, with the nine
        /// comma-separated fields the non-FS9 constructor reads back. The invariant culture keeps
        /// decimal points as dots. The altitude is location.Altitude times 3.2808399, the
        /// feet-per-metre factor, rounded to two places: 1000 gives 3280.84. location must be
        /// non-null here.
        /// </summary>
        public void Save(SimIniData f, string section, int waypointNumber)
        {
            f.Write(section, string.Format("waypoint.{0}", waypointNumber), string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}", this.Region, this.ident, this.AirportId, this.IcaoId,
                this.type.ToString(), this.LatitudeToString(location.Latitude),
                this.LongitudeToString(location.Longitude), Math.Round(location.Altitude*3.2808399, 2),
                this.airwayId));
        }

        #endregion

        #region WaypointGridFields

        public const string AirwayIdPropertyName = "AirwayId";

        /// <summary>
        /// Plain setter: unlike JetAirway and VictorAirway it neither validates nor touches the
        /// route-type airway fields.
        /// </summary>
        public string AirwayId
        {
            get
            {
                return airwayId;
            }
            set
            {
                if (this.airwayId == value)
                {
                    return;
                }

                OnPropertyChanging(AirwayIdPropertyName);
                this.airwayId = value;
                OnPropertyChanged(AirwayIdPropertyName);
            }
        }

        public const string AltitudePropertyName = "Altitude";

        private double altitude;

        /// <summary>
        /// Changes smaller than 0.01 are ignored, so going from 1000 to 1000.005 does nothing. A
        /// real change validates and marks the point and plan dirty. When the parent plan is
        /// current and loaded, it also recalculates the whole route before the Changed notification
        /// goes out.
        /// </summary>
        public double Altitude
        {
            get
            {
                return this.altitude;
            }
            set
            {
                if (Math.Abs(this.altitude - value) < .01)
                {
                    return;
                }

                OnPropertyChanging(AltitudePropertyName);
                this.altitude = value;
                this.Validate();
                this.IsDirty = true;
                if (this.parentFlightPlan != null && this.parentFlightPlan.IsCurrent && this.parentFlightPlan.Loaded)
                {
                    this.parentFlightPlan.CalculateRoute();
                }
                OnPropertyChanged(AltitudePropertyName);
            }
        }

        public const string IdentPropertyName = "Ident";

        /// <summary>
        /// Plain setter; the mirroring with IcaoId happens only in the constructors.
        /// </summary>
        public string Ident
        {
            get
            {
                return ident;
            }
            set
            {
                if (this.ident == value)
                {
                    return;
                }

                OnPropertyChanging(IdentPropertyName);
                this.ident = value;
                OnPropertyChanged(IdentPropertyName);
            }
        }

        public Location LocationBackup
        {
           get { return locationBackup; }
           set { locationBackup = value; }
        }

        public const string LocationPropertyName = "Location";

        /// <summary>
        /// Read: built on first use from Latitude, Longitude and the altitude field, then cached.
        /// Write: copies the three components through their setters, so Altitude validates and may
        /// recalculate the route, and then recomputes MEF and ground level for the new position.
        /// </summary>
        public Location Location
        {
            get
            {
                return this.location ?? (this.location = new Location(Latitude, Longitude, this.altitude));
            }
            set
            {
                if (this.location == value)
                {
                    return;
                }

                OnPropertyChanging(LocationPropertyName);
                this.location = value;
                this.Latitude = this.location.Latitude;
                this.Longitude = this.location.Longitude;
                this.Altitude = this.location.Altitude;
                // MEF is sampled at the centre of the half-degree cell holding the point. Latitude
                // 52.3 gives floor(104.6)=104, times 0.5 is 52.0, plus 0.25 is 52.25. Latitude
                // -0.1 gives floor(-0.2)=-1, so -0.5+0.25=-0.25.
                this.Mef = Dem.GetMef(Math.Floor(this.Latitude*2)*0.5 + 0.25, Math.Floor(this.Longitude*2)*0.5 + 0.25);
                // The elevation is scaled by 3.2808399, the same metre-to-foot factor Save uses.
                this.GroundLevel = Dem.GetElevation(this.location) * 3.2808399;
                OnPropertyChanged(LocationPropertyName);
            }
        }

        /// <summary>
        /// Built from Latitude and Longitude the first time the field reports IsEmpty. Once it
        /// holds real coordinates, later Latitude or Longitude changes no longer reach it.
        /// </summary>
        public Telerik.Windows.Controls.Map.Location TelerikLocation
        {
            get
            {
                if (this.telerikLocation.IsEmpty)
                {
                    this.telerikLocation = new Telerik.Windows.Controls.Map.Location(Latitude, Longitude);
                }
                return this.telerikLocation;
            }
        }

        public double Heading
        {
            get;
            set;
        }

        [Display(Name = "Type", Description = "Waypoint type", Order = 2)]
        public string TypeString
        {
            get
            {
                switch (this.type)
                {
                    case WaypointTypes.Vor:
                    case WaypointTypes.V:
                        return "VOR";
                    case WaypointTypes.Ndb:
                    case WaypointTypes.N:
                        return "NDB";
                    case WaypointTypes.A:
                    case WaypointTypes.Adep:
                    case WaypointTypes.Ades:
                        return "Airport";
                    case WaypointTypes.U:
                        return "User";
                    default:
                        return "Intersection";
                }
            }
        }

        public const string MefPropertyName = "Mef";

        /// <summary>
        /// The getter computes the value on first read, using the same half-degree cell centre as
        /// the Location setter.
        /// </summary>
        public double Mef
        {
            get
            {
                if (this.mef != double.MinValue)
                {
                    return this.mef;
                }

                return this.mef = Dem.GetMef(Math.Floor(this.Latitude*2)*0.5 + 0.25, Math.Floor(this.Longitude*2)*0.5 + 0.25);
            }
            set
            {
                if (this.mef == value)
                {
                    return;
                }

                OnPropertyChanging(MefPropertyName);
                this.mef = value;
                OnPropertyChanged(MefPropertyName);
            }
        }

        public const string GroundLevelPropertyName = "GroundLevel";

        /// <summary>
        /// Computed lazily from the location field, not from the Location property, so it uses
        /// whatever position object is stored at that moment.
        /// </summary>
        public double GroundLevel
        {
            get
            {
                if (this.groundLevel != double.MinValue)
                {
                    return this.groundLevel;
                }
                return this.groundLevel = Dem.GetElevation(this.location) * 3.2808399;
            }
            set
            {
                if (this.groundLevel == value)
                {
                    return;
                }

                OnPropertyChanging(GroundLevelPropertyName);
                this.groundLevel = value;
                OnPropertyChanged(GroundLevelPropertyName);
            }
        }

        public object Tag
        {
            get
            {
                return this.tag;
            }
            set { tag = value; }
        }

        public const string FrequencyPropertyName = "Frequency";

        /// <summary>
        /// A new value also rebuilds FrequencyText from the current type. For example, 113.456 on a
        /// VOR shows "113.46 MHz", and any type other than VOR or NDB empties the text.
        /// </summary>
        public double Frequency
        {
            get
            {
                return this.frequency;
            }
            set
            {
                if (this.frequency == value)
                {
                    return;
                }

                OnPropertyChanging(FrequencyPropertyName);
                this.frequency = value;
                switch (this.type)
                {
                    case WaypointTypes.Vor:
                    case WaypointTypes.V:
                        this.FrequencyText = string.Format("{0:F2} MHz", Math.Round(this.frequency, 2));
                        break;
                    case WaypointTypes.Ndb:
                    case WaypointTypes.N:
                        this.FrequencyText = string.Format("{0:F2} kHz", Math.Round(this.frequency, 2));
                        break;
                    default:
                        this.FrequencyText = string.Empty;
                        break;
                }

                OnPropertyChanged(FrequencyPropertyName);
            }
        }

        public const string FrequencyTextPropertyName = "FrequencyText";

        public string FrequencyText
        {
            get
            {
                return this.frequencyText;
            }
            set
            {
                if (this.frequencyText == value)
                {
                    return;
                }

                OnPropertyChanging(FrequencyTextPropertyName);
                this.frequencyText = value;
                OnPropertyChanged(FrequencyTextPropertyName);
            }
        }

        public const string MapElementPropertyName = "MapElement";

        /// <summary>
        /// Assigning a shape here neither sets mapElementFill nor hooks the click handler; only
        /// ToPolygon and ToEllipse do that.
        /// </summary>
        public Shape MapElement
        {
            get
            {
                return this.mapElement;
            }
            set
            {
                if (this.mapElement == value)
                {
                    return;
                }

                OnPropertyChanging(MapElementPropertyName);
                this.mapElement = value;
                OnPropertyChanged(MapElementPropertyName);
            }
        }

        public const string LegWindPropertyName = "LegWind";

        public double LegWind
        {
            get
            {
                return this.legWind;
            }
            set
            {
                if (this.legWind == value)
                {
                    return;
                }

                OnPropertyChanging(LegWindPropertyName);
                this.legWind = value;
                OnPropertyChanged(LegWindPropertyName);
            }
        }


        #endregion

        #region Map element methods
        /// <summary>
        /// Builds a 14 by 12 upward triangle with a black outline, centred on the point by a
        /// 0.5/0.5 hot spot and tagged with this waypoint. It adds the tooltip and drag-and-drop
        /// behaviours and a click handler that requests selection. It replaces any shape built
        /// before, which keeps its own handler and behaviours.
        /// </summary>
        public Polygon ToPolygon(Color fill)
        {
            this.mapElementFill = new SolidColorBrush(fill);
            // The one literal ident compared here always gets a black fill, whatever colour is
            // passed in.
            if (this.IcaoId == "TAMAK")
            {
                this.mapElementFill = new SolidColorBrush(Colors.Black);
            }

            this.mapElement = new Polygon()
            {
                Stroke = Brushes.Black,
                StrokeThickness = 1,
                Fill = this.mapElementFill,
                Tag = this
            };
            ((Polygon)this.mapElement).Points.Add(new Point(0, 12));
            ((Polygon)this.mapElement).Points.Add(new Point(14, 12));
            ((Polygon)this.mapElement).Points.Add(new Point(7, 0));
            // Reading Location here builds the position object first if it is still null.
            this.mapElement.SetValue(MapLayer.LocationProperty, this.Location.ToTelerikLocation());
            this.mapElement.SetValue(MapLayer.HotSpotProperty, new HotSpot() { X = 0.5, Y = 0.5 });
            Interaction.GetBehaviors(this.mapElement).Add(new TagToolTipBehavior());
            Interaction.GetBehaviors(this.mapElement).Add(new MapWaypointDragDropBehavior());
            this.mapElement.MouseLeftButtonDown += SelectWaypoint;
            return (Polygon)this.mapElement;
        }

        /// <summary>
        /// Builds an 8-pixel black dot centred on the point with only the tooltip behaviour. Unlike
        /// ToPolygon it sets no Tag and adds no drag behaviour or click selection.
        /// </summary>
        public Ellipse ToEllipse()
        {
            this.mapElement = new Ellipse();
            this.mapElement.Width = this.mapElement.Height = 8;
            this.mapElementFill = Brushes.Black;
            this.mapElement.Fill = this.mapElementFill;
            this.mapElement.SetValue(MapLayer.LocationProperty, this.Location.ToTelerikLocation());
            this.mapElement.SetValue(MapLayer.HotSpotProperty, new HotSpot() { X = 0.5, Y = 0.5 });
            Interaction.GetBehaviors(this.mapElement).Add(new TagToolTipBehavior());
            return (Ellipse)this.mapElement;
        }

        /// <summary>
        /// Does not set IsSelected itself; it sends SetSelectedWaypointMessage for a listener to
        /// act on.
        /// </summary>
        private void SelectWaypoint(object sender, MouseButtonEventArgs e)
        {
            Messenger.Default.Send(new SetSelectedWaypointMessage(this, this));
        }

        
        public int MyProperty
        {
            get { return myVar; }
            set { myVar = value; }
        }

        /// <summary>
        /// Builds a two-column grid: a bold header spanning both columns, then rows for Type and
        /// for the rounded magnetic variation. For the one literal ident compared here, two extra
        /// rows follow: a separator and a wrapped text 140 wide.
        /// </summary>
        private Grid BasicToolTip
        {
            get
            {
                var grid = new Grid();

                // Set up rows
                for (var i = 0; i < 3 + (this.IcaoId == "TAMAK" ? 2 : 0); i++)
                {
                    grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
                }

                // Set up columns
                for (var i = 0; i < 2; i++)
                {
                    // The shared size groups ToolTipColumn_0 and ToolTipColumn_1 line these
                    // columns up with other grids in the same shared-size scope.
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto), SharedSizeGroup = string.Format("ToolTipColumn_{0}", i.ToString()) });
                }

                // Add header
                var header = new TextBlock() { Text = string.Format("ISEC {0}", this.IcaoId), FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center };
                header.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(header);

                // Type
                var textblock = new TextBlock() { Text = "Type:", Margin = new Thickness(0, 0, 5, 0) };
                textblock.SetValue(Grid.RowProperty, 1);
                grid.Children.Add(textblock);
                textblock = new TextBlock() { Text = this.Type.ToDescription(), HorizontalAlignment = HorizontalAlignment.Right };
                textblock.SetValue(Grid.RowProperty, 1);
                textblock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textblock);

                // Magnetic variation
                textblock = new TextBlock() { Text = "Magnetic variation:", Margin = new Thickness(0, 0, 5, 0) };
                textblock.SetValue(Grid.RowProperty, 2);
                grid.Children.Add(textblock);
                // The variation is rounded to one decimal, so 4.27 shows as 4.3, followed by the
                // character with code 176.
                textblock = new TextBlock() { Text = string.Format("{0}{1}", Math.Round(this.MagneticVariation, 1), Convert.ToChar(176)), HorizontalAlignment = HorizontalAlignment.Right };
                textblock.SetValue(Grid.RowProperty, 2);
                textblock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textblock);

                if (this.IcaoId == "TAMAK") {
                    // Separator
                    var menuItem = new RadMenuItem() { IsSeparator = true };
                    menuItem.SetValue(Grid.RowProperty, 3);
                    menuItem.SetValue(Grid.ColumnSpanProperty, 2);
                    grid.Children.Add(menuItem);

                    // MH17 text
                    textblock = new TextBlock() { Text = Convert.ToChar(10013) + " In memory of the 298 passengers and crew of flight MH017 who died near Torez, 20nm before this waypoint; innocent victims of a war they had no part in.", TextWrapping = TextWrapping.Wrap, Width = 140, HorizontalAlignment = HorizontalAlignment.Center };
                    textblock.SetValue(Grid.RowProperty, 4);
                    textblock.SetValue(Grid.ColumnSpanProperty, 2);
                    grid.Children.Add(textblock);
                }

                return grid;
            }
        }

        /// <summary>
        /// A new StackPanel is built on every read. It is the shared-size scope for the basic grid
        /// and for the user-aircraft grid from Location, which is added only when non-null.
        /// </summary>
        public FrameworkElement ToolTip {
            get {
                var stackpanel = new StackPanel();
                Grid.SetIsSharedSizeScope(stackpanel, true);

                // Add waypoint stuff
                var grid = this.BasicToolTip;
                stackpanel.Children.Add(grid);

                // Add user aircraft stuff
                var locationGrid = this.Location.GetUserAircraftToolTip();
                if (locationGrid != null)
                {
                    stackpanel.Children.Add(locationGrid);
                }

                return stackpanel;
            }
        }

       #endregion

        #region Leg stuff

        /// <summary>
        /// Wraps a course change into 0 to 360: 350 + 20 gives 730 % 360 = 10, and 10 - 30 gives
        /// 340. The added 360 keeps the result non-negative for sums from -360 upward.
        /// </summary>
        private double AddToHeading(double course, double increment)
        {
            return ( course + increment + 360) % 360;
        }

        public const string AltitudeMinimumPropertyName = "AltitudeMinimum";

        private double altitudeMinimum;

        /// <summary>
        /// Stores the value and notifies only; Validate does not check it.
        /// </summary>
        public double AltitudeMinimum
        {
            get
            {
                return this.altitudeMinimum;
            }
            set
            {
                if (this.altitudeMinimum == value)
                {
                    return;
                }

                OnPropertyChanging(AltitudeMinimumPropertyName);
                this.altitudeMinimum = value;
                OnPropertyChanged(AltitudeMinimumPropertyName);
            }
        }

        public const string HeadingFromPreviousPropertyName = "HeadingFromPrevious";

        public string HeadingFromPrevious
        {
            get
            {
                return this.headingFromPrevious;
            }
            set
            {
                if (this.headingFromPrevious == value)
                {
                    return;
                }

                OnPropertyChanging(HeadingFromPreviousPropertyName);
                this.headingFromPrevious = value;
                OnPropertyChanged(HeadingFromPreviousPropertyName);
            }
        }

        public const string DistanceFromPreviousPropertyName = "DistanceFromPrevious";

        public double DistanceFromPrevious
        {
            get
            {
                return this.distanceFromPrevious;
            }
            set
            {
                if (this.distanceFromPrevious == value)
                {
                    return;
                }

                OnPropertyChanging(DistanceFromPreviousPropertyName);
                this.distanceFromPrevious = value;
                OnPropertyChanged(DistanceFromPreviousPropertyName);
            }
        }

        public const string LegTimePropertyName = "LegTime";

        public double LegTime
        {
            get
            {
                return this.legTime;
            }
            set
            {
                if (this.legTime == value)
                {
                    return;
                }

                OnPropertyChanging(LegTimePropertyName);
                this.legTime = value;
                OnPropertyChanged(LegTimePropertyName);
            }
        }

        public const string TotalTimePropertyName = "TotalTime";

        public double TotalTime
        {
            get
            {
                return this.totalTime;
            }
            set
            {
                if (this.totalTime == value)
                {
                    return;
                }

                OnPropertyChanging(TotalTimePropertyName);
                this.totalTime = value;
                OnPropertyChanged(TotalTimePropertyName);
            }
        }

        public const string LegFuelPropertyName = "LegFuel";

        public double LegFuel
        {
            get
            {
                return this.legFuel;
            }
            set
            {
                if (this.legFuel == value)
                {
                    return;
                }

                OnPropertyChanging(LegFuelPropertyName);
                this.legFuel = value;
                OnPropertyChanged(LegFuelPropertyName);
            }
        }

        public const string TotalFuelPropertyName = "TotalFuel";

        public double TotalFuel
        {
            get
            {
                return this.totalFuel;
            }
            set
            {
                if (this.totalFuel == value)
                {
                    return;
                }

                OnPropertyChanging(TotalFuelPropertyName);
                this.totalFuel = value;
                OnPropertyChanged(TotalFuelPropertyName);
            }
        }


        public const string TotalDistancePropertyName = "TotalDistance";



        public double TotalDistance
        {
            get
            {
                return this.totalDistance;
            }
            set
            {
                if (this.totalDistance == value)
                {
                    return;
                }

                OnPropertyChanging(TotalDistancePropertyName);
                this.totalDistance = value;
                OnPropertyChanged(TotalDistancePropertyName);
            }
        }


        public const string RouteTypePropertyName = "RouteType";

        public RouteTypes RouteType
        {
            get
            {
                return this.routeType;
            }
            set
            {
                if (this.routeType == value)
                {
                    return;
                }

                OnPropertyChanging(RouteTypePropertyName);
                this.routeType = value;
                OnPropertyChanged(RouteTypePropertyName);
            }
        }

        /// <summary>
        /// Computed on every read from the current type and frequency. FrequencyText, by contrast,
        /// is refreshed only when Frequency changes, so after a type change the two can differ.
        /// </summary>
        public string FrequencyString
        {
            get
            {
                switch (this.type)
                {
                    case WaypointTypes.Vor:
                    case WaypointTypes.V:
                        return string.Format("{0:F2} MHz", Math.Round(this.frequency, 2));
                    case WaypointTypes.Ndb:
                    case WaypointTypes.N:
                        return string.Format("{0:F2} kHz", Math.Round(this.frequency, 2));
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Reads the jet or victor airway by route type; Direct and any other route type give an
        /// empty string.
        /// </summary>
        public string AirwayString {
            get {
                switch (this.routeType) {
                    case RouteTypes.LowAlt:
                        return this.VictorAirway;
                    case RouteTypes.HighAlt:
                        return this.JetAirway;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Turns the point into a user point; it does nothing if the type is already U. It clears
        /// the frequency and all airway data. It names the point WP plus the lowest number not
        /// used, ignoring case, by the parent plan's waypoints: with WP1 and wp2 present it becomes
        /// WP3. ParentFlightPlan must be set.
        /// </summary>
        public void ConvertToUserWaypoint()
        {
            if (this.type != WaypointTypes.U)
            {
                this.Type = WaypointTypes.U;
                this.notInDatabase = true;
                // Type is already U, so a non-zero frequency being cleared also empties the
                // frequency text.
                this.Frequency = 0;
                var count = 1;
                while (ParentFlightPlan.Waypoints.FirstOrDefault(x => x.IcaoId.Equals(string.Format("WP{0}", count), StringComparison.CurrentCultureIgnoreCase)) != null)
                {
                    count++;
                }
                this.IcaoId = string.Format("WP{0}", count);
                // Clearing the airway strings runs their setters, which validate and mark the plan
                // dirty. Setting the lists to null drops the cached queries, and notInDatabase
                // stops later reads from querying.
                this.AirwayId = string.Empty;
                this.JetAirway = string.Empty;
                this.JetAirways = null;
                this.VictorAirway = string.Empty;
                this.VictorAirways = null;
            }
        }

        #endregion

        #region Validate
        /// <summary>
        /// Runs CleanUp first so that type and notInDatabase are settled, then passes null to
        /// ClearErrors and checks again. The airway is checked against the list for the route type,
        /// and the altitude against its range. The first read of JetAirways or VictorAirways here
        /// can query the database.
        /// </summary>
        public void Validate()
        {
            this.CleanUp();

            this.ClearErrors(null);


            if (this.routeType == RouteTypes.HighAlt && airwayId != string.Empty && !this.JetAirways.Contains(airwayId))
            {
                this.SetErrors(JetAirwayPropertyName, new List<string> { string.Format("Invalid J-Airway: {0}", airwayId) });
            }
            if (this.routeType == RouteTypes.LowAlt && airwayId != string.Empty && !this.VictorAirways.Contains(airwayId))
            {
                this.SetErrors(VictorAirwayPropertyName, new List<string> { string.Format("Invalid V-Airway: {0}", airwayId) });
            }
            // The bounds are inclusive: -1000 and 100000 pass, and 100000.5 fails.
            if (this.altitude < -1000 || this.altitude > 100000)
            {
                this.SetErrors(AltitudePropertyName, new List<string> { "Altitude must be between -1.000 and 100.000)" });
            }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns IcaoId, which is null for a point built with the parameterless constructor and
        /// not yet filled.
        /// </summary>
        public override string ToString()
        {
            return this.IcaoId;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Matches on IcaoId, Region and Type only; a null or non-Waypoint argument gives false.
        /// The cast to object makes the null test a reference check rather than a call to this
        /// class's == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            Waypoint w = obj as Waypoint;
            if ((object)w == null)
            {
                return false;
            }

            return this.IcaoId == w.IcaoId && this.Region == w.Region && this.Type == w.Type;
        }

        /// <summary>
        /// Two nulls are equal and one null is not; otherwise this is the same three-field
        /// comparison as Equals.
        /// </summary>
        public static bool operator ==(Waypoint w1, Waypoint w2)
        {
            if (ReferenceEquals(w1, null) && ReferenceEquals(w2, null))
                return true;
            if (ReferenceEquals(w1, null) || ReferenceEquals(w2, null))
                return false;
            return w1.IcaoId == w2.IcaoId && w1.Region == w2.Region && w1.Type == w2.Type;
        }

        /// <summary>
        /// The exact negation of ==: true when any of IcaoId, Region or Type differs, or when only
        /// one side is null.
        /// </summary>
        public static bool operator !=(Waypoint w1, Waypoint w2)
        {
            if (ReferenceEquals(w1, null) && ReferenceEquals(w2, null))
                return false;
            if (ReferenceEquals(w1, null) || ReferenceEquals(w2, null))
                return true;
            return w1.IcaoId != w2.IcaoId || w1.Region != w2.Region || w1.Type != w2.Type;
        }

        #endregion

        #region Persistent Properties

        /// <summary>
        /// Persistent properties, like the others, raise this class's own PropertyChanging and
        /// PropertyChanged events, which the bindings listen to.
        /// </summary>
        public virtual string IcaoId
        {
            get { return this.icaoId; }
            // Setters in this region change their field and notify only when the value differs.
            // They neither validate nor mark anything dirty, so constructors can set them freely.
            set
            {
                if (this.icaoId != value)
                {
                    OnPropertyChanging("IcaoId");
                    this.icaoId = value;
                    OnPropertyChanged("IcaoId");
                }
            }
        }

        public virtual WaypointTypes Type
        {
            get { return this.type; }
            set
            {
                if (this.type != value)
                {
                    OnPropertyChanging("Type");
                    this.type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        public virtual double Latitude
        {
            get { return this.latitude; }
            set
            {
                if (this.latitude != value)
                {
                    OnPropertyChanging("Latitude");
                    this.latitude = value;
                    OnPropertyChanged("Latitude");
                }
            }
        }

        public virtual double Longitude
        {
            get { return this.longitude; }
            set
            {
                if (this.longitude != value)
                {
                    OnPropertyChanging("Longitude");
                    this.longitude = value;
                    OnPropertyChanged("Longitude");
                }
            }
        }

        public virtual double MagneticVariation
        {
            get { return this.magneticVariation; }
            set
            {
                if (this.magneticVariation != value)
                {
                    OnPropertyChanging("MagneticVariation");
                    this.magneticVariation = value;
                    OnPropertyChanged("MagneticVariation");
                }
            }
        }

        public virtual string Region
        {
            get { return this.region; }
            set
            {
                if (this.region != value)
                {
                    OnPropertyChanging("Region");
                    this.region = value;
                    OnPropertyChanged("Region");
                }
            }
        }

        public virtual string AirportId
        {
            get { return this.airportId; }
            set
            {
                if (this.airportId != value)
                {
                    OnPropertyChanging("AirportId");
                    this.airportId = value;
                    OnPropertyChanged("AirportId");
                }
            }
        }

        public virtual int Id
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    OnPropertyChanging("Id");
                    this.id = value;
                    OnPropertyChanged("Id");
                }
            }
        }

        public virtual string Filename
        {
            get { return this.filename; }
            set
            {
                if (this.filename != value)
                {
                    OnPropertyChanging("Filename");
                    this.filename = value;
                    OnPropertyChanged("Filename");
                }
            }
        }

        public virtual Airport Airport
        {
            get { return this.airport; }
            set
            {
                if (this.airport != value)
                {
                    OnPropertyChanging("Airport");
                    this.airport = value;
                    OnPropertyChanged("Airport");
                }
            }
        }

        /// <summary>
        /// A read-only reference: callers add to the list itself, as the binary constructor does.
        /// </summary>
        public virtual IList<AirwayEntry> AirwayEntries
        {
            get { return this.airwayEntries; }
        }

        #endregion

        #region Persistent Events

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Called before the field changes, so subscribers still see the old value.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called after the field changes. Every notifying setter in this class goes through this
        /// and OnPropertyChanging.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region OpenAccess Persistence Capable Contract Implementation

        /// <summary>
        /// Offset added to every slot number. This class never assigns it, so it stays zero and
        /// field numbers equal the slot numbers 0 to 10.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;

        /// <summary>
        /// Null until a state manager is attached; while it is null, every accessor below falls
        /// back to the plain field.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [NonSerialized]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Set by OpenAccessEnhancedReplaceFlags. Most slot getters consult the state manager only
        /// when this is positive, and setters only when it is non-zero.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [NonSerialized]
        protected short OpenAccessEnhancedFlags;

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            // Each status query in this group returns false, or null for the object-returning
            // ones, when no state manager is attached, and otherwise delegates to it.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        /// <summary>
        /// Reference slots (airport 0, airwayEntries 2) check the state manager without looking at
        /// the flags. When it reports the slot as not loaded, the value comes from GetObjectField;
        /// otherwise the field is returned.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static Airport OpenAccessEnhancedGetairport(Waypoint owner)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
            if (local != null)
            {
                int field = OpenAccessEnhancedInheritedFieldCount + 0 /*airport*/;
                if (!local.IsLoaded(owner, field))
                {
                    return (Airport)local.GetObjectField(owner, field, owner.airport);
                }
            }
            return owner.airport;
        }

        /// <summary>
        /// With a state manager, the change goes through SetObjectField and the field is not
        /// written here; without one it is assigned directly.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairport(Waypoint owner, Airport value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
            if (local != null)
            {
                local.SetObjectField(owner, OpenAccessEnhancedInheritedFieldCount + 0 /*airport*/, owner.airport, value);
                return;
            }
            else
            {
                owner.airport = value;
                return;
            }
        }
        /// <summary>
        /// Slot 1. The numbers in these accessors must match the indexes in the static
        /// constructor's field array and the cases in OpenAccessEnhancedReplaceField and
        /// OpenAccessEnhancedProvideField.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetairportId(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 1 /*airportId*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetStringField(owner, field, owner.airportId);
                    }
                }
            }
            return owner.airportId;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairportId(Waypoint owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 1 /*airportId*/, owner.airportId, value);
                    return;
                }
            }
            owner.airportId = value;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Collections.Generic.IList<AirwayEntry> OpenAccessEnhancedGetairwayEntries(Waypoint owner)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
            if (local != null)
            {
                int field = OpenAccessEnhancedInheritedFieldCount + 2 /*airwayEntries*/;
                if (!local.IsLoaded(owner, field))
                {
                    return (System.Collections.Generic.IList<AirwayEntry>)local.GetObjectField(owner, field, owner.airwayEntries);
                }
            }
            return owner.airwayEntries;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairwayEntries(Waypoint owner, System.Collections.Generic.IList<AirwayEntry> value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
            if (local != null)
            {
                local.SetObjectField(owner, OpenAccessEnhancedInheritedFieldCount + 2 /*airwayEntries*/, owner.airwayEntries, value);
                return;
            }
            else
            {
                owner.airwayEntries = value;
                return;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetfilename(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 3 /*filename*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetStringField(owner, field, owner.filename);
                    }
                }
            }
            return owner.filename;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetfilename(Waypoint owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 3 /*filename*/, owner.filename, value);
                    return;
                }
            }
            owner.filename = value;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGeticaoId(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 4 /*icaoId*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetStringField(owner, field, owner.icaoId);
                    }
                }
            }
            return owner.icaoId;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSeticaoId(Waypoint owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 4 /*icaoId*/, owner.icaoId, value);
                    return;
                }
            }
            owner.icaoId = value;
        }
        /// <summary>
        /// The key slot is returned straight from the field, without asking the state manager.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(Waypoint owner)
        {
            return owner.id;
        }

        /// <summary>
        /// Key writes go through the state manager whenever one is attached, whatever the flags.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(Waypoint owner, int value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
            if (local != null)
            {
                local.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 5 /*id*/, owner.id, value);
                return;
            }
            else
            {
                owner.id = value;
                return;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlatitude(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 6 /*latitude*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetField<double>(owner, field, owner.latitude);
                    }
                }
            }
            return owner.latitude;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlatitude(Waypoint owner, double value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetField<double>(owner, OpenAccessEnhancedInheritedFieldCount + 6 /*latitude*/, owner.latitude, value);
                    return;
                }
            }
            owner.latitude = value;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlongitude(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 7 /*longitude*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetField<double>(owner, field, owner.longitude);
                    }
                }
            }
            return owner.longitude;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlongitude(Waypoint owner, double value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetField<double>(owner, OpenAccessEnhancedInheritedFieldCount + 7 /*longitude*/, owner.longitude, value);
                    return;
                }
            }
            owner.longitude = value;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetmagneticVariation(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 8 /*magneticVariation*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetField<double>(owner, field, owner.magneticVariation);
                    }
                }
            }
            return owner.magneticVariation;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetmagneticVariation(Waypoint owner, double value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetField<double>(owner, OpenAccessEnhancedInheritedFieldCount + 8 /*magneticVariation*/, owner.magneticVariation, value);
                    return;
                }
            }
            owner.magneticVariation = value;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetregion(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 9 /*region*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        return local.GetStringField(owner, field, owner.region);
                    }
                }
            }
            return owner.region;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetregion(Waypoint owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 9 /*region*/, owner.region, value);
                    return;
                }
            }
            owner.region = value;
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static WaypointTypes OpenAccessEnhancedGettype(Waypoint owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    int field = OpenAccessEnhancedInheritedFieldCount + 10 /*type*/;
                    if (!local.IsLoaded(owner, field))
                    {
                        // The enum is carried as an int through GetField and cast back to
                        // WaypointTypes.
                        return (WaypointTypes)local.GetField<int>(owner, field, (int)owner.type);
                    }
                }
            }
            return owner.type;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSettype(Waypoint owner, WaypointTypes value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager local = owner.OpenAccessEnhancedStateManager;
                if (local != null)
                {
                    local.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 10 /*type*/, (int)owner.type, (int)value);
                    return;
                }
            }
            owner.type = value;
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            // An attached manager decides its replacement through ReplacingStateManager; otherwise
            // the given manager is taken as is.
            if (this.OpenAccessEnhancedStateManager != null)
            {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager((Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable)this, stateManager);
            }
            else
            {
                this.OpenAccessEnhancedStateManager = stateManager;
            }
        }
        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
        {
            // Pulls one slot's value from the state manager into its field. A slot number outside
            // 0 to 10 throws MemberAccessException.
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0: 
                    this.airport = (Airport)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
                    break;
                case 1: 
                    this.airportId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    break;
                case 2: 
                    this.airwayEntries = (System.Collections.Generic.IList<AirwayEntry>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
                    break;
                case 3: 
                    this.filename = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    break;
                case 4: 
                    this.icaoId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    break;
                case 5: 
                    this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    break;
                case 6: 
                    this.latitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    break;
                case 7: 
                    this.longitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    break;
                case 8: 
                    this.magneticVariation = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    break;
                case 9: 
                    this.region = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    break;
                case 10: 
                    this.type = (WaypointTypes)this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    break;
                default: throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=" + (-1) + ")");
            }
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
        {
            // The inverse of OpenAccessEnhancedReplaceField, with the same slot numbering: hands
            // one field's current value to the state manager.
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0: 
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.airport);
                    break;
                case 1: 
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.airportId);
                    break;
                case 2: 
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.airwayEntries);
                    break;
                case 3: 
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.filename);
                    break;
                case 4: 
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.icaoId);
                    break;
                case 5: 
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
                    break;
                case 6: 
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.latitude);
                    break;
                case 7: 
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.longitude);
                    break;
                case 8: 
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.magneticVariation);
                    break;
                case 9: 
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.region);
                    break;
                case 10: 
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.type);
                    break;
                default: throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=" + (-1) + ")");
            }
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            // These flags decide whether most slot accessors consult the state manager.
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
            // Applies the single-slot version in array order, so a bad number throws after the
            // earlier slots have already been replaced.
            for (int index = 0; index < fieldNumbers.Length; index++)
            {
                this.OpenAccessEnhancedReplaceField(fieldNumbers[index]);
            }
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
            // Provides each listed slot in array order, with the same early stop on a bad number.
            for (int index = 0; index < fieldNumbers.Length; index++)
            {
                this.OpenAccessEnhancedProvideField(fieldNumbers[index]);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            // The factory passed to the registry in the static constructor.
            return new Waypoint();
        }

        /// <summary>
        /// Size of the registry array; it must equal the 11 returned by
        /// OpenAccessEnhancedGetManagedFieldCount and the count of slot cases.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount = 11;

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            return 11 + OpenAccessEnhancedInheritedFieldCount;
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id)
        {
            // Always throws: this class does not copy key fields into object ids.
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id)
        {
            // Only IntIdentity ids are accepted; any other kind fails the cast with
            // InvalidCastException.
            Telerik.OpenAccess.RT.OID.IntIdentity singleFieldIdentity = (Telerik.OpenAccess.RT.OID.IntIdentity)id;
            this.id = singleFieldIdentity.getKey();
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            // Builds an IntIdentity for this type from the current id value.
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(Waypoint), this.id);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
        {
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(Waypoint), idString);
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id)
        {
            // Order matters: the state manager is attached before the flags are read from it, and
            // the key is copied last.
            Waypoint result = new Waypoint();
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return result;
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            Waypoint result = new Waypoint();
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }

        /// <summary>
        /// Internal - do not call.
        /// </summary>
        static Waypoint()
        {
            // Registers the type with the OpenAccess registry. It passes an eleven-entry array
            // describing each slot's private field, found by name through reflection, along with
            // the IntIdentity key type, no base type and the factory. Only the id entry has true
            // as its first flag; the reference slots airport and airwayEntries have false as their
            // second, and the rest have true.
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fieldInfoArray = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
            fieldInfoArray[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("airport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, false, false, "Airport");
            fieldInfoArray[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("airportId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "AirportId");
            fieldInfoArray[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("airwayEntries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, false, false, "AirwayEntries");
            fieldInfoArray[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("filename", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Filename");
            fieldInfoArray[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("icaoId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "IcaoId");
            fieldInfoArray[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Id");
            fieldInfoArray[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("latitude", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Latitude");
            fieldInfoArray[7] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("longitude", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Longitude");
            fieldInfoArray[8] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("magneticVariation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "MagneticVariation");
            fieldInfoArray[9] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("region", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Region");
            fieldInfoArray[10] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Waypoint).GetField("type", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Type");

            System.Type baseType = null;

            System.Type oidType = typeof(Telerik.OpenAccess.RT.OID.IntIdentity);

            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(Waypoint), oidType, fieldInfoArray, baseType, new Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));

            // Registers the assembly's persistent model types in one list that includes this
            // class.
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterAssembly(new System.Type[]{
				typeof(Waypoint),
				typeof(AircraftType),
				typeof(AircraftVariation),
				typeof(Airline),
				typeof(Airport),
				typeof(AirwayEntry),
				typeof(TimeZone),
				typeof(Version),
				typeof(JetAirwaySegment),
				typeof(VictorAirwaySegment),
				typeof(Approach),
				typeof(ApproachLeg),
				typeof(Apron),
				typeof(Boundary),
				typeof(BoundaryPoint),
				typeof(Camera),
				typeof(FuelTank),
				typeof(FuelTankType),
				typeof(ApronVertex),
				typeof(Helipad),
				typeof(Ils),
				typeof(Marker),
				typeof(Ndb),
				typeof(TaxiWaypath),
				typeof(TaxiWaypoint),
				typeof(Transition),
				typeof(Vor),
				typeof(Parking),
				typeof(Engine),
				typeof(ParkingCategory),
				typeof(ParkingType),
				typeof(PayloadStation),
				typeof(RadioStation),
				typeof(Runway),
				typeof(WeatherTheme),
				typeof(MefEntry)});
        }
        #endregion
    }
}
