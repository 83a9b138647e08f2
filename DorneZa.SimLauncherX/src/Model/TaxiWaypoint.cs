/*
 * Holds one airport taxi waypoint: its type, a direction flag, its coordinates, its position index
 * and its owning airport. Each property setter returns early when the new value equals the stored
 * one; otherwise it raises PropertyChanging, stores the value, then raises PropertyChanged, so
 * observers see the old value before the new one. The binary-reader constructor fills the backing
 * fields directly from a record and raises no events. Location is built from the coordinates on
 * its first read and then cached.
 */
using System;
using System.ComponentModel;
using DorneZa.Utilities;
using GeoLocation = DorneZa.Utilities.GeoLocation;

namespace DorneZa.SimLauncherX.Model
{
    public class TaxiWaypoint : INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Properties

        private int id;
        private TaxiWaypointTypes type;
        private bool forward;
        private double latitude;
        private double longitude;
        private int index;
        private string airportId;
        private Airport airport;

        public virtual int Id
        {
            get { return id; }
            set
            {
                // The early return means assigning the current value raises neither event.
                if (id == value)
                    return;
                OnPropertyChanging("Id");
                id = value;
                OnPropertyChanged("Id");
            }
        }

        public virtual TaxiWaypointTypes Type
        {
            get { return type; }
            set
            {
                if (type == value)
                    return;
                OnPropertyChanging("Type");
                type = value;
                OnPropertyChanged("Type");
            }
        }

        public virtual bool Forward
        {
            get { return forward; }
            set
            {
                if (forward == value)
                    return;
                OnPropertyChanging("Forward");
                forward = value;
                OnPropertyChanged("Forward");
            }
        }

        public virtual double Latitude
        {
            get { return latitude; }
            set
            {
                // With double equality NaN never equals itself, so assigning NaN raises both
                // events each time.
                if (latitude == value)
                    return;
                OnPropertyChanging("Latitude");
                latitude = value;
                OnPropertyChanged("Latitude");
            }
        }

        public virtual double Longitude
        {
            get { return longitude; }
            set
            {
                if (longitude == value)
                    return;
                OnPropertyChanging("Longitude");
                longitude = value;
                OnPropertyChanged("Longitude");
            }
        }

        public virtual int Index
        {
            get { return index; }
            set
            {
                if (index == value)
                    return;
                OnPropertyChanging("Index");
                index = value;
                OnPropertyChanged("Index");
            }
        }

        public virtual string AirportId
        {
            get { return airportId; }
            set
            {
                // String equality here compares contents, so assigning an equal but separate
                // string raises nothing.
                if (airportId == value)
                    return;
                OnPropertyChanging("AirportId");
                airportId = value;
                OnPropertyChanged("AirportId");
            }
        }

        public virtual Airport Airport
        {
            get { return airport; }
            set
            {
                if (airport == value)
                    return;
                OnPropertyChanging("Airport");
                airport = value;
                OnPropertyChanged("Airport");
            }
        }

        #endregion Properties

        #region INotifyPropertyChanging properties

        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        /// <param name="propertyName">Name of the property that is changing.</param>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            // When there are no subscribers the event is null and nothing is raised.
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Occurs when a property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanging Members

        /// <summary>
        /// Leaves every field at its default: zero numbers, a false flag, and null id, airport and
        /// location.
        /// </summary>
        public TaxiWaypoint()
        {
        }

        /// <summary>
        /// Reads one record from the reader's current position, in a fixed order, and leaves the
        /// reader past it. The index and airport id are not in the record, so the caller supplies
        /// them.
        /// </summary>
        public TaxiWaypoint(System.IO.BinaryReader reader, int index, string airportId)
        {
            this.index = index;
            this.airportId = airportId;
            // The cast does not check that the byte matches a defined enum member.
            type = (TaxiWaypointTypes)reader.ReadByte();
            // A stored 0 gives Forward true, and any other byte gives false.
            forward = reader.ReadByte() == 0;
            // Skips two bytes so the reader lands on the coordinates, which come longitude first.
            BglFile.Skip(reader, 2);
            longitude = BglFile.ReadLongitude(reader);
            latitude = BglFile.ReadLatitude(reader);
        }

        private GeoLocation location;
        public GeoLocation Location
        {
            get
            {
                // For example, reading Location after setting latitude 10 and longitude 20 caches
                // (10, 20, 0). Because the setters never clear this field, a later change of
                // Latitude to 11 still returns the cached 10.
                return location ?? (location = new GeoLocation(latitude, longitude, 0d));
            }
            set
            {
                // The value is stored as given. Assigning null makes the next read rebuild it from
                // the current coordinates.
                location = value;
            }
        }
    }
}
