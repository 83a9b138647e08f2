using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// One end of a runway of an airport, read from the runway record of a scenery file or loaded
    /// as an entity. A runway record gives two ends; each has its own id, heading and ILS.
    /// </summary>
    public class Runway : ObservableObject, ILocation
    {
        /// <summary>
        /// Names of the runway numbers: 0 to 36 are the numbers themselves, 37 to 52 the compass
        /// points of runways named after a direction.
        /// </summary>
        public static readonly string[] RunwayNames = Enumerable.Range(0, 37).Select(x => x.ToString())
            .Concat(new[] { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" }).ToArray();

        /// <summary>
        /// Suffixes of the runway designator, indexed by the low nibble of the designator byte.
        /// </summary>
        public static readonly string[] RunwayDesignators = { "", "L", "R", "C", "W", "A", "B", "", "", "", "", "", "", "", "", "" };

        private int id;
        private string airportId;
        private string runwayId;
        private RunwaySurfaceTypes surface;
        private double? length;
        private double width;
        private double heading;
        private double latitude;
        private double longitude;
        private double altitude;
        private double magneticVariation;
        private string ilsId;
        private double startLocationLatitude;
        private double startLocationLongitude;
        private double startLocationAltitude;
        private GeoLocation location;

        public Runway()
        {
        }

        /// <summary>
        /// The id of a runway end as the start points and approaches give it: a number with its
        /// designator ("9L"), a compass point ("NE"), or empty above 52.
        /// </summary>
        public static string GetRunwayId(int number, int designator)
        {
            // The name table holds 53 entries (0 to 36, then 16 compass points), so 52 is the
            // highest valid index.
            if (number > 52) return string.Empty;
            // Numbers 37 to 52 name a compass point, and their designator is ignored.
            if (number > 36) return RunwayNames[number];
            // Masking to the low nibble keeps the index within the 16-entry table. Number 9 with
            // designator 0x21 gives "9L"; designator 0 gives the bare number.
            return number + RunwayDesignators[designator & 0xf];
        }

        /// <summary>
        /// Reads a runway record, positioned after its id and size, into its primary and secondary
        /// end. Lengths and altitudes are stored in feet; the sub-records that follow (thresholds,
        /// lights, VASIs) are left for the caller to skip.
        /// </summary>
        public static List<Runway> ReadRunways(BinaryReader reader, string airportId, double magneticVariation)
        {
            // These reads must follow the record layout byte for byte; reordering them shifts
            // every field after the change.
            var surface = (RunwaySurfaceTypes)reader.ReadInt16();
            int primaryNumber = reader.ReadByte();
            int primaryDesignator = reader.ReadByte();
            int secondaryNumber = reader.ReadByte();
            int secondaryDesignator = reader.ReadByte();
            var primaryIls = BglFile.IcaoDecode(reader.ReadUInt32(), true);
            var secondaryIls = BglFile.IcaoDecode(reader.ReadUInt32(), true);
            var longitude = BglFile.ReadLongitude(reader);
            var latitude = BglFile.ReadLatitude(reader);
            var altitude = BglFile.ReadAltitude(reader);
            // Length and width are stored in metres and kept in feet: 1000 m becomes about 3280.8
            // ft.
            var length = reader.ReadSingle() * 3.2808399;
            var width = reader.ReadSingle() * 3.2808399;
            // This is the heading of the primary end; the secondary end's heading is derived from
            // it.
            double heading = reader.ReadSingle();

            var primary = new Runway { AirportId = airportId, RunwayId = GetRunwayId(primaryNumber, primaryDesignator), IlsId = primaryIls, Heading = heading };
            // The secondary end faces the other way: a primary heading of 350 gives 170, and 90
            // gives 270.
            var secondary = new Runway { AirportId = airportId, RunwayId = GetRunwayId(secondaryNumber, secondaryDesignator), IlsId = secondaryIls, Heading = (heading + 180) % 360 };
            // Both ends share the runway centre, surface and size. Each end's Location is
            // therefore the centre until a start location is set on it.
            foreach (var runway in new[] { primary, secondary })
            {
                runway.Surface = surface;
                runway.Longitude = longitude;
                runway.Latitude = latitude;
                runway.Altitude = altitude;
                runway.Length = length;
                runway.Width = width;
                // The variation comes from the caller, not from the runway record.
                runway.MagneticVariation = magneticVariation;
            }
            // The primary end always comes first.
            return new List<Runway> { primary, secondary };
        }

        /// <summary>
        /// Every property setter below follows one rule. Setting an equal value raises no events;
        /// otherwise Changing fires before the field is assigned and Changed fires after.
        /// </summary>
        public virtual int Id
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    RaisePropertyChanging("Id");
                    this.id = value;
                    RaisePropertyChanged("Id");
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
                    RaisePropertyChanging("AirportId");
                    this.airportId = value;
                    RaisePropertyChanged("AirportId");
                }
            }
        }

        public virtual string RunwayId
        {
            get { return this.runwayId; }
            set
            {
                if (this.runwayId != value)
                {
                    RaisePropertyChanging("RunwayId");
                    this.runwayId = value;
                    RaisePropertyChanged("RunwayId");
                }
            }
        }

        public virtual RunwaySurfaceTypes Surface
        {
            get { return this.surface; }
            set
            {
                if (this.surface != value)
                {
                    RaisePropertyChanging("Surface");
                    this.surface = value;
                    RaisePropertyChanged("Surface");
                }
            }
        }

        /// <summary>
        /// Null means the length is unknown. ReadRunways always sets it.
        /// </summary>
        public virtual double? Length
        {
            get { return this.length; }
            set
            {
                if (this.length != value)
                {
                    RaisePropertyChanging("Length");
                    this.length = value;
                    RaisePropertyChanged("Length");
                }
            }
        }

        public virtual double Width
        {
            get { return this.width; }
            set
            {
                if (this.width != value)
                {
                    RaisePropertyChanging("Width");
                    this.width = value;
                    RaisePropertyChanged("Width");
                }
            }
        }

        public virtual double Heading
        {
            get { return this.heading; }
            set
            {
                if (this.heading != value)
                {
                    RaisePropertyChanging("Heading");
                    this.heading = value;
                    RaisePropertyChanged("Heading");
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
                    RaisePropertyChanging("Latitude");
                    this.latitude = value;
                    RaisePropertyChanged("Latitude");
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
                    RaisePropertyChanging("Longitude");
                    this.longitude = value;
                    RaisePropertyChanged("Longitude");
                }
            }
        }

        public virtual double Altitude
        {
            get { return this.altitude; }
            set
            {
                if (this.altitude != value)
                {
                    RaisePropertyChanging("Altitude");
                    this.altitude = value;
                    RaisePropertyChanged("Altitude");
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
                    RaisePropertyChanging("MagneticVariation");
                    this.magneticVariation = value;
                    RaisePropertyChanged("MagneticVariation");
                }
            }
        }

        public virtual string IlsId
        {
            get { return this.ilsId; }
            set
            {
                if (this.ilsId != value)
                {
                    RaisePropertyChanging("IlsId");
                    this.ilsId = value;
                    RaisePropertyChanged("IlsId");
                }
            }
        }

        public virtual double StartLocationLatitude
        {
            get { return this.startLocationLatitude; }
            set
            {
                if (this.startLocationLatitude != value)
                {
                    RaisePropertyChanging("StartLocationLatitude");
                    this.startLocationLatitude = value;
                    RaisePropertyChanged("StartLocationLatitude");
                }
            }
        }

        public virtual double StartLocationLongitude
        {
            get { return this.startLocationLongitude; }
            set
            {
                if (this.startLocationLongitude != value)
                {
                    RaisePropertyChanging("StartLocationLongitude");
                    this.startLocationLongitude = value;
                    RaisePropertyChanged("StartLocationLongitude");
                }
            }
        }

        public virtual double StartLocationAltitude
        {
            get { return this.startLocationAltitude; }
            set
            {
                if (this.startLocationAltitude != value)
                {
                    RaisePropertyChanging("StartLocationAltitude");
                    this.startLocationAltitude = value;
                    RaisePropertyChanged("StartLocationAltitude");
                }
            }
        }

        public bool HasIls
        {
            // An id made only of whitespace counts as no ILS.
            get { return !string.IsNullOrWhiteSpace(IlsId); }
        }

        /// <summary>
        /// Frequency of this end's ILS, looked up in the database by its id; 0 without one.
        /// </summary>
        public double IlsFrequency
        {
            // Every read runs a database query, and IlsHeading runs a separate one.
            get { var ils = FindIls(); return ils == null ? 0 : ils.Frequency; }
        }

        /// <summary>
        /// Localizer heading of this end's ILS; 0 without one.
        /// </summary>
        public double IlsHeading
        {
            get { var ils = FindIls(); return ils == null ? 0 : ils.LocalizerHeading; }
        }

        private Ils FindIls()
        {
            // No query runs without an ILS id. If several ILS share the airport and ident, the
            // first one the query returns is used.
            return HasIls ? DatabaseService.GetContext().Ils.FirstOrDefault(x => x.AirportId == AirportId && x.IcaoId == IlsId) : null;
        }

        /// <summary>
        /// The start location of this end once a start point gave it, else the runway's centre;
        /// built on first use (altitude in metres).
        /// </summary>
        [Browsable(false)]
        public GeoLocation Location
        {
            get
            {
                // A start location counts as given when either coordinate is non-zero, so a start
                // point at exactly 0,0 falls back to the centre. The result is cached, so a start
                // location set after the first read is not picked up.
                return location ?? (location = StartLocationLatitude != 0 || StartLocationLongitude != 0
                    ? new GeoLocation(StartLocationLatitude, StartLocationLongitude, StartLocationAltitude / 3.2808399)
                    : new GeoLocation(Latitude, Longitude, Altitude / 3.2808399));
            }
        }

        public override string ToString()
        {
            // Returns an empty string for a number above 52.
            return RunwayId;
        }
    }
}
