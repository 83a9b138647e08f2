/*
 * Holds one fuel tank of an aircraft type: its position, usable and unusable capacity, fuel type,
 * and a fill level shown in five linked units. Setting any one of PercentageFull, FuelInGallons,
 * FuelInLiters, FuelInPounds or FuelInKilograms recomputes the next in a ring (percent → gallons →
 * liters → pounds → kilograms → percent), and a per-property busy flag stops the ring when it
 * comes back to where it started. The persistent properties do not read their fields directly;
 * they go through static OpenAccessEnhancedGet/Set helpers. When an OpenAccess state manager is
 * attached, those helpers route reads and writes through it by slot number, so the slot order 0–9
 * must agree across the helpers, the ReplaceField/ProvideField switches and the static registry.
 * Save writes only the fill percentage into a SimIniData under the tank type's NameInFltFile key.
 */
#pragma warning disable 1591

namespace DorneZa.SimLauncherX.Model
{
	using System;
	using System.ComponentModel;
	using System.Linq;
	using GalaSoft.MvvmLight;
	using DorneZa.SimLauncherX.Model.Common;
	using DorneZa.Utilities;
	
	
	/// <summary>
	/// Fill-level properties and FuelType are plain fields that the persistence registry never
	/// sees; only the ten fields listed in the static constructor are stored.
	/// </summary>
	public class FuelTank : ObservableObject, INotifyPropertyChanging, INotifyPropertyChanged, global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
	{
		/// <summary>
		/// Fixed conversion factors used by the unit ring; pounds depend on fuel type, so AvGas and
		/// JetA carry separate densities per gallon.
		/// </summary>
		public const double AvGasPoundsPerGallon = 6.02;
		public const double JetAPoundsPerGallon = 6.74;
		public const double KilogramsPerPound = 0.453592;
		public const double LitersPerGallon = 3.78541;

		/// <summary>
		/// Backing fields for the persistent properties; when a state manager is attached, it may
		/// hold newer values than these.
		/// </summary>
		private int id;
		private double usableCapacity;
		private double unusableCapacity;
		private FuelTankTypes fuelTankTypeId;
		private int aircraftTypeId;
		private double positionX;
		private double positionY;
		private double positionZ;
		private FuelTankType fuelTankType;
		private AircraftType aircraftType;

		public const string FuelTypePropertyName = "FuelType";
		/// <summary>
		/// New tanks start as AvGas. Changing this later does not recompute the stored pound or
		/// kilogram amounts; they change only on the next fill update.
		/// </summary>
		private FuelTypes fuelType = FuelTypes.AvGas;

        /// <summary>
        /// The FuelType property sets and gets the FuelType of the FuelTank instance.
        /// </summary>
        public FuelTypes FuelType
		{
			get
			{
				return fuelType;
			}
			
            set
			{
				// Equal values return early, so no PropertyChanging/PropertyChanged pair is raised
				// for a no-op set.
				if (fuelType == value)
				{
					return;
				}
				
                OnPropertyChanging(FuelTypePropertyName);
				this.fuelType = value;
				OnPropertyChanged(FuelTypePropertyName);
			}
		}

        /// <summary>
        /// Used by the persistence layer through OpenAccessEnhancedCreateInstance and
        /// OpenAccessEnhancedNewInstance, so it must stay parameterless.
        /// </summary>
        public FuelTank()
		{ 
        }

		/// <summary>
		/// Builds a tank from a comma-separated text line plus a tank type looked up in the
		/// database; the fill level starts at zero.
		/// </summary>
		public FuelTank(SimLauncherDatabase dbContext, FuelTankTypes ftt, string capacity) 
		{
			// FirstOrDefault yields null when no FuelTankType row has this Type, leaving
			// FuelTankType null; Save dereferences it and would then throw.
			this.FuelTankType = dbContext.FuelTankTypes.Where(t => t.Type == ftt).FirstOrDefault();
			// Fields are expected in the order X, Y, Z, usable, unusable; for "1.5,0,-2,25,1", the
			// tank sits at (1.5, 0, -2) with 25 usable and 1 unusable.
			string[] values = capacity.Split(',');
			// Any line with fewer than five parts, including an empty string (one part), leaves
			// position and both capacities at zero; parts beyond the fifth are ignored.
			if (values.Length < 5)
			{
				UnusableCapacity = 0;
				UsableCapacity = 0;
				PositionZ = 0;
				PositionY = 0;
				PositionX = 0;
			}
			else {
				PositionX = values[0].ToDouble();
				PositionY = values[1].ToDouble();
				PositionZ = values[2].ToDouble();
				UsableCapacity = values[3].ToDouble();
				UnusableCapacity = values[4].ToDouble();
			}
		}

		/// <summary>
		/// Copies the tank type reference, position and both capacities from t; Id, AircraftType,
		/// FuelType and the fill level are left at their defaults.
		/// </summary>
		public FuelTank(FuelTank t)
		{
			FuelTankType = t.FuelTankType;
			PositionX = t.PositionX;
			PositionY = t.PositionY;
			PositionZ = t.PositionZ;
			UsableCapacity = t.UsableCapacity;
			UnusableCapacity = t.UnusableCapacity;
		}

		public const string PercentageFullPropertyName = "PercentageFull";
		/// <summary>
		/// Only PercentageFull is written by Save; the other four amounts are derived from it.
		/// </summary>
		private double percentageFull;
		/// <summary>
		/// Set while this setter is pushing a new value round the ring, so the call that comes back
		/// from FuelInKilograms returns at once instead of recursing.
		/// </summary>
		private bool changingPercentageFull;

        /// <summary>
        /// The PercentageFull property sets and gets the PercentageFull of the FuelTank instance.
        /// </summary>
        public double PercentageFull
		{
			get
			{
				return percentageFull;
			}
			
            set
			{
				// The busy check comes before any event, so the echo from FuelInKilograms raises
				// nothing and does not overwrite the percentage the caller set.
				if (percentageFull == value || changingPercentageFull)
				{
					return;
				}
				
                OnPropertyChanging(PercentageFullPropertyName);
				// The flag must be raised before FuelInGallons is assigned, because that
				// assignment re-enters this setter through the whole ring.
				changingPercentageFull = true;
				this.percentageFull = value;
				// Example: 50 percent of 50 usable gallons gives 25 gallons, then 94.64 liters,
				// 150.5 pounds of AvGas and 68.27 kg, which maps back to 50 percent.
				this.FuelInGallons = percentageFull * UsableCapacity / 100; 
				// Because the flag is cleared only after the ring finishes, PropertyChanged events
				// arrive inner-first (pounds, liters, gallons, then this one).
				changingPercentageFull = false;
				OnPropertyChanged(PercentageFullPropertyName);
				
			}
		}

		public const string FuelInGallonsPropertyName = "FuelInGallons";
		private double fuelInGallons;
		/// <summary>
		/// Guards this setter against re-entry while it drives FuelInLiters and the rest of the
		/// ring.
		/// </summary>
		private bool changingFuelInGallons;

        /// <summary>
        /// The FuelInGallons property sets and gets the FuelInGallons of the FuelTank instance.
        /// </summary>
        public double FuelInGallons
		{
			get
			{
				return fuelInGallons;
			}
			
            set
			{
				if (fuelInGallons == value || changingFuelInGallons)
				{
					return;
				}
				
                OnPropertyChanging(FuelInGallonsPropertyName);
				changingFuelInGallons = true;
				this.fuelInGallons = value;
				// A gallon is 3.78541 liters, so 25 gallons becomes 94.63525 liters; that
				// assignment continues on to pounds and kilograms.
				this.FuelInLiters = fuelInGallons * LitersPerGallon;
				changingFuelInGallons = false;
				OnPropertyChanged(FuelInGallonsPropertyName);

				
			}
		}

		public const string FuelInLitersPropertyName = "FuelInLiters";
		private double fuelInLiters;
		private bool changingFuelInLiters;

        /// <summary>
        /// The FuelInLiters property sets and gets the FuelInLiters of the FuelTank instance.
        /// </summary>
        public double FuelInLiters
		{
			get
			{
				return fuelInLiters;
			}
			
            set
			{
				if (fuelInLiters == value || changingFuelInLiters)
				{
					return;
				}
				
                OnPropertyChanging(FuelInLitersPropertyName);
				changingFuelInLiters = true;
				this.fuelInLiters = value;
				// Liters go back to gallons and then to pounds using the density for the current
				// FuelType; 94.63525 L of JetA gives 25 × 6.74 = 168.5 lb.
				this.FuelInPounds = fuelInLiters / LitersPerGallon * (fuelType == FuelTypes.AvGas ? AvGasPoundsPerGallon : JetAPoundsPerGallon);
				changingFuelInLiters = false;
				OnPropertyChanged(FuelInLitersPropertyName);

				
			}
		}

		public const string FuelinPoundsPropertyName = "FuelInPounds";
		private double fuelInPounds;
		private bool changingFuelInPounds;

        /// <summary>
        /// The FuelInPounds property sets and gets the FuelInPounds of the FuelTank instance.
        /// </summary>
        public double FuelInPounds
		{
			get
			{
				return fuelInPounds;
			}
			
            set
			{
				if (fuelInPounds == value || changingFuelInPounds)
				{
					return;
				}
				
                OnPropertyChanging(FuelinPoundsPropertyName);
				changingFuelInPounds = true;
				this.fuelInPounds = value;
				// 150.5 lb × 0.453592 gives 68.265596 kg; that assignment then reaches
				// PercentageFull, closing the ring.
				this.FuelInKilograms = fuelInPounds * KilogramsPerPound;
				changingFuelInPounds = false;
				OnPropertyChanged(FuelinPoundsPropertyName);

				
			}
		}

		public const string FuelInKilogramsPropertyName = "FuelInKilograms";
		private double fuelInKilograms;
		private bool changingFuelInKilograms;

        /// <summary>
        /// The FuelInKilograms property sets and gets the FuelInKilograms of the FuelTank instance.
        /// </summary>
        public double FuelInKilograms
		{
			get
			{
				return fuelInKilograms;
			}
			
            set
			{
				if (fuelInKilograms == value || changingFuelInKilograms)
				{
					return;
				}
				
                OnPropertyChanging(FuelInKilogramsPropertyName);
				changingFuelInKilograms = true;
				this.fuelInKilograms = value;
				// Kilograms are divided by the kilogram mass of a full usable tank: 0.453592 ×
				// 6.02 × 50 = 136.531192 kg, so 68.265596 kg gives 50. When the ring started
				// elsewhere, PercentageFull is busy and ignores this value; when a caller set
				// kilograms directly, this is where the percentage is derived.
				this.PercentageFull = 100 * fuelInKilograms / (KilogramsPerPound * (fuelType == FuelTypes.AvGas ? AvGasPoundsPerGallon : JetAPoundsPerGallon) * UsableCapacity);
				changingFuelInKilograms = false;
				OnPropertyChanged(FuelInKilogramsPropertyName);

				
			}
		}

		#region Persistent Properties

		public virtual int Id
		{
			get
			{
				// Unlike the other persistent getters, the Id getter never consults the state
				// manager; it returns the raw id field.
				return OpenAccessEnhancedGetid(this);
			}
			set
			{
				// The comparison reads through the state manager, so an unloaded value may be
				// fetched before deciding whether anything changed.
				if (OpenAccessEnhancedGetid(this) != value)
				{
					this.OnPropertyChanging("Id");
					OpenAccessEnhancedSetid(this, value);
					this.OnPropertyChanged("Id");
				}
			}
		}

		/// <summary>
		/// Capacity is in gallons: the unit ring multiplies and divides by it, and it is expected
		/// to be set before any fill level.
		/// </summary>
		public virtual double UsableCapacity
		{
			get
			{
				return OpenAccessEnhancedGetusableCapacity(this);
			}
			set
			{
				if (OpenAccessEnhancedGetusableCapacity(this) != value)
				{
					this.OnPropertyChanging("UsableCapacity");
					OpenAccessEnhancedSetusableCapacity(this, value);
					this.OnPropertyChanged("UsableCapacity");
				}
			}
		}

		public virtual double UnusableCapacity
		{
			get
			{
				return OpenAccessEnhancedGetunusableCapacity(this);
			}
			set
			{
				if (OpenAccessEnhancedGetunusableCapacity(this) != value)
				{
					this.OnPropertyChanging("UnusableCapacity");
					OpenAccessEnhancedSetunusableCapacity(this, value);
					this.OnPropertyChanged("UnusableCapacity");
				}
			}
		}

		public virtual FuelTankTypes FuelTankTypeId
		{
			get
			{
				return OpenAccessEnhancedGetfuelTankTypeId(this);
			}
			set
			{
				if (OpenAccessEnhancedGetfuelTankTypeId(this) != value)
				{
					this.OnPropertyChanging("FuelTankTypeId");
					OpenAccessEnhancedSetfuelTankTypeId(this, value);
					this.OnPropertyChanged("FuelTankTypeId");
				}
			}
		}

		public virtual int AircraftTypeId
		{
			get
			{
				return OpenAccessEnhancedGetaircraftTypeId(this);
			}
			set
			{
				if (OpenAccessEnhancedGetaircraftTypeId(this) != value)
				{
					this.OnPropertyChanging("AircraftTypeId");
					OpenAccessEnhancedSetaircraftTypeId(this, value);
					this.OnPropertyChanged("AircraftTypeId");
				}
			}
		}

		public virtual double PositionX
		{
			get
			{
				return OpenAccessEnhancedGetpositionX(this);
			}
			set
			{
				if (OpenAccessEnhancedGetpositionX(this) != value)
				{
					this.OnPropertyChanging("PositionX");
					OpenAccessEnhancedSetpositionX(this, value);
					this.OnPropertyChanged("PositionX");
				}
			}
		}

		public virtual double PositionY
		{
			get
			{
				return OpenAccessEnhancedGetpositionY(this);
			}
			set
			{
				if (OpenAccessEnhancedGetpositionY(this) != value)
				{
					this.OnPropertyChanging("PositionY");
					OpenAccessEnhancedSetpositionY(this, value);
					this.OnPropertyChanged("PositionY");
				}
			}
		}

		public virtual double PositionZ
		{
			get
			{
				return OpenAccessEnhancedGetpositionZ(this);
			}
			set
			{
				if (OpenAccessEnhancedGetpositionZ(this) != value)
				{
					this.OnPropertyChanging("PositionZ");
					OpenAccessEnhancedSetpositionZ(this, value);
					this.OnPropertyChanged("PositionZ");
				}
			}
		}

		public virtual FuelTankType FuelTankType
		{
			get
			{
				return OpenAccessEnhancedGetfuelTankType(this);
			}
			set
			{
				// Reference identity is the test, so assigning a different object with the same
				// data still raises change events and goes to the state manager.
				if (!object.ReferenceEquals(OpenAccessEnhancedGetfuelTankType(this), value))
				{
					this.OnPropertyChanging("FuelTankType");
					OpenAccessEnhancedSetfuelTankType(this, value);
					this.OnPropertyChanged("FuelTankType");
				}
			}
		}

		public virtual AircraftType AircraftType
		{
			get
			{
				return OpenAccessEnhancedGetaircraftType(this);
			}
			set
			{
				if (!object.ReferenceEquals(OpenAccessEnhancedGetaircraftType(this), value))
				{
					this.OnPropertyChanging("AircraftType");
					OpenAccessEnhancedSetaircraftType(this, value);
					this.OnPropertyChanged("AircraftType");
				}
			}
		}
		#endregion

		#region Property change logic
				
		public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raised by every setter in this class before the value changes, including each nested
		/// step of the unit ring.
		/// </summary>
		protected virtual void OnPropertyChanging(string propertyName)
		{
			if (this.PropertyChanging != null)
			{
				this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Setters raise this only after the new value is stored, so handlers reading the property
		/// see the updated value.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		/// <summary>
		/// Writes one value: the raw percentage field, keyed by the tank type's NameInFltFile,
		/// under the "Fuel.0" name; FuelTankType must be non-null.
		/// </summary>
		public void Save(SimIniData f)
		{
			f.Write<double>($"Fuel.0", this.FuelTankType.NameInFltFile, percentageFull);
		}

		#region OpenAccessEnhanced Infrastructure
		
		/// <summary>
		/// The status queries that follow all report false, or return null, while no state manager
		/// is attached, as with a tank built by a plain constructor.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsPersistent(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsTransactional(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsNew(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDirty(string fieldName)
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsDeleted(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string fieldName)
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return;
			}
			this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			return this.OpenAccessEnhancedStateManager.GetObjectId(this);
		}
		#endregion
		
		#region Managed Fields and Properties
        /// <summary>
        /// Object-reference getters skip the flags check that the scalar getters make, and go
        /// straight to the state manager whenever one is attached.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static DorneZa.SimLauncherX.Model.AircraftType OpenAccessEnhancedGetaircraftType(FuelTank owner)
		{
			global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
			if ((_oatmp != null))
			{
				// Slot numbers are this field's fixed position (0 here) plus the inherited field
				// count; the same number must appear in the registry array and in both switches.
				int _oafieldNo = 0 + OpenAccessEnhancedInheritedFieldCount;
				if (!_oatmp.IsLoaded(owner, _oafieldNo))
				{
					// If the slot is not yet loaded, the state manager supplies the value; the
					// current field is passed in as well.
					return ((DorneZa.SimLauncherX.Model.AircraftType)(_oatmp.GetObjectField(owner, _oafieldNo, owner.aircraftType)));
				}
			}
			// With no state manager, or once the slot is loaded, the plain field holds the current
			// value.
			return owner.aircraftType;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetaircraftType(FuelTank owner, DorneZa.SimLauncherX.Model.AircraftType value)
		{
			global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
			if ((_oatmp != null))
			{
				// An attached manager receives both the old and the new value and takes over the
				// store, which lets it track the change.
				_oatmp.SetObjectField(owner, 0 + OpenAccessEnhancedInheritedFieldCount, owner.aircraftType, value);
			}
			else
			{
				owner.aircraftType = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetaircraftTypeId(FuelTank owner)
		{
			// Scalar getters go to the state manager only when the flags are positive; zero or
			// negative flags read the field directly.
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 1 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						return (_oatmp.GetField<int>(owner, _oafieldNo, owner.aircraftTypeId));
					}
				}
			}
			return owner.aircraftTypeId;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetaircraftTypeId(FuelTank owner, int value)
		{
			// Scalar setters test for nonzero flags, not positive ones, so a negative flag value
			// still routes writes through an attached manager.
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<int>(owner, 1 + OpenAccessEnhancedInheritedFieldCount, owner.aircraftTypeId, value);
				}
				else
				{
					owner.aircraftTypeId = value;
				}
			}
			else
			{
				owner.aircraftTypeId = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static DorneZa.SimLauncherX.Model.FuelTankType OpenAccessEnhancedGetfuelTankType(FuelTank owner)
		{
			global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
			if ((_oatmp != null))
			{
				int _oafieldNo = 2 + OpenAccessEnhancedInheritedFieldCount;
				if (!_oatmp.IsLoaded(owner, _oafieldNo))
				{
					return ((DorneZa.SimLauncherX.Model.FuelTankType)(_oatmp.GetObjectField(owner, _oafieldNo, owner.fuelTankType)));
				}
			}
			return owner.fuelTankType;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetfuelTankType(FuelTank owner, DorneZa.SimLauncherX.Model.FuelTankType value)
		{
			global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
			if ((_oatmp != null))
			{
				_oatmp.SetObjectField(owner, 2 + OpenAccessEnhancedInheritedFieldCount, owner.fuelTankType, value);
			}
			else
			{
				owner.fuelTankType = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static DorneZa.SimLauncherX.Model.FuelTankTypes OpenAccessEnhancedGetfuelTankTypeId(FuelTank owner)
		{
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 3 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						// The enum is stored as an int, so the value is cast to int for the
						// manager and cast back on the way out.
						return ((DorneZa.SimLauncherX.Model.FuelTankTypes)(_oatmp.GetField<int>(owner, _oafieldNo, ((int)(owner.fuelTankTypeId)))));
					}
				}
			}
			return owner.fuelTankTypeId;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetfuelTankTypeId(FuelTank owner, DorneZa.SimLauncherX.Model.FuelTankTypes value)
		{
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<int>(owner, 3 + OpenAccessEnhancedInheritedFieldCount, ((int)(owner.fuelTankTypeId)), ((int)(value)));
				}
				else
				{
					owner.fuelTankTypeId = value;
				}
			}
			else
			{
				owner.fuelTankTypeId = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetid(FuelTank owner)
		{
			// Reads the key directly; the key is set by
			// OpenAccessEnhancedCopyKeyFieldsFromObjectId or by a replace call for slot 4.
			return owner.id;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetid(FuelTank owner, int value)
		{
			global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
			if ((_oatmp != null))
			{
				// Slot 4 is the key field, and it is the one that IntIdentity reads and writes.
				_oatmp.SetField<int>(owner, 4 + OpenAccessEnhancedInheritedFieldCount, owner.id, value);
			}
			else
			{
				owner.id = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetpositionX(FuelTank owner)
		{
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 5 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						return (_oatmp.GetField<double>(owner, _oafieldNo, owner.positionX));
					}
				}
			}
			return owner.positionX;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetpositionX(FuelTank owner, double value)
		{
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<double>(owner, 5 + OpenAccessEnhancedInheritedFieldCount, owner.positionX, value);
				}
				else
				{
					owner.positionX = value;
				}
			}
			else
			{
				owner.positionX = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetpositionY(FuelTank owner)
		{
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 6 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						return (_oatmp.GetField<double>(owner, _oafieldNo, owner.positionY));
					}
				}
			}
			return owner.positionY;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetpositionY(FuelTank owner, double value)
		{
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<double>(owner, 6 + OpenAccessEnhancedInheritedFieldCount, owner.positionY, value);
				}
				else
				{
					owner.positionY = value;
				}
			}
			else
			{
				owner.positionY = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetpositionZ(FuelTank owner)
		{
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 7 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						return (_oatmp.GetField<double>(owner, _oafieldNo, owner.positionZ));
					}
				}
			}
			return owner.positionZ;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetpositionZ(FuelTank owner, double value)
		{
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<double>(owner, 7 + OpenAccessEnhancedInheritedFieldCount, owner.positionZ, value);
				}
				else
				{
					owner.positionZ = value;
				}
			}
			else
			{
				owner.positionZ = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetunusableCapacity(FuelTank owner)
		{
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 8 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						return (_oatmp.GetField<double>(owner, _oafieldNo, owner.unusableCapacity));
					}
				}
			}
			return owner.unusableCapacity;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetunusableCapacity(FuelTank owner, double value)
		{
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<double>(owner, 8 + OpenAccessEnhancedInheritedFieldCount, owner.unusableCapacity, value);
				}
				else
				{
					owner.unusableCapacity = value;
				}
			}
			else
			{
				owner.unusableCapacity = value;
			}
		}

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetusableCapacity(FuelTank owner)
		{
			if ((owner.OpenAccessEnhancedFlags > 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					int _oafieldNo = 9 + OpenAccessEnhancedInheritedFieldCount;
					if (!_oatmp.IsLoaded(owner, _oafieldNo))
					{
						return (_oatmp.GetField<double>(owner, _oafieldNo, owner.usableCapacity));
					}
				}
			}
			return owner.usableCapacity;
        }

		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetusableCapacity(FuelTank owner, double value)
		{
			if ((owner.OpenAccessEnhancedFlags != 0))
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager _oatmp = owner.OpenAccessEnhancedStateManager;
				if ((_oatmp != null))
				{
					_oatmp.SetField<double>(owner, 9 + OpenAccessEnhancedInheritedFieldCount, owner.usableCapacity, value);
				}
				else
				{
					owner.usableCapacity = value;
				}
			}
			else
			{
				owner.usableCapacity = value;
			}
		}
		#endregion
		
		#region Instance State management methods
		
        /// <summary>
        /// The state manager link is marked non-serialized, so a serialized copy starts detached
        /// and behaves as a plain object.
        /// </summary>
        [global::System.NonSerializedAttribute()]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected global::Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
		
		/// <summary>
		/// Cached flags from the state manager; the scalar accessors read them to choose between
		/// the field and the manager.
		/// </summary>
		[global::System.NonSerializedAttribute()]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected short OpenAccessEnhancedFlags;
		
		/// <summary>
		/// On first attach the manager is stored as given; after that, the current manager decides
		/// what replaces it and may keep itself.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
		{
			if ((this.OpenAccessEnhancedStateManager == null))
			{
				this.OpenAccessEnhancedStateManager = stateManager;
			}
			else
			{
				this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
		{
			// Cases must match the slot numbers used in the accessor helpers; a new persistent
			// field needs a case here, in ProvideField, in the registry and in the slot count.
			switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount))
			{
				case 0:
					// The state manager pushes a loaded or refreshed value straight into the
					// backing field, bypassing the property setter and its change events.
					this.aircraftType = ((DorneZa.SimLauncherX.Model.AircraftType)(this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber)));
					break;
				case 1:
					this.aircraftTypeId = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 2:
					this.fuelTankType = ((DorneZa.SimLauncherX.Model.FuelTankType)(this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber)));
					break;
				case 3:
					this.fuelTankTypeId = ((DorneZa.SimLauncherX.Model.FuelTankTypes)(this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber)));
					break;
				case 4:
					this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 5:
					this.positionX = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 6:
					this.positionY = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 7:
					this.positionZ = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 8:
					this.unusableCapacity = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 9:
					this.usableCapacity = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				// Any slot outside 0–9 after subtracting the inherited count ends in a
				// MemberAccessException.
				default:
					throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
		{
			// The reverse of ReplaceField: hands the raw field value for the requested slot to the
			// state manager, with the same slot mapping.
			switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount))
			{
				case 0:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.aircraftType);
					break;
				case 1:
					this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.aircraftTypeId);
					break;
				case 2:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.fuelTankType);
					break;
				case 3:
					this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, ((int)(this.fuelTankTypeId)));
					break;
				case 4:
					this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
					break;
				case 5:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.positionX);
					break;
				case 6:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.positionY);
					break;
				case 7:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.positionZ);
					break;
				case 8:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.unusableCapacity);
					break;
				case 9:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.usableCapacity);
					break;
				default:
					throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize()
		{
			// A detached object has nothing to prepare, so this returns quietly.
			if ((this.OpenAccessEnhancedStateManager == null))
			{
				return;
			}
			this.OpenAccessEnhancedStateManager.PreSerialize(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			if ((this.OpenAccessEnhancedStateManager == null))
			{
				return;
			}
			// This refreshes the flags that the scalar accessors read; it has no effect until a
			// state manager has been attached.
			this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
		{
			// Applies the slots in array order; one bad number throws, and the slots before it are
			// already replaced.
			for (int i = 0; (i < fieldNumbers.Length); i = (i + 1))
			{
				OpenAccessEnhancedReplaceField(fieldNumbers[i]);
			}
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
		{
			for (int i = 0; (i < fieldNumbers.Length); i = (i + 1))
			{
				OpenAccessEnhancedProvideField(fieldNumbers[i]);
			}
		}
		#endregion
		
		#region OpenAccessEnhanced Infrastructure Initalization
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
		{
			// Factory handed to the registry, letting the persistence layer create tanks without
			// reflection on constructors.
			DorneZa.SimLauncherX.Model.FuelTank result_ = new DorneZa.SimLauncherX.Model.FuelTank();
			return result_;
		}
		
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		static FuelTank()
		{
			// Each index of this array is the slot number used everywhere else, so entry order
			// must follow the field numbering 0–9.
			Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] registryFieldInfos_ = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
			registryFieldInfos_[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("aircraftType", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, false, false, "AircraftType");
			registryFieldInfos_[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("aircraftTypeId", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "AircraftTypeId");
			registryFieldInfos_[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("fuelTankType", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, false, false, "FuelTankType");
			registryFieldInfos_[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("fuelTankTypeId", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "FuelTankTypeId");
			// The id entry differs from the others in the first flag, and id is the field that
			// IntIdentity uses as the key.
			registryFieldInfos_[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("id", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), true, false, false, "Id");
			registryFieldInfos_[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("positionX", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "PositionX");
			registryFieldInfos_[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("positionY", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "PositionY");
			registryFieldInfos_[7] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("positionZ", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "PositionZ");
			registryFieldInfos_[8] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("unusableCapacity", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "UnusableCapacity");
			registryFieldInfos_[9] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTank).GetField("usableCapacity", System.Reflection.BindingFlags.DeclaredOnly|System.Reflection.BindingFlags.Instance|System.Reflection.BindingFlags.NonPublic), false, true, false, "UsableCapacity");
			// Registers the type with an int-based identity, the ten field descriptions and the
			// factory; this runs once, before the type is first used.
			Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(FuelTank), typeof(Telerik.OpenAccess.RT.OID.IntIdentity), registryFieldInfos_, null, OpenAccessEnhancedCreateInstance);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
		{
			// 10 own fields plus 0 inherited gives 10, the same as the slot count.
			return (10 + OpenAccessEnhancedInheritedFieldCount);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id)
		{
			// Always throws: the identity here is a single int field, so copying into an object id
			// is not supported through this path.
			throw (new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id."));
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id)
		{
			// Casts to IntIdentity, so an id of any other type throws InvalidCastException; the
			// key goes straight into the field with no change events.
			Telerik.OpenAccess.RT.OID.IntIdentity sfid = ((Telerik.OpenAccess.RT.OID.IntIdentity)(id));
			this.id = sfid.getKey();
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
		{
			// Builds the identity from the current raw id, so a tank not yet given a key gets id
			// 0.
			return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(FuelTank), this.id);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
		{
			return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(FuelTank), idString);
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id)
		{
			// Order matters: the manager must be attached before ReplaceFlags, which does nothing
			// without one; the key is copied last.
			DorneZa.SimLauncherX.Model.FuelTank result_ = new DorneZa.SimLauncherX.Model.FuelTank();
			result_.OpenAccessEnhancedReplaceStateManager(stateManager);
			result_.OpenAccessEnhancedReplaceFlags();
			result_.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
			return result_;
		}
		
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
		{
			// Same as the overload above but without a key, so id stays 0 until the manager
			// supplies it.
			DorneZa.SimLauncherX.Model.FuelTank result_ = new DorneZa.SimLauncherX.Model.FuelTank();
			result_.OpenAccessEnhancedReplaceStateManager(stateManager);
			result_.OpenAccessEnhancedReplaceFlags();
			return result_;
		}
		
        /// <summary>
        /// Zero because no persistent fields are inherited, so slot numbers equal the local field
        /// positions.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;
		
        /// <summary>
        /// Sizes the registry array in the static constructor and must equal the number of cases in
        /// both switches.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedSlotCount = 10;
		#endregion
	}
}

#pragma warning restore 1591
