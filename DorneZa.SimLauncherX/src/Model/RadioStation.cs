/*
 * Models a radio station belonging to an airport, with a type, a frequency and a name. Each
 * property setter raises PropertyChanging, stores the value, then raises PropertyChanged, and only
 * does so when the new value differs from the current one. A station is either built empty or read
 * from a binary sub-record for a given airport id. TypeProxy gives a display form of Type.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using Telerik.OpenAccess;
using System.ComponentModel.DataAnnotations;
using System.IO;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public class RadioStation : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        #region Fields

        private int id;
        private string name;
        private double frequency;
        private RadioStationTypes type;
        private string airportId;
        private Airport airport;

        #endregion
        #region Properties

        public virtual int Id
        {
            get { return this.id; }
            set
            {
                // Equal values return early, so assigning the current value raises no events.
                if (Id != value)
                {
                    OnPropertyChanging("Id");
                    this.id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        public virtual string Name
        {
            get { return this.name; }
            set
            {
                if (Name != value)
                {
                    OnPropertyChanging("Name");
                    this.name = value;
                    OnPropertyChanged("Name");
                }
            }
        }
        public virtual double Frequency
        {
            get { return this.frequency; }
            set
            {
                if (Frequency != value)
                {
                    OnPropertyChanging("Frequency");
                    this.frequency = value;
                    OnPropertyChanged("Frequency");
                }
            }
        }
        public virtual RadioStationTypes Type
        {
            get { return this.type; }
            set
            {
                if (Type != value)
                {
                    OnPropertyChanging("Type");
                    this.type = value;
                    OnPropertyChanged("Type");
                }
            }
        }
        public virtual string AirportId
        {
            get { return this.airportId; }
            set
            {
                if (AirportId != value)
                {
                    OnPropertyChanging("AirportId");
                    this.airportId = value;
                    OnPropertyChanged("AirportId");
                }
            }
        }
        public virtual Airport Airport
        {
            get { return this.airport; }
            set
            {
                if (Airport != value)
                {
                    OnPropertyChanging("Airport");
                    this.airport = value;
                    OnPropertyChanged("Airport");
                }
            }
        }

        #endregion
        #region NotifyProperties

        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Does nothing when no handler is attached, so a station with no listeners can be changed
        /// freely.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region ctor

        public RadioStation()
        {
        }

        /// <summary>
        /// The reader must sit at the type field of the sub-record, since the fields are read in
        /// order: a 16-bit type, a 32-bit frequency, then the name.
        /// </summary>
        public RadioStation(BinaryReader reader, int subRecordSize, string airportId)
        {
            // Fields are set directly rather than through the properties, so building a station
            // this way raises no change events. The Airport reference is left null.
            this.airportId = airportId;

            this.type = (RadioStationTypes)reader.ReadInt16();
            // The raw integer is divided by 1000, truncated, then divided by 1000 again, keeping
            // three decimals without rounding. For example, 118255123 becomes 118255.123, then
            // 118255, then 118.255.
            this.frequency = Math.Truncate(((double)(reader.ReadInt32()) / 1000)) / 1000;
            // The name takes the sub-record size minus 12 bytes. For example, a 20-byte sub-record
            // leaves 8 bytes for the name.
            this.name = BglFile.GetString(reader, subRecordSize - 12);
        }

        #endregion

        #region Proxy Fields

        /// <summary>
        /// The getter converts Type through ToDescription. The setter discards any value assigned
        /// to it, so Type is unchanged.
        /// </summary>
        [Display(Name = "Type", Description = "Type of radio station", Order = 3)]
        public string TypeProxy
        {
            get
            {
                return Type.ToDescription();
            }
            set
            { }
        }
        #endregion

        /// <summary>
        /// Returns null for a station created with the empty constructor whose Name was never set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
