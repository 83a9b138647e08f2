/*
 * Holds one point of a boundary shape: a typed location with latitude, longitude and radius, plus
 * a link to its owning Boundary. A point can be built from a binary stream or loaded and tracked
 * by the Telerik OpenAccess runtime. The BinaryReader constructor fills the private fields
 * directly. The public properties raise PropertyChanging and PropertyChanged around static
 * accessor methods, which either touch the field or, once a StateManager is attached and the flags
 * allow it, route the read or write through that manager. Each persistent field has a fixed slot
 * number that the static constructor, the accessors and the ReplaceField/ProvideField switches
 * must all agree on.
 */
using System;
using System.Linq;
using Telerik.OpenAccess;
using System.ComponentModel;
using System.IO;

namespace DorneZa.SimLauncherX.Model {
    /// <summary>
    /// Implements PersistenceCapable so the OpenAccess runtime can create, fill and inspect
    /// instances, and both property-change interfaces so bound views see edits; an instance with no
    /// state manager behaves as a plain in-memory object.
    /// </summary>
    public class BoundaryPoint : INotifyPropertyChanging, INotifyPropertyChanged, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable {
        /// <summary>
        /// Slot 2 and the single key field; an IntIdentity object id is built from it and copied
        /// back into it.
        /// </summary>
        private int id;
        /// <summary>
        /// Kept in the object as the enum but passed to and from the state manager as an int (slot
        /// 6).
        /// </summary>
        private BoundaryPointTypes type;
        /// <summary>
        /// Slot 3; the stream constructor sets it to 0 for circle points.
        /// </summary>
        private double latitude;
        /// <summary>
        /// Slot 4; for circle points the stream constructor leaves it at its default of 0.
        /// </summary>
        private double longitude;
        /// <summary>
        /// Slot 5; only the circle branch of the stream constructor fills it, from a 4-byte single
        /// widened to double.
        /// </summary>
        private double radius;
        /// <summary>
        /// Slot 1; stored next to the Boundary reference, but nothing in this class keeps the two
        /// in step.
        /// </summary>
        private int boundaryId;
        /// <summary>
        /// Slot 0; the only reference-typed persistent field, so it goes through the object-field
        /// calls of the state manager rather than the generic ones.
        /// </summary>
        private Boundary boundary;
        #pragma warning disable 169
        /// <summary>
        /// Added to every slot number; it is not assigned in this class, so it keeps its default of
        /// zero and the slots run 0 through 6.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;
        /// <summary>
        /// Null while the object is transient; NonSerialized keeps it out of binary serialization,
        /// so a deserialized copy starts without one and every accessor falls back to the plain
        /// fields.
        /// </summary>
        [System.NonSerialized, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
        /// <summary>
        /// Copied from the state manager by OpenAccessEnhancedReplaceFlags. For every field except
        /// id and boundary, getters consult the manager only when this is above zero and setters
        /// whenever it is non-zero, so with flags 0 the object works on its own fields even with a
        /// manager attached.
        /// </summary>
        [System.NonSerialized, System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;

        /// <summary>
        /// Set to 7 in the static constructor, matching the number of field descriptors registered
        /// there.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount;
        /// <summary>
        /// Used by the persistence runtime through OpenAccessEnhancedCreateInstance and the
        /// NewInstance methods, and by callers building a point by hand; all fields start at their
        /// defaults.
        /// </summary>
        public BoundaryPoint() {

        }

        /// <summary>
        /// Reads one point record from the reader's current position: a 16-bit type word, then
        /// either a circle payload or a coordinate payload. Fields are written directly, so no
        /// change events fire and no state manager is involved.
        /// </summary>
        public BoundaryPoint(BinaryReader reader) {
            // Only the low three bits select the type and higher bits are dropped; a raw word of
            // 10 gives 10 & 7 = 2, and 15 gives 7. The result need not be a named member of the
            // enum.
            this.type = (BoundaryPointTypes)(reader.ReadInt16() & 7);

            // Circle records carry a radius instead of a coordinate pair.
            if (this.type == BoundaryPointTypes.Circle) {
                // BglFile.Skip is called with 4 before the radius is read, so whatever it passes
                // over lands in no field.
                BglFile.Skip(reader, 4);
                this.latitude = 0;
                // ReadSingle consumes four bytes and the float is widened to double; longitude is
                // left at 0.
                this.radius = reader.ReadSingle();
            } else {
                // Both calls consume from the same reader, so swapping them would swap which bytes
                // feed latitude and which feed longitude.
                this.latitude = BglFile.ReadLatitude(reader);
                this.longitude = BglFile.ReadLongitude(reader);
            }
        }

        //**************************************
        // PUBLIC PROPERTIES
        //**************************************

        public virtual int Id {
            // Returns the field straight from the object; unlike the other properties, the id
            // getter never asks the state manager.
            get {
                return OpenAccessEnhancedGetid(this);
            }
            // Setting the same id raises no events; a new one goes through
            // OpenAccessEnhancedSetid, which hands it to any attached state manager regardless of
            // the flags.
            set {
                // check for value change
                if (OpenAccessEnhancedGetid(this) != value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("Id");
                    OpenAccessEnhancedSetid(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("Id");
                }
            }
        }

        /// <summary>
        /// Exposes the masked type read from the stream, or the value loaded for slot 6.
        /// </summary>
        public virtual BoundaryPointTypes Type {
            get {
                return OpenAccessEnhancedGettype(this);
            }
            // Enum values compare as numbers, so assigning the current type is a no-op with no
            // events.
            set {
                // check for value change
                if (OpenAccessEnhancedGettype(this) != value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("Type");
                    OpenAccessEnhancedSettype(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// Zero for points read as circles from a stream.
        /// </summary>
        public virtual double Latitude {
            get {
                return OpenAccessEnhancedGetlatitude(this);
            }
            // Uses double inequality: assigning NaN when the value is already NaN still counts as
            // a change, because NaN never equals itself, and both events fire.
            set {
                // check for value change
                if (OpenAccessEnhancedGetlatitude(this) != value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("Latitude");
                    OpenAccessEnhancedSetlatitude(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("Latitude");
                }
            }
        }

        public virtual double Longitude {
            get {
                return OpenAccessEnhancedGetlongitude(this);
            }
            // Events fire only on a real change; the write goes through
            // OpenAccessEnhancedSetlongitude so a managed object can record it.
            set {
                // check for value change
                if (OpenAccessEnhancedGetlongitude(this) != value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("Longitude");
                    OpenAccessEnhancedSetlongitude(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("Longitude");
                }
            }
        }

        /// <summary>
        /// Holds the circle size read from the stream; coordinate points leave it at 0.
        /// </summary>
        public virtual double Radius {
            get {
                return OpenAccessEnhancedGetradius(this);
            }
            set {
                // check for value change
                if (OpenAccessEnhancedGetradius(this) != value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("Radius");
                    OpenAccessEnhancedSetradius(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("Radius");
                }
            }
        }

        /// <summary>
        /// Raw key of the owning boundary; assigning it does not change the Boundary reference.
        /// </summary>
        public virtual int BoundaryId {
            get {
                return OpenAccessEnhancedGetboundaryId(this);
            }
            set {
                // check for value change
                if (OpenAccessEnhancedGetboundaryId(this) != value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("BoundaryId");
                    OpenAccessEnhancedSetboundaryId(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("BoundaryId");
                }
            }
        }

        /// <summary>
        /// When the object is managed and slot 0 is not yet loaded, the getter asks the state
        /// manager for the owning boundary.
        /// </summary>
        public virtual Boundary Boundary {
            get {
                return OpenAccessEnhancedGetboundary(this);
            }
            // Compared by reference, so assigning a distinct Boundary that is equal by value still
            // raises events, and any == overload on Boundary is bypassed; assigning null over null
            // does nothing.
            set {
                // check for value change
                if ((object)OpenAccessEnhancedGetboundary(this) != (object)value) {
                    // notify that property change will occur
                    this.OnPropertyChanging("Boundary");
                    OpenAccessEnhancedSetboundary(this, value);
                    // notify that property changed
                    this.OnPropertyChanged("Boundary");
                }
            }
        }

        #region Data model overrides

        /// <summary>
        /// Raised with the property name before a setter hands on a new value.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Does nothing when no handler is attached; otherwise passes this object as sender.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName) {
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised with the property name after the setter has handed on the new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Virtual so subclasses can hook notifications; like OnPropertyChanging it is skipped when
        /// nothing subscribes.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        #region OPENACCESSENHANCED
        /// <summary>
        /// Each lifecycle query reads the manager into a local once and answers false when none is
        /// attached. A transient object therefore reports itself as not persistent, not
        /// transactional, not new, not dirty and not deleted.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent() {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return false;
            }
            return stateManager.IsPersistent(this);
        }

        /// <summary>
        /// Transactional state comes only from the manager; a detached object always answers false.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional() {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return false;
            }
            return stateManager.IsTransactional(this);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew() {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return false;
            }
            return stateManager.IsNew(this);
        }

        /// <summary>
        /// fieldName is passed through unchanged; with no manager, every field is reported clean.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName) {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return false;
            }
            return stateManager.IsDirty(this, fieldName);
        }

        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted() {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return false;
            }
            return stateManager.IsDeleted(this);
        }

        /// <summary>
        /// Without a manager this is a silent no-op, so marking a transient object dirty leaves no
        /// trace.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName) {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return;
            }
            stateManager.MakeDirty(this, fieldName);
        }

        /// <summary>
        /// Returns null for a transient object, so callers must check before using the result.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager() {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return null;
            }
            return stateManager.GetPersistenceManager(this);
        }

        /// <summary>
        /// Null while transient; once managed, the manager supplies the id, which for this type is
        /// registered as an IntIdentity.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId() {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = this.OpenAccessEnhancedStateManager;
            if ((stateManager == null)) {
                return null;
            }
            return stateManager.GetObjectId(this);
        }

        /// <summary>
        /// Unlike the scalar getters, this ignores the flags: any attached manager is asked for
        /// slot 0 when it is not loaded, with the current reference passed along.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static SimLauncherX.Model.Boundary OpenAccessEnhancedGetboundary(SimLauncherX.Model.BoundaryPoint owner) {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if ((stateManager != null)) {
                // Slot 0 plus the inherited offset, matching fieldInfos[0] and case 0 of both
                // switches.
                int FieldIndex = (0 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount);
                if (!stateManager.IsLoaded(owner, FieldIndex)) {
                    return (SimLauncherX.Model.Boundary)stateManager.GetObjectField(owner, FieldIndex, owner.boundary);
                }
            }
            return owner.boundary;
        }

        /// <summary>
        /// With a manager, the old and new references go to SetObjectField and the method returns
        /// without writing the field; without one, the field is assigned directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetboundary(SimLauncherX.Model.BoundaryPoint owner, SimLauncherX.Model.Boundary value) {
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if ((stateManager != null)) {
                stateManager.SetObjectField(owner, (0 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), owner.boundary, value);
                return;
            }
            else {
                owner.boundary = value;
            }
        }

        /// <summary>
        /// The manager is read only when the flags are positive, a manager is attached and slot 1
        /// is not loaded; in every other case the stored field is returned.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetboundaryId(SimLauncherX.Model.BoundaryPoint owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    int FieldIndex = (1 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, FieldIndex)) {
                        return stateManager.GetField<int>(owner, FieldIndex, owner.boundaryId);
                    }
                }
            }
            return owner.boundaryId;
        }

        /// <summary>
        /// The setter gate is flags != 0 while the getter's is flags &gt; 0, so with negative flags
        /// writes go to the manager but reads come from the field.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetboundaryId(SimLauncherX.Model.BoundaryPoint owner, int value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    stateManager.SetField<int>(owner, (1 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), owner.boundaryId, value);
                    return;
                }
            }
            owner.boundaryId = value;
        }

        /// <summary>
        /// Returns the field with no state manager lookup, so the key is always read locally.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(SimLauncherX.Model.BoundaryPoint owner) {
            #pragma warning disable 162
            return owner.id;
        }

        /// <summary>
        /// No flags check: any attached manager receives the old and new id for slot 2, and the
        /// local field is not written here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(SimLauncherX.Model.BoundaryPoint owner, int value) {
            #pragma warning disable 162
            Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if ((stateManager != null)) {
                stateManager.SetField<int>(owner, (2 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), owner.id, value);
                return;
            }
            owner.id = value;
        }

        /// <summary>
        /// Same gating as the boundaryId getter, for slot 3 with a double value.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlatitude(SimLauncherX.Model.BoundaryPoint owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    int FieldIndex = (3 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, FieldIndex)) {
                        return stateManager.GetField<double>(owner, FieldIndex, owner.latitude);
                    }
                }
            }
            return owner.latitude;
        }

        /// <summary>
        /// Write for slot 3; with flags 0 or no manager, the field is set directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlatitude(SimLauncherX.Model.BoundaryPoint owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    stateManager.SetField<double>(owner, (3 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), owner.latitude, value);
                    return;
                }
            }
            owner.latitude = value;
        }

        /// <summary>
        /// Slot 4 read, gated like the other scalar getters.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlongitude(SimLauncherX.Model.BoundaryPoint owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    int FieldIndex = (4 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, FieldIndex)) {
                        return stateManager.GetField<double>(owner, FieldIndex, owner.longitude);
                    }
                }
            }
            return owner.longitude;
        }

        /// <summary>
        /// Slot 4 write; the manager receives both the current and the new longitude.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlongitude(SimLauncherX.Model.BoundaryPoint owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    stateManager.SetField<double>(owner, (4 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), owner.longitude, value);
                    return;
                }
            }
            owner.longitude = value;
        }

        /// <summary>
        /// Slot 5 read; for an unloaded managed field, the manager supplies the radius.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetradius(SimLauncherX.Model.BoundaryPoint owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    int FieldIndex = (5 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, FieldIndex)) {
                        return stateManager.GetField<double>(owner, FieldIndex, owner.radius);
                    }
                }
            }
            return owner.radius;
        }

        /// <summary>
        /// Slot 5 write, gated by non-zero flags.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetradius(SimLauncherX.Model.BoundaryPoint owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    stateManager.SetField<double>(owner, (5 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), owner.radius, value);
                    return;
                }
            }
            owner.radius = value;
        }

        /// <summary>
        /// The manager holds slot 6 as an int, so the current enum is cast to int on the way in and
        /// the returned int is cast back. A stored number outside the enum still comes back as an
        /// enum value.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static SimLauncherX.Model.BoundaryPointTypes OpenAccessEnhancedGettype(SimLauncherX.Model.BoundaryPoint owner) {
            if (owner.OpenAccessEnhancedFlags > 0) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    int FieldIndex = (6 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, FieldIndex)) {
                        return ((SimLauncherX.Model.BoundaryPointTypes)((SimLauncherX.Model.BoundaryPointTypes)stateManager.GetField<int>(owner, FieldIndex, ((int)owner.type))));
                    }
                }
            }
            return owner.type;
        }

        /// <summary>
        /// Both the old and the new enum values are sent to the manager as ints for slot 6.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSettype(SimLauncherX.Model.BoundaryPoint owner, SimLauncherX.Model.BoundaryPointTypes value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null)) {
                    stateManager.SetField<int>(owner, (6 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount), ((int)owner.type), ((int)value));
                    return;
                }
            }
            owner.type = value;
        }

        /// <summary>
        /// When a manager is already attached, its ReplacingStateManager is called with the new one
        /// and whatever it returns is stored; only a transient object takes the argument as is.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) {
            if ((this.OpenAccessEnhancedStateManager != null)) {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
            }
            else {
                this.OpenAccessEnhancedStateManager = stateManager;
            }
        }

        /// <summary>
        /// Pulls one value from the manager into a private field. fieldNumber minus the inherited
        /// offset picks the slot, so slot 3 loads latitude and slot 6 loads an int cast to the type
        /// enum. A non-null manager is required.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber) {
            switch ((fieldNumber - SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.boundary = ((SimLauncherX.Model.Boundary)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber));
                    break;
                case 1:
                    this.boundaryId = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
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
                case 5:
                    this.radius = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    break;
                case 6:
                    this.type = ((SimLauncherX.Model.BoundaryPointTypes)((SimLauncherX.Model.BoundaryPointTypes)this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber)));
                    break;
                // Any slot outside 0-6 is rejected with MemberAccessException rather than ignored.
                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }

        /// <summary>
        /// Mirror of OpenAccessEnhancedReplaceField: pushes the current private value of one slot
        /// to the manager, again converting type to int. The slot cases here and there must stay
        /// identical.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber) {
            switch ((fieldNumber - SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.boundary);
                    break;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.boundaryId);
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
                case 5:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.radius);
                    break;
                case 6:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, ((int)this.type));
                    break;
                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }

        /// <summary>
        /// No-op while transient; otherwise the manager is given the object before serialization.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        /// <summary>
        /// Refreshes the flags that gate the scalar accessors; without a manager, the existing
        /// flags stay.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        /// <summary>
        /// Applies slots in array order; an empty array does nothing, and one bad number throws
        /// after earlier slots were already replaced.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(params int[] fieldNumbers) {
            for (int i = 0; i < fieldNumbers.Length; i++) {
                this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }

        /// <summary>
        /// Same ordering and partial-failure behaviour as OpenAccessEnhancedReplaceFields, but
        /// pushing values out.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(params int[] fieldNumbers) {
            for (int i = 0; i < fieldNumbers.Length; i++) {
                this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }

        /// <summary>
        /// Factory handed to the registry in the static constructor so the runtime can create empty
        /// points.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance() {
            return new SimLauncherX.Model.BoundaryPoint();
        }

        /// <summary>
        /// Runs once before the type is first used. It registers the class with the OpenAccess
        /// registry: seven field descriptors found by reflection on the private field names, an
        /// IntIdentity key type and the factory.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        static BoundaryPoint() {
            OpenAccessEnhancedSlotCount = 7;
            // Array index equals slot number, so this order must match the accessors and both
            // switches; renaming a private field makes its GetField lookup return null.
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fieldInfos = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[7];
            fieldInfos[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("boundary", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Boundary");
            fieldInfos[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("boundaryId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "BoundaryId");
            fieldInfos[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("id", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), true, false, false, "Id");
            fieldInfos[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("latitude", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Latitude");
            fieldInfos[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("longitude", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Longitude");
            fieldInfos[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("radius", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Radius");
            fieldInfos[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(SimLauncherX.Model.BoundaryPoint).GetField("type", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Type");
            System.Type autoGenIdentityType = null;
            // Single int key: this must agree with the IntIdentity casts and constructions in the
            // key methods below.
            System.Type keyType = typeof(Telerik.OpenAccess.RT.OID.IntIdentity);
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(SimLauncherX.Model.BoundaryPoint), keyType, fieldInfos, autoGenIdentityType, new Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedCreateInstance));
        }

        /// <summary>
        /// Slot count plus the inherited offset, so 7 here; it must rise together with
        /// OpenAccessEnhancedSlotCount when a field is added.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount() {
            return 7 + SimLauncherX.Model.BoundaryPoint.OpenAccessEnhancedInheritedFieldCount;
        }

        /// <summary>
        /// Always throws; the key is a single-field IntIdentity, built instead by
        /// OpenAccessEnhancedNewObjectIdInstance.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id) {
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }

        /// <summary>
        /// Casts the id to IntIdentity, so another id type throws InvalidCastException and a null
        /// id fails at getKey. The key is written straight into the field, without the manager or
        /// events.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id) {
            Telerik.OpenAccess.RT.OID.IntIdentity identity = ((Telerik.OpenAccess.RT.OID.IntIdentity)(id));
            this.id = identity.getKey();
        }

        /// <summary>
        /// Builds an id from the current id field; on a fresh point that is 0 until the key is set.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance() {
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(SimLauncherX.Model.BoundaryPoint), this.id);
        }

        /// <summary>
        /// Hands the text to the IntIdentity constructor; the string is not checked here.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString) {
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(SimLauncherX.Model.BoundaryPoint), idString);
        }

        /// <summary>
        /// Order matters: the manager must be attached before ReplaceFlags, which returns early
        /// without one, and the key is copied last. The new instance's id comes from the given id,
        /// not from this object.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id) {
            SimLauncherX.Model.BoundaryPoint instance = new SimLauncherX.Model.BoundaryPoint();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            instance.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return instance;
        }

        /// <summary>
        /// Same as above but without a key, so the new instance's id stays 0 until the manager
        /// supplies one.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) {
            SimLauncherX.Model.BoundaryPoint instance = new SimLauncherX.Model.BoundaryPoint();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            return instance;
        }
        #endregion
    }
}
