/*
 * Stores one airway segment, a record of fourteen fields, and lets a state manager from the
 * persistence runtime take over how those fields are read and written. Each public property goes
 * through a pair of static accessor methods. When a manager is attached and the flags allow it, an
 * accessor hands the field to that manager by its slot number; otherwise it reads or writes the
 * private field directly. The manager pushes values in through ReplaceField and pulls them out
 * through ProvideField, which map the same slot numbers back to fields. The static constructor
 * registers the type, its fields in slot order, an integer identity type and a factory, so the
 * slot numbers in the accessors, the switches and the registry array must all agree.
 */
using System;
using Telerik.OpenAccess;

#pragma warning disable 1591

namespace DorneZa.SimLauncherX.Model {
    
    
    /// <summary>
    /// Describes the properties and implementation of the persistent type VictorAirwaySegment.
    /// </summary>
    public partial class VictorAirwaySegment : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable {
        
        /// <summary>
        /// Offset added to every slot number in this class. It is zero, in line with the null base
        /// type passed at registration, so this class's slots start at 0. For example, the
        /// waypointAMinimumAltitude slot is 7 + 0 = 7.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;
        
        /// <summary>
        /// Null until OpenAccessEnhancedReplaceStateManager is called. While it is null, every
        /// accessor works on the plain fields, the state queries return false or null, and
        /// MakeDirty, PreSerialize and ReplaceFlags do nothing. NonSerialized keeps it out of
        /// binary serialization.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected global::Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager = null;
        
        /// <summary>
        /// Decides whether the accessors involve the manager. A value above zero makes getters ask
        /// the manager about unloaded slots, and any non-zero value, negative included, sends
        /// setter writes to the manager. At zero, both getters and setters touch the fields
        /// directly. In the code shown, only ReplaceFlags assigns it, using the value the manager
        /// supplies.
        /// </summary>
        [global::System.NonSerializedAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;
        
        /// <summary>
        /// Set to 14 in the static constructor, the same number as the registered fields and the
        /// slots 0 to 13.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount;

        /// <summary>
        /// Key field in slot 3. Its getter reads it with no manager check. The setter,
        /// CopyKeyFieldsFromObjectId and ReplaceField are the only writers.
        /// </summary>
        private int id;
        
        /// <summary>
        /// All properties here share one pattern. The setter compares the new value with the
        /// current one through the getter accessor, and raises PropertyChanging and then
        /// PropertyChanged only on a difference, so assigning the current value is silent.
        /// </summary>
        public virtual int Id {
            get {
                return OpenAccessEnhancedGetid(this);
            }
            set {
                // The comparison reads through OpenAccessEnhancedGetid, which never consults the
                // manager, so for the key the check always uses the in-memory value.
                if ((OpenAccessEnhancedGetid(this) != value)) {
                    this.OnPropertyChanging("Id");
                    OpenAccessEnhancedSetid(this, value);
                    this.OnPropertyChanged("Id");
                }
            }
        }
        
        /// <summary>
        /// Slot 5 in the registry and in both switch statements.
        /// </summary>
        private double waypointALatitude;
        
        public virtual double WaypointALatitude {
            get {
                return OpenAccessEnhancedGetwaypointALatitude(this);
            }
            set {
                // Doubles compare with !=, and NaN never equals itself, so assigning NaN raises
                // both events every time, even when the field already holds NaN.
                if ((OpenAccessEnhancedGetwaypointALatitude(this) != value)) {
                    this.OnPropertyChanging("WaypointALatitude");
                    OpenAccessEnhancedSetwaypointALatitude(this, value);
                    this.OnPropertyChanged("WaypointALatitude");
                }
            }
        }
        
        private double waypointALongitude;
        
        public virtual double WaypointALongitude {
            get {
                return OpenAccessEnhancedGetwaypointALongitude(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointALongitude(this) != value)) {
                    this.OnPropertyChanging("WaypointALongitude");
                    OpenAccessEnhancedSetwaypointALongitude(this, value);
                    this.OnPropertyChanged("WaypointALongitude");
                }
            }
        }
        
        /// <summary>
        /// Slot 7. Null means no minimum altitude is stored; the tooltip and HeadingText in the
        /// other part show --- in that case.
        /// </summary>
        private System.Nullable<double> waypointAMinimumAltitude;
        
        public virtual System.Nullable<double> WaypointAMinimumAltitude {
            get {
                return OpenAccessEnhancedGetwaypointAMinimumAltitude(this);
            }
            set {
                // Lifted != on Nullable<double> treats two nulls as equal, so setting null over
                // null raises no events. A null compared with any number counts as a change.
                if ((OpenAccessEnhancedGetwaypointAMinimumAltitude(this) != value)) {
                    this.OnPropertyChanging("WaypointAMinimumAltitude");
                    OpenAccessEnhancedSetwaypointAMinimumAltitude(this, value);
                    this.OnPropertyChanged("WaypointAMinimumAltitude");
                }
            }
        }
        
        private double waypointBLatitude;
        
        public virtual double WaypointBLatitude {
            get {
                return OpenAccessEnhancedGetwaypointBLatitude(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointBLatitude(this) != value)) {
                    this.OnPropertyChanging("WaypointBLatitude");
                    OpenAccessEnhancedSetwaypointBLatitude(this, value);
                    this.OnPropertyChanged("WaypointBLatitude");
                }
            }
        }
        
        private double waypointBLongitude;
        
        public virtual double WaypointBLongitude {
            get {
                return OpenAccessEnhancedGetwaypointBLongitude(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointBLongitude(this) != value)) {
                    this.OnPropertyChanging("WaypointBLongitude");
                    OpenAccessEnhancedSetwaypointBLongitude(this, value);
                    this.OnPropertyChanged("WaypointBLongitude");
                }
            }
        }
        
        /// <summary>
        /// Slot 12. HeadingText uses this value only when the waypoint A altitude is null.
        /// </summary>
        private System.Nullable<double> waypointBMinimumAltitude;
        
        public virtual System.Nullable<double> WaypointBMinimumAltitude {
            get {
                return OpenAccessEnhancedGetwaypointBMinimumAltitude(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointBMinimumAltitude(this) != value)) {
                    this.OnPropertyChanging("WaypointBMinimumAltitude");
                    OpenAccessEnhancedSetwaypointBMinimumAltitude(this, value);
                    this.OnPropertyChanged("WaypointBMinimumAltitude");
                }
            }
        }
        
        /// <summary>
        /// Slot 0, the first entry in the registry array. The tooltip title shows it.
        /// </summary>
        private string airwayId;
        
        public virtual string AirwayId {
            get {
                return OpenAccessEnhancedGetairwayId(this);
            }
            set {
                // String != compares contents, so an equal string held in a different instance
                // raises no events. Going from null to an empty string counts as a change.
                if ((OpenAccessEnhancedGetairwayId(this) != value)) {
                    this.OnPropertyChanging("AirwayId");
                    OpenAccessEnhancedSetairwayId(this, value);
                    this.OnPropertyChanged("AirwayId");
                }
            }
        }
        
        /// <summary>
        /// Slot 4; the tooltip uses it to label the first altitude row.
        /// </summary>
        private string waypointAId;
        
        public virtual string WaypointAId {
            get {
                return OpenAccessEnhancedGetwaypointAId(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointAId(this) != value)) {
                    this.OnPropertyChanging("WaypointAId");
                    OpenAccessEnhancedSetwaypointAId(this, value);
                    this.OnPropertyChanged("WaypointAId");
                }
            }
        }
        
        /// <summary>
        /// Slot 9; the tooltip uses it to label the second altitude row.
        /// </summary>
        private string waypointBId;
        
        public virtual string WaypointBId {
            get {
                return OpenAccessEnhancedGetwaypointBId(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointBId(this) != value)) {
                    this.OnPropertyChanging("WaypointBId");
                    OpenAccessEnhancedSetwaypointBId(this, value);
                    this.OnPropertyChanged("WaypointBId");
                }
            }
        }
        
        private string waypointARegion;
        
        public virtual string WaypointARegion {
            get {
                return OpenAccessEnhancedGetwaypointARegion(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointARegion(this) != value)) {
                    this.OnPropertyChanging("WaypointARegion");
                    OpenAccessEnhancedSetwaypointARegion(this, value);
                    this.OnPropertyChanged("WaypointARegion");
                }
            }
        }
        
        private string waypointBRegion;
        
        public virtual string WaypointBRegion {
            get {
                return OpenAccessEnhancedGetwaypointBRegion(this);
            }
            set {
                if ((OpenAccessEnhancedGetwaypointBRegion(this) != value)) {
                    this.OnPropertyChanging("WaypointBRegion");
                    OpenAccessEnhancedSetwaypointBRegion(this, value);
                    this.OnPropertyChanged("WaypointBRegion");
                }
            }
        }
        
        /// <summary>
        /// Slot 1. The other part of this class does not use it.
        /// </summary>
        private double distance;
        
        public virtual double Distance {
            get {
                return OpenAccessEnhancedGetdistance(this);
            }
            set {
                if ((OpenAccessEnhancedGetdistance(this) != value)) {
                    this.OnPropertyChanging("Distance");
                    OpenAccessEnhancedSetdistance(this, value);
                    this.OnPropertyChanged("Distance");
                }
            }
        }
        
        /// <summary>
        /// Slot 2. HeadingText compares it with 180 to choose the arrow side.
        /// </summary>
        private double heading;
        
        public virtual double Heading {
            get {
                return OpenAccessEnhancedGetheading(this);
            }
            set {
                if ((OpenAccessEnhancedGetheading(this) != value)) {
                    this.OnPropertyChanging("Heading");
                    OpenAccessEnhancedSetheading(this, value);
                    this.OnPropertyChanged("Heading");
                }
            }
        }

        /// <summary>Occurs before changing any property.</summary>
        public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        
        /// <summary>Occurs after changing any property.</summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>Raises the <see cref="PropertyChanging" /> event.</summary>
        /// <param name="propertyName">The property name.</param>
        protected virtual void OnPropertyChanging(string propertyName) {
            // Nothing is raised when no handler is attached. The setters call this before the
            // accessor writes, so a handler that reads the property still sees the old value.
            if ((this.PropertyChanging != null)) {
                this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        
        /// <summary>Raises the <see cref="PropertyChanged" /> event.</summary>
        /// <param name="propertyName">The property name.</param>
        protected virtual void OnPropertyChanged(string propertyName) {
            // Called after the accessor write, so handlers reading the property see the new value.
            // If the write went to the manager, the getter's answer then depends on what the
            // manager returns.
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>Gets a value indicating whether the instance is in persisted state.</summary>
        /// <returns> true if the instance is persistent; otherwise false. </returns>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent() {
            // With no manager, the instance reports itself as not persistent. Otherwise the answer
            // comes entirely from the manager, given this object.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional() {
            // Same rule as IsPersistent: no manager means false; otherwise the manager decides.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew() {
            // No manager means false, so a freshly constructed object that was never attached does
            // not report itself as new here.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName) {
            // The field name is passed to the manager unchanged. With no manager, every field
            // reports clean, whatever name is given, including null.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted() {
            // No manager means false; otherwise the manager decides.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName) {
            // Silently ignored when no manager is attached, so marking a detached object dirty has
            // no lasting effect.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager() {
            // Returns null when detached, so callers must check the result before using it.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId() {
            // Returns null when detached, even though the id field may hold a value; the id comes
            // only from the manager.
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        
        /// <summary>
        /// Getter for slot 0. The manager supplies the value only when the flags are above zero, a
        /// manager is attached and it reports the slot as not loaded; the current field value is
        /// passed along with the request. On every other path, including zero or negative flags,
        /// the stored field is returned as is.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetairwayId(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    // Slot number = index in the registry array plus the inherited offset: 0 + 0 =
                    // 0 here.
                    int fieldNumber = (0 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetStringField(owner, fieldNumber, owner.airwayId);
                    }
                }
            }
            return owner.airwayId;
        }
        
        /// <summary>
        /// Setter for slot 0. For any non-zero flags with a manager attached, the old and new
        /// values go to SetStringField and the method returns without assigning the field itself.
        /// With zero flags or no manager, the field is assigned directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairwayId(VictorAirwaySegment owner, string value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetStringField(owner, (0 + OpenAccessEnhancedInheritedFieldCount), owner.airwayId, value);
                    return;
                }
            }
            owner.airwayId = value;
        }
        
        /// <summary>
        /// Getter for slot 1, same rules as the slot 0 getter, using the generic double call
        /// instead of the string one.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetdistance(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (1 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetField<double>(owner, fieldNumber, owner.distance);
                    }
                }
            }
            return owner.distance;
        }
        
        /// <summary>
        /// Setter for slot 1. It passes the old distance and the new value to the manager, or
        /// assigns the field when flags are zero or no manager is attached.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetdistance(VictorAirwaySegment owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<double>(owner, (1 + OpenAccessEnhancedInheritedFieldCount), owner.distance, value);
                    return;
                }
            }
            owner.distance = value;
        }
        
        /// <summary>
        /// Getter for slot 2, same shape as the distance getter.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetheading(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (2 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetField<double>(owner, fieldNumber, owner.heading);
                    }
                }
            }
            return owner.heading;
        }
        
        /// <summary>
        /// Setter for slot 2, same shape as the distance setter.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetheading(VictorAirwaySegment owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<double>(owner, (2 + OpenAccessEnhancedInheritedFieldCount), owner.heading, value);
                    return;
                }
            }
            owner.heading = value;
        }
        
#pragma warning disable 649
        /// <summary>
        /// Reads the key straight from the field with no flag or manager check, so the identity
        /// always comes from memory.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(VictorAirwaySegment owner) {
            return owner.id;
        }
        
        /// <summary>
        /// Unlike the other setters, this one ignores the flags: whenever a manager is attached,
        /// the write goes to it as slot 3 and the field is not assigned here. The field is assigned
        /// only when the object is detached.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(VictorAirwaySegment owner, int value) {
            global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
            if ((sm != null)) {
                sm.SetField<int>(owner, (3 + OpenAccessEnhancedInheritedFieldCount), owner.id, value);
                return;
            }
            owner.id = value;
        }
#pragma warning restore 649
        
        /// <summary>
        /// Getter for slot 4, same string-slot rules as the slot 0 getter.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetwaypointAId(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (4 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetStringField(owner, fieldNumber, owner.waypointAId);
                    }
                }
            }
            return owner.waypointAId;
        }
        
        /// <summary>
        /// Setter for slot 4, sending both old and new values to SetStringField when flags are
        /// non-zero and a manager is attached.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointAId(VictorAirwaySegment owner, string value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetStringField(owner, (4 + OpenAccessEnhancedInheritedFieldCount), owner.waypointAId, value);
                    return;
                }
            }
            owner.waypointAId = value;
        }
        
        /// <summary>
        /// Getter for slot 5. The slot index here, the case in ReplaceField and ProvideField, and
        /// fieldInfos[5] must all name waypointALatitude.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetwaypointALatitude(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (5 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetField<double>(owner, fieldNumber, owner.waypointALatitude);
                    }
                }
            }
            return owner.waypointALatitude;
        }
        
        /// <summary>
        /// Setter for slot 5, following the same flag and manager checks as the other double
        /// setters.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointALatitude(VictorAirwaySegment owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<double>(owner, (5 + OpenAccessEnhancedInheritedFieldCount), owner.waypointALatitude, value);
                    return;
                }
            }
            owner.waypointALatitude = value;
        }
        
        /// <summary>
        /// Getter for slot 6, the waypoint A longitude.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetwaypointALongitude(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (6 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetField<double>(owner, fieldNumber, owner.waypointALongitude);
                    }
                }
            }
            return owner.waypointALongitude;
        }
        
        /// <summary>
        /// Setter for slot 6.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointALongitude(VictorAirwaySegment owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<double>(owner, (6 + OpenAccessEnhancedInheritedFieldCount), owner.waypointALongitude, value);
                    return;
                }
            }
            owner.waypointALongitude = value;
        }
        
        /// <summary>
        /// Getter for slot 7. Nullable slots use GetNullableField, so both the fallback argument
        /// and the returned value may be null.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Nullable<double> OpenAccessEnhancedGetwaypointAMinimumAltitude(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (7 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetNullableField<double>(owner, fieldNumber, owner.waypointAMinimumAltitude);
                    }
                }
            }
            return owner.waypointAMinimumAltitude;
        }
        
        /// <summary>
        /// Setter for slot 7, using SetNullableField so a null can be handed to the manager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointAMinimumAltitude(VictorAirwaySegment owner, System.Nullable<double> value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetNullableField<double>(owner, (7 + OpenAccessEnhancedInheritedFieldCount), owner.waypointAMinimumAltitude, value);
                    return;
                }
            }
            owner.waypointAMinimumAltitude = value;
        }
        
        /// <summary>
        /// Getter for slot 8, string rules as in slot 0.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetwaypointARegion(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (8 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetStringField(owner, fieldNumber, owner.waypointARegion);
                    }
                }
            }
            return owner.waypointARegion;
        }
        
        /// <summary>
        /// Setter for slot 8.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointARegion(VictorAirwaySegment owner, string value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetStringField(owner, (8 + OpenAccessEnhancedInheritedFieldCount), owner.waypointARegion, value);
                    return;
                }
            }
            owner.waypointARegion = value;
        }
        
        /// <summary>
        /// Getter for slot 9.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetwaypointBId(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (9 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetStringField(owner, fieldNumber, owner.waypointBId);
                    }
                }
            }
            return owner.waypointBId;
        }
        
        /// <summary>
        /// Setter for slot 9.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointBId(VictorAirwaySegment owner, string value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetStringField(owner, (9 + OpenAccessEnhancedInheritedFieldCount), owner.waypointBId, value);
                    return;
                }
            }
            owner.waypointBId = value;
        }
        
        /// <summary>
        /// Getter for slot 10, the first of the waypoint B coordinates.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetwaypointBLatitude(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (10 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetField<double>(owner, fieldNumber, owner.waypointBLatitude);
                    }
                }
            }
            return owner.waypointBLatitude;
        }
        
        /// <summary>
        /// Setter for slot 10.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointBLatitude(VictorAirwaySegment owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<double>(owner, (10 + OpenAccessEnhancedInheritedFieldCount), owner.waypointBLatitude, value);
                    return;
                }
            }
            owner.waypointBLatitude = value;
        }
        
        /// <summary>
        /// Getter for slot 11.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetwaypointBLongitude(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (11 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetField<double>(owner, fieldNumber, owner.waypointBLongitude);
                    }
                }
            }
            return owner.waypointBLongitude;
        }
        
        /// <summary>
        /// Setter for slot 11.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointBLongitude(VictorAirwaySegment owner, double value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetField<double>(owner, (11 + OpenAccessEnhancedInheritedFieldCount), owner.waypointBLongitude, value);
                    return;
                }
            }
            owner.waypointBLongitude = value;
        }
        
        /// <summary>
        /// Getter for slot 12, nullable like slot 7.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static System.Nullable<double> OpenAccessEnhancedGetwaypointBMinimumAltitude(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (12 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetNullableField<double>(owner, fieldNumber, owner.waypointBMinimumAltitude);
                    }
                }
            }
            return owner.waypointBMinimumAltitude;
        }
        
        /// <summary>
        /// Setter for slot 12, nullable like slot 7.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointBMinimumAltitude(VictorAirwaySegment owner, System.Nullable<double> value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetNullableField<double>(owner, (12 + OpenAccessEnhancedInheritedFieldCount), owner.waypointBMinimumAltitude, value);
                    return;
                }
            }
            owner.waypointBMinimumAltitude = value;
        }
        
        /// <summary>
        /// Getter for slot 13, the last slot; GetManagedFieldCount returns one more than this.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetwaypointBRegion(VictorAirwaySegment owner) {
            if ((owner.OpenAccessEnhancedFlags > 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    int fieldNumber = (13 + OpenAccessEnhancedInheritedFieldCount);
                    if ((sm.IsLoaded(owner, fieldNumber) == false)) {
                        return sm.GetStringField(owner, fieldNumber, owner.waypointBRegion);
                    }
                }
            }
            return owner.waypointBRegion;
        }
        
        /// <summary>
        /// Setter for slot 13.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointBRegion(VictorAirwaySegment owner, string value) {
            if ((owner.OpenAccessEnhancedFlags != 0)) {
                global::Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if ((sm != null)) {
                    sm.SetStringField(owner, (13 + OpenAccessEnhancedInheritedFieldCount), owner.waypointBRegion, value);
                    return;
                }
            }
            owner.waypointBRegion = value;
        }
        
        /// <summary>
        /// On the first attach, the argument is stored as is. When a manager is already attached,
        /// the current one receives this object and the proposed manager, and its answer is stored.
        /// NewInstance calls this before ReplaceFlags, which reads from the manager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) {
            if ((this.OpenAccessEnhancedStateManager != null)) {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
            }
            else {
                this.OpenAccessEnhancedStateManager = stateManager;
            }
        }
        
        /// <summary>
        /// Lets the manager write one slot. The value it returns goes straight into the backing
        /// field, bypassing the properties and accessors, so no change events fire and the flags
        /// are not checked. The manager must be attached, or the call throws
        /// NullReferenceException.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber) {
            // Subtracting the offset turns an absolute slot number into this class's case. For
            // example, fieldNumber 7 minus 0 selects waypointAMinimumAltitude.
            switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.airwayId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
                case 1:
                    this.distance = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
                case 2:
                    this.heading = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
                case 3:
                    // The key field is also filled here, bypassing the id setter's manager
                    // routing.
                    this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;
                case 4:
                    this.waypointAId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
                case 5:
                    this.waypointALatitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
                case 6:
                    this.waypointALongitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
                case 7:
                    // Nullable slots use the Nullable variant, so a null from the manager clears
                    // the stored altitude.
                    this.waypointAMinimumAltitude = this.OpenAccessEnhancedStateManager.ReplacingNullableField<double>(this, fieldNumber);
                    return;
                case 8:
                    this.waypointARegion = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
                case 9:
                    this.waypointBId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
                case 10:
                    this.waypointBLatitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
                case 11:
                    this.waypointBLongitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
                case 12:
                    this.waypointBMinimumAltitude = this.OpenAccessEnhancedStateManager.ReplacingNullableField<double>(this, fieldNumber);
                    return;
                case 13:
                    this.waypointBRegion = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
                // Any slot outside 0 to 13, such as 14 or -1, throws MemberAccessException rather
                // than being ignored.
                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }
        
        /// <summary>
        /// The reverse of ReplaceField: hands one slot's raw backing-field value to the manager,
        /// reading the field directly rather than through the getter accessors. It also needs an
        /// attached manager.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber) {
            // Same offset mapping and case order as ReplaceField; the two switches must list the
            // same fields in the same slots.
            switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount)) {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.airwayId);
                    return;
                case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.distance);
                    return;
                case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.heading);
                    return;
                case 3:
                    this.OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
                    return;
                case 4:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.waypointAId);
                    return;
                case 5:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.waypointALatitude);
                    return;
                case 6:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.waypointALongitude);
                    return;
                case 7:
                    this.OpenAccessEnhancedStateManager.ProvidedNullableField<double>(this, fieldNumber, this.waypointAMinimumAltitude);
                    return;
                case 8:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.waypointARegion);
                    return;
                case 9:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.waypointBId);
                    return;
                case 10:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.waypointBLatitude);
                    return;
                case 11:
                    this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.waypointBLongitude);
                    return;
                case 12:
                    this.OpenAccessEnhancedStateManager.ProvidedNullableField<double>(this, fieldNumber, this.waypointBMinimumAltitude);
                    return;
                case 13:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.waypointBRegion);
                    return;
                // A slot outside 0 to 13 throws MemberAccessException here too.
                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }
        
        /// <summary>
        /// Does nothing when detached; otherwise passes this object to the manager's PreSerialize.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }
        
        /// <summary>
        /// The manager supplies the new flag value. When detached, the flags keep their current
        /// value, which is zero on a fresh instance, so the accessors then use the fields directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags() {
            if ((this.OpenAccessEnhancedStateManager == null)) {
                return;
            }
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }
        
        /// <summary>
        /// Calls ReplaceField for each listed slot in array order. An empty array does nothing and
        /// a null array throws. An invalid slot throws partway through, leaving the earlier slots
        /// already replaced.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers) {
            for (int i = 0; (i < fieldNumbers.Length); i = (i + 1)) {
                this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }
        
        /// <summary>
        /// Calls ProvideField for each listed slot in order, with the same empty, null and
        /// invalid-slot behaviour as ReplaceFields.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers) {
            for (int i = 0; (i < fieldNumbers.Length); i = (i + 1)) {
                this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }
        
        /// <summary>
        /// Factory handed to the registry. It returns a bare instance with no manager and zero
        /// flags.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance() {
            return new VictorAirwaySegment();
        }
        
        /// <summary>
        /// Runs once, before the type is first used, and registers the type with the persistence
        /// runtime. Each fieldInfos index must equal the slot number used in the accessors and both
        /// switches.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        static VictorAirwaySegment() {
            OpenAccessEnhancedSlotCount = 14;
            // The array length and the slot count are both 14. Adding a persistent field means
            // growing both, updating GetManagedFieldCount and adding matching cases to
            // ReplaceField and ProvideField.
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fieldInfos = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo [14];
            // Fields are found by their private names through reflection. Renaming a backing field
            // without updating its string makes GetField return null for that entry. The last
            // argument is the matching property name.
            fieldInfos[0] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("airwayId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "AirwayId");
            fieldInfos[1] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("distance", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Distance");
            fieldInfos[2] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("heading", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Heading");
            // The key field's entry is the only one whose boolean arguments differ from the
            // pattern the other thirteen share.
            fieldInfos[3] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("id", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), true, false, false, "Id");
            fieldInfos[4] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointAId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointAId");
            fieldInfos[5] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointALatitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointALatitude");
            fieldInfos[6] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointALongitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointALongitude");
            fieldInfos[7] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointAMinimumAltitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointAMinimumAltitude");
            fieldInfos[8] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointARegion", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointARegion");
            fieldInfos[9] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointBId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBId");
            fieldInfos[10] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointBLatitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBLatitude");
            fieldInfos[11] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointBLongitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBLongitude");
            fieldInfos[12] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointBMinimumAltitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBMinimumAltitude");
            fieldInfos[13] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment).GetField("waypointBRegion", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBRegion");
            // No base type, which fits the inherited field offset of zero.
            System.Type baseType = null;
            // Identity type for a single integer key. CopyKeyFieldsFromObjectId and both
            // NewObjectIdInstance overloads rely on ids being of this type.
            System.Type idType = typeof(global::Telerik.OpenAccess.RT.OID.IntIdentity);
            // Passes the type, its identity type, the field list, the null base type and the
            // factory delegate.
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(global::DorneZa.SimLauncherX.Model.VictorAirwaySegment), idType, fieldInfos, baseType, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
        }
        
        /// <summary>
        /// 14 + 0 = 14, the same total as the slot count and the registry array.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount() {
            return (14 + OpenAccessEnhancedInheritedFieldCount);
        }
        
        /// <summary>
        /// Always throws, whatever id it is given; the key is only ever carried out as a new
        /// IntIdentity from NewObjectIdInstance.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(global::Telerik.OpenAccess.IObjectId id) {
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }
        
        /// <summary>
        /// Casts the id to IntIdentity, so an id of another type throws InvalidCastException and a
        /// null id throws at getKey. The key is written to the field directly, skipping the manager
        /// and the change events.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(global::Telerik.OpenAccess.IObjectId id) {
            global::Telerik.OpenAccess.RT.OID.IntIdentity o = ((global::Telerik.OpenAccess.RT.OID.IntIdentity)(id));
            this.id = o.getKey();
        }
        
        /// <summary>
        /// Builds an id from the current key. For example, an object whose id is 42 gets an
        /// IntIdentity for this type with key 42, and a fresh object gets key 0.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance() {
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(VictorAirwaySegment), this.id);
        }
        
        /// <summary>
        /// Parsing of the string, and any failure on a bad string, is left to IntIdentity.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString) {
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(VictorAirwaySegment), idString);
        }
        
        /// <summary>
        /// Returns a new object and leaves this one untouched. The order matters: the manager is
        /// attached first so ReplaceFlags can read flags from it, and the key is copied from the id
        /// last.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, global::Telerik.OpenAccess.IObjectId id) {
            VictorAirwaySegment obj = new VictorAirwaySegment();
            obj.OpenAccessEnhancedReplaceStateManager(stateManager);
            obj.OpenAccessEnhancedReplaceFlags();
            obj.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return obj;
        }
        
        /// <summary>
        /// Same as the other overload but copies no key, so the new object's id stays 0 until
        /// something sets it.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager) {
            VictorAirwaySegment result = new VictorAirwaySegment();
            result.OpenAccessEnhancedReplaceStateManager(stateManager);
            result.OpenAccessEnhancedReplaceFlags();
            return result;
        }
    }
}
#pragma warning restore 1591
