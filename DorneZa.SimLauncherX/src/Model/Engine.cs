/*
 * Holds an engine's position in three dimensions and the aircraft type it belongs to, kept both as
 * a numeric key and as an object reference. Each property setter compares the incoming value with
 * the stored one and, only when they differ, raises PropertyChanging, stores the value, then
 * raises PropertyChanged, so listeners see the old value first and the new one after.
 */
using System.ComponentModel;
using Telerik.OpenAccess;
using Telerik.OpenAccess.RT.OID;
namespace DorneZa.SimLauncherX.Model {
  public class Engine: INotifyPropertyChanging, INotifyPropertyChanged
  {
    #region Container Property Fields

    private int id;
    private double positionX;
    private double positionY;
    private double positionZ;
    /// <summary>
    /// The key and the reference are stored separately, and neither setter updates the other, so
    /// callers must keep them matching.
    /// </summary>
    private int aircraftTypeId;
    private AircraftType aircraftType;

    public virtual int Id
    {
      get { return this.id; }
      set
      {
        if (this.id != value)
        {
          this.OnPropertyChanging("Id");
          this.id = value;
          this.OnPropertyChanged("Id");
        }
      }
    }

    public virtual double PositionX
    {
      get { return this.positionX; }
      set
      {
        // Uses double inequality, so assigning NaN over a stored NaN still counts as a change and
        // raises both events.
        if (this.positionX != value)
        {
          this.OnPropertyChanging("PositionX");
          this.positionX = value;
          this.OnPropertyChanged("PositionX");
        }
      }
    }

    public virtual double PositionY
    {
      get { return this.positionY; }
      set
      {
        if (this.positionY != value)
        {
          this.OnPropertyChanging("PositionY");
          this.positionY = value;
          this.OnPropertyChanged("PositionY");
        }
      }
    }

    public virtual double PositionZ
    {
      get { return this.positionZ; }
      set
      {
        if (this.positionZ != value)
        {
          this.OnPropertyChanging("PositionZ");
          this.positionZ = value;
          this.OnPropertyChanged("PositionZ");
        }
      }
    }

    public virtual int AircraftTypeId
    {
      get { return this.aircraftTypeId; }
      set
      {
        if (this.aircraftTypeId != value)
        {
          this.OnPropertyChanging("AircraftTypeId");
          this.aircraftTypeId = value;
          this.OnPropertyChanged("AircraftTypeId");
        }
      }
    }

    public virtual AircraftType AircraftType
    {
      get { return this.aircraftType; }
      set
      {
        // The object casts force a reference comparison: an equal but distinct AircraftType
        // instance still raises events, while reassigning the same instance raises none.
        if ((object)this.aircraftType != (object)value)
        {
          this.OnPropertyChanging("AircraftType");
          this.aircraftType = value;
          this.OnPropertyChanged("AircraftType");
        }
      }
    }

    #endregion

    #region Container Property Change Notification

    public event PropertyChangingEventHandler PropertyChanging;

    protected virtual void OnPropertyChanging(string propertyName)
    {
      // With no subscribers nothing is raised and no event arguments are created.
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

    #endregion

    /// <summary>
    /// All fields start at their defaults: zero ids and positions, and a null aircraft type.
    /// </summary>
    public Engine()
    {
    }
  }
}
