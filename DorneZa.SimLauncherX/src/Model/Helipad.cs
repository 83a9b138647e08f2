using System.ComponentModel;
using System.IO;
using GalaSoft.MvvmLight;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// A helipad of an airport, read from the helipad record of a scenery file or loaded as an
    /// entity. Sizes and altitude are in feet.
    /// </summary>
    public class Helipad : ObservableObject, ILocation
    {
        private int id;
        private string airportId;
        private HelipadTypes type;
        private RunwaySurfaceTypes surface;
        private double length;
        private double width;
        private double heading;
        private double latitude;
        private double longitude;
        private double altitude;
        private double magneticVariation;
        private GeoLocation location;

        /// <summary>
        /// Leaves every field at its default, and Location stays null until it is first read.
        /// </summary>
        public Helipad()
        {
        }

        /// <summary>
        /// Reads a helipad record positioned after its id and size: surface, type (low nibble), a
        /// colour that is skipped, position, then length, width and heading as floats.
        /// </summary>
        public Helipad(BinaryReader reader, string airportId, double magneticVariation)
        {
            AirportId = airportId;
            MagneticVariation = magneticVariation;
            // The byte is cast without a range check, so an unknown surface code is kept as a raw
            // enum value.
            Surface = (RunwaySurfaceTypes)reader.ReadByte();
            // The high four bits are masked off, so only values 0 to 15 ever reach the enum. A
            // value with no matching HelipadTypes member is still stored as cast.
            Type = (HelipadTypes)(reader.ReadByte() & 0x0F);
            // Fields are read strictly in sequence, so this skip and the order of every read below
            // must match the record layout. Dropping or moving one read shifts every later field.
            BglFile.Skip(reader, 4);
            Longitude = BglFile.ReadLongitude(reader);
            Latitude = BglFile.ReadLatitude(reader);
            Altitude = BglFile.ReadAltitude(reader);
            // Metres are converted to feet, at 3.2808399 feet per metre. For example, a stored
            // 20.0 becomes about 65.6 feet.
            Length = reader.ReadSingle() * 3.2808399;
            Width = reader.ReadSingle() * 3.2808399;
            // Heading is stored as read, without conversion. The magnetic variation is kept
            // separately and is not applied here.
            Heading = reader.ReadSingle();
        }

        public virtual int Id
        {
            get { return this.id; }
            set
            {
                // PropertyChanging and PropertyChanged are raised only when the value actually
                // differs. Assigning the same value raises nothing.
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

        public virtual HelipadTypes Type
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

        public virtual double Length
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

        /// <summary>
        /// Because the value is cached, later changes to Latitude, Longitude or Altitude are not
        /// reflected in Location. The altitude goes back to metres, so 328.08399 feet becomes 100
        /// metres.
        /// </summary>
        [Browsable(false)]
        public GeoLocation Location
        {
            // Built once on first access (altitude in metres).
            get { return location ?? (location = new GeoLocation(Latitude, Longitude, Altitude / 3.2808399)); }
        }
    }
}
