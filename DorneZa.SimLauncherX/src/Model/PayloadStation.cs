/*
 * Models a payload station with a name, a load, a 3D position and a link to an aircraft type, and
 * raises its own PropertyChanging and PropertyChanged events around each stored change. A station
 * can be created empty, parsed from a name and a comma-separated load string, or copied from
 * another station. The load is also held in pounds and in kilograms; the two unit properties
 * update each other and Load, and per-property flags stop their setters from calling each other
 * forever.
 */
using System;

using GalaSoft.MvvmLight;
using DorneZa.Utilities;
using Telerik.OpenAccess.SPI.dataobjects;
using System.ComponentModel;
using Telerik.OpenAccess.RT.OID;

namespace DorneZa.SimLauncherX.Model
{
  public class PayloadStation : ObservableObject, INotifyPropertyChanging, INotifyPropertyChanged 
  {
        private int id;
        private string name;
        private double load;
        private int aircraftTypeId;
        private double positionX;
        private double positionY;
        private double positionZ;
        private AircraftType aircraftType;
        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void OnPropertyChanging(string propertyName)
        {
                // The event field is null while nothing is subscribed, so the check avoids
                // invoking a null delegate.
                if (PropertyChanging != null)
                {
                        PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
                }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
                if (PropertyChanged != null)
                {
                        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
        }
        /// <summary>
        /// Like every stored property below, the setter does nothing when the new value equals the
        /// current one; otherwise it raises PropertyChanging, assigns, then raises PropertyChanged.
        /// </summary>
        public virtual int Id
        {
                get
                {
                        return this.id;
                }
                set
                {
                        if (this.id != value)
                        {
                                this.OnPropertyChanging("Id");
                                this.id = value;
                                OnPropertyChanged("Id");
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
                                OnPropertyChanged("Name");
                        }
                }
        }
        /// <summary>
        /// Setting Load directly leaves LoadInPounds and LoadInKilograms unchanged; only those two
        /// setters push a value into Load.
        /// </summary>
        public virtual double Load
        {
                get
                {
                        return this.load;
                }
                set
                {
                        if (this.load != value)
                        {
                                this.OnPropertyChanging("Load");
                                this.load = value;
                                OnPropertyChanged("Load");
                        }
                }
        }
        public virtual int AircraftTypeId
        {
                get
                {
                        return this.aircraftTypeId;
                }
                set
                {
                        if (this.aircraftTypeId != value)
                        {
                                this.OnPropertyChanging("AircraftTypeId");
                                this.aircraftTypeId = value;
                                OnPropertyChanged("AircraftTypeId");
                        }
                }
        }
        public virtual double PositionX
        {
                get
                {
                        return this.positionX;
                }
                set
                {
                        if (this.positionX != value)
                        {
                                this.OnPropertyChanging("PositionX");
                                this.positionX = value;
                                OnPropertyChanged("PositionX");
                        }
                }
        }
        public virtual double PositionY
        {
                get
                {
                        return this.positionY;
                }
                set
                {
                        if (this.positionY != value)
                        {
                                this.OnPropertyChanging("PositionY");
                                this.positionY = value;
                                OnPropertyChanged("PositionY");
                        }
                }
        }
        public virtual double PositionZ
        {
                get
                {
                        return this.positionZ;
                }
                set
                {
                        if (this.positionZ != value)
                        {
                                this.OnPropertyChanging("PositionZ");
                                this.positionZ = value;
                                OnPropertyChanged("PositionZ");
                        }
                }
        }
        /// <summary>
        /// Assigning an AircraftType does not change AircraftTypeId, and setting AircraftTypeId
        /// does not change this reference, so callers must keep the two consistent.
        /// </summary>
        public virtual AircraftType AircraftType
        {
                get
                {
                        return this.aircraftType;
                }
                set
                {
                        if (this.aircraftType != value)
                        {
                                this.OnPropertyChanging("AircraftType");
                                this.aircraftType = value;
                                OnPropertyChanged("AircraftType");
                        }
                }
        }


    /// <summary>
    /// Leaves every field at its default: zero numbers, a null name and no aircraft type.
    /// </summary>
    public PayloadStation()
    {
    }

    /// <summary>
    /// Writes fields directly, so no change events fire and LoadInPounds and LoadInKilograms stay
    /// at zero; a null loads string throws when Split is called.
    /// </summary>
    public PayloadStation(string name, string loads)
    {
      this.name = name;

      string[] data = loads.Split(',');
      // With fewer than four parts, for example "500,1.2", the load and all three coordinates are
      // set to zero. With "500,1.2,0,-3.5" the load is 500 and X, Y and Z are 1.2, 0 and -3.5; any
      // fifth or later part is ignored.
      if (data.Length < 4)
      {
        this.load = this.positionX = this.positionY = this.positionZ = 0;
      }
      else
      {
        this.load = data[0].ToDouble();
        this.positionX = data[1].ToDouble();
        this.positionY = data[2].ToDouble();
        this.positionZ = data[3].ToDouble();
      }
    }

    /// <summary>
    /// Copies name, load and position but not Id, AircraftTypeId or AircraftType; both unit fields
    /// are derived from the source's Load, not from its LoadInPounds, and no events fire.
    /// </summary>
    public PayloadStation(PayloadStation p)
    {
      name = p.name;
      load = p.load;
      loadInPounds = p.load;
      loadInKilograms = p.load*FuelTank.KilogramsPerPound;
      positionX = p.positionX;
      positionY = p.positionY;
      positionZ = p.positionZ;
    }

    public const string LoadInPoundsPropertyName = "LoadInPounds";
    private double loadInPounds;

    public double LoadInPounds
    {
      get
      {
        return loadInPounds;
      }
      set
      {
        // Returning while changingLoadInPounds is set is what ends the round trip through
        // LoadInKilograms, whose setter assigns LoadInPounds again.
        if (loadInPounds == value || changingLoadInPounds)
          return;

        OnPropertyChanging(LoadInPoundsPropertyName);
        changingLoadInPounds = true;
        
        loadInPounds = value;
        // Goes through the Load setter, so Load raises its own events nested inside this
        // property's events.
        Load = value;
        LoadInKilograms = value * FuelTank.KilogramsPerPound;

        changingLoadInPounds = false;
        OnPropertyChanged(LoadInPoundsPropertyName);
      }
    }

    /// <summary>
    /// True only while the LoadInPounds setter is assigning the other properties.
    /// </summary>
    private bool changingLoadInPounds;

    public const string LoadInKilogramsPropertyName = "LoadInKilograms";
    private double loadInKilograms;

    public double LoadInKilograms
    {
      get
      {
        return loadInKilograms;
      }
      set
      {
        // Setting 10 kg stores 10, then sets LoadInPounds to 10 / KilogramsPerPound, which also
        // sets Load; that setter then assigns LoadInKilograms again, and this flag makes that call
        // return, so the kilogram value stays exactly 10 despite any rounding on the way back.
        if (loadInKilograms == value || changingLoadInKilograms)
          return;

        // Events come out nested: kilograms changing, pounds changing, the Load events, pounds
        // changed, then kilograms changed.
        OnPropertyChanging(LoadInKilogramsPropertyName);
        changingLoadInKilograms = true;

        loadInKilograms = value;
         LoadInPounds = value / FuelTank.KilogramsPerPound;

        changingLoadInKilograms = false;
        OnPropertyChanged(LoadInKilogramsPropertyName);
      }
    }

    private bool changingLoadInKilograms;
  }
}
