/*
 * Builds an airway record from a binary stream through BglFile helpers and holds it as an
 * OpenAccess persistence-capable object. The BinaryReader constructor reads one type byte and an
 * eight-character airway id, then decodes two waypoint blocks, next and then previous, storing
 * every value through the public properties. Each property goes through a static get/set pair:
 * when a StateManager is attached and the flags allow it, that pair hands the value to the
 * manager, and otherwise it reads or writes the private field. Setters also raise PropertyChanging
 * and PropertyChanged, but only when the value differs. The remaining members let the runtime
 * attach a state manager, copy fields in and out by slot number, and build IntIdentity keys from
 * the int id. Slot numbers 0 to 14 must agree across the accessors, the replace and provide
 * switches, and the registration in the static constructor.
 */
using System;
using System.ComponentModel;
using System.IO;


namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Both change-notification interfaces and PersistenceCapable are implemented here. An instance
    /// from either public constructor has a null OpenAccessEnhancedStateManager and
    /// OpenAccessEnhancedFlags of 0 until the runtime calls OpenAccessEnhancedReplaceStateManager,
    /// so until then every accessor works on the private fields alone.
    /// </summary>
    public class AirwayEntry : INotifyPropertyChanging, INotifyPropertyChanged, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable 
    {
		#region Open Access

        /// <summary>
        /// Integer primary key, wrapped by OpenAccessEnhancedNewObjectIdInstance and written back
        /// by OpenAccessEnhancedCopyKeyFieldsFromObjectId. The BinaryReader constructor never sets
        /// it, so a freshly read entry keeps 0.
        /// </summary>
        private int id;
        /// <summary>
        /// The prev and next groups mirror each other. Each holds the id, type, region, airport id
        /// and minimum altitude decoded from one waypoint block of the binary record.
        /// </summary>
        private string prevWaypointId;
        private string nextWaypointId;
        private string airwayId;
        /// <summary>
        /// The type fields are stored as enums but exchanged with the state manager as int, as the
        /// casts in the type accessors and in ReplaceField and ProvideField show.
        /// </summary>
        private WaypointTypes nextWaypointType;
        private WaypointTypes prevWaypointType;
        /// <summary>
        /// Altitudes hold the value already multiplied by 3.2808399 in the constructor. When a
        /// waypoint block starts with a zero word, the field keeps its default of 0.
        /// </summary>
        private double prevWaypointAltitudeMinimum;
        private double nextWaypointAltitudeMinimum;
        private AirwayTypes type;
        private string nextWaypointRegion;
        private string prevWaypointRegion;
        private string nextWaypointAirportId;
        private string prevWaypointAirportId;
        /// <summary>
        /// The BinaryReader constructor touches neither waypointId nor waypoint. The waypoint is
        /// registered and accessed as an object field in slot 13, while waypointId is a plain int
        /// in slot 14.
        /// </summary>
        private int waypointId;
        private Waypoint waypoint;

		#endregion

        /// <summary>
        /// Leaves every field at its default. OpenAccessEnhancedCreateInstance and both
        /// OpenAccessEnhancedNewInstance overloads use it before any state manager is attached.
        /// </summary>
        public AirwayEntry() { }

        /// <summary>
        /// Consumes a fixed layout in this order: one type byte, the bytes handed to
        /// BglFile.GetString with a count of eight, then the next-waypoint block, then the
        /// previous-waypoint block. Each block is a UInt32 followed by eight further bytes,
        /// whichever branch it takes, so with eight string bytes the reader ends 1 + 8 + 12 + 12 =
        /// 33 bytes on. Values are assigned through the properties. No state manager or event
        /// handler exists yet, so they land in the fields and notify no one.
        /// </summary>
        public AirwayEntry(BinaryReader reader)
        {
            // Only the two low bits survive the mask, so a byte of 0x0E yields 2, and the enum
            // cast always sees a value from 0 to 3.
            Type = (AirwayTypes)(reader.ReadByte() & 0x3);
            AirwayId = BglFile.GetString(reader, 8);

            // A word that is entirely zero marks an absent next waypoint. Any non-zero word takes
            // the decoding branch, even one whose low three bits are zero.
            uint data = reader.ReadUInt32();
            if (data == 0)
            {
                NextWaypointType = WaypointTypes.Other;
                // The assignments chain from right to left. NextWaypointId is set to string.Empty
                // first, then Region, then AirportId, each receiving the same value.
                NextWaypointAirportId = NextWaypointRegion = NextWaypointId = string.Empty;
                // The count matches the other branch, which reads a UInt32 and a Single after the
                // id word. This keeps the reader aligned for the previous-waypoint block.
                // NextWaypointAltitudeMinimum is not assigned on this path and stays 0.
                BglFile.Skip(reader, 8);
            }
            else
            {
                // The low three bits select the waypoint kind: 2 gives Vor, 3 gives Ndb and 5
                // gives Other. Any other pattern falls to UnNamed, including 0 when higher bits
                // are set. For example, a word ending in binary 011 yields Ndb and one ending in
                // 100 yields UnNamed.
                switch (data & 0x7)
                {
                    case 2:
                        NextWaypointType = WaypointTypes.Vor;
                        break;

                    case 3:
                        NextWaypointType = WaypointTypes.Ndb;
                        break;

                    case 5:
                        NextWaypointType = WaypointTypes.Other;
                        break;

                    default:
                        NextWaypointType = WaypointTypes.UnNamed;
                        break;
                }

                // The full word, type bits included, goes to IcaoDecode with true; the switch
                // above does not strip the type bits first.
                NextWaypointId = BglFile.IcaoDecode(data, true);

                data = reader.ReadUInt32();
                // The second word packs two values. The low 11 bits, masked with 0x7ff, become the
                // region, and the upper 21 bits, shifted down by 11, become the airport id. For a
                // word of 0x00001805, the region part is 0x005 and the airport part is 3.
                NextWaypointRegion = BglFile.IcaoDecode(data & 0x7ff, false);
                NextWaypointAirportId = BglFile.IcaoDecode(data >> 11, false);

                // ReadSingle returns a float that is widened to double before the multiply.
                // 3.2808399 is the feet-per-metre factor, so a stored 1000.0 becomes about
                // 3280.84.
                NextWaypointAltitudeMinimum = reader.ReadSingle() * 3.2808399;
            }

            // The same variable is reused for the previous-waypoint block, which follows the same
            // rules and writes the Prev properties.
            data = reader.ReadUInt32();
            if (data == 0)
            {
                PrevWaypointType = WaypointTypes.Other;
                // The chained assignment gives all three Prev strings string.Empty, as in the next
                // block.
                PrevWaypointAirportId = PrevWaypointRegion = PrevWaypointId = string.Empty;
                // This is the same eight-byte skip as in the next block.
                // PrevWaypointAltitudeMinimum stays 0 on this path.
                BglFile.Skip(reader, 8);
            }
            else
            {
                // The mapping is identical to the next block's: 2 is Vor, 3 is Ndb, 5 is Other and
                // anything else is UnNamed. A change to one switch needs the same change in the
                // other.
                switch (data & 0x7)
                {
                    case 2:
                        PrevWaypointType = WaypointTypes.Vor;
                        break;

                    case 3:
                        PrevWaypointType = WaypointTypes.Ndb;
                        break;

                    case 5:
                        PrevWaypointType = WaypointTypes.Other;
                        break;

                    default:
                        PrevWaypointType = WaypointTypes.UnNamed;
                        break;
                }

                // The whole word goes to the decoder, as for NextWaypointId.
                PrevWaypointId = BglFile.IcaoDecode(data, true);

                data = reader.ReadUInt32();
                // The split matches the next block: the low 11 bits give the region and the upper
                // 21 bits give the airport id.
                PrevWaypointRegion = BglFile.IcaoDecode(data & 0x7ff, false);
                PrevWaypointAirportId = BglFile.IcaoDecode(data >> 11, false);

                // The same widening and factor apply as for the next waypoint's altitude.
                PrevWaypointAltitudeMinimum = reader.ReadSingle() * 3.2808399;
            }
        }

		#region Open Access

        /// <summary>
        /// The setter acts only when the value differs. It raises PropertyChanging, stores through
        /// OpenAccessEnhancedSetid, then raises PropertyChanged. An equal assignment raises no
        /// event and never reaches the state manager. Every property below follows this same
        /// pattern with its own static accessor pair.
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
        
        /// <summary>
        /// Strings are compared by value, so assigning an equal but distinct string instance raises
        /// no events.
        /// </summary>
        public virtual string PrevWaypointId
        {
            get
            {
                return OpenAccessEnhancedGetprevWaypointId(this);
            }
            set
            {
                if (OpenAccessEnhancedGetprevWaypointId(this) != value)
                {
                    this.OnPropertyChanging("PrevWaypointId");
                    OpenAccessEnhancedSetprevWaypointId(this, value);
                    this.OnPropertyChanged("PrevWaypointId");
                }
            }
        }
        
        public virtual string NextWaypointId
        {
            get
            {
                return OpenAccessEnhancedGetnextWaypointId(this);
            }
            set
            {
                if (OpenAccessEnhancedGetnextWaypointId(this) != value)
                {
                    this.OnPropertyChanging("NextWaypointId");
                    OpenAccessEnhancedSetnextWaypointId(this, value);
                    this.OnPropertyChanged("NextWaypointId");
                }
            }
        }
        
        /// <summary>
        /// This is the value the constructor reads through BglFile.GetString. It uses slot 0 in the
        /// static accessors.
        /// </summary>
        public virtual string AirwayId
        {
            get
            {
                return OpenAccessEnhancedGetairwayId(this);
            }
            set
            {
                if (OpenAccessEnhancedGetairwayId(this) != value)
                {
                    this.OnPropertyChanging("AirwayId");
                    OpenAccessEnhancedSetairwayId(this, value);
                    this.OnPropertyChanged("AirwayId");
                }
            }
        }

        /// <summary>
        /// Enum values are compared by their underlying number. The cast to int happens only inside
        /// the static accessors, when a state manager is involved.
        /// </summary>
        public virtual WaypointTypes NextWaypointType
        {
            get
            {
                return OpenAccessEnhancedGetnextWaypointType(this);
            }
            set
            {
                if (OpenAccessEnhancedGetnextWaypointType(this) != value)
                {
                    this.OnPropertyChanging("NextWaypointType");
                    OpenAccessEnhancedSetnextWaypointType(this, value);
                    this.OnPropertyChanged("NextWaypointType");
                }
            }
        }
        
        public virtual WaypointTypes PrevWaypointType
        {
            get
            {
                return OpenAccessEnhancedGetprevWaypointType(this);
            }
            set
            {
                if (OpenAccessEnhancedGetprevWaypointType(this) != value)
                {
                    this.OnPropertyChanging("PrevWaypointType");
                    OpenAccessEnhancedSetprevWaypointType(this, value);
                    this.OnPropertyChanged("PrevWaypointType");
                }
            }
        }
        
        /// <summary>
        /// Exact double inequality is used, so NaN never equals itself. Assigning NaN raises both
        /// events every time, even when the field already holds NaN.
        /// </summary>
        public virtual double PrevWaypointAltitudeMinimum
        {
            get
            {
                return OpenAccessEnhancedGetprevWaypointAltitudeMinimum(this);
            }
            set
            {
                if (OpenAccessEnhancedGetprevWaypointAltitudeMinimum(this) != value)
                {
                    this.OnPropertyChanging("PrevWaypointAltitudeMinimum");
                    OpenAccessEnhancedSetprevWaypointAltitudeMinimum(this, value);
                    this.OnPropertyChanged("PrevWaypointAltitudeMinimum");
                }
            }
        }
        
        public virtual double NextWaypointAltitudeMinimum
        {
            get
            {
                return OpenAccessEnhancedGetnextWaypointAltitudeMinimum(this);
            }
            set
            {
                if (OpenAccessEnhancedGetnextWaypointAltitudeMinimum(this) != value)
                {
                    this.OnPropertyChanging("NextWaypointAltitudeMinimum");
                    OpenAccessEnhancedSetnextWaypointAltitudeMinimum(this, value);
                    this.OnPropertyChanged("NextWaypointAltitudeMinimum");
                }
            }
        }
        
        /// <summary>
        /// After the BinaryReader constructor this holds a value from 0 to 3, because of the
        /// two-bit mask. The setter itself accepts any AirwayTypes value.
        /// </summary>
        public virtual AirwayTypes Type
        {
            get
            {
                return OpenAccessEnhancedGettype(this);
            }
            set
            {
                if (OpenAccessEnhancedGettype(this) != value)
                {
                    this.OnPropertyChanging("Type");
                    OpenAccessEnhancedSettype(this, value);
                    this.OnPropertyChanged("Type");
                }
            }
        }
        
        /// <summary>
        /// Holds the region decoded from the low 11 bits of the next block's second word, or
        /// string.Empty when the block was absent.
        /// </summary>
        public virtual string NextWaypointRegion
        {
            get
            {
                return OpenAccessEnhancedGetnextWaypointRegion(this);
            }
            set
            {
                if (OpenAccessEnhancedGetnextWaypointRegion(this) != value)
                {
                    this.OnPropertyChanging("NextWaypointRegion");
                    OpenAccessEnhancedSetnextWaypointRegion(this, value);
                    this.OnPropertyChanged("NextWaypointRegion");
                }
            }
        }
        
        public virtual string PrevWaypointRegion
        {
            get
            {
                return OpenAccessEnhancedGetprevWaypointRegion(this);
            }
            set
            {
                if (OpenAccessEnhancedGetprevWaypointRegion(this) != value)
                {
                    this.OnPropertyChanging("PrevWaypointRegion");
                    OpenAccessEnhancedSetprevWaypointRegion(this, value);
                    this.OnPropertyChanged("PrevWaypointRegion");
                }
            }
        }
        
        /// <summary>
        /// Holds the airport id decoded from the upper 21 bits of the next block's second word.
        /// </summary>
        public virtual string NextWaypointAirportId
        {
            get
            {
                return OpenAccessEnhancedGetnextWaypointAirportId(this);
            }
            set
            {
                if (OpenAccessEnhancedGetnextWaypointAirportId(this) != value)
                {
                    this.OnPropertyChanging("NextWaypointAirportId");
                    OpenAccessEnhancedSetnextWaypointAirportId(this, value);
                    this.OnPropertyChanged("NextWaypointAirportId");
                }
            }
        }
        
        public virtual string PrevWaypointAirportId
        {
            get
            {
                return OpenAccessEnhancedGetprevWaypointAirportId(this);
            }
            set
            {
                if (OpenAccessEnhancedGetprevWaypointAirportId(this) != value)
                {
                    this.OnPropertyChanging("PrevWaypointAirportId");
                    OpenAccessEnhancedSetprevWaypointAirportId(this, value);
                    this.OnPropertyChanged("PrevWaypointAirportId");
                }
            }
        }
        
        /// <summary>
        /// The constructors never assign it. It changes only through this setter or through the
        /// state manager via ReplaceField case 14.
        /// </summary>
        public virtual int WaypointId
        {
            get
            {
                return OpenAccessEnhancedGetwaypointId(this);
            }
            set
            {
                if (OpenAccessEnhancedGetwaypointId(this) != value)
                {
                    this.OnPropertyChanging("WaypointId");
                    OpenAccessEnhancedSetwaypointId(this, value);
                    this.OnPropertyChanged("WaypointId");
                }
            }
        }
        
        /// <summary>
        /// Its static accessors skip the flags test that most other fields use and consult the
        /// state manager whenever one is attached. The change test uses != on Waypoint values.
        /// </summary>
        public virtual Waypoint Waypoint
        {
            get
            {
                return OpenAccessEnhancedGetwaypoint(this);
            }
            set
            {
                if (OpenAccessEnhancedGetwaypoint(this) != value)
                {
                    this.OnPropertyChanging("Waypoint");
                    OpenAccessEnhancedSetwaypoint(this, value);
                    this.OnPropertyChanged("Waypoint");
                }
            }
        }

		#endregion
		
		#region INotifyPropertyChanging
		
        /// <summary>
        /// Raised before the stored value changes, with the property's name as the argument.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;


        /// <summary>
        /// With no subscribers the method returns without creating any event arguments.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
		#endregion

		#region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Raised after the accessor has stored the value. With no state manager attached, handlers
        /// that read the property back see the value just assigned.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
		#endregion

		#region Open Access

        /// <summary>
        /// Each state query below returns false when no state manager is attached, and the two
        /// reference-returning ones return null. An entry built by either constructor therefore
        /// reports as not persistent, not transactional, not new, not dirty and not deleted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return false;

            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return false;

            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return false;

            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }

        /// <summary>
        /// fieldName is passed through unchanged; this class does not check it against its own
        /// field names.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return false;

            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return false;

            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }

        /// <summary>
        /// Without a state manager this returns without doing anything, so marking a detached entry
        /// dirty has no lasting effect.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void OpenAccessEnhancedMakeDirty(string fieldName)
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return;

            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }

        /// <summary>
        /// Returns null for a detached entry; otherwise the manager decides which persistence
        /// manager owns it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return null;

            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }

        /// <summary>
        /// Returns null for a detached entry; otherwise the identity comes from the manager, not
        /// from OpenAccessEnhancedNewObjectIdInstance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
        {
            if (this.OpenAccessEnhancedStateManager == null)
                return null;

            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }


        /// <summary>
        /// This getter pattern is shared by the string, double, int and enum fields. Only when the
        /// flags are positive and a state manager exists does it ask whether the slot is loaded. If
        /// it is not, the manager's GetStringField supplies the value and receives the current
        /// field as an argument. In every other case, including negative flags, the private field
        /// is returned unchanged.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetairwayId(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    // The slot number is the inherited count plus this field's position. The
                    // inherited count is 0 because nothing assigns it, and airwayId sits at
                    // position 0 in the registration array.
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 0;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.airwayId);
                }
            }
            return owner.airwayId;
        }

        /// <summary>
        /// This setter pattern is shared by most fields. When the flags are non-zero and a manager
        /// exists, both the old and the new value go to the manager, and the method returns without
        /// writing the private field. Otherwise the field is assigned directly. The test here is !=
        /// 0 while the getter uses &gt; 0, so a negative flag value sends writes, but not reads,
        /// through the manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetairwayId(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 0, owner.airwayId, value);
                    return;
                }
            }
            owner.airwayId = value;
        }

        /// <summary>
        /// The id getter has no state-manager path; it always returns the private field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(AirwayEntry owner)
        {
            return owner.id;
        }

        /// <summary>
        /// Unlike most setters, this one ignores the flags and routes to the state manager under
        /// slot 1 whenever one is attached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(AirwayEntry owner, int value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
            if (sm != null)
            {
                sm.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 1, owner.id, value);
                return;
            }
            owner.id = value;
        }

        /// <summary>
        /// Uses slot 2, matching Fields[2] and case 2 of both field switches. The manager is asked
        /// only for an unloaded slot.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetnextWaypointAirportId(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 2;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.nextWaypointAirportId);
                }
            }
            return owner.nextWaypointAirportId;
        }

        /// <summary>
        /// The slot 2 setter hands both the old and the new airport id to SetStringField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetnextWaypointAirportId(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 2, owner.nextWaypointAirportId, value);
                    return;
                }
            }
            owner.nextWaypointAirportId = value;
        }

        /// <summary>
        /// Uses slot 3, read through the generic GetField with Double rather than the string
        /// variant.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetnextWaypointAltitudeMinimum(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 3;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetField<Double>(owner, fieldIndex, owner.nextWaypointAltitudeMinimum);
                }
            }
            return owner.nextWaypointAltitudeMinimum;
        }

        /// <summary>
        /// The slot 3 setter passes doubles to the generic SetField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetnextWaypointAltitudeMinimum(AirwayEntry owner, double value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetField<Double>(owner, OpenAccessEnhancedInheritedFieldCount + 3, owner.nextWaypointAltitudeMinimum, value);
                    return;
                }
            }
            owner.nextWaypointAltitudeMinimum = value;
        }

        /// <summary>
        /// Uses slot 4, matching Fields[4] and case 4 in ReplaceField and ProvideField.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetnextWaypointId(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 4;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.nextWaypointId);
                }
            }
            return owner.nextWaypointId;
        }

        /// <summary>
        /// The slot 4 setter follows the same flags and manager test as the other string setters.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetnextWaypointId(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 4, owner.nextWaypointId, value);
                    return;
                }
            }
            owner.nextWaypointId = value;
        }

        /// <summary>
        /// Uses slot 5 for the next waypoint's region.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetnextWaypointRegion(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 5;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.nextWaypointRegion);
                }
            }
            return owner.nextWaypointRegion;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetnextWaypointRegion(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 5, owner.nextWaypointRegion, value);
                    return;
                }
            }
            owner.nextWaypointRegion = value;
        }

        /// <summary>
        /// Uses slot 6. The enum travels to the manager as an int and is cast back to
        /// WaypointTypes, so any int the manager returns passes the cast, even one with no named
        /// member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static WaypointTypes OpenAccessEnhancedGetnextWaypointType(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 6;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return (WaypointTypes)sm.GetField<int>(owner, fieldIndex, (int)owner.nextWaypointType);
                }
            }
            return owner.nextWaypointType;
        }

        /// <summary>
        /// The slot 6 setter casts both the old and the new enum to int for the manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetnextWaypointType(AirwayEntry owner, WaypointTypes value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 6, (int)owner.nextWaypointType, (int)value);
                    return;
                }
            }
            owner.nextWaypointType = value;
        }

        /// <summary>
        /// Uses slot 7, the first of the prev group, which mirrors slots 2 to 6.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetprevWaypointAirportId(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 7;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.prevWaypointAirportId);
                }
            }
            return owner.prevWaypointAirportId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetprevWaypointAirportId(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 7, owner.prevWaypointAirportId, value);
                    return;
                }
            }
            owner.prevWaypointAirportId = value;
        }

        /// <summary>
        /// Uses slot 8 for the previous waypoint's altitude, as a Double.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetprevWaypointAltitudeMinimum(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 8;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetField<Double>(owner, fieldIndex, owner.prevWaypointAltitudeMinimum);
                }
            }
            return owner.prevWaypointAltitudeMinimum;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetprevWaypointAltitudeMinimum(AirwayEntry owner, double value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetField<Double>(owner, OpenAccessEnhancedInheritedFieldCount + 8, owner.prevWaypointAltitudeMinimum, value);
                    return;
                }
            }
            owner.prevWaypointAltitudeMinimum = value;
        }

        /// <summary>
        /// Uses slot 9 for the previous waypoint's id.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetprevWaypointId(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 9;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.prevWaypointId);
                }
            }
            return owner.prevWaypointId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetprevWaypointId(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 9, owner.prevWaypointId, value);
                    return;
                }
            }
            owner.prevWaypointId = value;
        }

        /// <summary>
        /// Uses slot 10 for the previous waypoint's region.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetprevWaypointRegion(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 10;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetStringField(owner, fieldIndex, owner.prevWaypointRegion);
                }
            }
            return owner.prevWaypointRegion;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetprevWaypointRegion(AirwayEntry owner, string value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetStringField(owner, OpenAccessEnhancedInheritedFieldCount + 10, owner.prevWaypointRegion, value);
                    return;
                }
            }
            owner.prevWaypointRegion = value;
        }

        /// <summary>
        /// Uses slot 11. The enum is exchanged as an int, as in slot 6.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static WaypointTypes OpenAccessEnhancedGetprevWaypointType(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 11;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return (WaypointTypes)sm.GetField<int>(owner, fieldIndex, (int)owner.prevWaypointType);
                }
            }
            return owner.prevWaypointType;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetprevWaypointType(AirwayEntry owner, WaypointTypes value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 11, (int)owner.prevWaypointType, (int)value);
                    return;
                }
            }
            owner.prevWaypointType = value;
        }

        /// <summary>
        /// Uses slot 12. AirwayTypes is exchanged with the manager as an int.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static AirwayTypes OpenAccessEnhancedGettype(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 12;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return (AirwayTypes)sm.GetField<int>(owner, fieldIndex, (int)owner.type);
                }
            }
            return owner.type;
        }

        /// <summary>
        /// The slot 12 setter casts the old and the new AirwayTypes to int.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSettype(AirwayEntry owner, AirwayTypes value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 12, (int)owner.type, (int)value);
                    return;
                }
            }
            owner.type = value;
        }

        /// <summary>
        /// Uses slot 13. This getter and its setter check only for a state manager and ignore the
        /// flags. GetObjectField returns an object that is cast to Waypoint, so a value of another
        /// type throws InvalidCastException.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static Waypoint OpenAccessEnhancedGetwaypoint(AirwayEntry owner)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
            if (sm != null)
            {
                int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 13;
                if (!sm.IsLoaded(owner, fieldIndex))
                    return (Waypoint)sm.GetObjectField(owner, fieldIndex, owner.waypoint);
            }
            return owner.waypoint;
        }

        /// <summary>
        /// The object setter gives the manager the old and the new reference and returns without
        /// writing the field.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypoint(AirwayEntry owner, Waypoint value)
        {
            Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
            if (sm != null)
            {
                sm.SetObjectField(owner, OpenAccessEnhancedInheritedFieldCount + 13, owner.waypoint, value);
                return;
            }
            owner.waypoint = value;
        }

        /// <summary>
        /// Uses slot 14, the last one. This is a plain int using the usual flags and manager test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetwaypointId(AirwayEntry owner)
        {
            if (owner.OpenAccessEnhancedFlags > 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    int fieldIndex = OpenAccessEnhancedInheritedFieldCount + 14;
                    if (!sm.IsLoaded(owner, fieldIndex))
                        return sm.GetField<int>(owner, fieldIndex, owner.waypointId);
                }
            }
            return owner.waypointId;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetwaypointId(AirwayEntry owner, int value)
        {
            if (owner.OpenAccessEnhancedFlags != 0)
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager sm = owner.OpenAccessEnhancedStateManager;
                if (sm != null)
                {
                    sm.SetField<int>(owner, OpenAccessEnhancedInheritedFieldCount + 14, owner.waypointId, value);
                    return;
                }
            }
            owner.waypointId = value;
        }

        /// <summary>
        /// When a manager is already attached, the current manager is asked through
        /// ReplacingStateManager, and its return value becomes the new manager. Only a detached
        /// instance takes the argument directly, so passing null to a detached instance leaves it
        /// detached.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            if (OpenAccessEnhancedStateManager != null)
            {
                OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
            }
            else
            {
                OpenAccessEnhancedStateManager = stateManager;
            }
        }

        /// <summary>
        /// Pulls one value from the state manager into the private field, bypassing the property
        /// setters, so no change events are raised. Case numbers 0 to 14 must stay in step with the
        /// accessor slots and the registration order; any other number throws
        /// MemberAccessException. A manager must already be attached, because it is used without a
        /// null test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
        {
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    this.airwayId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 1:
                    this.id = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;

                case 2:
                    this.nextWaypointAirportId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 3:
                    this.nextWaypointAltitudeMinimum = OpenAccessEnhancedStateManager.ReplacingField<Double>(this, fieldNumber);
                    return;

                case 4:
                    this.nextWaypointId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 5:
                    this.nextWaypointRegion = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 6:
                    this.nextWaypointType = (WaypointTypes)OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;

                case 7:
                    this.prevWaypointAirportId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 8:
                    this.prevWaypointAltitudeMinimum = OpenAccessEnhancedStateManager.ReplacingField<Double>(this, fieldNumber);
                    return;

                case 9:
                    this.prevWaypointId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 10:
                    this.prevWaypointRegion = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;

                case 11:
                    this.prevWaypointType = (WaypointTypes)OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;

                case 12:
                    this.type = (AirwayTypes)OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;

                case 13:
                    this.waypoint = (Waypoint)OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
                    return;

                case 14:
                    this.waypointId = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;

                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");

            }

        }

        /// <summary>
        /// Mirrors ReplaceField. It pushes the current private field to the state manager under the
        /// same slot numbers, sending enums as int and the waypoint as an object. An unknown slot
        /// throws, and a missing manager is not checked for.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
        {
            switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
            {
                case 0:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.airwayId);
                    return;

                case 1:
                    OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.id);
                    return;

                case 2:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.nextWaypointAirportId);
                    return;

                case 3:
                    OpenAccessEnhancedStateManager.ProvidedField<Double>(this, fieldNumber, this.nextWaypointAltitudeMinimum);
                    return;

                case 4:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.nextWaypointId);
                    return;

                case 5:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.nextWaypointRegion);
                    return;

                case 6:
                    OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.nextWaypointType);
                    return;

                case 7:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.prevWaypointAirportId);
                    return;

                case 8:
                    OpenAccessEnhancedStateManager.ProvidedField<Double>(this, fieldNumber, this.prevWaypointAltitudeMinimum);
                    return;

                case 9:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.prevWaypointId);
                    return;

                case 10:
                    OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.prevWaypointRegion);
                    return;

                case 11:
                    OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.prevWaypointType);
                    return;

                case 12:
                    OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, (int)this.type);
                    return;

                case 13:
                    OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.waypoint);
                    return;

                case 14:
                    OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, this.waypointId);
                    return;

                default:
                    throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");

            }

        }

        /// <summary>
        /// Returns without doing anything for a detached entry; otherwise the manager prepares the
        /// object before serialization.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
            if (OpenAccessEnhancedStateManager == null)
                return;

            OpenAccessEnhancedStateManager.PreSerialize(this);
        }

        /// <summary>
        /// Flags are refreshed only from the manager. With no manager they keep their previous
        /// value, which is 0 for a new instance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if (OpenAccessEnhancedStateManager == null)
                return;

            OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }

        /// <summary>
        /// Replaces fields in array order. A null array throws, and an invalid number throws after
        /// the earlier entries have already been replaced.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
            for (int i = 0; i < fieldNumbers.Length; i++)
            {
                OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }

        /// <summary>
        /// Provides fields in array order, with the same partial effect if a later number is
        /// invalid.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
            for (int i = 0; i < fieldNumbers.Length; i++)
            {
                OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }

        /// <summary>
        /// The factory handed to the registry in the static constructor. It returns a detached
        /// instance with default fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            return new AirwayEntry();
        }

        /// <summary>
        /// Registers the type before its first use with fifteen field descriptors, each looked up
        /// by private field name. Renaming a field makes GetField return null for that entry. Array
        /// positions equal the slot numbers used everywhere else and follow the field names in
        /// alphabetical order, so a new field changes the numbering of those after it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        static AirwayEntry()
        {
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] Fields = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[15];
            Fields[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("airwayId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "AirwayId");
            // Fields[1], the id, is the only entry whose first flag is true. The waypoint entry at
            // index 13 is the only one with all three flags false.
            Fields[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Id");
            Fields[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("nextWaypointAirportId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "NextWaypointAirportId");
            Fields[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("nextWaypointAltitudeMinimum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "NextWaypointAltitudeMinimum");
            Fields[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("nextWaypointId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "NextWaypointId");
            Fields[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("nextWaypointRegion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "NextWaypointRegion");
            Fields[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("nextWaypointType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "NextWaypointType");
            Fields[7] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("prevWaypointAirportId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "PrevWaypointAirportId");
            Fields[8] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("prevWaypointAltitudeMinimum", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "PrevWaypointAltitudeMinimum");
            Fields[9] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("prevWaypointId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "PrevWaypointId");
            Fields[10] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("prevWaypointRegion", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "PrevWaypointRegion");
            Fields[11] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("prevWaypointType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "PrevWaypointType");
            Fields[12] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("type", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Type");
            Fields[13] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("waypoint", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, false, false, "Waypoint");
            Fields[14] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(AirwayEntry).GetField("waypointId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "WaypointId");
            // No base type is registered, which matches the inherited count of 0. The identity
            // type is IntIdentity, which fits the single int key.
            Type baseType = null;
            Type idType = typeof(Telerik.OpenAccess.RT.OID.IntIdentity);
            Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(AirwayEntry), idType, Fields, baseType, OpenAccessEnhancedCreateInstance);
        }

        /// <summary>
        /// Returns 15 + 0 = 15. This must equal the length of the Fields array registered above.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetManagedFieldCount()
        {
            return OpenAccessEnhancedSlotCount + OpenAccessEnhancedInheritedFieldCount;
        }

        /// <summary>
        /// Returns a fixed literal and computes nothing.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGetMappingHashCode()
        {
            return "$d379e2f2fafb01b1d4263c1274e01e36";
        }

        /// <summary>
        /// Always throws MemberAccessException; no key is copied into the id.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id)
        {
            throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }

        /// <summary>
        /// Casts the id to IntIdentity, so any other IObjectId implementation throws
        /// InvalidCastException. The key is written to the private field directly, skipping the
        /// setter, the events and the state manager.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id)
        {
            Telerik.OpenAccess.RT.OID.IntIdentity tOid = (Telerik.OpenAccess.RT.OID.IntIdentity)id;
            this.id = tOid.getKey();

        }

        /// <summary>
        /// Wraps the current private id, so an entry whose id was never set yields an identity with
        /// key 0.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(AirwayEntry), this.id);
        }

        /// <summary>
        /// The string goes straight to IntIdentity along with the type; this class does no parsing
        /// of its own.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
        {
            return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(AirwayEntry), idString);
        }

        /// <summary>
        /// The order matters. The manager is attached first, because OpenAccessEnhancedReplaceFlags
        /// asks that manager and returns early without it. The key is copied last from the given
        /// id. The instance is new and detached, so ReplaceStateManager takes the argument
        /// directly.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id)
        {
            AirwayEntry instance = new AirwayEntry();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            instance.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return instance;
        }

        /// <summary>
        /// Runs the same sequence without copying a key, so the id stays 0 until the manager
        /// supplies it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            AirwayEntry instance = new AirwayEntry();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            return instance;
        }

        /// <summary>
        /// Excluded from runtime serialization. A deserialized copy starts with no manager, and
        /// every accessor then falls back to the private fields.
        /// </summary>
        [System.NonSerialized]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

        /// <summary>
        /// Also excluded from serialization. Getters use the manager only while this is positive,
        /// and setters while it is non-zero.
        /// </summary>
        [System.NonSerialized]
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;

        /// <summary>
        /// Never assigned, so it stays 0 and slot numbers equal the local positions 0 to 14.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount;
        /// <summary>
        /// Fifteen slots, one for each entry of the Fields array and each case of the two field
        /// switches.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount = 15;

		#endregion
		
    }
}
