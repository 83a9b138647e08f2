/*
 * Holds one latitude/longitude point tied to an apron by both an Apron reference and a numeric
 * ApronId, and lets Telerik OpenAccess manage its storage. Each public property raises
 * PropertyChanging, stores the value through a static accessor, then raises PropertyChanged. Each
 * accessor either reads and writes the private field directly or routes the access through the
 * attached StateManager, keyed by a slot number. The static constructor registers the five slots
 * with the OpenAccess registry. A state manager is attached through
 * OpenAccessEnhancedReplaceStateManager, then uses the Provide/Replace methods to copy slot values
 * in and out.
 */
using System;
using System.ComponentModel;
using Telerik.OpenAccess;

namespace DorneZa.SimLauncherX.Model {
	/// <summary>
	/// Instances start with no state manager and flags of 0, so until OpenAccess attaches one,
	/// every property behaves like a plain field with change notification.
	/// </summary>
	public class ApronVertex : INotifyPropertyChanging, INotifyPropertyChanged, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable {
		/// <summary>
		/// Backing fields for slots 2, 3, 4, 1 and 0 respectively; outside the accessors and the
		/// Provide/Replace switch they should not be touched, or the state manager misses the
		/// change.
		/// </summary>
		private int id;
		private double latitude;
		private double longitude;
		/// <summary>
		/// Kept separately from apron; nothing in this class syncs ApronId with Apron when either
		/// one is set.
		/// </summary>
		private int apronId;
		private Apron apron;

		/// <summary>
		/// Unlike the other properties, its getter never consults the state manager, because
		/// OpenAccessEnhancedGetid returns the field as it stands.
		/// </summary>
		public virtual int Id {
			get {
				return ApronVertex.OpenAccessEnhancedGetid(this);
			}
			set {
				// Equal values are skipped, so assigning the current value raises neither event
				// and does not route through the state manager.
				if (ApronVertex.OpenAccessEnhancedGetid(this) != value) {
					OnPropertyChanging("Id");
					ApronVertex.OpenAccessEnhancedSetid(this, value);
					OnPropertyChanged("Id");
				}
			}
		}

		public virtual double Latitude {
			get {
				return ApronVertex.OpenAccessEnhancedGetlatitude(this);
			}
			set {
				// Double inequality is used, so assigning NaN over a NaN value still counts as a
				// change and raises both events.
				if (ApronVertex.OpenAccessEnhancedGetlatitude(this) != value) {
					OnPropertyChanging("Latitude");
					ApronVertex.OpenAccessEnhancedSetlatitude(this, value);
					OnPropertyChanged("Latitude");
				}
			}
		}

		public virtual double Longitude {
			get {
				return ApronVertex.OpenAccessEnhancedGetlongitude(this);
			}
			set {
				if (ApronVertex.OpenAccessEnhancedGetlongitude(this) != value) {
					OnPropertyChanging("Longitude");
					ApronVertex.OpenAccessEnhancedSetlongitude(this, value);
					OnPropertyChanged("Longitude");
				}
			}
		}

		public virtual int ApronId {
			get {
				return ApronVertex.OpenAccessEnhancedGetapronId(this);
			}
			set {
				if (ApronVertex.OpenAccessEnhancedGetapronId(this) != value) {
					OnPropertyChanging("ApronId");
					ApronVertex.OpenAccessEnhancedSetapronId(this, value);
					OnPropertyChanged("ApronId");
				}
			}
		}

		public virtual Apron Apron {
			get {
				return ApronVertex.OpenAccessEnhancedGetapron(this);
			}
			set {
				// Both sides are cast to object so the check is by reference; any equality
				// operator defined on Apron is bypassed, and two distinct but equal aprons still
				// count as a change.
				if ((object)ApronVertex.OpenAccessEnhancedGetapron(this) != (object)value) {
					OnPropertyChanging("Apron");
					ApronVertex.OpenAccessEnhancedSetapron(this, value);
					OnPropertyChanged("Apron");
				}
			}
		}

		#region INotifyPropertyChanging

		public event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// With no subscribers this does nothing; callers raise it before the stored value changes,
		/// so handlers still see the old value.
		/// </summary>
		protected virtual void OnPropertyChanging(String propertyName) {
			if ((PropertyChanging != null)) {
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region INotifyPropertyChanged

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raised only after the accessor has stored the value, so handlers reading the property
		/// see the new value.
		/// </summary>
		protected virtual void OnPropertyChanged(String propertyName) {
			if ((PropertyChanged != null)) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static global::DorneZa.SimLauncherX.Model.Apron OpenAccessEnhancedGetapron(global::DorneZa.SimLauncherX.Model.ApronVertex owner) {
            // The Apron getter checks only for a manager, not the flags, so it can ask the manager
            // for slot 0 in any flag state.
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
            if (mgr != null) {
                int index = 0 + ApronVertex.OpenAccessEnhancedInheritedFieldCount;
                // Only an unloaded slot goes to the manager; GetObjectField receives the current
                // field value and its result is returned instead. Once the slot is loaded, the
                // field is read directly.
                if (!mgr.IsLoaded(owner, index)) {
                    return ((global::DorneZa.SimLauncherX.Model.Apron)mgr.GetObjectField(owner, index, owner.apron));
                }
            }
            return owner.apron;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetapron(global::DorneZa.SimLauncherX.Model.ApronVertex owner, global::DorneZa.SimLauncherX.Model.Apron value) {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
            if (mgr != null) {
                // When a manager is attached the field is not assigned here; SetObjectField gets
                // both the old and the new value and handles the store.
                mgr.SetObjectField(owner, 0 + ApronVertex.OpenAccessEnhancedInheritedFieldCount, owner.apron, value);
            }
            else {
                owner.apron = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetapronId(global::DorneZa.SimLauncherX.Model.ApronVertex owner) {
            // Positive flags are the only case that can reach the manager on read; zero or
            // negative flags read the field directly. The setter below uses a non-zero test
            // instead.
            if (owner.OpenAccessEnhancedFlags > 0) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
                if (mgr != null) {
                    int index = 1 + ApronVertex.OpenAccessEnhancedInheritedFieldCount;
                    if (!mgr.IsLoaded(owner, index)) {
                        return mgr.GetField<int>(owner, index, owner.apronId);
                    }
                }
            }
            return owner.apronId;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetapronId(global::DorneZa.SimLauncherX.Model.ApronVertex owner, int value) {
            // A manager is used only when the flags are non-zero and a manager is attached; in
            // every other case the field is written directly.
            if (owner.OpenAccessEnhancedFlags != 0) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
                if (mgr != null) {
                    mgr.SetField<int>(owner, 1 + ApronVertex.OpenAccessEnhancedInheritedFieldCount, owner.apronId, value);
                }
                else {
                    owner.apronId = value;
                }
            }
            else {
                owner.apronId = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(global::DorneZa.SimLauncherX.Model.ApronVertex owner) {
            // Reads the key field with no manager involvement, whatever state the object is in.
            return owner.id;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(global::DorneZa.SimLauncherX.Model.ApronVertex owner, int value) {
            // The Id setter has no flags test: any attached manager handles slot 2 writes.
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
            if (mgr != null) {
                mgr.SetField<int>(owner, 2 + ApronVertex.OpenAccessEnhancedInheritedFieldCount, owner.id, value);
            }
            else {
                owner.id = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlatitude(global::DorneZa.SimLauncherX.Model.ApronVertex owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
                if (mgr != null) {
                    // Slot number example: latitude is slot 3, and
                    // OpenAccessEnhancedInheritedFieldCount is never assigned here, so it stays 0
                    // and the index passed is 3.
                    int index = 3 + ApronVertex.OpenAccessEnhancedInheritedFieldCount;
                    if (!mgr.IsLoaded(owner, index)) {
                        return mgr.GetField<double>(owner, index, owner.latitude);
                    }
                }
            }
            return owner.latitude;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlatitude(global::DorneZa.SimLauncherX.Model.ApronVertex owner, double value) {
            // Same routing as the apronId setter: non-zero flags plus a manager send the write
            // through SetField; otherwise the field is set directly.
            if (owner.OpenAccessEnhancedFlags != 0) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
                if (mgr != null) {
                    mgr.SetField<double>(owner, 3 + ApronVertex.OpenAccessEnhancedInheritedFieldCount, owner.latitude, value);
                }
                else {
                    owner.latitude = value;
                }
            }
            else {
                owner.latitude = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlongitude(global::DorneZa.SimLauncherX.Model.ApronVertex owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
                if (mgr != null) {
                    // Longitude uses slot 4; this number must match registryFields[4] and case 4
                    // in the Provide/Replace switches.
                    int index = 4 + ApronVertex.OpenAccessEnhancedInheritedFieldCount;
                    if (!mgr.IsLoaded(owner, index)) {
                        return mgr.GetField<double>(owner, index, owner.longitude);
                    }
                }
            }
            return owner.longitude;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlongitude(global::DorneZa.SimLauncherX.Model.ApronVertex owner, double value) {
            // Mirrors the latitude setter, passing slot 4 and the old longitude value to the
            // manager.
            if (owner.OpenAccessEnhancedFlags != 0) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager mgr = owner.OpenAccessEnhancedStateManager;
                if (mgr != null) {
                    mgr.SetField<double>(owner, 4 + ApronVertex.OpenAccessEnhancedInheritedFieldCount, owner.longitude, value);
                }
                else {
                    owner.longitude = value;
                }
            }
            else {
                owner.longitude = value;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        static ApronVertex() {
            // The array below is sized from this count, so adding a persistent field means raising
            // it and adding a matching entry, accessor index and switch case.
            OpenAccessEnhancedSlotCount = 5;
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] registryFields = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[OpenAccessEnhancedSlotCount];
            // GetField looks up the private instance field by its exact name; renaming a field
            // makes this return null for that entry. The last argument is the matching property
            // name.
            registryFields[0] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex).GetField("apron", global::System.Reflection.BindingFlags.DeclaredOnly | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, false, false, "Apron");
            registryFields[1] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex).GetField("apronId", global::System.Reflection.BindingFlags.DeclaredOnly | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "ApronId");
            // Of the five entries, only id passes true as the first boolean argument.
            registryFields[2] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex).GetField("id", global::System.Reflection.BindingFlags.DeclaredOnly | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), true, false, false, "Id");
            registryFields[3] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex).GetField("latitude", global::System.Reflection.BindingFlags.DeclaredOnly | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Latitude");
            registryFields[4] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex).GetField("longitude", global::System.Reflection.BindingFlags.DeclaredOnly | global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Longitude");
            global::System.Type sf = null;
            // Registers the type with IntIdentity as its identity class, a null Type for the sf
            // argument, and OpenAccessEnhancedCreateInstance as the factory for new instances.
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex), typeof(global::Telerik.OpenAccess.RT.OID.IntIdentity), registryFields, sf, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent() {
            // Every state query below returns false when no manager is attached, so a detached or
            // fresh object reports itself as not persistent, not new, not dirty and not deleted.
            if (this.OpenAccessEnhancedStateManager == null) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional() {
            if (this.OpenAccessEnhancedStateManager == null) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew() {
            if (this.OpenAccessEnhancedStateManager == null) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(String fieldName) {
            if (this.OpenAccessEnhancedStateManager == null) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted() {
            if (this.OpenAccessEnhancedStateManager == null) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(String fieldName) {
            // Without a manager the call is ignored, and no change tracking happens.
            if (this.OpenAccessEnhancedStateManager == null) {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager() {
            // Returns null rather than throwing when the object has no manager.
            if (this.OpenAccessEnhancedStateManager == null) {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId() {
            if (this.OpenAccessEnhancedStateManager == null) {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance() {
            // Used only as the factory delegate passed to RegisterType; it gives a bare instance
            // with no manager and flags of 0.
            return new global::DorneZa.SimLauncherX.Model.ApronVertex();
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount() {
            // With the inherited count at 0 this returns 5, one per registered slot.
            return 5 + OpenAccessEnhancedInheritedFieldCount;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) {
            if (this.OpenAccessEnhancedStateManager != null) {
                // An existing manager is asked to agree to the swap, and whatever
                // ReplacingStateManager returns is kept; only when none is attached is the
                // argument stored directly.
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
            }
            else {
                this.OpenAccessEnhancedStateManager = stateManager;
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber) {
            // Subtracting the inherited count turns the absolute slot number into this class's
            // local case; with the count at 0, ReplaceField(3) lands on case 3 and loads latitude.
            switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    // Writes straight into the field, bypassing the accessors, so no
                    // property-change events are raised when the manager loads values.
                    this.apron = (global::DorneZa.SimLauncherX.Model.Apron)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
                    break;
                case 1:
                    this.apronId = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    break;
                case 2:
                    this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    break;
                case 3:
                    this.latitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    break;
                case 4:
                    this.longitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    break;
                default:
                    // Any number outside 0 to 4 after the offset throws MemberAccessException.
                    throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber) {
            // The reverse of ReplaceField: it hands the current raw field value for the given slot
            // to the manager.
            switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.apron);
                    break;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.apronId);
                    break;
                case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
                    break;
                case 3:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.latitude);
                    break;
                case 4:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.longitude);
                    break;
                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize() {
            // Without a manager there is nothing to prepare, so serialization proceeds on the raw
            // fields.
            if (this.OpenAccessEnhancedStateManager == null) {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags() {
            if (this.OpenAccessEnhancedStateManager == null) {
                return;
            }
            // Pulls the flags from the manager; the accessors read them to choose between direct
            // field access and manager routing.
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers) {
            // Applies ReplaceField in array order; an empty array does nothing, and an
            // out-of-range number throws partway through, leaving earlier slots already replaced.
            for (int i = 0; i < fieldNumbers.Length; i++) {
                this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers) {
            // Provides each listed slot in order; the same partial-completion rule applies when a
            // bad slot number throws.
            for (int i = 0; i < fieldNumbers.Length; i++) {
                this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(global::Telerik.OpenAccess.IObjectId id) {
            // Always throws, whatever the argument.
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(global::Telerik.OpenAccess.IObjectId id) {
            // The cast throws InvalidCastException for any identity that is not an IntIdentity.
            global::Telerik.OpenAccess.RT.OID.IntIdentity oid = (global::Telerik.OpenAccess.RT.OID.IntIdentity)id;
            // Sets the key field directly, bypassing the Id setter, so no events are raised and no
            // manager is involved.
            this.id = oid.getKey();
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance() {
            // Builds the identity from the current id, so an object whose id is still 0 yields an
            // identity with key 0.
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex), this.id);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(String idString) {
            // Parsing of the string is left entirely to the IntIdentity constructor.
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(global::DorneZa.SimLauncherX.Model.ApronVertex), idString);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, global::Telerik.OpenAccess.IObjectId id) {
            // Creates a new object rather than reusing this one; this instance only serves as the
            // template for the type.
            global::DorneZa.SimLauncherX.Model.ApronVertex result = new ApronVertex();
            // Order matters: the manager must be attached before ReplaceFlags, which does nothing
            // without one, and before the key is copied.
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            // Copies the key last, so the new object's id matches the given identity without
            // raising change events.
            result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return result;
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) {
            global::DorneZa.SimLauncherX.Model.ApronVertex result = new ApronVertex();
            // Same as the overload above but leaves id at 0 because no identity is supplied.
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;

        /// <summary>
        /// Not serialized, so a deserialized copy has no manager and its properties read and write
        /// the plain fields.
        /// </summary>
        [global::System.NonSerialized]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected global::Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Also not serialized, so it resets to 0 after deserialization and the flag-gated
        /// accessors use the fields directly.
        /// </summary>
        [global::System.NonSerialized]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;

        /// <summary>
        /// Assigned only in the static constructor, to 5, and used there to size the registry
        /// array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount;
	}
}
