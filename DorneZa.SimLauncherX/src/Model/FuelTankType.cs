/*
 * Models a fuel tank slot that maps a FuelTankTypes value to the tank name written in flight files
 * and a name shown to users, and holds the FuelTank objects of that kind. The public properties
 * raise PropertyChanging before and PropertyChanged after each real change. The second part of the
 * class is the OpenAccess persistence contract, in which a state manager reads and writes the four
 * persisted fields by slot number. That slot numbering is shared by the static constructor, the
 * per-field accessors and the ReplaceField/ProvideField switches, so all of them must agree.
 */
namespace DorneZa.SimLauncherX.Model
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;

	public partial class FuelTankType : INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>
		/// Tank kind; it is also the only component of this object's OpenAccess identity.
		/// </summary>
		private FuelTankTypes type;

		/// <summary>
		/// Tank name as written in a flight file, which can differ from the display name (Center1
		/// uses "Center").
		/// </summary>
		private string nameInFltFile;

		/// <summary>
		/// Human-readable label; null after the parameterless constructor.
		/// </summary>
		private string displayName;

		/// <summary>
		/// Starts as an empty list, so FuelTanks is non-null on any new instance unless a state
		/// manager replaces it.
		/// </summary>
		private IList<FuelTank> fuelTanks = new List<FuelTank>();

		/// <summary>
		/// Leaves type at its default and both names null; OpenAccess uses this constructor when it
		/// materializes objects.
		/// </summary>
		public FuelTankType()
		{
		}

		/// <summary>
		/// Fills both names from the tank kind without raising change events, because the backing
		/// fields are set directly.
		/// </summary>
		public FuelTankType(FuelTankTypes ftt)
		{
			this.type = ftt;

			// Example: Leftaux gives nameInFltFile "LeftAux" and displayName "Left auxiliary",
			// while Center2 gives "Center 2" for both.
			switch (ftt)
			{
				// Center1 is the one centre tank whose file name has no number: "Center", shown as
				// "Center 1".
				case FuelTankTypes.Center1:
					this.nameInFltFile = "Center";
					this.displayName = "Center 1";
					break;
				case FuelTankTypes.Center2:
					this.nameInFltFile = "Center 2";
					this.displayName = "Center 2";
					break;
				case FuelTankTypes.Center3:
					this.nameInFltFile = "Center 3";
					this.displayName = "Center 3";
					break;
				case FuelTankTypes.Leftmain:
					this.nameInFltFile = "LeftMain";
					this.displayName = "Left main";
					break;
				case FuelTankTypes.Leftaux:
					this.nameInFltFile = "LeftAux";
					this.displayName = "Left auxiliary";
					break;
				case FuelTankTypes.Lefttip:
					this.nameInFltFile = "LeftTip";
					this.displayName = "Left tip";
					break;
				case FuelTankTypes.Rightmain:
					this.nameInFltFile = "RightMain";
					this.displayName = "Right main";
					break;
				case FuelTankTypes.Rightaux:
					this.nameInFltFile = "RightAux";
					this.displayName = "Right auxiliary";
					break;
				case FuelTankTypes.Righttip:
					this.nameInFltFile = "RightTip";
					this.displayName = "Right tip";
					break;
				case FuelTankTypes.External1:
					this.nameInFltFile = "External 1";
					this.displayName = "External 1";
					break;
				case FuelTankTypes.External2:
					this.nameInFltFile = "External 2";
					this.displayName = "External 2";
					break;
				// Any value not listed gets the Center1 names, while type still keeps the value
				// that was passed in.
				default:
					this.nameInFltFile = "Center";
					this.displayName = "Center 1";
					break;
			}
		}

		/// <summary>
		/// Setter changes only the field and raises events; it does not update NameInFltFile or
		/// DisplayName.
		/// </summary>
		public virtual FuelTankTypes Type
		{
			get
			{
				return this.type;
			}
			set
			{
				// Assigning the current value is a no-op, so no events are raised.
				if (this.type != value)
				{
					this.OnPropertyChanging("Type");
					this.type = value;
					this.OnPropertyChanged("Type");
				}
			}
		}

		/// <summary>
		/// Strings are compared by value, so setting an equal string, or null over null, raises no
		/// events.
		/// </summary>
		public virtual string NameInFltFile
		{
			get
			{
				return this.nameInFltFile;
			}
			set
			{
				if (this.nameInFltFile != value)
				{
					this.OnPropertyChanging("NameInFltFile");
					this.nameInFltFile = value;
					this.OnPropertyChanged("NameInFltFile");
				}
			}
		}

		/// <summary>
		/// Same guard-then-notify pattern as Type: Changing, then assign, then Changed.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				if (this.displayName != value)
				{
					this.OnPropertyChanging("DisplayName");
					this.displayName = value;
					this.OnPropertyChanged("DisplayName");
				}
			}
		}

		/// <summary>
		/// Read-only property that returns the live list; adding or removing tanks goes straight
		/// into it and raises no change events.
		/// </summary>
		public virtual IList<FuelTank> FuelTanks
		{
			get
			{
				return this.fuelTanks;
			}
		}

		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raises PropertyChanging with the given name only when someone has subscribed.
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
		/// Raises PropertyChanged after the new value is stored, so handlers see the updated state.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

	}
}
#pragma warning disable 1591
namespace DorneZa.SimLauncherX.Model
{
	using System;
	using System.Reflection;
	
	using System.Collections.Generic;
	using Telerik.OpenAccess;
	using Telerik.OpenAccess.Metadata;
	using Telerik.OpenAccess.Data.Common;
	using Telerik.OpenAccess.Exceptions;
	
	partial class FuelTankType : global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
	{

		/// <summary>
		/// Added to every local slot number; at 0, slots 0 to 3 are displayName, fuelTanks,
		/// nameInFltFile and type.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;

		/// <summary>
		/// Null while the object is not attached to OpenAccess; marked NonSerialized so
		/// serialization never carries it.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[System.NonSerialized()]
		protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

		/// <summary>
		/// Read by the displayName and nameInFltFile accessors: a value of zero sends reads and
		/// writes straight to the fields.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.NonSerialized()]
		protected short OpenAccessEnhancedFlags;

		/// <summary>
		/// Number of persisted slots, set to 4 in the static constructor to match the four
		/// registered fields.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedSlotCount;

		/// <summary>
		/// A detached object is reported as not persistent; this and the status checks below it
		/// return false without a state manager.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent() 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.IsPersistent(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional() 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.IsTransactional(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew() 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.IsNew(this);
			}
		}

		/// <summary>
		/// Asks the state manager whether the named field changed in this transaction; false when
		/// detached.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDirty(string fieldName) 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted() 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.IsDeleted(this);
			}
		}

		/// <summary>
		/// Flags the named field as changed for the state manager; does nothing while detached.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string fieldName) 
		{
			if (this.OpenAccessEnhancedStateManager != null)
			{
				this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
			}
		}

		/// <summary>
		/// Returns null when detached, and likewise for the object id below.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager() 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
			}
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId() 
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			else
			{
				return this.OpenAccessEnhancedStateManager.GetObjectId(this);
			}
		}

		/// <summary>
		/// Lazy-loading read of slot 0 for OpenAccess.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetdisplayName(FuelTankType owner)
		{
			// Flags of zero or below mean the field value can be returned as is, without asking
			// the state manager.
			if (owner.OpenAccessEnhancedFlags <= 0)
			{
				return owner.displayName;
			}
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				return owner.displayName;
			}
			// Slot 0 here must match index 0 in the static constructor's field array and case 0 in
			// the replace and provide switches.
			int fieldNumber = 0 + OpenAccessEnhancedInheritedFieldCount;
			// Only an unloaded slot makes the state manager fetch the value, with the current
			// field passed as the fallback.
			if (!stateManager.IsLoaded(owner, fieldNumber))
			{
				return stateManager.GetStringField(owner, fieldNumber, owner.displayName);
			}
			return owner.displayName;
		}

		/// <summary>
		/// Write path for slot 0; unlike the getter, it bypasses the state manager only when the
		/// flags are exactly zero.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetdisplayName(FuelTankType owner, string value)
		{
			// Flags of zero or no state manager mean a plain field store, with no dirty tracking.
			if (owner.OpenAccessEnhancedFlags == 0)
			{
				owner.displayName = value;
				return;
			}
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				owner.displayName = value;
				return;
			}
			// Passes both the old and new value so the state manager can record the change for
			// slot 1's neighbour, slot 0.
			stateManager.SetStringField(owner, 0 + OpenAccessEnhancedInheritedFieldCount, owner.displayName, value);
		}

		/// <summary>
		/// Read of slot 1; unlike the string getters it does not look at the flags and decides only
		/// on whether a state manager exists.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static IList<FuelTank> OpenAccessEnhancedGetfuelTanks(FuelTankType owner)
		{
			// Detached objects return their own list instance.
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				return owner.fuelTanks;
			}
			int fieldNumber = 1 + OpenAccessEnhancedInheritedFieldCount;
			if (!stateManager.IsLoaded(owner, fieldNumber))
			{
				return (IList<global::DorneZa.SimLauncherX.Model.FuelTank>)((global::System.Object)stateManager.GetObjectField(owner, fieldNumber, owner.fuelTanks));
			}
			return owner.fuelTanks;
		}

		/// <summary>
		/// Stores the list directly when detached, otherwise hands the old and new list to the
		/// state manager for slot 1.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetfuelTanks(FuelTankType owner, IList<FuelTank> value)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				owner.fuelTanks = value;
				return;
			}
			stateManager.SetObjectField(owner, 1 + OpenAccessEnhancedInheritedFieldCount, owner.fuelTanks, value);
		}

		/// <summary>
		/// Same lazy-load rule as displayName, using slot 2.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetnameInFltFile(FuelTankType owner)
		{
			if (owner.OpenAccessEnhancedFlags <= 0)
			{
				return owner.nameInFltFile;
			}
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				return owner.nameInFltFile;
			}
			int fieldNumber = 2 + OpenAccessEnhancedInheritedFieldCount;
			if (!stateManager.IsLoaded(owner, fieldNumber))
			{
				return stateManager.GetStringField(owner, fieldNumber, owner.nameInFltFile);
			}
			return owner.nameInFltFile;
		}

		/// <summary>
		/// Same write rule as displayName, using slot 2.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetnameInFltFile(FuelTankType owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags == 0)
			{
				owner.nameInFltFile = value;
				return;
			}
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				owner.nameInFltFile = value;
				return;
			}
			stateManager.SetStringField(owner, 2 + OpenAccessEnhancedInheritedFieldCount, owner.nameInFltFile, value);
		}

		/// <summary>
		/// Returns the field without asking the state manager, since type is filled from the object
		/// id when the instance is created.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static global::DorneZa.SimLauncherX.Model.FuelTankTypes OpenAccessEnhancedGettype(FuelTankType owner)
		{
			return owner.type;
		}

		/// <summary>
		/// Slot 3 goes through the state manager as an Int32, so the enum's underlying number is
		/// what is tracked.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)
		]
		public static void OpenAccessEnhancedSettype(FuelTankType owner, global::DorneZa.SimLauncherX.Model.FuelTankTypes value)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager == null)
			{
				owner.type = value;
				return;
			}
			stateManager.SetField<Int32>(owner, 3 + OpenAccessEnhancedInheritedFieldCount, (Int32)owner.type, (Int32)value);
		}

		/// <summary>
		/// If a state manager is already attached, it chooses the replacement through
		/// ReplacingStateManager, and its result may differ from the one passed in; otherwise the
		/// given manager is taken as is.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) 
		{
			if (this.OpenAccessEnhancedStateManager != null)
			{
				this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
			}
			else
			{
				this.OpenAccessEnhancedStateManager = stateManager;
			}
		}

		/// <summary>
		/// Called by the state manager to push a value into one slot.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)
		]
		public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
		{
			// Subtracting the inherited count maps the global number to a local slot; for example,
			// fieldNumber 2 reloads nameInFltFile.
			switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					this.displayName = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 1:
					this.fuelTanks = ((IList<global::DorneZa.SimLauncherX.Model.FuelTank>)((global::System.Object)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber)));
					break;
				case 2:
					this.nameInFltFile = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 3:
					// The stored Int32 is cast back to FuelTankTypes, without checking that it is
					// a defined member.
					this.type = (global::DorneZa.SimLauncherX.Model.FuelTankTypes)this.OpenAccessEnhancedStateManager.ReplacingField<Int32>(this, fieldNumber);
					break;
				default:
					// Any slot outside 0 to 3 throws MemberAccessException rather than being
					// ignored.
					throw new global::System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
			}
		}

		/// <summary>
		/// Reverse of ReplaceField: hands the current value of one slot to the state manager, using
		/// the same slot order.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
		{
			switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.displayName);
					break;
				case 1:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.fuelTanks);
					break;
				case 2:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.nameInFltFile);
					break;
				case 3:
					this.OpenAccessEnhancedStateManager.ProvidedField<Int32>(this, fieldNumber, (Int32)this.type);
					break;
				default:
					throw new global::System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
			}
		}

		/// <summary>
		/// Lets an attached state manager prepare the object before serialization; detached objects
		/// skip it.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize() 
		{
			if (this.OpenAccessEnhancedStateManager != null)
			{
				this.OpenAccessEnhancedStateManager.PreSerialize(this);
			}
		}

		/// <summary>
		/// Copies the flags from the state manager, which is what later enables the state-manager
		/// paths in the string accessors.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)
		]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			if (this.OpenAccessEnhancedStateManager != null)
			{
				this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
			}
		}

		/// <summary>
		/// Walks the array from last to first, so {0, 3} replaces type first and then displayName;
		/// an empty array does nothing.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
		{
			// A null array throws here because Length is read first.
			for (int i = (fieldNumbers.Length - 1); (0 <= i); i = (i - 1))
			{
				this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
			}
		}
		
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
		{
			// Provides the slots in the same reverse order as ReplaceFields.
			for (int i = (fieldNumbers.Length - 1); (0 <= i); i = (i - 1))
			{
				this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
			}
		}
		
		/// <summary>
		/// Factory handed to the registry so OpenAccess can create blank instances.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
		{
			return new FuelTankType();
		}
		/// <summary>
		/// Registers the class once per AppDomain before first use, describing the four persisted
		/// fields by slot.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		static FuelTankType()
		{
			OpenAccessEnhancedSlotCount = 4;
			global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] infoArr;
			// The array index of each entry is its slot number and must stay in step with the
			// switch cases and the accessor slot constants.
			infoArr = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[4];
			{
				global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo fieldInfo = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTankType).GetField("displayName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "DisplayName");
				infoArr[0] = fieldInfo;
			}
			{
				global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo fieldInfo = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTankType).GetField("fuelTanks", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "FuelTanks");
				infoArr[1] = fieldInfo;
			}
			{
				global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo fieldInfo = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTankType).GetField("nameInFltFile", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "NameInFltFile");
				infoArr[2] = fieldInfo;
			}
			{
				// The type entry is the only one whose first flag is true, and type is also the
				// field used as the identity key.
				global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo fieldInfo = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(FuelTankType).GetField("type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), true, false, false, "Type");
				infoArr[3] = fieldInfo;
			}
			// No base type is passed, so this class does not inherit persisted fields.
			global::System.Type baseTypeInfo = null
			;
			
			// Identity uses the generic ObjectId, whose key values come from type.
			global::System.Type persistableBaseType = typeof(global::Telerik.OpenAccess.ObjectId);
			global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(FuelTankType), persistableBaseType, infoArr, baseTypeInfo, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(FuelTankType.OpenAccessEnhancedCreateInstance));
		}
		
		/// <summary>
		/// 4 + 0 = 4, which must equal OpenAccessEnhancedSlotCount and the number of switch cases.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
		{
			return (4 + OpenAccessEnhancedInheritedFieldCount);
		}

		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(global::Telerik.OpenAccess.IObjectId id) 
		{
		}
	
		/// <summary>
		/// Restores the key: element 0 of the ObjectId is cast back to the tank kind.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(global::Telerik.OpenAccess.IObjectId id) 
		{
			global::Telerik.OpenAccess.ObjectId key = (global::Telerik.OpenAccess.ObjectId)id;
			// Paired with NewObjectIdInstance(): a Rightmain instance gives an id holding {
			// Rightmain }, which sets type back to Rightmain here.
			type = (global::DorneZa.SimLauncherX.Model.FuelTankTypes)key[0]
			;
		}
	
		/// <summary>
		/// Builds an identity from the current type, so two objects with the same type get equal
		/// key values.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance() 
		{
			return new global::Telerik.OpenAccess.ObjectId(typeof(FuelTankType), new global::System.Object[] { type });
		}

		/// <summary>
		/// Builds an identity from its string form for this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString) 
		{
			return new global::Telerik.OpenAccess.ObjectId(idString, typeof(FuelTankType));
		}
	
		/// <summary>
		/// Creates an instance bound to an existing identity.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, global::Telerik.OpenAccess.IObjectId id) 
		{
			FuelTankType result = new FuelTankType();
			result.OpenAccessEnhancedReplaceStateManager(stateManager);
			// Must follow attaching the state manager, because ReplaceFlags reads the flags from
			// it and does nothing while it is null.
			result.OpenAccessEnhancedReplaceFlags();
			// Sets the key field last, so type matches the id before the object is returned.
			result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
			return result;
		}
	
		/// <summary>
		/// Same as the overload above but copies no key, so type keeps its default value.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) 
		{
			FuelTankType result = new FuelTankType();
			result.OpenAccessEnhancedReplaceStateManager(stateManager);
			result.OpenAccessEnhancedReplaceFlags();
			return result;
		}

	}
}
#pragma warning restore 1591
