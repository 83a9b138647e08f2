/*
 * Defines a map marker that can be read from a binary record, stored through Telerik OpenAccess
 * and drawn on a Telerik map. Each persistent field is read and written through a pair of static
 * accessors. These either touch the backing field directly or, once a state manager is attached
 * and the flags allow it, route the access through that manager by a fixed slot number. Public
 * properties wrap those accessors and raise PropertyChanging before and PropertyChanged after each
 * real change. The binary-reader constructor fills the fields in record order, and the display
 * members (ToEllipse, ToolTip, RotationAngle and the two location properties) derive their output
 * from the same accessors. A static constructor registers the field list with the persistence
 * registry, and the order of that list must match the slot numbers used everywhere else.
 */
#pragma warning disable 1591

namespace DorneZa.SimLauncherX.Model
{
	
	
	/// <summary>
	/// Implements both change-notification interfaces, the tool-tip interface and the OpenAccess
	/// persistence-capable contract. That contract is met by the OpenAccessEnhanced members further
	/// down, which EditorBrowsable(Never) hides from IntelliSense.
	/// </summary>
	public class Marker : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, DorneZa.SimLauncherX.Model.IToolTip, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
	{
		
		/// <summary>
		/// Identity key at slot 3. It is the value wrapped in, and copied back from, the
		/// IntIdentity object id.
		/// </summary>
		private int id;
		
		/// <summary>
		/// Holds the raw heading byte from the record (0 to 255), not degrees. RotationAngle and
		/// ToEllipse scale it by 360/255.
		/// </summary>
		private double heading;
		
		/// <summary>
		/// Kept as the enum here but exchanged with the state manager as an int at slot 7.
		/// </summary>
		private MarkerTypes type;
		
		/// <summary>
		/// Latitude and longitude are compared with exact double equality in Equals and the
		/// operators, so two markers a rounding step apart match by that rule only if every bit
		/// agrees.
		/// </summary>
		private double latitude;
		
		private double longitude;
		
		private double altitude;
		
		/// <summary>
		/// Decoded text filled from a 32-bit code in the binary constructor. Together with region
		/// and type it forms the name-based equality rule.
		/// </summary>
		private string icaoId;
		
		/// <summary>
		/// Decoded from a 16-bit code in the binary constructor.
		/// </summary>
		private string region;

        /// <summary>
        /// Reads and writes go through the static accessors, so an attached state manager sees
        /// every access made through the property.
        /// </summary>
        public virtual int Id
        {
            // Unlike the other getters, the id getter never consults the state manager and returns
            // the field as is.
            get => OpenAccessEnhancedGetid(this);

            set
            {
	            // When the value is unchanged the setter does nothing, so neither event fires and
	            // the state manager is not called. For example, setting Id to its current value of
	            // 5 is silent.
	            if ((OpenAccessEnhancedGetid(this) != value)) 
	            {
		            // Changing is raised before the write and Changed after it, so
		            // PropertyChanging handlers still read the old value through the getter.
		            this.OnPropertyChanging("Id");
		            OpenAccessEnhancedSetid(this, value);
		            this.OnPropertyChanged("Id");
	            }
            }
        }
		
		/// <summary>
		/// Heading exposes the raw 0 to 255 value; the rotation in degrees is RotationAngle.
		/// </summary>
		public virtual double Heading
		{
            get => OpenAccessEnhancedGetheading(this);

            set
            {
	            // This is a double inequality test. Assigning NaN always passes it because NaN !=
	            // NaN is true, so each NaN assignment raises both events again.
	            if ((OpenAccessEnhancedGetheading(this) != value)) 
	            {
		            this.OnPropertyChanging("Heading");
		            OpenAccessEnhancedSetheading(this, value);
		            this.OnPropertyChanged("Heading");
	            }
            }
		}
		
		/// <summary>
		/// Values cast from an undefined byte are accepted here and later fall into the default
		/// colour branch of ToEllipse.
		/// </summary>
		public virtual MarkerTypes Type
		{
            get => OpenAccessEnhancedGettype(this);

            set
            {
	            if ((OpenAccessEnhancedGettype(this) != value)) 
	            {
		            this.OnPropertyChanging("Type");
		            OpenAccessEnhancedSettype(this, value);
		            this.OnPropertyChanged("Type");
	            }
            }
		}

        /// <summary>
        /// Changing Latitude does not refresh a Location that has already been built; that object
        /// keeps the coordinates seen on its first read.
        /// </summary>
        public virtual double Latitude
        {
            get => OpenAccessEnhancedGetlatitude(this);

            set
            {
	            if ((OpenAccessEnhancedGetlatitude(this) != value)) 
	            {
		            this.OnPropertyChanging("Latitude");
		            OpenAccessEnhancedSetlatitude(this, value);
		            this.OnPropertyChanged("Latitude");
	            }
            }
        }

        public virtual double Longitude
        {
            get => OpenAccessEnhancedGetlongitude(this);

            set
            {
	            if ((OpenAccessEnhancedGetlongitude(this) != value)) 
	            {
		            this.OnPropertyChanging("Longitude");
		            OpenAccessEnhancedSetlongitude(this, value);
		            this.OnPropertyChanged("Longitude");
	            }
            }
        }

		/// <summary>
		/// The tool tip shows this value rounded and labelled in feet.
		/// </summary>
		public virtual double Altitude
		{
            get => OpenAccessEnhancedGetaltitude(this);

            set
            {
	            if ((OpenAccessEnhancedGetaltitude(this) != value)) 
	            {
		            this.OnPropertyChanging("Altitude");
		            OpenAccessEnhancedSetaltitude(this, value);
		            this.OnPropertyChanged("Altitude");
	            }
            }
		}

        /// <summary>
        /// String comparison is by value, so assigning an equal but distinct string instance raises
        /// no events. Null to null also counts as unchanged.
        /// </summary>
        public virtual string IcaoId
        {
            get => OpenAccessEnhancedGeticaoId(this);

            set
            {
	            if ((OpenAccessEnhancedGeticaoId(this) != value)) 
	            {
		            this.OnPropertyChanging("IcaoId");
		            OpenAccessEnhancedSeticaoId(this, value);
		            this.OnPropertyChanged("IcaoId");
	            }
            }
        }

        /// <summary>
        /// Region, IcaoId and Type together form the first of the two equality rules.
        /// </summary>
        public virtual string Region
        {
            get => OpenAccessEnhancedGetregion(this);

            set
            {
	            if ((OpenAccessEnhancedGetregion(this) != value)) 
	            {
		            this.OnPropertyChanging("Region");
		            OpenAccessEnhancedSetregion(this, value);
		            this.OnPropertyChanged("Region");
	            }
            }
        }
		
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raises PropertyChanging for the given name and does nothing when there are no
		/// subscribers. It is virtual so a subclass can add work around the notification.
		/// </summary>
		protected virtual void OnPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}
		
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises PropertyChanged after the write has happened; with no subscribers it does
		/// nothing.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Leaves every field at its default (0, null, the enum's zero value). The persistence
		/// factories below use this constructor.
		/// </summary>
		public Marker()
		{
		}

		/// <summary>
		/// Reads one fixed-layout record from the reader's current position. The order is: a
		/// heading byte, a type byte, then longitude, latitude and altitude through the BglFile
		/// helpers, then a 32-bit code and a 16-bit code, then two skipped bytes. The reads must
		/// stay in this order because each one consumes bytes the next expects. Afterwards the
		/// reader sits just past the record.
		/// </summary>
		public Marker(System.IO.BinaryReader reader)
        {
            // On a freshly built object the flags are 0 and no state manager exists, so these
            // setters write the fields directly and raise no events.
            OpenAccessEnhancedSetheading(this, reader.ReadByte());
            // The byte is cast without a range check, so any value from 0 to 255 becomes a
            // MarkerTypes value even if it names no member.
            OpenAccessEnhancedSettype(this, (DorneZa.SimLauncherX.Model.MarkerTypes)reader.ReadByte());
            // Longitude precedes latitude in the record, the opposite of the argument order used
            // for GeoLocation below.
            OpenAccessEnhancedSetlongitude(this, DorneZa.SimLauncherX.Model.BglFile.ReadLongitude(reader));
            OpenAccessEnhancedSetlatitude(this, DorneZa.SimLauncherX.Model.BglFile.ReadLatitude(reader));
            OpenAccessEnhancedSetaltitude(this, DorneZa.SimLauncherX.Model.BglFile.ReadAltitude(reader));
            var icaoCode = reader.ReadUInt32();
            OpenAccessEnhancedSeticaoId(this, DorneZa.SimLauncherX.Model.BglFile.IcaoDecode(icaoCode, true));
            // The 16-bit region code goes through the same decoder as the 32-bit code above.
            var regionCode = reader.ReadUInt16();
            OpenAccessEnhancedSetregion(this, DorneZa.SimLauncherX.Model.BglFile.IcaoDecode(regionCode, true));
            // Skipping the last two bytes leaves the reader at the start of whatever follows this
            // record.
            DorneZa.SimLauncherX.Model.BglFile.Skip(reader, 2);
        }

        /// <summary>
        /// Backing cache for Location; it stays null until the first read.
        /// </summary>
        private DorneZa.Utilities.GeoLocation location = null;
        /// <summary>
        /// Browsable(false) hides Location from property grids.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DorneZa.Utilities.GeoLocation Location
        {
	        get
	        {
		        // Built once from latitude, longitude and altitude on the first read and reused
		        // afterwards, so later coordinate changes do not reach an existing instance.
		        location = location ?? new DorneZa.Utilities.GeoLocation(OpenAccessEnhancedGetlatitude(this), OpenAccessEnhancedGetlongitude(this), OpenAccessEnhancedGetaltitude(this));
                return location;
	        }
            set { }
        }

        /// <summary>
        /// Converts the 0 to 255 heading byte to degrees. For example, 64 gives 64*360/255 = 90.35,
        /// and 255 gives exactly 360. Because heading is a double, the division is floating point,
        /// not integer.
        /// </summary>
        public double RotationAngle
        {
            get { return OpenAccessEnhancedGetheading(this) * 360 / 255; }
        }

        /// <summary>
        /// Creates a new Telerik map Location on every read from latitude and longitude only.
        /// Altitude is dropped and nothing is cached, unlike Location.
        /// </summary>
        public Telerik.Windows.Controls.Map.Location TelerikLocation
        {
            get { return new Telerik.Windows.Controls.Map.Location(OpenAccessEnhancedGetlatitude(this), OpenAccessEnhancedGetlongitude(this)); }
        }

        /// <summary>
        /// BaseZoomLevel, MinScale and MaxScale are the same constants for every marker and depend
        /// on no field.
        /// </summary>
        public double BaseZoomLevel
        {
            get { return 11; }
        }

        public double MinScale
        {
            get { return 0.5; }
        }

        public double MaxScale
        {
            get { return 4; }
        }

        /// <summary>
        /// Builds a fresh map shape on each call: a half-transparent 24 by 12 ellipse with a black
        /// outline, coloured by marker type, rotated to the heading and pinned at the marker's
        /// latitude and longitude.
        /// </summary>
        public System.Windows.Shapes.Ellipse ToEllipse()
        {
            System.Windows.Media.Color color;
            // Inner and Backcourse share white with the default branch, Middle uses orange (255,
            // 126, 0) and Outer uses DodgerBlue. Any type outside these four, including an
            // undefined byte from the reader, is drawn white.
            switch (OpenAccessEnhancedGettype(this))
            {
                case DorneZa.SimLauncherX.Model.MarkerTypes.Inner:
                case DorneZa.SimLauncherX.Model.MarkerTypes.Backcourse:
                    color = System.Windows.Media.Colors.White;
                    break;
                case DorneZa.SimLauncherX.Model.MarkerTypes.Middle:
                    color = System.Windows.Media.Color.FromRgb(255, 126, 0);
                    break;
                case DorneZa.SimLauncherX.Model.MarkerTypes.Outer:
                    color = System.Windows.Media.Colors.DodgerBlue;
                    break;
                default:
                    color = System.Windows.Media.Colors.White;
                    break;
            }
            var ellipse = new System.Windows.Shapes.Ellipse();
            ellipse.Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black);
            ellipse.StrokeThickness = 1;
            ellipse.Fill = new System.Windows.Media.SolidColorBrush(color);
            ellipse.Width = 24;
            ellipse.Height = 12;
            // Tag holds the marker itself, so code that has only the shape can get back to its
            // data.
            ellipse.Tag = this;
            // Opacity is set on the brush, not the ellipse, so only the fill is half transparent
            // and the black outline stays opaque. The brush assigned on the line above must
            // already exist.
            ellipse.Fill.Opacity = 0.5;
            // An origin of 0.5, 0.5 rotates the ellipse about its centre. Without it, the rotation
            // would pivot on the top-left corner and move the shape off its map point.
            ellipse.RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
            // Uses the same conversion as RotationAngle; a heading of 128 rotates by about 180.7
            // degrees.
            ellipse.RenderTransform = new System.Windows.Media.RotateTransform(OpenAccessEnhancedGetheading(this) * 360 / 255);
            ellipse.SetValue(Telerik.Windows.Controls.Map.MapLayer.LocationProperty, new Telerik.Windows.Controls.Map.Location(OpenAccessEnhancedGetlatitude(this), OpenAccessEnhancedGetlongitude(this)));
            // A hot spot at the centre places the middle of the ellipse, not its corner, on the
            // map location.
            ellipse.SetValue(Telerik.Windows.Controls.Map.MapLayer.HotSpotProperty, new Telerik.Windows.Controls.HotSpot() { X = 0.5, Y = 0.5 });
            // Each call creates a new shape and attaches a new TagToolTipBehavior to it.
            System.Windows.Interactivity.Interaction.GetBehaviors(ellipse).Add(new DorneZa.SimLauncherX.Common.Behaviors.TagToolTipBehavior());
            return ellipse;
        }

        /// <summary>
        /// Builds a new grid on every read. Row 0 holds a bold title spanning both columns, row 1
        /// the type label and value, and row 2 the altitude label and value. Six auto-sized rows
        /// and two auto-sized columns are declared, and only the first three rows get content.
        /// </summary>
        public System.Windows.FrameworkElement ToolTip
        {
            get
            {
                var grid = new System.Windows.Controls.Grid();
                for (var i = 0; i < 6; i++)
                {
                    grid.RowDefinitions.Add(new System.Windows.Controls.RowDefinition() { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });
                }
                for (var i = 0; i < 2; i++)
                {
                    grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition() { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });
                }
                // The title is "Marker " followed by IcaoId. A null IcaoId leaves nothing after
                // the word, because string.Format writes null as empty.
                var textBlock = new System.Windows.Controls.TextBlock() { Text = string.Format("Marker {0}", IcaoId), FontWeight = System.Windows.FontWeights.Bold, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 2);
                grid.Children.Add(textBlock);

                // Labels get a 5-unit right margin to keep them apart from the right-aligned
                // values in column 1.
                textBlock = new System.Windows.Controls.TextBlock() { Text = "Type:", Margin = new System.Windows.Thickness(0, 0, 5, 0) };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                grid.Children.Add(textBlock);
                textBlock = new System.Windows.Controls.TextBlock() { Text = string.Format("{0}", DorneZa.Utilities.EnumExtensions.ToDescription(Type)), HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                textBlock = new System.Windows.Controls.TextBlock() { Text = "Altitude:", Margin = new System.Windows.Thickness(0, 0, 5, 0) };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 2);
                grid.Children.Add(textBlock);
                // Math.Round uses banker's rounding by default, so 1234.5 shows as "1234 ft" and
                // 1235.5 as "1236 ft".
                textBlock = new System.Windows.Controls.TextBlock() { Text = string.Format("{0} ft", System.Math.Round(Altitude)), HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
                textBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 2);
                textBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                return grid;
            }
        }

        /// <summary>
        /// Because every marker lands in the same bucket, hash-based sets and dictionaries compare
        /// each entry through Equals and slow down as they grow.
        /// </summary>
        public override int GetHashCode()
        {
            // Equals accepts either of two independent rules, so only a hash shared by every
            // marker stays consistent with it.
            return 0;
        }

        /// <summary>
        /// Two markers are equal when they share IcaoId, Region and Type, or when they sit at
        /// exactly the same latitude and longitude. Altitude, heading and id play no part.
        /// </summary>
        public override bool Equals(object obj)
        {
            // A null argument is never equal.
            if (ReferenceEquals(obj, null)) return false;
            // The as cast yields null for objects that are not Markers, and the next check turns
            // that into false. Subclass instances still pass.
            var otherObj = obj as Marker;
            if (ReferenceEquals(otherObj, null)) return false;
            return (
                (OpenAccessEnhancedGeticaoId(otherObj) == OpenAccessEnhancedGeticaoId(this) && OpenAccessEnhancedGetregion(otherObj) == OpenAccessEnhancedGetregion(this) && OpenAccessEnhancedGettype(otherObj) == OpenAccessEnhancedGettype(this)) ||
                (OpenAccessEnhancedGetlatitude(otherObj) == OpenAccessEnhancedGetlatitude(this) && OpenAccessEnhancedGetlongitude(otherObj) == OpenAccessEnhancedGetlongitude(this))
            );
        }

        /// <summary>
        /// Applies the same two rules as Equals, with null equal only to null. ReferenceEquals does
        /// the null checks so this operator is not called recursively.
        /// </summary>
        public static bool operator ==(Marker a1, Marker a2)
        {
            if (ReferenceEquals(a1, null) && ReferenceEquals(a2, null)) return true;
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) return false;
            return (
                (OpenAccessEnhancedGeticaoId(a1) == OpenAccessEnhancedGeticaoId(a2) && OpenAccessEnhancedGetregion(a1) == OpenAccessEnhancedGetregion(a2) && OpenAccessEnhancedGettype(a1) == OpenAccessEnhancedGettype(a2)) ||
                (OpenAccessEnhancedGetlatitude(a1) == OpenAccessEnhancedGetlatitude(a2) && OpenAccessEnhancedGetlongitude(a1) == OpenAccessEnhancedGetlongitude(a2))
            );
        }

        /// <summary>
        /// This is the logical negation of == by De Morgan's law: two markers are unequal only when
        /// both the name rule and the position rule fail. Any change to one operator must be
        /// mirrored in the other and in Equals.
        /// </summary>
        public static bool operator !=(Marker a1, Marker a2)
        {
            if (ReferenceEquals(a1, null) && ReferenceEquals(a2, null)) return false;
            if (ReferenceEquals(a1, null) || ReferenceEquals(a2, null)) return true;
            return (
                (OpenAccessEnhancedGeticaoId(a1) != OpenAccessEnhancedGeticaoId(a2) || OpenAccessEnhancedGetregion(a1) != OpenAccessEnhancedGetregion(a2) || OpenAccessEnhancedGettype(a1) != OpenAccessEnhancedGettype(a2)) &&
                (OpenAccessEnhancedGetlatitude(a1) != OpenAccessEnhancedGetlatitude(a2) || OpenAccessEnhancedGetlongitude(a1) != OpenAccessEnhancedGetlongitude(a2))
            );
        }

        /// <summary>
        /// When no state manager is attached, each state query below answers false and the two
        /// object getters return null. So an object built with new or read from a record reports
        /// itself as not persistent, not new and not dirty.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsPersistent()
        {
			
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsPersistent(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsTransactional()
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsTransactional(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsNew()
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsNew(this);
        }
        
        /// <summary>
        /// Passes the field name through to the state manager's dirty check; without a manager the
        /// answer is false for any name.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDirty(string fieldName)
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public bool OpenAccessEnhancedIsDeleted()
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return false;
            }
            return this.OpenAccessEnhancedStateManager.IsDeleted(this);
        }
        
        /// <summary>
        /// Without a state manager, marking a field dirty does nothing.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public  void OpenAccessEnhancedMakeDirty(string fieldName)
        {
			
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
        }
        
        /// <summary>
        /// Returns null when detached, so callers must check the result.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return null;
            }
            return this.OpenAccessEnhancedStateManager.GetObjectId(this);
        }
        
		/// <summary>
		/// NonSerialized keeps the manager out of binary serialization. A deserialized copy
		/// therefore starts detached, and its accessors read and write fields directly.
		/// </summary>
		[global::System.NonSerialized]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
        
		/// <summary>
		/// The flags decide whether the accessors consult the state manager: getters do so only
		/// when the value is positive, setters whenever it is non-zero. Zero, the default, means
		/// plain field access.
		/// </summary>
		[global::System.NonSerialized]
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected short OpenAccessEnhancedFlags;
        
        /// <summary>
        /// Getter pattern shared by every field except id. The manager supplies the value, given
        /// the current field value, only when flags are positive, a manager is attached and the
        /// slot is not yet loaded. In every other case the field is returned directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetaltitude(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    // Slots follow the alphabetical field order of the registry array: altitude 0,
                    // heading 1, icaoId 2, id 3, latitude 4, longitude 5, region 6, type 7.
                    int slot = (0 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return stateManager.GetField<double>(owner, slot, owner.altitude);
                    }
                }
            }
            return owner.altitude;
        }
        
        /// <summary>
        /// Setter pattern: with non-zero flags and an attached manager, the manager receives the
        /// slot, the old value and the new value, and the method returns without writing the field
        /// itself. Otherwise the field is assigned directly.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetaltitude(DorneZa.SimLauncherX.Model.Marker owner, double value)
        {
            
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    stateManager.SetField(owner, (0 + OpenAccessEnhancedInheritedFieldCount), owner.altitude, value);
                    return;
                }
            }
            owner.altitude = value;
        }
        
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetheading(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    int slot = (1 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return stateManager.GetField<double>(owner, slot, owner.heading);
                    }
                }
            }
            return owner.heading;
        }
        
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetheading(DorneZa.SimLauncherX.Model.Marker owner, double value)
        {
            
			// This setter tests for non-zero while the getter above tests for positive. A negative
			// flags value therefore still routes writes to the manager while reads go straight to
			// the field.
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    stateManager.SetField(owner, (1 + OpenAccessEnhancedInheritedFieldCount), owner.heading, value);
                    return;
                }
            }
            owner.heading = value;
        }
        
        /// <summary>
        /// String fields use GetStringField and SetStringField instead of the generic GetField and
        /// SetField.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static string OpenAccessEnhancedGeticaoId(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    int slot = (2 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return stateManager.GetStringField(owner, slot, owner.icaoId);
                    }
                }
            }
            return owner.icaoId;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSeticaoId(DorneZa.SimLauncherX.Model.Marker owner, string value)
        {
            
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    stateManager.SetStringField(owner, (2 + OpenAccessEnhancedInheritedFieldCount), owner.icaoId, value);
                    return;
                }
            }
            owner.icaoId = value;
        }
        
        /// <summary>
        /// The id getter has no flags or manager check and always returns the stored field.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static int OpenAccessEnhancedGetid(DorneZa.SimLauncherX.Model.Marker owner)
        {
			return owner.id;
        }
        
        /// <summary>
        /// The id setter skips the flags test, so any attached manager receives the write even
        /// while flags are 0.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetid(DorneZa.SimLauncherX.Model.Marker owner, int value)
        {
            
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
            if ((stateManager != null))
            {
                stateManager.SetField(owner, (3 + OpenAccessEnhancedInheritedFieldCount), owner.id, value);
                return;
            }
            owner.id = value;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlatitude(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    int slot = (4 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return stateManager.GetField<double>(owner, slot, owner.latitude);
                    }
                }
            }
            return owner.latitude;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlatitude(DorneZa.SimLauncherX.Model.Marker owner, double value)
        {
            
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    stateManager.SetField(owner, (4 + OpenAccessEnhancedInheritedFieldCount), owner.latitude, value);
                    return;
                }
            }
            owner.latitude = value;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static double OpenAccessEnhancedGetlongitude(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    int slot = (5 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return stateManager.GetField<double>(owner, slot, owner.longitude);
                    }
                }
            }
            return owner.longitude;
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSetlongitude(DorneZa.SimLauncherX.Model.Marker owner, double value)
        {
            
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    stateManager.SetField(owner, (5 + OpenAccessEnhancedInheritedFieldCount), owner.longitude, value);
                    return;
                }
            }
            owner.longitude = value;
        }
        
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetregion(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    int slot = (6 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return stateManager.GetStringField(owner, slot, owner.region);
                    }
                }
            }
            return owner.region;
        }
        
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetregion(DorneZa.SimLauncherX.Model.Marker owner, string value)
        {
            
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    stateManager.SetStringField(owner, (6 + OpenAccessEnhancedInheritedFieldCount), owner.region, value);
                    return;
                }
            }
            owner.region = value;
        }
        
		/// <summary>
		/// Reports 8 managed fields plus the inherited count, matching the eight registry entries
		/// and the switch cases 0 to 7.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
        {
			return (8 + OpenAccessEnhancedInheritedFieldCount);
        }

		/// <summary>
		/// The manager holds type as an int, so reads cast it back to MarkerTypes. An int with no
		/// matching member still becomes an enum value.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static DorneZa.SimLauncherX.Model.MarkerTypes OpenAccessEnhancedGettype(DorneZa.SimLauncherX.Model.Marker owner)
        {
			
            if ((owner.OpenAccessEnhancedFlags > 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    int slot = (7 + OpenAccessEnhancedInheritedFieldCount);
                    if (!stateManager.IsLoaded(owner, slot))
                    {
                        return ((DorneZa.SimLauncherX.Model.MarkerTypes)(stateManager.GetField(owner, slot, ((int)(owner.type)))));
                    }
                }
            }
            return owner.type;
        }
        
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public static void OpenAccessEnhancedSettype(DorneZa.SimLauncherX.Model.Marker owner, DorneZa.SimLauncherX.Model.MarkerTypes value)
        {
			if ((owner.OpenAccessEnhancedFlags != 0))
            {
                Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager = owner.OpenAccessEnhancedStateManager;
                if ((stateManager != null))
                {
                    // Both the old and the new enum values are cast to int before they reach the
                    // manager.
                    stateManager.SetField(owner, (7 + OpenAccessEnhancedInheritedFieldCount), ((int)(owner.type)), ((int)(value)));
                    return;
                }
            }
            owner.type = value;
        }
        
		/// <summary>
		/// If a manager is already attached, it is asked to hand over and its return value becomes
		/// the new manager. Otherwise the given manager is attached directly, and passing null
		/// while detached leaves the object detached.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            if ((this.OpenAccessEnhancedStateManager != null))
            {
                this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
                return;
            }
            this.OpenAccessEnhancedStateManager = stateManager;
        }

        /// <summary>
        /// Takes an absolute field number and subtracts the inherited count to get the local slot.
        /// It then overwrites the matching backing field with the value the manager supplies. The
        /// write goes straight to the field, so no property events fire.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
        {
			switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount))
            {
                case 0:
                    this.altitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
				case 1:
                    this.heading = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
				case 2:
                    this.icaoId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
				case 3:
                    this.id = this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
                    return;
				case 4:
                    this.latitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
				case 5:
                    this.longitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
                    return;
				case 6:
                    this.region = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
                    return;
				case 7:
                    // Type is fetched as an int and cast back to the enum.
                    this.type = ((DorneZa.SimLauncherX.Model.MarkerTypes)(this.OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber)));
                    return;
				// Any number outside 0 to 7 after the subtraction throws MemberAccessException.
				// Adding a persistent field therefore needs a case here, in ProvideField, in the
				// accessors and in the registry array.
				default:
					throw new global::System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
            }
        }
        
		/// <summary>
		/// The reverse of ReplaceField: hands the current backing field value for a slot to the
		/// manager without going through the accessors.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
        {
			switch ((fieldNumber - OpenAccessEnhancedInheritedFieldCount))
            {
                case 0:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, this.altitude);
                    return;
				case 1:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, this.heading);
                    return;
				case 2:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.icaoId);
                    return;
				case 3:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, this.id);
                    return;
				case 4:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, this.latitude);
                    return;
				case 5:
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, this.longitude);
                    return;
				case 6:
                    this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.region);
                    return;
				case 7:
                    // Type is handed over as its int value.
                    this.OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, ((int)(this.type)));
                    return;
				default:
					throw new global::System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
            }
        }
        
		/// <summary>
		/// Without a manager there is nothing to prepare, and the call returns at once.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedPreSerialize()
        {
			
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return;
            }
            this.OpenAccessEnhancedStateManager.PreSerialize(this);
        }
        
		/// <summary>
		/// Flags are refreshed only from an attached manager; a detached object keeps its current
		/// flags.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFlags()
        {
            if ((this.OpenAccessEnhancedStateManager == null))
            {
                return;
            }
            this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
        }
        
		/// <summary>
		/// Replaces the listed fields in array order, and an empty array does nothing. A bad number
		/// throws partway through, after the earlier fields have already been replaced.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
        {
			for (int i = 0; (i < fieldNumbers.Length); i = (i + 1))
            {
                this.OpenAccessEnhancedReplaceField(fieldNumbers[i]);
            }
        }
        
		/// <summary>
		/// Provides the listed fields in array order. A bad number stops the loop after the earlier
		/// fields have already been provided.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
        {
			for (int i = 0; (i < fieldNumbers.Length); i = (i + 1))
            {
                this.OpenAccessEnhancedProvideField(fieldNumbers[i]);
            }
        }
        
		/// <summary>
		/// Factory that the static constructor hands to the registry; it returns a detached marker
		/// with default field values.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static global::Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
        {
            return new Marker();
        }
        
		/// <summary>
		/// Zero, so every absolute slot number equals the field's local index in this class.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;
        
		/// <summary>
		/// Eight slots, one per persistent field.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        private static readonly int OpenAccessEnhancedSlotCount = 8;
        
		/// <summary>
		/// Runs once, before the first Marker is created or any static member is used. It registers
		/// the type, its IntIdentity id type, the eight field descriptors and the factory with the
		/// persistence registry.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        static Marker()
        {
			global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] OpenAccessEnhancedCustomFields;
            // The entry order here is the slot order: each descriptor's index must match the slot
            // number its accessors, ReplaceField and ProvideField use. Fields are found by their
            // private names through reflection, so renaming a backing field without updating its
            // string makes GetField return null.
            OpenAccessEnhancedCustomFields = new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] {
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("altitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Altitude"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("heading", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Heading"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("icaoId", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "IcaoId"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("id", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), true, false, false, "Id"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("latitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Latitude"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("longitude", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Longitude"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("region", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Region"),
                        new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(Marker).GetField("type", global::System.Reflection.BindingFlags.Instance | global::System.Reflection.BindingFlags.NonPublic), false, true, false, "Type")
                    };
			// No relation mediator type is registered.
			global::System.Type OpenAccessEnhancedCustomRelationMediatorType = null;
            // Markers are identified by a single int key.
            global::System.Type OpenAccessEnhancedCustomIdType = typeof(global::Telerik.OpenAccess.RT.OID.IntIdentity);
            global::Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(Marker), OpenAccessEnhancedCustomIdType, OpenAccessEnhancedCustomFields, OpenAccessEnhancedCustomRelationMediatorType, new global::Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
        }
        
		/// <summary>
		/// Always throws, because this class uses a single-field int id.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	    public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id)
        {
            throw new global::System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
        }
        
		/// <summary>
		/// Casts the id to IntIdentity, which throws InvalidCastException for any other id type.
		/// The key is then written straight into the id field, bypassing the setter, the manager
		/// and the change events.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id)
        {
            global::Telerik.OpenAccess.RT.OID.IntIdentity oID = ((global::Telerik.OpenAccess.RT.OID.IntIdentity)(id));
            this.id = oID.getKey();
        }
        
		/// <summary>
		/// Wraps the current id, read directly from the field, in a new IntIdentity for this type.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
        {
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(Marker), id);
        }
        
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
        {
            return new global::Telerik.OpenAccess.RT.OID.IntIdentity(typeof(Marker), idString);
        }
        
		/// <summary>
		/// Order matters here. The manager is attached before the flags are fetched, because
		/// ReplaceFlags returns early when no manager exists and would leave the flags at 0. The
		/// key is copied last into the fresh instance.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id)
        {
            Marker instance = new Marker();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            instance.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
            return instance;
        }
        
		/// <summary>
		/// Same as the overload above except that id stays at 0, since no object id is given.
		/// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
        {
            Marker instance = new Marker();
            instance.OpenAccessEnhancedReplaceStateManager(stateManager);
            instance.OpenAccessEnhancedReplaceFlags();
            return instance;
        }
    }
}
#pragma warning restore 1591
