/*
 * Holds one airline record: an ICAO id, an ICAO name and a call sign, read from a
 * semicolon-separated line or set one at a time through properties that raise change events.
 * Identity rests on the ICAO id alone, since Equals, GetHashCode, == and != all compare only that
 * field. Name and call sign play no part in equality. The two aircraft-variation lists are created
 * empty with each instance and are filled by callers through the list references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model {
    public class Airline : INotifyPropertyChanging, INotifyPropertyChanged {
        #region Properties

        /// <summary>
        /// Set only at construction, and the setter raises no change events. It is false only when
        /// the parsed line does not split into exactly three fields.
        /// </summary>
        private bool isValid;
        /// <summary>
        /// Kept out of property grids and other editors that honour BrowsableAttribute.
        /// </summary>
        [Browsable(false)]
        public bool IsValid {
            get {
                return this.isValid;
            }
            set {
                this.isValid = value;
            }
        }

        private string icaoId;
        public virtual string IcaoId {
            get {
                return this.icaoId;
            }
            set {
                // Assigning an equal value raises no events. Otherwise PropertyChanging fires
                // while the old value is still readable, and PropertyChanged fires after the
                // store.
                if (this.icaoId != value) {
                    this.OnPropertyChanging("IcaoId");
                    this.icaoId = value;
                    this.OnPropertyChanged("IcaoId");
                }
            }
        }

        private string icaoName;
        public virtual string IcaoName {
            get {
                return this.icaoName;
            }
            set {
                if (this.icaoName != value) {
                    this.OnPropertyChanging("IcaoName");
                    this.icaoName = value;
                    this.OnPropertyChanged("IcaoName");
                }
            }
        }

        private string callSign;
        public virtual string CallSign {
            get {
                return this.callSign;
            }
            set {
                if (this.callSign != value) {
                    this.OnPropertyChanging("CallSign");
                    this.callSign = value;
                    this.OnPropertyChanged("CallSign");
                }
            }
        }

        /// <summary>
        /// No setter is given, so the list instance is fixed, but its contents can change freely
        /// and raise no property events.
        /// </summary>
        private IList<AircraftVariation> parkingAircraftVariations = new List<AircraftVariation>();
        public virtual IList<AircraftVariation> ParkingAircraftVariations {
            get {
                return this.parkingAircraftVariations;
            }
        }

        private IList<AircraftVariation> aircrafts1 = new List<AircraftVariation>();
        public virtual IList<AircraftVariation> AircraftVariations {
            get {
                return this.aircrafts1;
            }
        }

        #endregion

        #region Initializations

        public Airline () {
            this.isValid = true;
        }

        /// <summary>
        /// Trims each field, so "ABC ; Some Air ; CALLSIGN" gives "ABC", "Some Air" and "CALLSIGN".
        /// "ABC;Some Air" or a name that itself contains ';' fails the count check, leaving IsValid
        /// false and all three fields null.
        /// </summary>
        public Airline (string line) {
            var lineArray = line.Split(';');
            if (lineArray.Length != 3) {
                this.isValid = false;
                return;
            }

            this.icaoId = lineArray[0].Trim();
            this.icaoName = lineArray[1].Trim();
            this.callSign = lineArray[2].Trim();
            this.isValid = true;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the call sign only, which is null for an instance left invalid by the line
        /// constructor.
        /// </summary>
        public override string ToString () {
            return this.callSign;
        }

        /// <summary>
        /// Matches Equals by hashing only the ICAO id. Two airlines with a null id both hash to 0
        /// and compare equal.
        /// </summary>
        public override int GetHashCode () {
            return (this.icaoId == null) ? 0 : this.icaoId.GetHashCode();
        }

        public override bool Equals (object obj) {
            if (Object.Equals(obj, null))
                return false;
            // Any object that is not an Airline compares unequal. A subclass instance is equal
            // when its id matches.
            var airline = obj as Airline;
            if (Object.Equals(airline, null))
                return false;

            return (airline.icaoId == this.icaoId);
        }

        public static bool operator == (Airline a1, Airline a2) {
            // Object.Equals is used for the null checks so that this operator does not call
            // itself. Two nulls are equal, and exactly one null is unequal.
            if (Object.Equals(a1, null) && Object.Equals(a2, null)) {
                return true;
            }
            if (Object.Equals(a1, null) || Object.Equals(a2, null)) {
                return false;
            }
            return (a1.icaoId == a2.icaoId);
        }

        public static bool operator != (Airline a1, Airline a2) {
            if (Object.Equals(a1, null) && Object.Equals(a2, null)) {
                return false;
            }
            if (Object.Equals(a1, null) || Object.Equals(a2, null)) {
                return true;
            }
            return (a1.icaoId != a2.icaoId);
        }

        #endregion

        #region Property changed

        /// <summary>
        /// Raised when a property on this object is about to change.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        /// <param name="propertyName">The property about to change.</param>
        protected virtual void OnPropertyChanging (string propertyName) {
            // The event is raised only when at least one handler is attached.
            if (this.PropertyChanging != null) {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised when a property on this object has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that changed.</param>
        protected virtual void OnPropertyChanged (string propertyName) {
            if (this.PropertyChanged != null) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
