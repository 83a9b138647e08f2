/*
 * Wraps a parking type enum in an entity that Telerik OpenAccess can persist. Each instance holds
 * its type, a linked ParkingCategory object and a category id, and raises change events when
 * public properties change. Every property read and write goes through a pair of static accessors.
 * These use the attached StateManager when there is one and the private field when there is none.
 * The StateManager attaches through OpenAccessEnhancedReplaceStateManager and then moves values in
 * and out by slot number (0 category, 1 category id, 2 type) through the Replace and Provide
 * methods. Type is the only value placed in the object id, so it serves as the entity's key.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using Telerik.OpenAccess;
using Telerik.OpenAccess.SPI;
using Telerik.OpenAccess.SPI.dataobjects;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// ParkingType object.
    /// </summary>
    public class ParkingType : INotifyPropertyChanging, INotifyPropertyChanged, PersistenceCapable
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ParkingType" /> class.
        /// </summary>
        public ParkingType()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParkingType" /> class and looks up the matching parking category.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        /// <param name="type">The parking type.</param>
        public ParkingType(SimLauncherDatabase dbContext, ParkingTypes type)
        {
            // On a freshly constructed object no StateManager is attached yet, so this write lands
            // directly in the private type field.
            OpenAccessEnhancedSettype(this, type);

            ParkingCategories category;
            // Folds the detailed parking types into broader categories; for example GateMedium
            // falls through with GateHeavy and GateSmall to GATE. None and any enum value not
            // listed here map to OTHER.
            switch (type)
            {
                case ParkingTypes.DockGA:
                    category = ParkingCategories.DOCK;
                    break;
                case ParkingTypes.GateHeavy:
                case ParkingTypes.GateMedium:
                case ParkingTypes.GateSmall:
                    category = ParkingCategories.GATE;
                    break;
                case ParkingTypes.RampCargo:
                    category = ParkingCategories.CARGO;
                    break;
                case ParkingTypes.RampGA:
                case ParkingTypes.RampGALarge:
                case ParkingTypes.RampGAMedium:
                case ParkingTypes.RampGASmall:
                    category = ParkingCategories.RAMP;
                    break;
                case ParkingTypes.RampMilCargo:
                    category = ParkingCategories.MIL_CARGO;
                    break;
                case ParkingTypes.RampMilCombat:
                    category = ParkingCategories.MIL_COMBAT;
                    break;
                case ParkingTypes.None:
                default:
                    category = ParkingCategories.OTHER;
                    break;
            }

            // Looks up the ParkingCategory row whose Category equals the mapped value;
            // FirstOrDefault gives null when no row matches, leaving the relation empty. Only the
            // ParkingCategory object is set here; ParkingCategoryId keeps its default. A null
            // dbContext throws NullReferenceException at this point.
            OpenAccessEnhancedSetparkingCategory(this, dbContext.ParkingCategories.Where(pc => pc.Category == category).FirstOrDefault());
        }

        #endregion

        #region Primitive Properties

        /// <summary>
        /// Gets or sets the value of the Type property.
        /// </summary>
        public virtual global::DorneZa.SimLauncherX.Model.ParkingTypes Type
        {
            get
            {
                return OpenAccessEnhancedGettype(this);
            }
            set
            {
                // Compares enum values, so assigning the value already held raises neither
                // PropertyChanging nor PropertyChanged and does not touch the StateManager.
                if (OpenAccessEnhancedGettype(this) != value)
                {
                    // Changing fires before the write and Changed after it, so subscribers of
                    // PropertyChanging still read the old value.
                    this.OnPropertyChanging("Type");
                    OpenAccessEnhancedSettype(this, value);
                    this.OnPropertyChanged("Type");
                }
            }
        }

        #endregion

        #region Relationship Properties

        /// <summary>
        /// Gets or sets the value of the ParkingCategoryId property.
        /// </summary>
        public virtual global::DorneZa.SimLauncherX.Model.ParkingCategories ParkingCategoryId
        {
            get
            {
                return OpenAccessEnhancedGetparkingCategoryId(this);
            }
            set
            {
                // Same guard as Type: an unchanged category id produces no events and no write.
                if (OpenAccessEnhancedGetparkingCategoryId(this) != value)
                {
                    this.OnPropertyChanging("ParkingCategoryId");
                    OpenAccessEnhancedSetparkingCategoryId(this, value);
                    this.OnPropertyChanged("ParkingCategoryId");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value of the ParkingCategory property.
        /// </summary>
        public virtual global::DorneZa.SimLauncherX.Model.ParkingCategory ParkingCategory
        {
            get
            {
                return OpenAccessEnhancedGetparkingCategory(this);
            }
            set
            {
                // The casts to object make this a reference comparison, so assigning a different
                // instance that represents the same category still raises both events and performs
                // the write.
                if ((object)OpenAccessEnhancedGetparkingCategory(this) != (object)value)
                {
                    this.OnPropertyChanging("ParkingCategory");
                    OpenAccessEnhancedSetparkingCategory(this, value);
                    this.OnPropertyChanged("ParkingCategory");
                }
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when property value is changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Invokes the <see cref="PropertyChanging" /> event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            // With no subscribers the method does nothing, so setters can call it unconditionally.
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Occurs when property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Invokes the <see cref="PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
		
		#region Object overrides

		/// <summary>
		/// Returns the <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
            // Display text is whatever the ToDescription extension returns for the current Type,
            // so two instances with the same Type print the same.
            return this.Type.ToDescription();
		}

		#endregion

        #region Graph Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            // Without an attached StateManager the object is treated as not persistent; the
            // sibling state queries below follow the same pattern and answer false or null in that
            // case.
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }

        /// <summary>
        /// fieldName is passed through unchanged to the StateManager, which decides what counts as
        /// dirty for that name.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }

        /// <summary>
        /// On an unattached object marking a field dirty is silently ignored.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public IObjectId OpenAccessEnhancedGetObjectId()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }

        /// <summary>
        /// NonSerialized keeps the StateManager link out of serialized copies, so a deserialized
        /// instance starts unattached.
        /// </summary>
        [NonSerialized]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Filled only by OpenAccessEnhancedReplaceFlags from the StateManager; while it stays zero
        /// the category id accessors bypass the StateManager entirely.
        /// </summary>
        [NonSerialized]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;

        private ParkingCategory parkingCategory;
        /// <summary>
        /// No assignment exists in this class or its static constructor, so this stays at the
        /// default 0 and slot numbers equal the local indices 0, 1 and 2.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;

        /// <summary>
        /// Slot 0 getter. When attached and the StateManager reports slot 0 as not loaded, the
        /// StateManager supplies the value and receives the current field value to work from. In
        /// every other case the private field is returned as it stands.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static global::DorneZa.SimLauncherX.Model.ParkingCategory OpenAccessEnhancedGetparkingCategory(global::DorneZa.SimLauncherX.Model.ParkingType owner)
        {
            StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                int noOfFields = 0 + OpenAccessEnhancedInheritedFieldCount;
                if (!stateManager.IsLoaded(owner, noOfFields))
                {
                    return ((global::DorneZa.SimLauncherX.Model.ParkingCategory)(stateManager.GetObjectField(owner, noOfFields, owner.parkingCategory)));
                }
            }
            return owner.parkingCategory;
        }

        /// <summary>
        /// When attached, the StateManager receives both the old and the new value for slot 0 and
        /// is left to update the field. Otherwise the field is written directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetparkingCategory(global::DorneZa.SimLauncherX.Model.ParkingType owner, global::DorneZa.SimLauncherX.Model.ParkingCategory value)
        {
            StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                stateManager.SetObjectField(owner, 0 + OpenAccessEnhancedInheritedFieldCount, owner.parkingCategory, value);
            }
            else
            {
                owner.parkingCategory = value;
            }
        }
        private global::DorneZa.SimLauncherX.Model.ParkingCategories parkingCategoryId;

        /// <summary>
        /// Slot 1 getter. The StateManager is consulted only when the flags are positive, an
        /// instance is attached, and slot 1 is not loaded. The value travels as an int and is cast
        /// back to the ParkingCategories enum.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static global::DorneZa.SimLauncherX.Model.ParkingCategories OpenAccessEnhancedGetparkingCategoryId(global::DorneZa.SimLauncherX.Model.ParkingType owner)
        {
            short flags = owner.OpenAccessEnhancedFlags;
            if (flags > 0)
            {
                StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    int noOfFields = 1 + OpenAccessEnhancedInheritedFieldCount;
                    if (!stateManager.IsLoaded(owner, noOfFields))
                    {
                        return ((global::DorneZa.SimLauncherX.Model.ParkingCategories)stateManager.GetField<int>(owner, noOfFields, (int)owner.parkingCategoryId));
                    }
                }
            }
            return owner.parkingCategoryId;
        }

        /// <summary>
        /// The setter routes through the StateManager only when the flags are nonzero and a
        /// StateManager is attached. Every other combination writes the private field directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetparkingCategoryId(global::DorneZa.SimLauncherX.Model.ParkingType owner, global::DorneZa.SimLauncherX.Model.ParkingCategories value)
        {
            short flags = owner.OpenAccessEnhancedFlags;
            if (flags != 0)
            {
                StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if (stateManager != null)
                {
                    stateManager.SetField<int>(owner, 1 + OpenAccessEnhancedInheritedFieldCount, (int)owner.parkingCategoryId, (int)value);
                }
                else
                {
                    owner.parkingCategoryId = value;
                }
            }
            else
            {
                owner.parkingCategoryId = value;
            }
        }
        private global::DorneZa.SimLauncherX.Model.ParkingTypes type;

        /// <summary>
        /// Type is read straight from the field with no load check; for instances built by
        /// OpenAccessEnhancedNewInstance with an id, the key copy fills this field at creation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static global::DorneZa.SimLauncherX.Model.ParkingTypes OpenAccessEnhancedGettype(global::DorneZa.SimLauncherX.Model.ParkingType owner)
        {
            return owner.type;
        }

        /// <summary>
        /// Slot 2 setter. When attached, the change is reported to the StateManager as an int pair
        /// of old and new value; unattached objects write the field directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSettype(global::DorneZa.SimLauncherX.Model.ParkingType owner, global::DorneZa.SimLauncherX.Model.ParkingTypes value)
        {
            StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if (stateManager != null)
            {
                stateManager.SetField<int>(owner, 2 + OpenAccessEnhancedInheritedFieldCount, (int)owner.type, (int)value);
            }
            else
            {
                owner.type = value;
            }
        }

        /// <summary>
        /// An already attached StateManager decides, through ReplacingStateManager, which manager
        /// the object keeps; it is assigned directly only when none is attached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(StateManager stateManager)
        {
            if (this.OpenAccessEnhancedStateManager != null)
            {
                this.OpenAccessEnhancedStateManager = ((StateManager)(this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager)));
            }
            else
            {
                this.OpenAccessEnhancedStateManager = stateManager;
            }
        }

        /// <summary>
        /// Called by the StateManager to push a value into one slot. Subtracting the inherited
        /// count maps the incoming number to 0 category, 1 category id or 2 type. Any other number
        /// throws MemberAccessException. An unattached object throws NullReferenceException here
        /// because the StateManager is dereferenced without a check.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
        {
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    this.parkingCategory = ((global::DorneZa.SimLauncherX.Model.ParkingCategory)(this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber)));
                    break;
                case 1:
                    this.parkingCategoryId = ((global::DorneZa.SimLauncherX.Model.ParkingCategories)this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber));
                    break;
                case 2:
                    this.type = ((global::DorneZa.SimLauncherX.Model.ParkingTypes)this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber));
                    break;
                default:
                    throw new MemberAccessException( @"Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }

        /// <summary>
        /// The reverse of ReplaceField: hands the current value of the requested slot to the
        /// StateManager, with enums sent as int. The slot numbering and the exception for unknown
        /// slots are the same.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
        {
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.parkingCategory);
                    break;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.parkingCategoryId);
                    break;
                case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.type);
                    break;
                default:
                    throw new MemberAccessException( @"Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }

        /// <summary>
        /// Gives the StateManager a chance to act before the object is serialized; unattached
        /// objects skip it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        /// <summary>
        /// Copies the flags the StateManager returns into OpenAccessEnhancedFlags. Because of the
        /// early return this needs the StateManager attached first, which sets the call order in
        /// NewInstance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
                return;
            }
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        /// <summary>
        /// Applies ReplaceField to each number in order. An empty array does nothing and a null
        /// array throws NullReferenceException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
            for (int i = 0; i < fieldNumbers.Length; i += 1)
            {
                this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }

        /// <summary>
        /// Same loop as ReplaceFields but in the provide direction; one invalid number stops the
        /// loop with an exception after the earlier slots have already been handled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
            for (int i = 0; i < fieldNumbers.Length; i += 1)
            {
                this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }

        /// <summary>
        /// Factory handed to the registry in the static constructor so instances can be created
        /// without reflection on the constructor.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            return new global::DorneZa.SimLauncherX.Model.ParkingType();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount;

        /// <summary>
        /// Registers the three persistent slots in the same order the accessors use (0
        /// parkingCategory, 1 parkingCategoryId, 2 type). Each slot is found by its private field
        /// name through reflection, so renaming a field without updating its string makes GetField
        /// return null for that entry. The type entry is the only one whose first flag is true, and
        /// it is the same field used as the object-id key below.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static ParkingType()
        {
            OpenAccessEnhancedSlotCount = 3;
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fieldInfos = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[3];
            fieldInfos[0] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ParkingType).GetField("parkingCategory", ((global::System.Reflection.BindingFlags)(global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance))), false, false, false, "ParkingCategory");
            fieldInfos[1] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ParkingType).GetField("parkingCategoryId", ((global::System.Reflection.BindingFlags)(global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance))), false, true, false, "ParkingCategoryId");
            fieldInfos[2] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ParkingType).GetField("type", ((global::System.Reflection.BindingFlags)(global::System.Reflection.BindingFlags.NonPublic | global::System.Reflection.BindingFlags.Instance))), true, false, false, "Type");
            global::System.Type schemaType = null;
            // Identity is represented by the library's ObjectId class, and schemaType is passed as
            // null.
            global::System.Type idClass = typeof(global::Telerik.OpenAccess.ObjectId);
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(global::DorneZa.SimLauncherX.Model.ParkingType), idClass, fieldInfos, schemaType, OpenAccessEnhancedCreateInstance);
        }

        /// <summary>
        /// With no inherited fields this returns 3, matching the registered slot count.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            return 3 + OpenAccessEnhancedInheritedFieldCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(IObjectId id)
        {
        }

        /// <summary>
        /// The cast requires an ObjectId; any other IObjectId implementation throws
        /// InvalidCastException. The first key element becomes Type, the reverse of
        /// OpenAccessEnhancedNewObjectIdInstance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(IObjectId id)
        {
            ObjectId local = ((ObjectId)(id));
            this.type = ((global::DorneZa.SimLauncherX.Model.ParkingTypes)(local[0]));
        }

        /// <summary>
        /// Builds a one-element key from the current Type, so two instances with the same Type
        /// produce ids with the same key for this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            object[] keys = new object[1];
            keys[0] = this.type;
            return new ObjectId(typeof(global::DorneZa.SimLauncherX.Model.ParkingType), keys);
        }

        /// <summary>
        /// The ObjectId is built from the given string and this class, instead of from the
        /// instance's own fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
        {
            return new ObjectId(idString, typeof(global::DorneZa.SimLauncherX.Model.ParkingType));
        }

        /// <summary>
        /// The order matters: attach the StateManager, then load the flags that ReplaceFlags can
        /// fetch only when attached, then copy the key from the id. The result is an instance whose
        /// Type already matches the id.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager stateManager, IObjectId id)
        {
            global::DorneZa.SimLauncherX.Model.ParkingType persistenceCapable = new global::DorneZa.SimLauncherX.Model.ParkingType();
            persistenceCapable.OpenAccessEnhancedReplaceStateManager(stateManager);
            persistenceCapable.OpenAccessEnhancedReplaceFlags();
            persistenceCapable.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return persistenceCapable;
        }

        /// <summary>
        /// Same as the overload above but without an id, so Type keeps its default until set or
        /// replaced through the StateManager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager stateManager)
        {
            global::DorneZa.SimLauncherX.Model.ParkingType persistenceCapable = new global::DorneZa.SimLauncherX.Model.ParkingType();
            persistenceCapable.OpenAccessEnhancedReplaceStateManager(stateManager);
            persistenceCapable.OpenAccessEnhancedReplaceFlags();
            return persistenceCapable;
        }
        #endregion
    }
}
