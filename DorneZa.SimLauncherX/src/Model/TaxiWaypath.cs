/*
 * Models one taxiway path record of an airport as a change-notifying object, and can build itself
 * from a fixed binary layout read off a BinaryReader. Each property setter compares the new value
 * with its backing field and, only when they differ, raises PropertyChanging, writes the field,
 * then raises PropertyChanged. The reading constructor pulls the fields in a fixed order and masks
 * some of them. It assigns them through those same setters, so the equality guard and notification
 * path run during loading as well.
 */
using System.ComponentModel;
using System.IO;
#pragma warning disable 1591

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// A taxiway or apron in a scenery.
    /// </summary>
    public class TaxiWaypath : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the notifying properties below; each setter writes its field only
        /// between its PropertyChanging and PropertyChanged events.
        /// </summary>
        private int id;
        private TaxiWaypathTypes type;
        private string runwayId;
        private int startIndex;
        private int endIndex;
        private string name;
        private RunwaySurfaceTypes surface;
        private double width;
        private double weightLimit;
        private string airportId;
        private Airport airport;

        public virtual int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                // Equality guard shared by every setter: assigning the current value, such as Id 5
                // again when it is already 5, raises no events and writes nothing.
                if (this.id != value)
                {
                    this.OnPropertyChanging("Id");
                    this.id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        public virtual TaxiWaypathTypes Type
        {
            get
            {
                return this.type;
            }
            set
            {
                if (this.type != value)
                {
                    this.OnPropertyChanging("Type");
                    this.type = value;
                    this.OnPropertyChanged("Type");
                }
            }
        }

        public virtual string RunwayId
        {
            get
            {
                return this.runwayId;
            }
            set
            {
                if (this.runwayId != value)
                {
                    this.OnPropertyChanging("RunwayId");
                    this.runwayId = value;
                    this.OnPropertyChanged("RunwayId");
                }
            }
        }

        public virtual int StartIndex
        {
            get
            {
                return this.startIndex;
            }
            set
            {
                if (this.startIndex != value)
                {
                    this.OnPropertyChanging("StartIndex");
                    this.startIndex = value;
                    this.OnPropertyChanged("StartIndex");
                }
            }
        }

        public virtual int EndIndex
        {
            get
            {
                return this.endIndex;
            }
            set
            {
                if (this.endIndex != value)
                {
                    this.OnPropertyChanging("EndIndex");
                    this.endIndex = value;
                    this.OnPropertyChanged("EndIndex");
                }
            }
        }

        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.name != value)
                {
                    this.OnPropertyChanging("Name");
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public virtual RunwaySurfaceTypes Surface
        {
            get
            {
                return this.surface;
            }
            set
            {
                if (this.surface != value)
                {
                    this.OnPropertyChanging("Surface");
                    this.surface = value;
                    this.OnPropertyChanged("Surface");
                }
            }
        }

        public virtual double Width
        {
            get
            {
                return this.width;
            }
            set
            {
                // Because NaN never equals itself, assigning double.NaN when Width already holds
                // NaN still passes this check and raises both events each time.
                if (this.width != value)
                {
                    this.OnPropertyChanging("Width");
                    this.width = value;
                    this.OnPropertyChanged("Width");
                }
            }
        }

        public virtual double WeightLimit
        {
            get
            {
                return this.weightLimit;
            }
            set
            {
                if (this.weightLimit != value)
                {
                    this.OnPropertyChanging("WeightLimit");
                    this.weightLimit = value;
                    this.OnPropertyChanged("WeightLimit");
                }
            }
        }

        public virtual string AirportId
        {
            get
            {
                return this.airportId;
            }
            set
            {
                if (this.airportId != value)
                {
                    this.OnPropertyChanging("AirportId");
                    this.airportId = value;
                    this.OnPropertyChanged("AirportId");
                }
            }
        }

        public virtual Airport Airport
        {
            get
            {
                return this.airport;
            }
            set
            {
                // Airport and AirportId are kept independently; setting one does not update the
                // other, so callers must keep them consistent themselves.
                if (this.airport != value)
                {
                    this.OnPropertyChanging("Airport");
                    this.airport = value;
                    this.OnPropertyChanged("Airport");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised before the field is written, so handlers still read the old value; nothing is
        /// raised when no handler is attached.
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
        /// Raised after the field is written, so handlers read the new value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Index of the name of the object.
        /// </summary>
        public int NameIndex { get; set; }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public TaxiWaypath()
        {
        }

        /// <summary>
        /// Constructor loading a taxiway path descriptor from a binary file.
        /// </summary>
        /// <param name="reader">Open BinaryReader on the specific bgl tile.</param>
        /// <param name="airportId">ID of the airport the new taxiway path belongs to.</param>
        public TaxiWaypath(BinaryReader reader, string airportId)
        {
            // Values go through the property setters, but no handler can be attached while the
            // constructor runs, so no events reach anyone here.
            this.AirportId = airportId;
            // Reads must follow the record layout exactly, because each call advances the reader;
            // StartIndex comes from a signed 16-bit value, so it lies between -32768 and 32767.
            this.StartIndex = reader.ReadInt16();
            var temp = reader.ReadInt16();
            // Only the low 12 bits are kept, which limits EndIndex to 0 through 4095; for example
            // a raw 0x3005 gives 0x005, or 5, and the top four bits are dropped.
            this.EndIndex = temp & 0x0FFF;
            // Only the low four bits of this byte select the type, so a raw 0x23 gives type value
            // 3.
            this.Type = (TaxiWaypathTypes)(reader.ReadByte() & 0x0F);
            // NameIndex is an auto-property without notification, so this assignment raises no
            // events.
            this.NameIndex = reader.ReadByte();
            BglFile.Skip(reader, 1);
            // The surface byte is cast without masking, so any of the 256 byte values can appear,
            // including values the enum does not name.
            this.Surface = (RunwaySurfaceTypes) reader.ReadByte();
            this.Width = reader.ReadSingle();
            // The 32-bit integer is widened to double when stored in WeightLimit.
            this.WeightLimit = reader.ReadInt32();
            // The fields read directly take 15 bytes; the two Skip calls account for the remaining
            // parts of the record and leave the reader positioned after it.
            BglFile.Skip(reader, 4);
        }
    }
}
