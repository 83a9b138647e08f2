using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// One leg of an approach, of its missed approach or of a transition, read from a legs
    /// sub-record of a scenery file or loaded as an entity. Altitudes are in feet, rho in
    /// nautical miles.
    /// </summary>
    public class ApproachLeg : ObservableObject
    {
        private int id;
        private int approachId;
        private int missedApproachId;
        private int transitionId;
        private ApproachLegTypes type;
        private AltitudeDescriptorTypes altitudeDescriptor;
        private ApproachTurnDirectionTypes turnDirection;
        private bool isTrueCourse;
        private ApproachFixTypes fixType;
        private string fixId;
        private string fixRegion;
        private string recommendedId;
        private string recommendedRegion;
        private double theta;
        private double rho;
        private double course;
        private double distanceOrTime;
        private double altitude1;
        private double altitude2;

        public ApproachLeg()
        {
        }

        /// <summary>
        /// Reads one 44-byte leg: type, altitude descriptor, flags (turn direction in bits 0-1,
        /// true course in bit 8), fix and recommended fix, then theta, rho, course,
        /// distance or time and the two altitudes.
        /// </summary>
        public ApproachLeg(BinaryReader reader)
        {
            // 1 + 1 + 2 bytes, two 8-byte fixes and six 4-byte floats make the 44 bytes. ReadLegs
            // relies on each leg consuming exactly that many.
            Type = (ApproachLegTypes)reader.ReadByte();
            AltitudeDescriptor = (AltitudeDescriptorTypes)reader.ReadByte();
            // Read as a signed 16-bit value. Sign extension does not reach the masked bits: 0x0102
            // gives turn direction 2 with true course set.
            int flags = reader.ReadInt16();
            TurnDirection = (ApproachTurnDirectionTypes)(flags & 0x03);
            IsTrueCourse = (flags & 0x100) != 0;
            ApproachFixTypes fixType;
            string id, region;
            ReadFix(reader, out fixType, out id, out region);
            // The first fix must be stored before the second ReadFix, which writes into the same
            // out variables.
            FixType = fixType;
            FixId = id;
            FixRegion = region;
            ReadFix(reader, out fixType, out id, out region);
            RecommendedId = id;
            RecommendedRegion = region;
            Theta = reader.ReadSingle();
            // Stored in meters, with 1852 meters to the nautical mile: 9260 m gives 5 NM.
            Rho = reader.ReadSingle() / 1852;
            Course = reader.ReadSingle();
            // Kept as read, with no unit conversion.
            DistanceOrTime = reader.ReadSingle();
            // Meters to feet, as for the approach altitudes: 1000 m gives 3280.8 ft.
            Altitude1 = reader.ReadSingle() * 3.2808399;
            Altitude2 = reader.ReadSingle() * 3.2808399;
        }

        /// <summary>
        /// Reads a fix as approaches, transitions and legs store it: its type in the low 5 bits of
        /// the ident word, then the region in the low 11 bits of the next word.
        /// </summary>
        internal static void ReadFix(BinaryReader reader, out ApproachFixTypes type, out string id, out string region)
        {
            var fix = reader.ReadUInt32();
            // The type comes from the low 5 bits only. The same word is then decoded for the
            // ident.
            type = (ApproachFixTypes)(fix & 0x1F);
            id = BglFile.IcaoDecode(fix, true);
            // The upper 21 bits of the second word are dropped before the region is decoded.
            region = BglFile.IcaoDecode(reader.ReadUInt32() & 0x7FF, false);
        }

        /// <summary>
        /// Reads a legs sub-record positioned after its id and size: a 16-bit count, then the legs.
        /// </summary>
        internal static List<ApproachLeg> ReadLegs(BinaryReader reader)
        {
            var legs = new List<ApproachLeg>();
            // The count is signed, so a zero or negative count gives an empty list and consumes no
            // leg bytes.
            for (int i = reader.ReadInt16(); i > 0; i--)
            {
                legs.Add(new ApproachLeg(reader));
            }
            return legs;
        }

        /// <summary>
        /// Setting an equal value raises no events. Changing precedes the store and Changed follows
        /// it, for every property of the leg.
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

        public virtual int MissedApproachId
        {
            get { return this.missedApproachId; }
            set
            {
                if (this.missedApproachId != value)
                {
                    RaisePropertyChanging("MissedApproachId");
                    this.missedApproachId = value;
                    RaisePropertyChanged("MissedApproachId");
                }
            }
        }

        public virtual int TransitionId
        {
            get { return this.transitionId; }
            set
            {
                if (this.transitionId != value)
                {
                    RaisePropertyChanging("TransitionId");
                    this.transitionId = value;
                    RaisePropertyChanged("TransitionId");
                }
            }
        }

        public virtual ApproachLegTypes Type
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

        public virtual AltitudeDescriptorTypes AltitudeDescriptor
        {
            get { return this.altitudeDescriptor; }
            set
            {
                if (this.altitudeDescriptor != value)
                {
                    RaisePropertyChanging("AltitudeDescriptor");
                    this.altitudeDescriptor = value;
                    RaisePropertyChanged("AltitudeDescriptor");
                }
            }
        }

        public virtual ApproachTurnDirectionTypes TurnDirection
        {
            get { return this.turnDirection; }
            set
            {
                if (this.turnDirection != value)
                {
                    RaisePropertyChanging("TurnDirection");
                    this.turnDirection = value;
                    RaisePropertyChanged("TurnDirection");
                }
            }
        }

        public virtual bool IsTrueCourse
        {
            get { return this.isTrueCourse; }
            set
            {
                if (this.isTrueCourse != value)
                {
                    RaisePropertyChanging("IsTrueCourse");
                    this.isTrueCourse = value;
                    RaisePropertyChanged("IsTrueCourse");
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

        public virtual string RecommendedId
        {
            get { return this.recommendedId; }
            set
            {
                if (this.recommendedId != value)
                {
                    RaisePropertyChanging("RecommendedId");
                    this.recommendedId = value;
                    RaisePropertyChanged("RecommendedId");
                }
            }
        }

        public virtual string RecommendedRegion
        {
            get { return this.recommendedRegion; }
            set
            {
                if (this.recommendedRegion != value)
                {
                    RaisePropertyChanging("RecommendedRegion");
                    this.recommendedRegion = value;
                    RaisePropertyChanged("RecommendedRegion");
                }
            }
        }

        public virtual double Theta
        {
            get { return this.theta; }
            set
            {
                if (this.theta != value)
                {
                    RaisePropertyChanging("Theta");
                    this.theta = value;
                    RaisePropertyChanged("Theta");
                }
            }
        }

        public virtual double Rho
        {
            get { return this.rho; }
            set
            {
                if (this.rho != value)
                {
                    RaisePropertyChanging("Rho");
                    this.rho = value;
                    RaisePropertyChanged("Rho");
                }
            }
        }

        public virtual double Course
        {
            get { return this.course; }
            set
            {
                if (this.course != value)
                {
                    RaisePropertyChanging("Course");
                    this.course = value;
                    RaisePropertyChanged("Course");
                }
            }
        }

        public virtual double DistanceOrTime
        {
            get { return this.distanceOrTime; }
            set
            {
                if (this.distanceOrTime != value)
                {
                    RaisePropertyChanging("DistanceOrTime");
                    this.distanceOrTime = value;
                    RaisePropertyChanged("DistanceOrTime");
                }
            }
        }

        public virtual double Altitude1
        {
            get { return this.altitude1; }
            set
            {
                if (this.altitude1 != value)
                {
                    RaisePropertyChanging("Altitude1");
                    this.altitude1 = value;
                    RaisePropertyChanged("Altitude1");
                }
            }
        }

        public virtual double Altitude2
        {
            get { return this.altitude2; }
            set
            {
                if (this.altitude2 != value)
                {
                    RaisePropertyChanging("Altitude2");
                    this.altitude2 = value;
                    RaisePropertyChanged("Altitude2");
                }
            }
        }

        /// <summary>
        /// The position of the leg's fix, looked up in the database by its type, ident and region;
        /// a runway fix ("RW09L") is a runway of the given airport. Null when not found.
        /// </summary>
        public GeoLocation FixLocation(string airportId)
        {
            // A context is obtained on every call, with one query per fix. Drawing an approach
            // therefore queries once per leg.
            var context = DatabaseService.GetContext();
            switch (FixType)
            {
                case ApproachFixTypes.Vor:
                    // Ident and region must both match. Among duplicates, the first the database
                    // returns is used.
                    var vor = context.Vors.FirstOrDefault(x => x.IcaoId == FixId && x.Region == FixRegion);
                    return vor == null ? null : vor.Location;
                case ApproachFixTypes.Ndb:
                case ApproachFixTypes.TerminalNdb:
                    var ndb = context.Ndbs.FirstOrDefault(x => x.IcaoId == FixId && x.Region == FixRegion);
                    return ndb == null ? null : ndb.Location;
                case ApproachFixTypes.Waypoint:
                case ApproachFixTypes.TerminalWaypoint:
                    var waypoint = context.Waypoints.FirstOrDefault(x => x.IcaoId == FixId && x.Region == FixRegion);
                    return waypoint == null ? null : waypoint.Location;
                case ApproachFixTypes.Runway:
                    // "RW09L" becomes "09L", then "9L", so the runway id must be stored without a
                    // leading zero. An ident of two characters or fewer is used as it is.
                    var runwayId = FixId != null && FixId.Length > 2 ? FixId.Substring(2).TrimStart('0') : FixId;
                    var runway = context.Runways.FirstOrDefault(x => x.AirportId == airportId && x.RunwayId == runwayId);
                    return runway == null ? null : runway.Location;
            }
            // Any other fix type has no location here. It gives null and is left out of the map
            // line.
            return null;
        }
    }
}
