/*
 * Models one parking category: a ParkingCategories value plus lists of parking types and aircraft
 * variations. Changing Category raises PropertyChanging before the field is stored and
 * PropertyChanged after it. The Display-annotated proxy properties give names and an order (1,
 * then 2) for the category's description text and the parking types list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    public class ParkingCategory : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private ParkingCategories category;

        /// <summary>
        /// Both lists are created here and have no setters, so callers change their contents
        /// instead of replacing them; those changes raise no property events.
        /// </summary>
        private IList<ParkingType> parkingTypes = new List<ParkingType>();

        private IList<AircraftVariation> aircraftVariations = new List<AircraftVariation>();

        public ParkingCategory()
        {
        }

        public ParkingCategory(ParkingCategories pcs)
        {
            this.category = pcs;
        }

        public virtual ParkingCategories Category
        {
            get
            {
                return this.category;
            }

            set
            {
                // Assigning the value already held raises neither event.
                if (this.category != value)
                {
                    // Raised before the store, so handlers still read the old Category.
                    this.OnPropertyChanging("Category");
                    this.category = value;
                    this.OnPropertyChanged("Category");
                }
            }
        }

        public virtual IList<ParkingType> ParkingTypes
        {
            get { return this.parkingTypes; }
        }

        public virtual IList<AircraftVariation> AircraftVariations
        {
            get { return this.aircraftVariations; }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        [System.ComponentModel.DataAnnotations.Display(Name = "Parking category", Order = 1)]
        public string CategoryProxy
        {
            get
            {
                return category.ToDescription();
            }

            // Assigned values are discarded; the getter always derives its text from category.
            set
            {
            }
        }

        [System.ComponentModel.DataAnnotations.Display(Name = "Parking types", Order = 2)]
        public virtual System.Collections.Generic.IList<ParkingType> ParkingTypesProxy
        {
            // Returns the same list instance as ParkingTypes, so edits through either are shared.
            get { return this.parkingTypes; }
        }

        public override string ToString()
        {
            // Gives the same text as CategoryProxy.
            return category.ToDescription();
        }
    }
}
