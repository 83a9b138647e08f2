#pragma warning disable 1591

namespace DorneZa.SimLauncherX.Model
{
	using global::System;
	using global::System.Collections.Generic;
	
	
	/// <summary>
	/// A persistent airway segment that OpenAccess can load, track and store, and that data-binding
	/// clients can observe through the change-notification interfaces.
	/// </summary>
	public class JetAirwaySegment : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable, DorneZa.SimLauncherX.Model.IToolTip 
	{
        /// <summary>
        /// Waypoint A as a GeoLocation, built on first read from the current latitude, longitude
        /// and minimum altitude and then cached in locationA.
        /// </summary>
        public DorneZa.Utilities.GeoLocation LocationA
        {
            get
            {
                // The null-coalescing assignment builds the object only while the cache is empty.
                // For example, with latitude 10, longitude 20 and altitude 3000 on the first read,
                // every later read returns that same object, even if WaypointALatitude changes
                // afterwards. Assigning null through the setter empties the cache, so the next
                // read rebuilds it from the current values.
                return locationA ?? (locationA = new DorneZa.Utilities.GeoLocation(WaypointALatitude, WaypointALongitude, WaypointAMinimumAltitude));
            }
            set
            {
                locationA = value;
            }
        }
        /// <summary>
        /// Cache behind LocationA; it is not among the registered slots, so OpenAccess neither
        /// loads nor stores it.
        /// </summary>
        DorneZa.Utilities.GeoLocation locationA;


        /// <summary>
        /// Waypoint B counterpart of LocationA, with the same build-once caching from the B
        /// coordinates and altitude.
        /// </summary>
        public DorneZa.Utilities.GeoLocation LocationB
        {
            get
            {
                return locationB ?? (locationB = new DorneZa.Utilities.GeoLocation(WaypointBLatitude, WaypointBLongitude, WaypointBMinimumAltitude));
            }
            set
            {
                locationB = value;
            }
        }
        /// <summary>
        /// Cache behind LocationB; like locationA, it is outside the persisted slots.
        /// </summary>
        DorneZa.Utilities.GeoLocation locationB;


        /// <summary>
        /// Midpoint of the segment for placing a label or marker on the Telerik map. It is
        /// recomputed on every read, but from the cached LocationA and LocationB, so it follows
        /// those objects rather than later coordinate edits.
        /// </summary>
        public Telerik.Windows.Controls.Map.Location MidPoint
        {
            get
            {
                // GeoLocation.MidPoint receives both end points and a false flag, and its result
                // is cast to the map control's Location type.
                return (Telerik.Windows.Controls.Map.Location)DorneZa.Utilities.GeoLocation.MidPoint(LocationA, LocationB, false);
            }
        }

        /// <summary>
        /// Angle for rotating on-map text along the segment, derived from the bearing from A to B.
        /// </summary>
        public double RotationAngle
        {
            get
            {
                // The C# remainder keeps the sign of the dividend, so a bearing b in [0, 360)
                // gives a result in [-90, 90). For example, 270 gives 270 % 180 = 90 and then 0,
                // and 90 gives the same 0, so opposite directions share one angle. A bearing of 45
                // gives -45. A negative bearing would fall below -90, for example -30 gives -120.
                return LocationA.BearingTo(LocationB) % 180 - 90;
            }
        }

        /// <summary>
        /// Label text in the form "&lt;heading&gt; / &lt;altitude&gt;". The direction character
        /// sits before the heading when the heading exceeds 180 and after it otherwise.
        /// </summary>
        public string HeadingText
        {
            get
            {
                // Holds the heading part, which always ends in " / " so the altitude or the dashes
                // can be appended directly.
                String result;
                // The split is strict: a heading of exactly 180 takes the else branch. A heading
                // of 270.4 takes this branch, and F0 formats it as 270.
                if (Heading > 180)
                {
                    result = String.Format("{0} {1:F0}{2} / ", Convert.ToChar(8592), Heading, Convert.ToChar(176));
                }
                else
                {
                    // Here the degree-style character follows the number and the direction
                    // character trails it. For example, 45.6 is formatted as 46 by F0.
                    result = String.Format("{0:F0}{1} {2} / ", Heading, Convert.ToChar(176), Convert.ToChar(8594));
                }

                // Dashes stand in for the altitude only when neither waypoint has a minimum
                // altitude.
                if (WaypointAMinimumAltitude == null && WaypointBMinimumAltitude == null)
                {
                    return result + "---";
                }
                else
                {
                    // The first non-null altitude is used, with A taking priority over B. The
                    // default(double) fallback is never reached, because the branch above already
                    // handled both being null. Math.Round without a mode rounds halves to even, so
                    // with A null and B 4500.5 the text ends in "4500", and with A 3000.4 it ends
                    // in "3000".
                    return result + String.Format("{0}", Math.Round(WaypointAMinimumAltitude ?? WaypointBMinimumAltitude ?? default(double)));
                }
            }
        }

        /// <summary>
        /// Tooltip content built as a three-row, two-column grid. The airway title is on top,
        /// followed by one row per waypoint with a label on the left and the minimum altitude on
        /// the right. Each read creates a new Grid, so separate callers never share one element.
        /// </summary>
        public System.Windows.FrameworkElement ToolTip
        {
            get
            {
                System.Windows.Controls.Grid grid = new System.Windows.Controls.Grid();
                // Three auto-sized rows: the title row, the waypoint A row and the waypoint B row.
                for (int row = 0; row < 3; row++)
                {
                    grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });
                }
                // Two auto-sized columns, one for labels and one for values, each as wide as its
                // widest content.
                for (int column = 0; column < 2; column++)
                {
                    grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });
                }

                // This title block gets no row or column set, so it stays in row 0, column 0.
                var textBlock = new System.Windows.Controls.TextBlock
                {
                    Text = String.Format("Jet airway {0}", AirwayId),
                    FontWeight = System.Windows.FontWeights.Bold,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                };
                // Spanning both columns lets the centred title sit over labels and values
                // together.
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 2);
                grid.Children.Add(textBlock);

                // Label for waypoint A goes in row 1, column 0 by default; the right margin of 5
                // separates it from the value column.
                textBlock = new System.Windows.Controls.TextBlock
                {
                    Text = String.Format("Minimum altitude at {0}:", WaypointAId),
                    Margin = new System.Windows.Thickness(0, 0, 5, 0)
                };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                grid.Children.Add(textBlock);

                // Label for waypoint B goes in row 2, column 0.
                textBlock = new System.Windows.Controls.TextBlock
                {
                    Text = String.Format("Minimum altitude at {0}:", WaypointBId),
                    Margin = new System.Windows.Thickness(0, 0, 5, 0)
                };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 2);
                grid.Children.Add(textBlock);

                // Waypoint A altitude goes in the value column and shows dashes when it is null.
                // Otherwise it is rounded half-to-even and given an " ft" suffix, for example
                // 2999.5 becomes "3000 ft".
                textBlock = new System.Windows.Controls.TextBlock
                {
                    Text = WaypointAMinimumAltitude == null ? "---" : String.Format("{0} ft", Math.Round(WaypointAMinimumAltitude ?? default(double))),
                    TextAlignment = System.Windows.TextAlignment.Right
                };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                // Waypoint B altitude uses the same formatting rule as waypoint A and goes in row
                // 2, column 1.
                textBlock = new System.Windows.Controls.TextBlock
                {
                    Text = WaypointBMinimumAltitude == null ? "---" : String.Format("{0} ft", Math.Round(WaypointBMinimumAltitude ?? default(double))),
                    TextAlignment = System.Windows.TextAlignment.Right
                };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 2);
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                return grid;
            }
        }


        #region OpenAccess
		/// <summary>
		/// Backing storage for the fourteen persisted values. Their order here differs from the
		/// slot numbering, which follows the order used in the static constructor and the accessor
		/// methods.
		/// </summary>
		private int id;
		private string waypointAId;
		private string waypointARegion;
		private double waypointALatitude;
		private double waypointALongitude;
		/// <summary>
		/// Nullable, so a missing minimum altitude is kept apart from an altitude of zero.
		/// HeadingText and ToolTip show dashes for null.
		/// </summary>
		private double? waypointAMinimumAltitude;
		private string waypointBId;
		private string waypointBRegion;
		private double waypointBLatitude;
		private double waypointBLongitude;
		private double? waypointBMinimumAltitude;
		private string airwayId;
		private double distance;
		private double heading;

        /// <summary>
        /// Primary key, used by the IntIdentity object id. Unlike the other properties, its getter
        /// always reads the field directly without asking the state manager.
        /// </summary>
        public virtual int Id
		{
			get
			{
				return OpenAccessEnhancedGetid(this);
			}
			set
			{
				// Events fire only when the value actually differs. Setting the current value
				// again stays silent and does not reach the state manager, so the object is not
				// marked as changed.
				if (OpenAccessEnhancedGetid(this) != value)
				{
					// Changing is raised before the store and Changed after it, so handlers of the
					// first event still see the old value.
					this.OnPropertyChanging("Id");
					OpenAccessEnhancedSetid(this, value);
					this.OnPropertyChanged("Id");
				}
			}
		}
	
		/// <summary>
		/// Identifier of the starting waypoint, shown in the tooltip label for row 1.
		/// </summary>
		public virtual string WaypointAId
		{
			get
			{
				return OpenAccessEnhancedGetwaypointAId(this);
			}
			set
			{
				// For strings, != compares by content, so assigning an equal but distinct string
				// raises no events.
				if (OpenAccessEnhancedGetwaypointAId(this) != value)
				{
					this.OnPropertyChanging("WaypointAId");
					OpenAccessEnhancedSetwaypointAId(this, value);
					this.OnPropertyChanged("WaypointAId");
				}
			}
		}
	
		public virtual string WaypointARegion
		{
			get
			{
				return OpenAccessEnhancedGetwaypointARegion(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointARegion(this) != value)
				{
					this.OnPropertyChanging("WaypointARegion");
					OpenAccessEnhancedSetwaypointARegion(this, value);
					this.OnPropertyChanged("WaypointARegion");
				}
			}
		}
	
		public virtual double WaypointALatitude
		{
			get
			{
				return OpenAccessEnhancedGetwaypointALatitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointALatitude(this) != value)
				{
					this.OnPropertyChanging("WaypointALatitude");
					OpenAccessEnhancedSetwaypointALatitude(this, value);
					this.OnPropertyChanged("WaypointALatitude");
				}
			}
		}
	
		public virtual double WaypointALongitude
		{
			get
			{
				return OpenAccessEnhancedGetwaypointALongitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointALongitude(this) != value)
				{
					this.OnPropertyChanging("WaypointALongitude");
					OpenAccessEnhancedSetwaypointALongitude(this, value);
					this.OnPropertyChanged("WaypointALongitude");
				}
			}
		}
	
		/// <summary>
		/// Optional minimum altitude at waypoint A. Comparing nullable doubles treats two nulls as
		/// equal, and because NaN never equals itself, assigning NaN always raises the events.
		/// </summary>
		public virtual double? WaypointAMinimumAltitude
		{
			get
			{
				return OpenAccessEnhancedGetwaypointAMinimumAltitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointAMinimumAltitude(this) != value)
				{
					this.OnPropertyChanging("WaypointAMinimumAltitude");
					OpenAccessEnhancedSetwaypointAMinimumAltitude(this, value);
					this.OnPropertyChanged("WaypointAMinimumAltitude");
				}
			}
		}
	
		/// <summary>
		/// Identifier of the ending waypoint, shown in the tooltip label for row 2.
		/// </summary>
		public virtual string WaypointBId
		{
			get
			{
				return OpenAccessEnhancedGetwaypointBId(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointBId(this) != value)
				{
					this.OnPropertyChanging("WaypointBId");
					OpenAccessEnhancedSetwaypointBId(this, value);
					this.OnPropertyChanged("WaypointBId");
				}
			}
		}
	
		public virtual string WaypointBRegion
		{
			get
			{
				return OpenAccessEnhancedGetwaypointBRegion(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointBRegion(this) != value)
				{
					this.OnPropertyChanging("WaypointBRegion");
					OpenAccessEnhancedSetwaypointBRegion(this, value);
					this.OnPropertyChanged("WaypointBRegion");
				}
			}
		}
	
		public virtual double WaypointBLatitude
		{
			get
			{
				return OpenAccessEnhancedGetwaypointBLatitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointBLatitude(this) != value)
				{
					this.OnPropertyChanging("WaypointBLatitude");
					OpenAccessEnhancedSetwaypointBLatitude(this, value);
					this.OnPropertyChanged("WaypointBLatitude");
				}
			}
		}
	
		public virtual double WaypointBLongitude
		{
			get
			{
				return OpenAccessEnhancedGetwaypointBLongitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointBLongitude(this) != value)
				{
					this.OnPropertyChanging("WaypointBLongitude");
					OpenAccessEnhancedSetwaypointBLongitude(this, value);
					this.OnPropertyChanged("WaypointBLongitude");
				}
			}
		}
	
		/// <summary>
		/// Optional minimum altitude at waypoint B, used by HeadingText only when waypoint A has
		/// none.
		/// </summary>
		public virtual double? WaypointBMinimumAltitude
		{
			get
			{
				return OpenAccessEnhancedGetwaypointBMinimumAltitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetwaypointBMinimumAltitude(this) != value)
				{
					this.OnPropertyChanging("WaypointBMinimumAltitude");
					OpenAccessEnhancedSetwaypointBMinimumAltitude(this, value);
					this.OnPropertyChanged("WaypointBMinimumAltitude");
				}
			}
		}
	
		/// <summary>
		/// Airway identifier shown in the tooltip title.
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
	
		public virtual double Distance
		{
			get
			{
				return OpenAccessEnhancedGetdistance(this);
			}
			set
			{
				if (OpenAccessEnhancedGetdistance(this) != value)
				{
					this.OnPropertyChanging("Distance");
					OpenAccessEnhancedSetdistance(this, value);
					this.OnPropertyChanged("Distance");
				}
			}
		}
	
		/// <summary>
		/// Heading value that HeadingText formats. It is stored independently of the coordinates
		/// and is not recomputed from them.
		/// </summary>
		public virtual double Heading
		{
			get
			{
				return OpenAccessEnhancedGetheading(this);
			}
			set
			{
				if (OpenAccessEnhancedGetheading(this) != value)
				{
					this.OnPropertyChanging("Heading");
					OpenAccessEnhancedSetheading(this, value);
					this.OnPropertyChanged("Heading");
				}
			}
		}

        /// <summary>
        /// Raised before a property value changes, carrying the property name.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Does nothing when no handler is attached. The name passed must be the public property
        /// name for bindings to match it.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raised after a property value has changed, carrying the property name.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

		/// <summary>
		/// The OpenAccess state manager currently attached to this object, or null for an object
		/// that was never attached. NonSerialized keeps it out of binary serialization, and
		/// EditorBrowsable hides it from IntelliSense.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.NonSerialized()]
		protected global::Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;

		/// <summary>
		/// Flags the state manager supplies through OpenAccessEnhancedReplaceFlags. Getters defer
		/// to the manager only when the flags are positive, while setters defer when they are
		/// nonzero.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		[global::System.NonSerialized()]
		protected short OpenAccessEnhancedFlags;

		/// <summary>
		/// Number of persisted slots taken by base classes. It is 0 here, so each slot number in
		/// this class equals its local index.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;

		/// <summary>
		/// Number of persisted slots declared by this class. It sizes the registry array and must
		/// equal the count of cases in ReplaceField and ProvideField.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedSlotCount = 14;

		/// <summary>
		/// Reports persistence state through the state manager, and reports false when no manager
		/// is attached. The following status queries follow the same pattern.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent()
		{
			if (OpenAccessEnhancedStateManager == null)
				return false;
			return OpenAccessEnhancedStateManager.IsPersistent(this);
		}
		
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional()
		{
			if (OpenAccessEnhancedStateManager == null)
				return false;
			return OpenAccessEnhancedStateManager.IsTransactional(this);
		}
		
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew()
		{
			if (OpenAccessEnhancedStateManager == null)
				return false;
			return OpenAccessEnhancedStateManager.IsNew(this);
		}
		
		/// <summary>
		/// Asks whether the named field has unsaved changes; false when no manager is attached.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDirty(string fieldName)
		{
			if (OpenAccessEnhancedStateManager == null)
				return false;
			return OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
		}
		
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted()
		{
			if (OpenAccessEnhancedStateManager == null)
				return false;
			return OpenAccessEnhancedStateManager.IsDeleted(this);
		}
		
		/// <summary>
		/// Marks a field as changed through the manager; without a manager the call does nothing.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string fieldName)
		{
			if (OpenAccessEnhancedStateManager == null)
				return;
			OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
		}
		
		/// <summary>
		/// Returns the persistence manager that owns this object through its state manager, or null
		/// when detached.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
		{
			if (OpenAccessEnhancedStateManager == null)
				return null;
			return OpenAccessEnhancedStateManager.GetPersistenceManager(this);
		}
		
		/// <summary>
		/// Returns this object's identity from the state manager, or null when detached.
		/// OpenAccessEnhancedNewObjectIdInstance builds one from the id field without a manager.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
		{
			if (OpenAccessEnhancedStateManager == null)
				return null;
			return OpenAccessEnhancedStateManager.GetObjectId(this);
		}

		/// <summary>
		/// Read accessor for slot 0, the airway id. When the flags are positive, a manager is
		/// attached and the field is not yet loaded, the manager is given the current value and its
		/// result is returned. In every other case the raw field is returned.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetairwayId(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			// With zero or negative flags the manager is bypassed entirely and the field is read
			// as is.
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					// The slot number is the local index plus the inherited count, so it matches
					// the index 0 used in the static constructor.
					int fieldNo = 0 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					// IsLoaded gates the call, so a loaded field is read straight from the field
					// without a round trip through the manager.
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetStringField(owner, fieldNo, owner.airwayId);
				}
			}
			return owner.airwayId;
		}

		/// <summary>
		/// Write accessor for slot 0. When the flags are nonzero and a manager is attached, the
		/// manager receives both the old and the new value and the method returns without writing
		/// the field itself. Otherwise the field is assigned directly.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetairwayId(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, string value)
		{
			// This check uses != 0 rather than > 0, so negative flags route writes through the
			// manager even though reads bypass it.
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, 0 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.airwayId, value);
					return;
				}
			}
			owner.airwayId = value;
		}
		
		/// <summary>
		/// Read accessor for slot 1, distance, with the same loaded-check pattern as the airway id.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetdistance(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 1 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetField<double>(owner, fieldNo, owner.distance);
				}
			}
			return owner.distance;
		}

		/// <summary>
		/// Write accessor for slot 1. The old value is passed along with the new one so the manager
		/// can record the change.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetdistance(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, 1 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.distance, value);
					return;
				}
			}
			owner.distance = value;
		}
		
		/// <summary>
		/// Read accessor for slot 2, heading.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetheading(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 2 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetField<double>(owner, fieldNo, owner.heading);
				}
			}
			return owner.heading;
		}

		/// <summary>
		/// Write accessor for slot 2, heading.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetheading(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, 2 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.heading, value);
					return;
				}
			}
			owner.heading = value;
		}
		
		/// <summary>
		/// Slot 3, the key, is always read straight from the field; no flag or loaded check
		/// applies.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetid(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			return owner.id;
		}

		/// <summary>
		/// The key setter ignores the flags. Any attached manager receives the write for slot 3,
		/// and only a detached object stores the value directly.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetid(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, int value)
		{
			global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager != null)
			{
				stateManager.SetField<int>(owner, 3 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.id, value);
				return;
			}
			owner.id = value;
		}

		/// <summary>
		/// Read accessor for slot 4, waypoint A identifier, using the string-specific manager call.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetwaypointAId(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 4 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetStringField(owner, fieldNo, owner.waypointAId);
				}
			}
			return owner.waypointAId;
		}

		/// <summary>
		/// Write accessor for slot 4, waypoint A identifier.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointAId(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, 4 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointAId, value);
					return;
				}
			}
			owner.waypointAId = value;
		}
		
		/// <summary>
		/// Read accessor for slot 5, waypoint A latitude.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetwaypointALatitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 5 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetField<double>(owner, fieldNo, owner.waypointALatitude);
				}
			}
			return owner.waypointALatitude;
		}

		/// <summary>
		/// Write accessor for slot 5. The change does not refresh an already cached LocationA.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointALatitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, 5 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointALatitude, value);
					return;
				}
			}
			owner.waypointALatitude = value;
		}
		
		/// <summary>
		/// Read accessor for slot 6, waypoint A longitude.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetwaypointALongitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 6 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetField<double>(owner, fieldNo, owner.waypointALongitude);
				}
			}
			return owner.waypointALongitude;
		}

		/// <summary>
		/// Write accessor for slot 6, waypoint A longitude.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointALongitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, 6 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointALongitude, value);
					return;
				}
			}
			owner.waypointALongitude = value;
		}
		
		/// <summary>
		/// Read accessor for slot 7. Nullable slots use the nullable manager call, so a stored null
		/// can come back as null.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double? OpenAccessEnhancedGetwaypointAMinimumAltitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 7 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetNullableField<double>(owner, fieldNo, owner.waypointAMinimumAltitude);
				}
			}
			return owner.waypointAMinimumAltitude;
		}

		/// <summary>
		/// Write accessor for slot 7, waypoint A minimum altitude, accepting null.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointAMinimumAltitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double? value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetNullableField<double>(owner, 7 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointAMinimumAltitude, value);
					return;
				}
			}
			owner.waypointAMinimumAltitude = value;
		}
		
		/// <summary>
		/// Read accessor for slot 8, waypoint A region. Its slot follows the altitude even though
		/// the backing field is declared earlier.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetwaypointARegion(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 8 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetStringField(owner, fieldNo, owner.waypointARegion);
				}
			}
			return owner.waypointARegion;
		}

		/// <summary>
		/// Write accessor for slot 8, waypoint A region.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointARegion(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, 8 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointARegion, value);
					return;
				}
			}
			owner.waypointARegion = value;
		}
		
		/// <summary>
		/// Read accessor for slot 9, waypoint B identifier.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetwaypointBId(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 9 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetStringField(owner, fieldNo, owner.waypointBId);
				}
			}
			return owner.waypointBId;
		}

		/// <summary>
		/// Write accessor for slot 9, waypoint B identifier.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointBId(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, 9 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointBId, value);
					return;
				}
			}
			owner.waypointBId = value;
		}
		
		/// <summary>
		/// Read accessor for slot 10, waypoint B latitude.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetwaypointBLatitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 10 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetField<double>(owner, fieldNo, owner.waypointBLatitude);
				}
			}
			return owner.waypointBLatitude;
		}

		/// <summary>
		/// Write accessor for slot 10. As with waypoint A, a cached LocationB keeps its earlier
		/// coordinates.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointBLatitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, 10 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointBLatitude, value);
					return;
				}
			}
			owner.waypointBLatitude = value;
		}
		
		/// <summary>
		/// Read accessor for slot 11, waypoint B longitude.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetwaypointBLongitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 11 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetField<double>(owner, fieldNo, owner.waypointBLongitude);
				}
			}
			return owner.waypointBLongitude;
		}

		/// <summary>
		/// Write accessor for slot 11, waypoint B longitude.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointBLongitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, 11 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointBLongitude, value);
					return;
				}
			}
			owner.waypointBLongitude = value;
		}
		
		/// <summary>
		/// Read accessor for slot 12, waypoint B minimum altitude, through the nullable manager
		/// call.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double? OpenAccessEnhancedGetwaypointBMinimumAltitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 12 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetNullableField<double>(owner, fieldNo, owner.waypointBMinimumAltitude);
				}
			}
			return owner.waypointBMinimumAltitude;
		}

		/// <summary>
		/// Write accessor for slot 12, accepting null.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointBMinimumAltitude(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, double? value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetNullableField<double>(owner, 12 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointBMinimumAltitude, value);
					return;
				}
			}
			owner.waypointBMinimumAltitude = value;
		}
		
		/// <summary>
		/// Read accessor for slot 13, waypoint B region, the highest slot, one less than
		/// OpenAccessEnhancedSlotCount.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetwaypointBRegion(DorneZa.SimLauncherX.Model.JetAirwaySegment owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					int fieldNo = 13 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
					if (!stateManager.IsLoaded(owner, fieldNo))
						return stateManager.GetStringField(owner, fieldNo, owner.waypointBRegion);
				}
			}
			return owner.waypointBRegion;
		}

		/// <summary>
		/// Write accessor for slot 13, waypoint B region.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypointBRegion(DorneZa.SimLauncherX.Model.JetAirwaySegment owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, 13 + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount, owner.waypointBRegion, value);
					return;
				}
			}
			owner.waypointBRegion = value;
		}
		
		/// <summary>
		/// Installs a new state manager. A manager already attached decides the outcome through
		/// ReplacingStateManager, which receives this object and the proposed one. A detached
		/// object simply takes the given manager, including null.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
		{
			if (OpenAccessEnhancedStateManager != null)
			{
				OpenAccessEnhancedStateManager = OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
			}
			else
			{
				OpenAccessEnhancedStateManager = stateManager;
			}
		}
		
		/// <summary>
		/// Loads one slot from the state manager into its backing field. It writes fields directly,
		/// bypassing the accessors and change events, so bindings are not notified. A manager must
		/// be attached, or the call fails with a null reference.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
		{
			// Subtracting the inherited count maps the global slot number to this class's cases 0
			// to 13. For example, field number 7 becomes case 7 and loads
			// waypointAMinimumAltitude.
			switch(fieldNumber - DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					airwayId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 1:
					distance = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 2:
					heading = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 3:
					id = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 4:
					waypointAId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 5:
					waypointALatitude = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 6:
					waypointALongitude = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 7:
					waypointAMinimumAltitude = OpenAccessEnhancedStateManager.ReplacingNullableField<double>(this, fieldNumber);
					break;
				case 8:
					waypointARegion = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 9:
					waypointBId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 10:
					waypointBLatitude = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 11:
					waypointBLongitude = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 12:
					waypointBMinimumAltitude = OpenAccessEnhancedStateManager.ReplacingNullableField<double>(this, fieldNumber);
					break;
				case 13:
					waypointBRegion = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				// Any number outside 0 to 13 ends in a MemberAccessException, so adding a
				// persisted field needs a new case here, in ProvideField and in the static
				// constructor.
				default:
					throw new global::System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
			}
		}
		
		/// <summary>
		/// Reverse of ReplaceField: hands the current raw value of one slot to the state manager,
		/// reading the field directly with the same slot-to-field mapping.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
		{
			switch(fieldNumber - DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, airwayId);
					break;
				case 1:
					OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, distance);
					break;
				case 2:
					OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, heading);
					break;
				case 3:
					OpenAccessEnhancedStateManager.ProvidedField<int>(this, fieldNumber, id);
					break;
				case 4:
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, waypointAId);
					break;
				case 5:
					OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, waypointALatitude);
					break;
				case 6:
					OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, waypointALongitude);
					break;
				case 7:
					OpenAccessEnhancedStateManager.ProvidedNullableField<double>(this, fieldNumber, waypointAMinimumAltitude);
					break;
				case 8:
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, waypointARegion);
					break;
				case 9:
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, waypointBId);
					break;
				case 10:
					OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, waypointBLatitude);
					break;
				case 11:
					OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, waypointBLongitude);
					break;
				case 12:
					OpenAccessEnhancedStateManager.ProvidedNullableField<double>(this, fieldNumber, waypointBMinimumAltitude);
					break;
				case 13:
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, waypointBRegion);
					break;
				// The same out-of-range guard as ReplaceField, with its own message.
				default:
					throw new global::System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
			}
		}
		
		/// <summary>
		/// Lets an attached manager prepare this object before serialization; a detached object
		/// does nothing.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize()
		{
			if (OpenAccessEnhancedStateManager == null)
				return;
			OpenAccessEnhancedStateManager.PreSerialize(this);
		}
		
		/// <summary>
		/// Refreshes the flags that gate the accessors from the attached manager. Without a manager
		/// the flags keep their value, which is 0 for a new instance, so the accessors then use the
		/// raw fields.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			if (OpenAccessEnhancedStateManager == null)
				return;
			OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
		}
		
		/// <summary>
		/// Replaces each listed slot in array order. An empty array does nothing, and an invalid
		/// entry throws partway through, leaving the earlier slots already replaced.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
		{
			for (int i = 0; i < fieldNumbers.Length; i++)
				this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
		}
		
		/// <summary>
		/// Provides each listed slot in array order, with the same partial-progress behaviour when
		/// an entry is invalid.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
		{
			for (int i = 0; i < fieldNumbers.Length; i++)
				this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
		}
		
		/// <summary>
		/// Factory handed to the registry so OpenAccess can create instances without reflection on
		/// the constructor.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
		{
			return new DorneZa.SimLauncherX.Model.JetAirwaySegment();
		}

		/// <summary>
		/// Registers this class with the OpenAccess registry once per application domain, before
		/// first use of the type. It builds one descriptor per slot, found by reflection on the
		/// private field name, together with the public property name.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		static JetAirwaySegment()
		{
			// The array length comes from OpenAccessEnhancedSlotCount, so every index from 0 to 13
			// below must be filled and must agree with the accessor slot numbers.
			global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] slotFields = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedSlotCount];
			// Slot 0 links the airwayId field to the AirwayId property. A renamed backing field
			// would make GetField return null here.
			slotFields[0] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("airwayId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "AirwayId");
			slotFields[1] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("distance", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Distance");
			slotFields[2] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("heading", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Heading");
			// The key slot is the only entry with a different pattern of boolean arguments from
			// the other thirteen.
			slotFields[3] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("id", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), true, false, false, "Id");
			slotFields[4] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointAId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointAId");
			slotFields[5] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointALatitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointALatitude");
			slotFields[6] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointALongitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointALongitude");
			slotFields[7] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointAMinimumAltitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointAMinimumAltitude");
			slotFields[8] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointARegion", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointARegion");
			slotFields[9] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointBId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBId");
			slotFields[10] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointBLatitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBLatitude");
			slotFields[11] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointBLongitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBLongitude");
			slotFields[12] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointBMinimumAltitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBMinimumAltitude");
			slotFields[13] = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment).GetField("waypointBRegion", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "WaypointBRegion");
			// Passed as null to RegisterType alongside the other arguments.
			global::System.Type type = null;
			// The object id type is IntIdentity, matching the single integer key used by the id
			// methods below.
			global::System.Type oidType = typeof(global::Telerik.OpenAccess.RT.OID.IntIdentity);
			// Registration ties together the class, its id type, the slot descriptors and the
			// instance factory.
			global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment), oidType, slotFields, type, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedCreateInstance));
		}
		
		/// <summary>
		/// Total managed slots, 14 + 0 = 14 for this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
		{
			return DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedSlotCount + DorneZa.SimLauncherX.Model.JetAirwaySegment.OpenAccessEnhancedInheritedFieldCount;
		}
		
		/// <summary>
		/// Always throws. The class uses a single integer id, so key fields are copied from the id
		/// in the other direction only.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(global::Telerik.OpenAccess.IObjectId id)
		{
			throw new global::System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
		}
		
		/// <summary>
		/// Takes the key from an object id and stores it directly in the id field, bypassing the
		/// setter and its events.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(global::Telerik.OpenAccess.IObjectId id)
		{
			// The cast requires an IntIdentity, so any other id type raises an
			// InvalidCastException.
			global::Telerik.OpenAccess.RT.OID.IntIdentity typedId = (global::Telerik.OpenAccess.RT.OID.IntIdentity)id;
			this.id = typedId.getKey();
		}
		
		/// <summary>
		/// Builds an IntIdentity for this class from the current id field value.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
		{
			return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment), this.id);
		}
		
		/// <summary>
		/// Builds an IntIdentity for this class from its string form, leaving parsing to
		/// IntIdentity.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
		{
			return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(global::DorneZa.SimLauncherX.Model.JetAirwaySegment), idString);
		}
		
		/// <summary>
		/// Creates a managed instance for a known identity. The order matters: the manager is
		/// attached first, then the flags are fetched from it, then the key is copied from the id.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, global::Telerik.OpenAccess.IObjectId id)
		{
			DorneZa.SimLauncherX.Model.JetAirwaySegment result = new DorneZa.SimLauncherX.Model.JetAirwaySegment();
			result.OpenAccessEnhancedReplaceStateManager(stateManager);
			// This must come after the manager is attached, because ReplaceFlags does nothing
			// while no manager is present.
			result.OpenAccessEnhancedReplaceFlags();
			// The key is set last and directly on the field, so creation raises no property-change
			// events.
			result.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
			return result;
		}
		
		/// <summary>
		/// Same as the previous overload without a known identity, so the id field keeps its
		/// default of 0 until it is set.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public virtual global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(global::Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
		{
			DorneZa.SimLauncherX.Model.JetAirwaySegment result = new DorneZa.SimLauncherX.Model.JetAirwaySegment();
			result.OpenAccessEnhancedReplaceStateManager(stateManager);
			result.OpenAccessEnhancedReplaceFlags();
			return result;
		}
#endregion
	}
}
