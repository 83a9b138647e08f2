/*
 * Persists an apron record through Telerik OpenAccess and raises property-change notifications.
 * Public properties compare, notify and then delegate to the static OpenAccessEnhancedGet and Set
 * helpers. Those helpers route a read or write through the attached state manager when one exists,
 * and otherwise use the private field. The manager moves raw values in and out by slot number: 0
 * airport, 1 airportId, 2 apronVertices, 3 id, 4 surface. It does this through ReplaceField and
 * ProvideField, and the static constructor registers the same five fields in that order. Object
 * identity is a single int key held in an IntIdentity.
 */
namespace DorneZa.SimLauncherX.Model
{
    using Telerik.OpenAccess;
    using Telerik.OpenAccess.Metadata;
    using Telerik.OpenAccess.Data.Common;
    using Telerik.OpenAccess.Metadata.Fluent;
    using Telerik.OpenAccess.Metadata.Fluent.Advanced;

    public partial class Apron : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
    {
    	/// <summary>
    	/// These backing fields hold the values whenever no state manager intercepts an access.
    	/// Their slot numbers follow the alphabetical order of these names, not their declaration
    	/// order.
    	/// </summary>
    	private int id;
    	private RunwaySurfaceTypes surface;
    	private string airportId;
    	private DorneZa.SimLauncherX.Model.Airport airport;
    	/// <summary>
    	/// Starts as an empty list, so an unmanaged Apron built with the parameterless constructor
    	/// can take vertices at once. The BinaryReader constructor replaces it with a list of its
    	/// own.
    	/// </summary>
    	private System.Collections.Generic.IList<DorneZa.SimLauncherX.Model.ApronVertex> apronVertices = new System.Collections.Generic.List<DorneZa.SimLauncherX.Model.ApronVertex>();
    	
    	#region Attribute Id
    	
    	/// <summary>
    	/// As with every settable property here, assigning an equal value raises nothing. Otherwise
    	/// PropertyChanging fires before the helper stores the value and PropertyChanged fires
    	/// after it.
    	/// </summary>
    	public virtual int Id
    	{
    		get
    		{
    			return OpenAccessEnhancedGetid(this);
    		}
    		set
    		{
    			if (OpenAccessEnhancedGetid(this) != value)
    			{
    				this.OnPropertyChanging("Id");
    				OpenAccessEnhancedSetid(this, value);
    				this.OnPropertyChanged("Id");
    			}
    		}
    	}
    	
    	#endregion
    	
    	#region Attribute Surface
    	
    	public virtual RunwaySurfaceTypes Surface
    	{
    		get
    		{
    			return OpenAccessEnhancedGetsurface(this);
    		}
    		set
    		{
    			if (OpenAccessEnhancedGetsurface(this) != value)
    			{
    				this.OnPropertyChanging("Surface");
    				OpenAccessEnhancedSetsurface(this, value);
    				this.OnPropertyChanged("Surface");
    			}
    		}
    	}
    	
    	#endregion
    	
    	#region Attribute AirportId
    	
    	/// <summary>
    	/// String != compares by value, so assigning an identical string held in a different
    	/// instance raises no events.
    	/// </summary>
    	public virtual string AirportId
    	{
    		get
    		{
    			return OpenAccessEnhancedGetairportId(this);
    		}
    		set
    		{
    			if (OpenAccessEnhancedGetairportId(this) != value)
    			{
    				this.OnPropertyChanging("AirportId");
    				OpenAccessEnhancedSetairportId(this, value);
    				this.OnPropertyChanged("AirportId");
    			}
    		}
    	}
    	
    	#endregion
    	
    	#region Reference Airport
    	
    	/// <summary>
    	/// The != check uses whatever equality the Airport type defines for that operator, which is
    	/// reference equality unless Airport overloads it.
    	/// </summary>
    	public virtual Airport Airport
    	{
    		get
    		{
    			return OpenAccessEnhancedGetairport(this);
    		}
    		set
    		{
    			if (OpenAccessEnhancedGetairport(this) != value)
    			{
    				this.OnPropertyChanging("Airport");
    				OpenAccessEnhancedSetairport(this, value);
    				this.OnPropertyChanged("Airport");
    			}
    		}
    	}
    	
    	#endregion
    	
    	#region Collection ApronVertices
    	
    	/// <summary>
    	/// There is no setter. Callers change the list contents in place, which raises no property
    	/// events, and only OpenAccessEnhancedSetapronVertices swaps the list itself.
    	/// </summary>
    	public virtual System.Collections.Generic.IList<DorneZa.SimLauncherX.Model.ApronVertex> ApronVertices
    	{
    		get
    		{
    			return OpenAccessEnhancedGetapronVertices(this);
    		}
    	}
    	
    	#endregion

        #region Persistent Type System Code

        /// <summary>
        /// PropertyChanging event.
        /// </summary>
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Called when a property is changing.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            // The delegate is null when no handler is subscribed, and the check skips raising the
            // event in that case.
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// PropertyChanged event.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property is changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

#pragma warning disable 1591

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            // Each of these state queries answers false when no state manager is attached, and the
            // two Get queries below answer null. A freshly constructed Apron is in that state
            // until OpenAccessEnhancedReplaceStateManager is called.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }

            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }

            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }

            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }

            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }

            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }

            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }

            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }

            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static DorneZa.SimLauncherX.Model.Airport OpenAccessEnhancedGetairport(DorneZa.SimLauncherX.Model.Apron owner)
        {
            // Handles slot 0. When a manager is present and the slot is not yet loaded, the
            // manager supplies the value and receives the current field as a fallback. Once the
            // slot is loaded, or when there is no manager, the private field is returned directly.
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                int fieldIndex = 0 + OpenAccessEnhancedInheritedFieldCount;
                if (!stateManager.IsLoaded(owner, fieldIndex))
                {
                    return (DorneZa.SimLauncherX.Model.Airport)stateManager.GetObjectField(owner, fieldIndex, owner.airport);
                }
            }

            return owner.airport;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairport(DorneZa.SimLauncherX.Model.Apron owner, DorneZa.SimLauncherX.Model.Airport value)
        {
            // With a manager, the new value is handed over together with the old field value, and
            // this method does not assign the field itself in that branch. Without a manager, the
            // field is assigned in place.
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                stateManager.SetObjectField(owner, 0 + OpenAccessEnhancedInheritedFieldCount, owner.airport, value);
            }
            else
            {
                owner.airport = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetairportId(DorneZa.SimLauncherX.Model.Apron owner)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager;
            // Unlike the airport and vertex helpers, this one also requires
            // OpenAccessEnhancedFlags to be positive before consulting the manager. While the
            // flags are 0, the field is read even if a manager is attached.
            if (owner.OpenAccessEnhancedFlags > 0 && ((stateManager = owner.OpenAccessEnhancedStateManager) != null))
            {
                int fieldIndex = 1 + OpenAccessEnhancedInheritedFieldCount;
                if (!stateManager.IsLoaded(owner, fieldIndex))
                {
                    return stateManager.GetStringField(owner, fieldIndex, owner.airportId);
                }
            }

            return owner.airportId;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairportId(DorneZa.SimLauncherX.Model.Apron owner, string value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager;
            // The setter tests the flags with != 0 while the getter tests > 0, so a negative flag
            // value sends writes through the manager but reads straight to the field.
            if (owner.OpenAccessEnhancedFlags != 0 && ((stateManager = owner.OpenAccessEnhancedStateManager) != null))
            {
                stateManager.SetStringField(owner, 1 + OpenAccessEnhancedInheritedFieldCount, owner.airportId, value);
            }
            else
            {
                owner.airportId = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Collections.Generic.IList<DorneZa.SimLauncherX.Model.ApronVertex> OpenAccessEnhancedGetapronVertices(DorneZa.SimLauncherX.Model.Apron owner)
        {
            // Handles slot 2 and follows the same loaded check as the airport getter. The manager
            // may return a different list object than the field currently holds.
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                int fieldIndex = 2 + OpenAccessEnhancedInheritedFieldCount;
                if (!stateManager.IsLoaded(owner, fieldIndex))
                {
                    return (System.Collections.Generic.IList<DorneZa.SimLauncherX.Model.ApronVertex>)stateManager.GetObjectField(owner, fieldIndex, owner.apronVertices);
                }
            }

            return owner.apronVertices;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetapronVertices(DorneZa.SimLauncherX.Model.Apron owner, System.Collections.Generic.IList<DorneZa.SimLauncherX.Model.ApronVertex> value)
        {
            // Replaces the whole list for slot 2. The manager receives both the old and the new
            // list.
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                stateManager.SetObjectField(owner, 2 + OpenAccessEnhancedInheritedFieldCount, owner.apronVertices, value);
            }
            else
            {
                owner.apronVertices = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(DorneZa.SimLauncherX.Model.Apron owner)
        {
            // Reads the key field directly, with no manager or flag check. For managed instances
            // the key is filled in by OpenAccessEnhancedCopyKeyFieldsFromObjectId or by
            // ReplaceField slot 3.
            return owner.id;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(DorneZa.SimLauncherX.Model.Apron owner, int value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                // Slot 3 holds the int key, and writes to it go through the manager whenever one
                // is attached, regardless of the flags.
                stateManager.SetField<int>(owner, 3 + OpenAccessEnhancedInheritedFieldCount, owner.id, value);
            }
            else
            {
                owner.id = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static DorneZa.SimLauncherX.Model.RunwaySurfaceTypes OpenAccessEnhancedGetsurface(DorneZa.SimLauncherX.Model.Apron owner)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager;
            // Slot 4 travels through the manager as an int, so the enum is cast to int on the way
            // in and back on the way out. For example, a stored 2 is returned as the enum member
            // whose underlying value is 2. Like airportId, this also needs positive flags.
            if (owner.OpenAccessEnhancedFlags > 0 && ((stateManager = owner.OpenAccessEnhancedStateManager) != null))
            {
                int fieldIndex = 4 + OpenAccessEnhancedInheritedFieldCount;
                if (!stateManager.IsLoaded(owner, fieldIndex))
                {
                    return (DorneZa.SimLauncherX.Model.RunwaySurfaceTypes)stateManager.GetField<int>(owner, fieldIndex, (int)owner.surface);
                }
            }

            return owner.surface;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetsurface(DorneZa.SimLauncherX.Model.Apron owner, DorneZa.SimLauncherX.Model.RunwaySurfaceTypes value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager;
            // The old and new values are both passed as ints. The flags test matches the airportId
            // setter.
            if (owner.OpenAccessEnhancedFlags != 0 && ((stateManager = owner.OpenAccessEnhancedStateManager) != null))
            {
                stateManager.SetField<int>(owner, 4 + OpenAccessEnhancedInheritedFieldCount, (int)owner.surface, (int)value);
            }
            else
            {
                owner.surface = value;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            // When a manager is already attached, that manager is asked to produce the replacement
            // instead of being overwritten. The first attachment simply stores the argument.
            if (this.OpenAccessEnhancedStateManager != null)
            {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
            }
            else
            {
                this.OpenAccessEnhancedStateManager = stateManager;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
        {
            // fieldNumber is absolute, and subtracting the inherited count gives the slot used
            // throughout this class. The cases must stay in step with the helper slots and with
            // the static constructor's array, and any other number throws MemberAccessException.
            // Fields are assigned directly, so no change events fire.
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    this.airport = (DorneZa.SimLauncherX.Model.Airport)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
                    break;
                case 1:
                    this.airportId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    break;
                case 2:
                    this.apronVertices = (System.Collections.Generic.IList<DorneZa.SimLauncherX.Model.ApronVertex>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
                    break;
                case 3:
                    this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    break;
                case 4:
                    this.surface = (DorneZa.SimLauncherX.Model.RunwaySurfaceTypes)this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    break;

                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
        {
            // This is the reverse of ReplaceField: it hands the raw field values to the manager,
            // with surface as its int value. It does not go through the helpers or properties, so
            // no loading or events happen.
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.airport);
                    break;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.airportId);
                    break;
                case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.apronVertices);
                    break;
                case 3:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
                    break;
                case 4:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.surface);
                    break;

                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            // Does nothing without a manager. Otherwise the manager prepares this object before it
            // is serialized.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }

            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        /// <summary>
        /// Not serialized, so a deserialized copy arrives with no manager and every helper falls
        /// back to the plain fields.
        /// </summary>
        [System.NonSerialized]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Also not serialized, and it starts at 0. While it is 0, the airportId and surface
        /// helpers bypass the manager. It is set only by OpenAccessEnhancedReplaceFlags, from the
        /// manager.
        /// </summary>
        [System.NonSerialized]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }

            // Returns early without a manager, so a manager must be attached before flags can
            // become non-zero.
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
            int num;
            // Applies the slots in array order. An unknown number throws partway through, leaving
            // the earlier slots already replaced, and a null array throws before any slot is
            // touched.
            for (num = 0; num < fieldNumbers.Length; ++num)
            {
                OpenAccessEnhancedReplaceField(fieldNumbers[num]);
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
            int num;
            // Provides the slots in array order. An unknown number throws after the earlier slots
            // have already been provided.
            for (num = 0; num < fieldNumbers.Length; ++num)
            {
                OpenAccessEnhancedProvideField(fieldNumbers[num]);
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            // The factory registered below. It uses the parameterless constructor, so the fields
            // hold their defaults and the vertex list starts empty.
            return new Apron();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount;

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        static Apron()
        {
            // The count of 5 matches the five switch cases and the five registered fields.
            OpenAccessEnhancedSlotCount = 5;

            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] OpenAccessEnhancedFields = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[5];

            // Reflection looks fields up by their private names, so renaming a backing field makes
            // GetField return null for that entry. Array positions equal slot numbers. Among the
            // boolean arguments, only id sets the first flag, and only airportId and surface set
            // the second.
            OpenAccessEnhancedFields[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Apron).GetField(@"airport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, false, false, "Airport");
            OpenAccessEnhancedFields[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Apron).GetField(@"airportId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "AirportId");
            OpenAccessEnhancedFields[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Apron).GetField(@"apronVertices", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, false, false, "ApronVertices");
            OpenAccessEnhancedFields[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Apron).GetField(@"id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Id");
            OpenAccessEnhancedFields[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Apron).GetField(@"surface", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Surface");

            System.Type OpenAccessEnhancedPreventsCircularRegistration_type = null;
            // The key type passed is IntIdentity, which matches the single int id slot. The other
            // type argument is null.
            System.Type OpenAccessEnhancedPreventsCircularRegistration_type1 = typeof(Telerik.OpenAccess.RT.OID.IntIdentity);

            // Registers this type with its key type, its field table and its factory, once, when
            // the type is first initialized.
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(DorneZa.SimLauncherX.Model.Apron), OpenAccessEnhancedPreventsCircularRegistration_type1, OpenAccessEnhancedFields, OpenAccessEnhancedPreventsCircularRegistration_type, OpenAccessEnhancedCreateInstance);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            // With no inherited fields this evaluates to 5.
            return 5 + OpenAccessEnhancedInheritedFieldCount;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id)
        {
            // Always throws, whatever the argument. Identity objects for this type come from
            // OpenAccessEnhancedNewObjectIdInstance instead.
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id)
        {
            // The cast throws InvalidCastException for any identity that is not an IntIdentity.
            // The key is written straight to the field, bypassing the manager and the change
            // events.
            Telerik.OpenAccess.RT.OID.IntIdentity OpenAccessEnhanceObjectId = (Telerik.OpenAccess.RT.OID.IntIdentity)id;
            this.id = OpenAccessEnhanceObjectId.getKey();
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            // Builds the identity from the current id, so an instance whose id is still 0 produces
            // an identity with key 0.
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(DorneZa.SimLauncherX.Model.Apron), this.id);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
        {
            // Converting the string into a key is left to the IntIdentity constructor.
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(DorneZa.SimLauncherX.Model.Apron), idString);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id)
        {
            // The manager must be attached before ReplaceFlags is called, because that call
            // returns early without one. The key is copied last, straight into the field.
            Apron instance = new Apron();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            instance.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return instance;
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            // Same order as the overload above but without a key, so id stays 0 until it is set.
            Apron instance = new Apron();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            return instance;
        }

        /// <summary>
        /// Static readonly with no initializer and never assigned in the static constructor, so it
        /// stays 0. As a result, every absolute field number in this class equals its slot number.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;

#pragma warning restore 1591

        #endregion
    }
}
