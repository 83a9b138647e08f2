using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Model
{
  /// <summary>
  /// Class that defines the vspeeds of an aircraft
  /// </summary>
  public class VSpeeds : DorneZa.SimLauncherX.Common.ObservableINotifyDataErrorInfoObject
  {
    /// <summary>
    /// The <see cref="IsDirty" /> property's name.
    /// </summary>
    public const string IsDirtyPropertyName = "IsDirty";

    /// <summary>
    /// Stores the clone dirty state.
    /// </summary>
    private bool isDirty = false;

    /// <summary>
    /// Sets and gets the IsDirty property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsDirty
    {
      get
      {
        return this.isDirty;
      }

      set
      {
        // This guard keeps repeated writes of the same value from raising change events again.
        if (this.isDirty == value)
        {
          return;
        }

        RaisePropertyChanging(IsDirtyPropertyName);
        this.isDirty = value;
        RaisePropertyChanged(IsDirtyPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Vs0" /> property's name.
    /// </summary>
    public const string Vs0PropertyName = "Vs0";

    /// <summary>
    /// Stores the  Vs0 speed.
    /// </summary>
    private double vs0;

    /// <summary>
    /// Sets and gets the Vs0 property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public double Vs0
    {
      get
      {
        return this.vs0;
      }

      set
      {
        // Writing an unchanged value returns early, so it neither marks the object dirty nor
        // triggers a new validation.
        if (this.vs0 == value)
        {
          return;
        }

        RaisePropertyChanging(Vs0PropertyName);
        this.vs0 = value;
        // Marking dirty here raises the IsDirty change events before this property's own
        // PropertyChanged. Setters only ever set it to true; clearing it is left to the caller.
        this.IsDirty = true;

        // validation
        this.Validate();

        RaisePropertyChanged(Vs0PropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Vs" /> property's name.
    /// </summary>
    public const string VsPropertyName = "Vs";

    /// <summary>
    /// Stores  the Vs speed.
    /// </summary>
    private double vs;

    /// <summary>
    /// Sets and gets the Vs property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public double Vs
    {
      get
      {
        return this.vs;
      }

      set
      {
        if (this.vs == value)
        {
          return;
        }

        RaisePropertyChanging(VsPropertyName);
        this.vs = value;
        this.IsDirty = true;

        // validation
        this.Validate();

        RaisePropertyChanged(VsPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Vfe" /> property's name.
    /// </summary>
    public const string VfePropertyName = "Vfe";

    /// <summary>
    /// Stores the Vfe speed.
    /// </summary>
    private double vfe = -30;

    /// <summary>
    /// Sets and gets the Vfe property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public double Vfe
    {
      get
      {
        return this.vfe;
      }

      set
      {
        if (this.vfe == value)
        {
          return;
        }

        RaisePropertyChanging(VfePropertyName);
        this.vfe = value;
        this.IsDirty = true;

        // validation
        this.Validate();

        RaisePropertyChanged(VfePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Vno" /> property's name.
    /// </summary>
    public const string VnoPropertyName = "Vno";

    /// <summary>
    /// Stores the Vno speed.
    /// </summary>
    private double vno;

    /// <summary>
    /// Sets and gets the Vno property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public double Vno
    {
      get
      {
        return this.vno;
      }

      set
      {
        if (this.vno == value)
        {
          return;
        }

        RaisePropertyChanging(VnoPropertyName);
        this.vno = value;
        this.IsDirty = true;

        // validation
        this.Validate();

        RaisePropertyChanged(VnoPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Vne" /> property's name.
    /// </summary>
    public const string VnePropertyName = "Vne";

    /// <summary>
    /// Stores the Vne speed.
    /// </summary>
    private double vne;

    /// <summary>
    /// Sets and gets the Vne property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public double Vne
    {
      get
      {
        return this.vne;
      }

      set
      {
        if (this.vne == value)
        {
          return;
        }

        RaisePropertyChanging(VnePropertyName);
        this.vne = value;
        this.IsDirty = true;

        // validation
        this.Validate();

        RaisePropertyChanged(VnePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="Vmaxvsi" /> property's name.
    /// </summary>
    public const string VmaxvsiPropertyName = "Vmaxvsi";

    /// <summary>
    /// Stores the maximum VSI speed.
    /// </summary>
    private double vmaxvsi;

    /// <summary>
    /// Sets and gets the Vmaxvsi property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public double Vmaxvsi
    {
      get
      {
        return this.vmaxvsi;
      }

      set
      {
        if (this.vmaxvsi == value)
        {
          return;
        }

        RaisePropertyChanging(VmaxvsiPropertyName);
        this.vmaxvsi = value;
        this.IsDirty = true;

        // validation
        this.Validate();

        RaisePropertyChanged(VmaxvsiPropertyName);
      }
    }

    /// <summary>
    /// Creates a copy
/// </summary>
    /// <returns></returns>
    public VSpeeds Clone()
    {
      // The shallow copy carries over the current dirty flag with the speeds, so a clone of an
      // edited object starts out dirty.
      return this.MemberwiseClone() as VSpeeds;
    }

    /// <summary>
    /// Validates the internal state
    /// </summary>
    public void Validate()
    {
      // reset all errors 
      this.ClearErrors(null);

      // a reusable list for errors
      List<string> tmpErrors = new List<string>();

      // validate Vs0 speed
      if (vs0 < 0)
        tmpErrors.Add("Vs0 cannot be less than 0 knots");
      // Errors are cleared and then rebuilt for every field on each run, so fields that are valid
      // end up with an empty list instead of keeping old messages.
      SetErrors(VSpeeds.Vs0PropertyName, tmpErrors);

      // validate Vs speed
      tmpErrors = new List<string>();
      // The speeds form a chain, Vs0 <= Vs <= Vfe <= Vno <= Vne. Each field is only compared with
      // the one directly below it, and the error goes on the higher speed. For example, Vs0 = 50
      // and Vs = 40 flags Vs, not Vs0.
      if (vs < 0)
        tmpErrors.Add("Vs cannot be less than 0 knots");
      else if (vs < vs0)
        tmpErrors.Add("Vs cannot be less than Vs0");
      // A new list is made for each field rather than clearing this one, so every field is given
      // its own list instance.
      SetErrors(VSpeeds.VsPropertyName, tmpErrors);

      // validate Vfe speed
      tmpErrors = new List<string>();
      // A negative value reports only the "less than 0" message. The ordering check is skipped
      // until the value is non-negative.
      if (vfe < 0)
        tmpErrors.Add("Vfe cannot be less than 0 knots");
      else if (vfe < vs)
        tmpErrors.Add("Vfe cannot be less than Vs");
      SetErrors(VSpeeds.VfePropertyName, tmpErrors);

      // validate Vno speed
      tmpErrors = new List<string>();
      if (vno < 0)
        tmpErrors.Add("Vno cannot be less than 0 knots");
      else if (vno < vfe)
        tmpErrors.Add("Vno cannot be less than Vfe");
      // The ordering rule applies only to neighbours. For example, Vs0 = 60, Vs = 70, Vfe = 50
      // flags Vfe, even though Vs0 itself is within its limits.
      SetErrors(VSpeeds.VnoPropertyName, tmpErrors);

      // validate Vne speed
      tmpErrors = new List<string>();
      if (vne < 0)
        tmpErrors.Add("Vne cannot be less than 0 knots");
      else if (vne < vno)
        tmpErrors.Add("Vne cannot be less than Vno");
      SetErrors(VSpeeds.VnePropertyName, tmpErrors);

      // validate Vmaxvsi speed
      tmpErrors = new List<string>();
      // The maximum VSI is in ft/min rather than knots and is not part of the speed chain. Any
      // value under 2000, including 0, is reported.
      if (vmaxvsi < 2000)
        tmpErrors.Add("Maximum VSI speed cannot be less than 2000 ft/min");
      SetErrors(VSpeeds.VmaxvsiPropertyName, tmpErrors);
    }

  }
}
