using System.ComponentModel;
using System.IO;
using GalaSoft.MvvmLight;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// A VOR read from the VOR/ILS record of a scenery file or loaded as an entity. Frequency is
    /// in MHz, range in nautical miles and altitude in feet, as for an NDB.
    /// </summary>
    public class Vor : ObservableObject, INavLocation, ILocation
    {
        private int id;
        private VorTypes type;
        private double frequency;
        private double latitude;
        private double longitude;
        private double altitude;
        private double range;
        private double magneticVariation;
        private string icaoId;
        private string region;
        private string name;
        private GeoLocation location;

        public Vor()
        {
        }

        /// <summary>
        /// Reads the rest of a VOR record whose type byte the caller has read: flags, position,
        /// frequency, range, variation and ident, then the sub-records up to end, of which only
        /// the name is kept.
        /// </summary>
        public Vor(BinaryReader reader, VorTypes type, long end)
        {
            Type = type;
            // This byte is the flags, which are passed over unread.
            BglFile.Skip(reader, 1);
            // These reads must keep the record's byte order, longitude before latitude. Moving or
            // removing one shifts every later field.
            Longitude = BglFile.ReadLongitude(reader);
            Latitude = BglFile.ReadLatitude(reader);
            Altitude = BglFile.ReadAltitude(reader);
            // The stored frequency is in hertz, so 113900000 becomes 113.9 MHz.
            Frequency = reader.ReadInt32() / 1000000d;
            // The stored range is in metres and 1852 metres make one nautical mile, so 74080
            // becomes 40.
            Range = reader.ReadSingle() / 1852;
            MagneticVariation = -reader.ReadSingle();
            // Negating first and then adding 360 maps a stored 350 to -350 and then to 10, so
            // values read from 180 to 360 come out between -180 and 180.
            if (MagneticVariation < -180) MagneticVariation = MagneticVariation + 360;
            IcaoId = BglFile.IcaoDecode(reader.ReadUInt32(), true);
            // Only the low 11 bits of this field are decoded as the region; the higher bits are
            // dropped.
            Region = BglFile.IcaoDecode(reader.ReadUInt32() & 0x7FF, false);
            // The name text is the sub-record size less 6 bytes. If more than one 0x19 sub-record
            // appears, the last one read sets the name.
            BglFile.ReadSubRecords(reader, end, (id, size) => { if (id == 0x19) Name = BglFile.GetString(reader, size - 6); });
        }

        public virtual int Id
        {
            get { return this.id; }
            set
            {
                if (this.id != value)
                {
                    // Changing is raised before the field is written, so its listeners still read
                    // the old value. Setting an equal value raises neither event.
                    RaisePropertyChanging("Id");
                    this.id = value;
                    RaisePropertyChanged("Id");
                }
            }
        }

        public virtual VorTypes Type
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
        /// Since the value is cached, later changes to Latitude, Longitude or Altitude do not show
        /// up here. 1000 ft becomes about 304.8 m.
        /// </summary>
        [Browsable(false)]
        public GeoLocation Location
        {
            // Built once on first access (altitude in metres).
            get { return location ?? (location = new GeoLocation(Latitude, Longitude, Altitude / 3.2808399)); }
        }

        /// <summary>
        /// This returns null for a Vor whose IcaoId was never set.
        /// </summary>
        public override string ToString()
        {
            return IcaoId;
        }
    }
}
