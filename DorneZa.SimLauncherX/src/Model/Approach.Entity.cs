using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// An approach to a runway of an airport with its legs, missed approach legs and transitions,
    /// read from the approach record of a scenery file or loaded as an entity. Altitudes are in
    /// feet.
    /// </summary>
    public class Approach : ObservableObject
    {
        private int id;
        private string airportId;
        private ApproachTypes type;
        private string runwayId;
        private string suffix;
        private bool gpsOverlay;
        private ApproachFixTypes fixType;
        private string fixId;
        private string fixRegion;
        private double altitude;
        private double heading;
        private double missedAltitude;
        private IList<ApproachLeg> legs = new List<ApproachLeg>();
        private IList<ApproachLeg> missedApproachLegs = new List<ApproachLeg>();
        private IList<Transition> transitions = new List<Transition>();

        public Approach()
        {
        }

        /// <summary>
        /// Reads an approach record positioned after its id and size: suffix, runway number, a
        /// byte with the type (bits 0-3), runway designator (bits 4-6) and GPS overlay (bit 7),
        /// three counts, the fix, altitude, heading and missed altitude; then the legs, missed
        /// approach legs and transition sub-records up to end.
        /// </summary>
        public Approach(BinaryReader reader, string airportId, long end)
        {
            AirportId = airportId;
            var suffix = reader.ReadByte();
            // A zero byte means no suffix; any other byte is used as a single character.
            Suffix = suffix == 0 ? string.Empty : ((char)suffix).ToString();
            int runwayNumber = reader.ReadByte();
            int typeAndDesignator = reader.ReadByte();
            // For 0x95 the type is 5, the designator is (0x95 >> 4) & 7 = 1, and bit 7 sets the
            // GPS overlay.
            Type = (ApproachTypes)(typeAndDesignator & 0x0F);
            RunwayId = Runway.GetRunwayId(runwayNumber, (typeAndDesignator >> 4) & 0x07);
            GpsOverlay = (typeAndDesignator & 0x80) != 0;
            // The three counts are not used: the legs and transitions are found by walking the
            // sub-records up to end instead.
            BglFile.Skip(reader, 3);
            ApproachFixTypes fixType;
            string id, region;
            ApproachLeg.ReadFix(reader, out fixType, out id, out region);
            FixType = fixType;
            FixId = id;
            FixRegion = region;
            // Stored in meters and converted at 3.2808399 feet per meter, so 1000 m gives 3280.8
            // ft.
            Altitude = reader.ReadSingle() * 3.2808399;
            // The heading is kept as read, with no conversion.
            Heading = reader.ReadSingle();
            MissedAltitude = reader.ReadSingle() * 3.2808399;
            BglFile.ReadSubRecords(reader, end, (subId, size) =>
            {
                switch (subId)
                {
                    case 0x2D:
                        // A second legs sub-record would replace the first list, while transitions
                        // accumulate.
                        legs = ApproachLeg.ReadLegs(reader);
                        break;
                    case 0x2E:
                        missedApproachLegs = ApproachLeg.ReadLegs(reader);
                        break;
                    case 0x2C:
                        // The reader is past the 6-byte sub-record header, so this is where the
                        // transition ends. A header at 100 with size 40 gives 106 - 6 + 40 = 140.
                        transitions.Add(new Transition(reader, airportId, reader.BaseStream.Position - 6 + size));
                        break;
                }
            });
        }

        public virtual int Id
        {
            get { return this.id; }
            set
            {
                // Setting an equal value raises no events. The same pattern holds for every
                // property below.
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

        public virtual ApproachTypes Type
        {
            get { return this.type; }
            set
            {
                if (this.type != value)
                {
                    RaisePropertyChanging("Type");
                    this.type = value;
                    RaisePropertyChanged("Type");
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

        public virtual string Suffix
        {
            get { return this.suffix; }
            set
            {
                if (this.suffix != value)
                {
                    RaisePropertyChanging("Suffix");
                    this.suffix = value;
                    RaisePropertyChanged("Suffix");
                }
            }
        }

        public virtual bool GpsOverlay
        {
            get { return this.gpsOverlay; }
            set
            {
                if (this.gpsOverlay != value)
                {
                    RaisePropertyChanging("GpsOverlay");
                    this.gpsOverlay = value;
                    RaisePropertyChanged("GpsOverlay");
                }
            }
        }

        public virtual ApproachFixTypes FixType
        {
            get { return this.fixType; }
            set
            {
                if (this.fixType != value)
                {
                    RaisePropertyChanging("FixType");
                    this.fixType = value;
                    RaisePropertyChanged("FixType");
                }
            }
        }

        public virtual string FixId
        {
            get { return this.fixId; }
            set
            {
                if (this.fixId != value)
                {
                    RaisePropertyChanging("FixId");
                    this.fixId = value;
                    RaisePropertyChanged("FixId");
                }
            }
        }

        public virtual string FixRegion
        {
            get { return this.fixRegion; }
            set
            {
                if (this.fixRegion != value)
                {
                    RaisePropertyChanging("FixRegion");
                    this.fixRegion = value;
                    RaisePropertyChanged("FixRegion");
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

        public virtual double MissedAltitude
        {
            get { return this.missedAltitude; }
            set
            {
                if (this.missedAltitude != value)
                {
                    RaisePropertyChanging("MissedAltitude");
                    this.missedAltitude = value;
                    RaisePropertyChanged("MissedAltitude");
                }
            }
        }

        /// <summary>
        /// There is no setter. Only the reading constructor fills these lists, and an approach
        /// built empty starts with empty ones.
        /// </summary>
        public virtual IList<ApproachLeg> Legs
        {
            get { return legs; }
        }

        public virtual IList<ApproachLeg> MissedApproachLegs
        {
            get { return missedApproachLegs; }
        }

        public virtual IList<Transition> Transitions
        {
            get { return transitions; }
        }

        /// <summary>
        /// The approach's path for the map, built from its legs on every read.
        /// </summary>
        public Collection<FrameworkElement> MapElements
        {
            get { return ToMapElements(Legs, AirportId, Brushes.Green); }
        }

        public Collection<FrameworkElement> MissedApproachElements
        {
            // Built on every read like MapElements, querying the database once for each missed
            // approach leg.
            get { return ToMapElements(MissedApproachLegs, AirportId, Brushes.Red); }
        }

        /// <summary>
        /// A line through the fixes of the legs that the database knows, in leg order.
        /// </summary>
        internal static Collection<FrameworkElement> ToMapElements(IEnumerable<ApproachLeg> legs, string airportId, Brush stroke)
        {
            // Legs whose fix is not found are left out, so the line joins the fixes that were
            // found. With none found, the returned polyline has no points.
            var line = new MapPolyline { Stroke = stroke, StrokeThickness = 2 };
            foreach (var leg in legs)
            {
                var location = leg.FixLocation(airportId);
                if (location != null) line.Points.Add(location);
            }
            return new Collection<FrameworkElement> { line };
        }

        public override string ToString()
        {
            return RunwayId;
        }
    }
}
