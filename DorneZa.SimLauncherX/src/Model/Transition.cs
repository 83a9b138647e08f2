using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// A transition of an approach with its legs, read from a transition sub-record of an
    /// approach or loaded as an entity. Altitude is in feet, the DME distance in nautical miles.
    /// </summary>
    public class Transition : ObservableObject
    {
        private int id;
        private int approachId;
        private string airportId;
        private TransitionTypes type;
        private ApproachFixTypes fixType;
        private string fixId;
        private string fixRegion;
        private double altitude;
        private string dmeId;
        private string dmeRegion;
        private int dmeRadial;
        private double dmeDistance;
        /// <summary>
        /// The list starts empty rather than null, so Legs is never null even without a legs
        /// sub-record.
        /// </summary>
        private IList<ApproachLeg> legs = new List<ApproachLeg>();

        public Transition()
        {
        }

        /// <summary>
        /// Reads a transition positioned after its id and size: type, leg count, fix and altitude,
        /// for a DME transition the DME ident, region, radial and distance; then the legs
        /// sub-record up to end.
        /// </summary>
        public Transition(BinaryReader reader, string airportId, long end)
        {
            AirportId = airportId;
            Type = (TransitionTypes)reader.ReadByte();
            // The leg count byte is not kept; the legs are read from their sub-record instead.
            BglFile.Skip(reader, 1);
            ApproachFixTypes fixType;
            string id, region;
            // The values go through locals because properties cannot be passed as out arguments.
            ApproachLeg.ReadFix(reader, out fixType, out id, out region);
            FixType = fixType;
            FixId = id;
            FixRegion = region;
            // Altitude is stored in metres and kept in feet: 1000 m becomes about 3280.8 ft.
            Altitude = reader.ReadSingle() * 3.2808399;
            // The DME fields exist only for a DME transition. For other types they stay null or 0,
            // and reading them would consume the sub-record bytes that follow.
            if (Type == TransitionTypes.Dme)
            {
                DmeId = BglFile.IcaoDecode(reader.ReadUInt32(), true);
                // Only the low 11 bits are decoded as the region; the bits above are dropped.
                DmeRegion = BglFile.IcaoDecode(reader.ReadUInt32() & 0x7FF, false);
                DmeRadial = reader.ReadInt32();
                // The distance is stored in metres: 9260 m becomes 5 nm.
                DmeDistance = reader.ReadSingle() / 1852;
            }
            // Only the legs sub-record is read. If it appears twice, the last one wins; if it is
            // missing, the empty list stays.
            BglFile.ReadSubRecords(reader, end, (subId, size) => { if (subId == 0x2F) legs = ApproachLeg.ReadLegs(reader); });
        }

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

        public virtual int ApproachId
        {
            get { return this.approachId; }
            set
            {
                if (this.approachId != value)
                {
                    RaisePropertyChanging("ApproachId");
                    this.approachId = value;
                    RaisePropertyChanged("ApproachId");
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

        public virtual TransitionTypes Type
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

        public virtual string DmeId
        {
            get { return this.dmeId; }
            set
            {
                if (this.dmeId != value)
                {
                    RaisePropertyChanging("DmeId");
                    this.dmeId = value;
                    RaisePropertyChanged("DmeId");
                }
            }
        }

        public virtual string DmeRegion
        {
            get { return this.dmeRegion; }
            set
            {
                if (this.dmeRegion != value)
                {
                    RaisePropertyChanging("DmeRegion");
                    this.dmeRegion = value;
                    RaisePropertyChanged("DmeRegion");
                }
            }
        }

        public virtual int DmeRadial
        {
            get { return this.dmeRadial; }
            set
            {
                if (this.dmeRadial != value)
                {
                    RaisePropertyChanging("DmeRadial");
                    this.dmeRadial = value;
                    RaisePropertyChanged("DmeRadial");
                }
            }
        }

        public virtual double DmeDistance
        {
            get { return this.dmeDistance; }
            set
            {
                if (this.dmeDistance != value)
                {
                    RaisePropertyChanging("DmeDistance");
                    this.dmeDistance = value;
                    RaisePropertyChanged("DmeDistance");
                }
            }
        }

        /// <summary>
        /// There is no setter, so the list can be replaced only while the transition is being read.
        /// </summary>
        public virtual IList<ApproachLeg> Legs
        {
            get { return legs; }
        }

        /// <summary>
        /// The transition's path for the map, built from its legs on every read.
        /// </summary>
        public Collection<FrameworkElement> MapElements
        {
            // Each read returns a new collection, so callers that read it twice get separate
            // elements.
            get { return Approach.ToMapElements(Legs, AirportId, Brushes.Blue); }
        }

        public override string ToString()
        {
            // Returns null for a transition made with the empty constructor until FixId is set.
            return FixId;
        }
    }
}
