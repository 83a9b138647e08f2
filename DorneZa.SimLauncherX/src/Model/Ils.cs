using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using DorneZa.Utilities;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// An ILS read from the VOR/ILS record of a scenery file or loaded as an entity. Frequency is
    /// in MHz, range in nautical miles, altitude in feet and headings in degrees true.
    /// </summary>
    public class Ils : ObservableObject, INavLocation, ILocation
    {
        private int id;
        private string airportId;
        private string runwayId;
        private double frequency;
        private double latitude;
        private double longitude;
        private double altitude;
        private double range;
        private double magneticVariation;
        private double localizerHeading;
        private double localizerWidth;
        private bool hasGlideSlope;
        private double glideSlopePitch;
        private string icaoId;
        private string region;
        private string name;
        private GeoLocation location;

        public Ils()
        {
        }

        /// <summary>
        /// Reads the rest of an ILS record whose type byte the caller has read: flags, position,
        /// frequency, range, variation, ident and the region/airport word (region in the low 11
        /// bits, airport above), then the localizer, glide slope and name sub-records up to end.
        /// </summary>
        public Ils(BinaryReader reader, long end)
        {
            // The flags byte is not kept; skipping it keeps the position, frequency and ident
            // reads aligned with the record.
            BglFile.Skip(reader, 1);
            Longitude = BglFile.ReadLongitude(reader);
            Latitude = BglFile.ReadLatitude(reader);
            Altitude = BglFile.ReadAltitude(reader);
            // The frequency is stored as a whole number of hertz, so 110300000 becomes 110.3 MHz.
            Frequency = reader.ReadInt32() / 1000000d;
            // The range is stored in metres; at 1852 m to the nautical mile, 18520 m becomes 10
            // nm.
            Range = reader.ReadSingle() / 1852;
            // The stored variation has the opposite sign to the one kept here. Only the low end is
            // wrapped: a stored 200 becomes -200 here and then 160.
            MagneticVariation = -reader.ReadSingle();
            if (MagneticVariation < -180) MagneticVariation = MagneticVariation + 360;
            IcaoId = BglFile.IcaoDecode(reader.ReadUInt32(), true);
            // One word holds both ids. The masks must match the record layout, or the region and
            // airport decode from each other's bits.
            var airportRegion = reader.ReadUInt32();
            Region = BglFile.IcaoDecode(airportRegion & 0x7FF, false);
            AirportId = BglFile.IcaoDecode(airportRegion >> 11, false);
            // Only the three sub-record ids below set any fields. For other ids, nothing is read
            // here.
            BglFile.ReadSubRecords(reader, end, (id, size) =>
            {
                switch (id)
                {
                    case 0x14:
                        // Localizer: runway number and designator, heading, width.
                        int number = reader.ReadByte();
                        // The number is read into a local first, so the number byte is taken
                        // before the designator byte, in stream order.
                        RunwayId = Runway.GetRunwayId(number, reader.ReadByte());
                        LocalizerHeading = reader.ReadSingle();
                        LocalizerWidth = reader.ReadSingle();
                        break;
                    case 0x15:
                        // Glide slope: two unused bytes, position, range, then the pitch.
                        BglFile.Skip(reader, 18);
                        // An ILS without this sub-record keeps HasGlideSlope false and
                        // GlideSlopePitch 0.
                        HasGlideSlope = true;
                        GlideSlopePitch = reader.ReadSingle();
                        break;
                    case 0x19:
                        // The size includes 6 bytes that are not part of the name, so a sub-record
                        // of size 20 yields 14 bytes of text.
                        Name = BglFile.GetString(reader, size - 6);
                        break;
                }
            });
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

        public virtual double Frequency
        {
            get { return this.frequency; }
            set
            {
                if (this.frequency != value)
                {
                    RaisePropertyChanging("Frequency");
                    this.frequency = value;
                    RaisePropertyChanged("Frequency");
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

        public virtual double Range
        {
            get { return this.range; }
            set
            {
                if (this.range != value)
                {
                    RaisePropertyChanging("Range");
                    this.range = value;
                    RaisePropertyChanged("Range");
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

        public virtual double LocalizerHeading
        {
            get { return this.localizerHeading; }
            set
            {
                if (this.localizerHeading != value)
                {
                    RaisePropertyChanging("LocalizerHeading");
                    this.localizerHeading = value;
                    RaisePropertyChanged("LocalizerHeading");
                }
            }
        }

        public virtual double LocalizerWidth
        {
            get { return this.localizerWidth; }
            set
            {
                if (this.localizerWidth != value)
                {
                    RaisePropertyChanging("LocalizerWidth");
                    this.localizerWidth = value;
                    RaisePropertyChanged("LocalizerWidth");
                }
            }
        }

        public virtual bool HasGlideSlope
        {
            get { return this.hasGlideSlope; }
            set
            {
                if (this.hasGlideSlope != value)
                {
                    RaisePropertyChanging("HasGlideSlope");
                    this.hasGlideSlope = value;
                    RaisePropertyChanged("HasGlideSlope");
                }
            }
        }

        public virtual double GlideSlopePitch
        {
            get { return this.glideSlopePitch; }
            set
            {
                if (this.glideSlopePitch != value)
                {
                    RaisePropertyChanging("GlideSlopePitch");
                    this.glideSlopePitch = value;
                    RaisePropertyChanged("GlideSlopePitch");
                }
            }
        }

        public virtual string IcaoId
        {
            get { return this.icaoId; }
            set
            {
                if (this.icaoId != value)
                {
                    RaisePropertyChanging("IcaoId");
                    this.icaoId = value;
                    RaisePropertyChanged("IcaoId");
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
                    RaisePropertyChanging("Region");
                    this.region = value;
                    RaisePropertyChanged("Region");
                }
            }
        }

        public virtual string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    RaisePropertyChanging("Name");
                    this.name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// A plain auto-property, as for an NDB.
        /// </summary>
        public double Heading { get; set; }

        /// <summary>
        /// The value is cached, so setting Latitude, Longitude or Altitude after the first read
        /// does not move it. Altitude goes from feet to metres: 1000 ft gives about 304.8 m.
        /// </summary>
        [Browsable(false)]
        public GeoLocation Location
        {
            // Built once on first access (altitude in metres).
            get { return location ?? (location = new GeoLocation(Latitude, Longitude, Altitude / 3.2808399)); }
        }

        /// <summary>
        /// The localizer's feather for the map: a triangle from the antenna out along the approach
        /// course (the localizer heading reversed) over the range, as wide as the localizer, 10 nm
        /// long when the range is not given.
        /// </summary>
        public object ToPolygon()
        {
            // Any range of zero or below, not only a missing one, takes the 10 nm default.
            var length = (Range > 0 ? Range : 10) * Constants.NMILE_TO_METER;
            // This is the reciprocal of the localizer heading, kept within 0 to 360: 90 gives 270
            // and 270 gives 90.
            var course = (LocalizerHeading + 180) % 360;
            // The fill alpha of 64 out of 255 makes the feather about a quarter opaque. Tag holds
            // the ILS itself.
            var polygon = new MapPolygon { Fill = new SolidColorBrush(Color.FromArgb(64, 255, 0, 255)), Stroke = Brushes.Magenta, StrokeThickness = 1, Tag = this };
            polygon.Points.Add(new Location(Latitude, Longitude));
            // Half the width goes to each side of the course. A course of 270 with a width of 5
            // gives edges at 267.5 and 272.5.
            polygon.Points.Add(Location.BearingAndDistance(course - LocalizerWidth / 2, length));
            polygon.Points.Add(Location.BearingAndDistance(course + LocalizerWidth / 2, length));
            return polygon;
        }

        /// <summary>
        /// Returns null for an ILS made with the empty constructor until IcaoId is set.
        /// </summary>
        public override string ToString()
        {
            return IcaoId;
        }
    }
}
