/*
 * Version is a persistent entity with two stored values, an int id and a string date, that raises
 * property change notifications and sends field reads and writes through the OpenAccess runtime
 * when one is attached. The public Id and Date properties compare the new value with the current
 * one through the static getters, raise PropertyChanging, write through the static setters, then
 * raise PropertyChanged. The static constructor registers the type with the OpenAccess registry:
 * date gets slot 0 and id gets slot 1, the key type is IntIdentity, and
 * OpenAccessEnhancedCreateInstance is the factory. The runtime attaches a state manager and flags
 * through the NewInstance methods, then loads and stores values by slot number through
 * ReplaceField and ProvideField. While no state manager is attached, every accessor works directly
 * on the private fields.
 */
namespace DorneZa.SimLauncherX.Model
{
    using global::System;
    using System.ComponentModel;


    /// <summary>
    /// This class is a container for the persistent capable class.
    /// </summary>
    public class Version : INotifyPropertyChanging, INotifyPropertyChanged, global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
    {
        /// <summary>
        /// The persistent field named id that represents database column ID.
        /// </summary>
        private int id;
        
        /// <summary>
        /// Reads and writes go through the static OpenAccessEnhancedGetid and
        /// OpenAccessEnhancedSetid helpers rather than the field, so a write can reach the state
        /// manager once one is attached.
        /// </summary>
        public virtual int Id
        {
            get
            {
                return OpenAccessEnhancedGetid(this);
            }
            set
            {
                // Assigning the value already held raises no events and never reaches
                // OpenAccessEnhancedSetid, so the state manager does not see a write for it.
                if (OpenAccessEnhancedGetid(this) != value)
                {
                    // Changing is raised before the write, so PropertyChanging handlers that read
                    // Id still see the old value; PropertyChanged is raised only after the new
                    // value is in place.
                    OnPropertyChanging("Id");
                    OpenAccessEnhancedSetid(this, value);
                    OnPropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// The persistent field named date.
        /// </summary>
        private string date;
        
        /// <summary>
        /// Reads go through OpenAccessEnhancedGetdate, which can fetch the value from the state
        /// manager when the date slot is not yet loaded; writes go through
        /// OpenAccessEnhancedSetdate.
        /// </summary>
        public virtual string Date
        {
            get
            {
                return OpenAccessEnhancedGetdate(this);
            }
            set
            {
                // For strings, != compares contents, so assigning an equal string raises nothing,
                // and neither does null over null; null over an empty string does count as a
                // change. The comparison calls the getter, so on an attached instance the date
                // slot may be loaded before the write.
                if (OpenAccessEnhancedGetdate(this) != value)
                {
                    OnPropertyChanging("Date");
                    OpenAccessEnhancedSetdate(this, value);
                    OnPropertyChanged("Date");
                }
            }
        }
        
        #region Notify Changing, Notify Changed
        /// <summary>
        /// An event to denote changing.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        /// <summary>
        /// Occurs when the value of a property is changing.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            // When nothing is subscribed, no event arguments are created and nothing is raised.
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
        /// <summary>
        /// An event to denote changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Occurs when the value of a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Same pattern as OnPropertyChanging: with no subscriber the call does nothing.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region OpenAccess Enhancement Specific Code

        /// <summary>
        /// Runs once, before the type is first used, so the registry knows about Version before the
        /// runtime creates or loads any instance.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        static Version()
        {
            // Each entry finds a private instance field by name through reflection and pairs it
            // with its property name. The array order matches the slot numbers used in the switch
            // statements below: date is 0 and id is 1.
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] slots 
                = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] { 
							           new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Version).GetField("date", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Date"), 
							           new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Version).GetField("id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Id"), 
							          };
            // A null base type agrees with OpenAccessEnhancedInheritedFieldCount being left at its
            // default of zero, so slot numbers here start at 0.
            Type baseType = null;
            // The identity is one int key. OpenAccessEnhancedNewObjectIdInstance and
            // OpenAccessEnhancedCopyKeyFieldsFromObjectId both build or unpack this same
            // IntIdentity type.
            Type idType = typeof(global::Telerik.OpenAccess.RT.OID.IntIdentity);
            // Passes OpenAccessEnhancedCreateInstance as the factory, so the runtime can create
            // empty Version objects without calling the constructor through reflection.
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(Version), idType, slots, baseType, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            // Two slots declared here plus the inherited count, which is zero, gives 2.
            return  2 + OpenAccessEnhancedInheritedFieldCount ;
        }
        
        /// <summary>
        /// Matches the two entries registered in the static constructor.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        private static readonly int OpenAccessEnhancedSlotCount = 2;
        
        /// <summary>
        /// This field is provided to keep track of dirty fields.
        /// </summary>
        [global::System.NonSerialized]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        protected global::Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
        
        /// <summary>
        /// This field is provided to keep track of flags.
        /// </summary>
        [global::System.NonSerialized]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        protected short OpenAccessEnhancedFlags;
        
        /// <summary>
        /// This field is provided to keep track of the inherited managed fields.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;
        
        /// <summary>
        /// This method returns whether this instance is persistent.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            // An instance with no state manager is treated as transient, so it reports false. The
            // other state queries below follow the same pattern.
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }
        
        /// <summary>
        /// This method returns whether this instance is transactional.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }
        
        /// <summary>
        /// This method returns whether this instance is new.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public bool OpenAccessEnhancedIsNew()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        
        /// <summary>
        /// This method returns whether a field of this instance is dirty.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            // While detached, every field name reports clean, even a name that matches no field.
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }
        
        /// <summary>
        /// This method returns whether this instance is deleted.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }
        
        /// <summary>
        /// This method sets a field of this instance to be dirty, meaning it will be flushed to the data store.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public void OpenAccessEnhancedMakeDirty(string fieldName)
        {
            // Without a state manager there is nothing to record the change, so the call is
            // silently ignored.
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }
        
        /// <summary>
        /// This method returns the persistence manager which manages this instance.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            // Returns null for a detached instance, so callers must check the result before using
            // it.
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }
        
        /// <summary>
        /// This method returns the instance identity.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
        {
            // Like the persistence manager query, this gives null until a state manager is
            // attached.
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public static string OpenAccessEnhancedGetdate(Version owner)
        {
            // Only a positive flags value leads to the state manager. With flags 0, as on a
            // freshly constructed object, the raw field is returned and the state manager is never
            // consulted.
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    // Slot 0 plus an inherited count of 0 gives index 0, the date slot registered
                    // in the static constructor.
                    int fieldIndex = 0 + OpenAccessEnhancedInheritedFieldCount;
                    // Only an unloaded slot is fetched. The current field value is passed along,
                    // and whatever the state manager returns is handed back to the caller.
                    if (!stateManager.IsLoaded(owner, fieldIndex))
                        return stateManager.GetStringField(owner, fieldIndex, owner.date);
                }
            }
            return owner.date;
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public static void OpenAccessEnhancedSetdate(Version owner, string value)
        {
            // The write takes the state manager path for any nonzero flags, negative included. The
            // read above checks for a positive value instead, so the two conditions are not the
            // same.
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    // On this path the state manager receives both the old and the new value, and
                    // this method does not assign the field itself.
                    stateManager.SetStringField(owner, 0 + OpenAccessEnhancedInheritedFieldCount, owner.date, value);
                }
                else
                {
                    // Flags are set but no state manager is attached, so the value is stored
                    // directly.
                    owner.date = value;
                }
            }
            else
            {
                owner.date = value;
            }
        }
        
        
        /// <summary>
        /// Unlike OpenAccessEnhancedGetdate, this getter never checks flags or the state manager:
        /// the id always lives in the field, filled by OpenAccessEnhancedCopyKeyFieldsFromObjectId,
        /// by OpenAccessEnhancedReplaceField or by a direct set.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public static int OpenAccessEnhancedGetid(Version owner)
        {
            return owner.id;
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public static void OpenAccessEnhancedSetid(Version owner, int value)
        {
            // Whenever a state manager is attached, the write goes through it whatever the flags
            // are. It uses slot 1 plus the inherited count, which is 1 here.
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if ((stateManager != null))
            {
                stateManager.SetField < int>(owner, 1 + OpenAccessEnhancedInheritedFieldCount, owner.id, value);
            }
            else
            {
                owner.id = value;
            }
        }
        
        /// <summary>
        /// The first attachment takes the given state manager as it is. Later calls let the current
        /// state manager produce the replacement through ReplacingStateManager, so the outgoing
        /// manager decides what gets installed.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedReplaceStateManager(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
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
        /// This method will be called when loading fields from the data store.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
        {
            // The inherited count, zero here, is subtracted so the number is local to this class.
            // For example, fieldNumber 1 gives case 1, and id is loaded through
            // ReplacingField<int>. The state manager is dereferenced without a check, so it must
            // be attached before this is called.
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case (0):
                    this.date = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
                case (1):
                    this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;
                default:
                    // Any slot other than 0 or 1 is rejected with MemberAccessException, and no
                    // field changes.
                    throw new System.MemberAccessException("Internal error: struct slot access (" + "replaceField_invalidSlotNumber" + ", slot=-1)");
            }
        }
        
        /// <summary>
        /// This method will be called when storing changes to the data store.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
        {
            // Mirrors OpenAccessEnhancedReplaceField in the other direction: it hands the raw
            // field values to the state manager. It reads the fields directly rather than through
            // the getters, so providing a value never causes a load.
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case (0):
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.date);
                    return;
                case (1):
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
                    return;
                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (" + "provideField_invalidSlotNumber" + ", slot=-1)");
            }
        }
        
        /// <summary>
        /// This method is called before serializing this object.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            // A detached instance has nothing to prepare, so serialization goes ahead without a
            // call.
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }
        
        /// <summary>
        /// This method replaces the flags.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if (this.OpenAccessEnhancedStateManager == null)
            {
               return;
            }
            // The flags returned here decide which branch OpenAccessEnhancedGetdate and
            // OpenAccessEnhancedSetdate take afterwards.
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }
        
        /// <summary>
        /// This method will be called when loading fields from the data store.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
            // Fields are replaced in the order given. An invalid number throws partway through,
            // and the fields before it stay replaced. An empty array does nothing, and a null
            // array throws NullReferenceException at Length.
            for (int i = 0; i < fieldNumbers.Length; i++)
            {
                this.OpenAccessEnhancedReplaceField( fieldNumbers[i] );
            }
        }
        
        /// <summary>
        /// This method will be called when storing changes to the data store.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
            // Same order and failure behaviour as OpenAccessEnhancedReplaceFields: an invalid
            // number stops the loop after the earlier fields have been provided.
            for (int i = 0; i < fieldNumbers.Length; i++)
            {
                this.OpenAccessEnhancedProvideField( fieldNumbers[i] );
            }
        }
        
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            // The new object has no state manager and flags 0, so its accessors work on the raw
            // fields until the runtime attaches one.
            return new Version();
        }
        
        /// <summary>
        /// This method copies the fields which build the ObjectId to the instance of the ObjectId.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(global::Telerik.OpenAccess.IObjectId id)
        {
            // Always throws. With a single int key, the runtime builds identities through
            // OpenAccessEnhancedNewObjectIdInstance instead.
            throw new global::System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }
        
        /// <summary>
        /// This method copies the fields back from the instance of the ObjectId.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(global::Telerik.OpenAccess.IObjectId id)
        {
            // The cast throws InvalidCastException for any identity other than IntIdentity. A null
            // id casts to null and then fails with NullReferenceException at getKey.
            global::Telerik.OpenAccess.RT.OID.IntIdentity keyInstance = ((global::Telerik.OpenAccess.RT.OID.IntIdentity)(id));
            // The key is written to the field directly, bypassing OpenAccessEnhancedSetid, so no
            // change events are raised and the state manager is not told.
            this.id = keyInstance.getKey();
        }
        
        /// <summary>
        /// This method creates the ObjectId instance from the current object.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            // Built from the current raw id. For example, id 7 gives an IntIdentity for Version
            // with key 7, and an unsaved instance gives key 0.
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(Version), this.id);
        }
        
        /// <summary>
        /// This method creates the ObjectId instance from a string.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
        {
           // Parsing and validating the string is left to IntIdentity.
           return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(Version), idString);
        }
        
        /// <summary>
        /// This method creates a new instance of the current type.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, global::Telerik.OpenAccess.IObjectId id)
        {
            // The steps run in a fixed order. The state manager is attached first, because
            // OpenAccessEnhancedReplaceFlags does nothing without one and would leave the flags at
            // 0. The key is copied last, directly into the field.
            Version result = new Version();
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return result;
        }
        
        /// <summary>
        /// This method creates a new instance of the current type.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        [System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            // Same attach-then-flags order as the overload above, but no key is copied, so id
            // keeps its default of 0 until it is loaded or set.
            Version result = new Version();
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
        #endregion
    }
}
