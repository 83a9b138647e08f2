/*
 * Holds one aircraft parking spot at an airport, built either by reading a packed binary record
 * from a `BinaryReader` or by the Telerik OpenAccess runtime when loading from a database. Each
 * persistent property reads and writes its private field through a static accessor pair. The
 * accessor defers to the attached state manager when flags and slot state call for it, and
 * otherwise uses the field directly. Derived values such as the geographic location, true heading,
 * altitude and tooltip all read the owning `Airport`, so that reference must be set before they
 * are used. Equality and hashing use only `AirportId`, `Name` and `Number`.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using DorneZa.Utilities;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model
{
	/// <summary>
	/// Implements change notification for binding and the OpenAccess persistence contract. Two
	/// instances with the same airport id, name and number count as equal, even if their
	/// coordinates, index or airport object differ.
	/// </summary>
	public class Parking : ILocation, INotifyPropertyChanging, INotifyPropertyChanged, Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable
	{
		/// <summary>
		/// Cache for the `Location` property, built on first read from latitude, longitude and the
		/// airport altitude, then reused as is.
		/// </summary>
		GeoLocation location;
		/// <summary>
		/// Cache for `AirlineIds`, filled on first read from `Airlines`.
		/// </summary>
		private string airlineIds;
		private int id;
		private string name;
		private int number;
		private double latitude;
		private double longitude;
		private double radius;
		private double heading;
		private ParkingTypes parkingType;
		private string airportId;
		private PushbackTypes pushbackType;
		private int index;
		private string airlines;
		private Airport airport;

		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedInheritedFieldCount;
		[System.NonSerialized]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected Telerik.OpenAccess.SPI.dataobjects.StateManager OpenAccessEnhancedStateManager;
		[System.NonSerialized]
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		protected short OpenAccessEnhancedFlags;
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedSlotCount;

		/// <summary>
		/// Starts at negative-infinity coordinates. `TelerikLocation` rebuilds it from `Latitude`
		/// and `Longitude` whenever `IsEmpty` reports true.
		/// </summary>
		private Location telerikLocation = new Location(double.NegativeInfinity, double.NegativeInfinity);

		public Parking()
		{
		}
		
		/// <summary>
		/// Reads one parking record sequentially: a packed 32-bit word, then radius and heading as
		/// singles, an optional 16-byte block, longitude, latitude, and finally `count` airline
		/// codes of 4 bytes each. The read order must match the record layout, because each read
		/// advances the stream.
		/// </summary>
		public Parking(BinaryReader reader, bool containsTeeOffsets, int index, string airportId)
		{
			Index = index;
			AirportId = airportId;
			// Packed bit layout: bits 0-5 name code, 6-7 pushback, 8-11 parking type, 12-23
			// number, 24-31 airline count. For example, 0x02015345 gives name 5, pushback 1, type
			// 3, number 21 and count 2.
			int temp = reader.ReadInt32();
			// The 6-bit code is cast to `ParkingNames`, and its description text is stored, so
			// `Name` holds display text rather than the enum value.
			Name = ((ParkingNames)(temp & 63)).ToDescription();
			PushbackType = (PushbackTypes)((temp >> 6) & 3);
			ParkingType = (ParkingTypes)((temp >> 8) & 15);
			// A 12-bit mask, so `Number` is always in the range 0 to 4095.
			Number = (temp >> 12) & 4095;
			// Arithmetic shift of a signed int: if bit 31 is set, `count` is negative and the
			// airline loop below runs zero times.
			int count = temp >> 24 ;
			Radius = reader.ReadSingle();
			Heading = reader.ReadSingle();
			// When present, these 16 bytes sit between heading and longitude, so they must be
			// skipped to keep the following reads aligned.
			if(containsTeeOffsets) BglFile.Skip(reader, 16); // Tailguide offset, skip
			Longitude = BglFile.ReadLongitude(reader);
			Latitude = BglFile.ReadLatitude(reader);
			Airlines = string.Empty;
			// Reuses `temp` as the loop counter, because the packed word is fully decoded by now.
			// Each code is appended with a trailing comma.
			for(temp = 0; temp < count; temp++)
			{
				Airlines += BglFile.GetString(reader, 4) + ",";
			}
			// Strips the trailing comma. For example, "AB12,CD34," becomes "AB12,CD34", and with
			// `count` 0 the value stays empty.
			Airlines = Airlines.Trim(',');
		}

		[Browsable(false)]
		public double MagneticVariation
		{
			// Reads from `Airport`, so this throws if no airport is attached. The empty setter
			// discards assignments, and `Browsable(false)` hides the property from property grids.
			get { return Airport.MagneticVariation; }
			set { }
		}

		/// <summary>
		/// A plain sum with no wrap to 0-360. For example, heading 358 with variation 5 gives 363.
		/// </summary>
		public double TrueHeading { get { return Heading + MagneticVariation; } }

		[Browsable(false)]
		public GeoLocation Location
		{
			get
			{
				// Built once; `Airport.Altitude` is divided by feet per metre, so a 1000 ft
				// airport gives about 304.8 m. Needs `Airport` to be non-null on the first read.
				if(location == null)
					location = new GeoLocation(Latitude, Longitude, Airport.Altitude / 3.2808399);
				return location;
			}
		}

		public Location TelerikLocation
		{
			get
			{
				// Lazily created, then reused until the value becomes empty again.
				if(telerikLocation.IsEmpty)
					telerikLocation = new Location(Latitude, Longitude);
				return telerikLocation;
			}
		}

		public double Alitude
		{
			// Delegates to the airport's altitude, and the setter ignores writes. The property
			// name is used as it stands.
			get { return Airport.Altitude; }
			set { }
		}

		#region Custom Field Properties

		[Display(Name = "Radius", Description = "Radius of this parking location", Order = 5)]
		public double RadiusProxy
		{
			// Converts metres to feet and rounds to a whole number with `Math.Round`'s default
			// to-even rule. For example, a radius of 20 gives 65.6168, which shows as 66. The
			// empty setter keeps it display-only.
			get { return Math.Round(Radius * 3.28084); }
			set { }
		}

		[Display(Name = "Parking type", Description = "The type of parking", Order = 3)]
		public string ParkingTypeProxy
		{
			// Exposes the enum's description text for the property grid; writes are ignored.
			get { return ParkingType.ToDescription(); }
			set { }
		}

		[Browsable(false)]
		public string AirlineIds
		{
			get
			{
				// Computed once. For example, "AB12, CD34" splits into "AB12" and " CD34", each is
				// trimmed, and the result is "AB12 CD34". An empty `Airlines` yields an empty
				// string, while a null `Airlines` makes `Split` throw.
				if(airlineIds == null)
				{
					var sb = new System.Text.StringBuilder();
					foreach(string id in Airlines.Split(','))
					{
						sb.Append(id.Trim());
						sb.Append(" ");
					}
					// The final `Trim` removes the trailing space that the loop adds after the
					// last code.
					airlineIds = sb.ToString().Trim();
				}
				return airlineIds;
			}
			set {}
		}

		#endregion

		#region ToolTip

		private Grid BasicToolTip
		{
			get
			{
				var grid = new Grid();
				// Four auto-sized rows: header, radius, airlines and pushback.
				for(int i = 0; i < 4; i++)
				{
					grid.RowDefinitions.Add(new RowDefinition()
					{
						Height = new GridLength(1, GridUnitType.Auto)
					});
				}
				// Two auto-sized columns, each in a shared size group ("ToolTipColumn_0" and
				// "ToolTipColumn_1"). Any other grid in the same size-sharing scope that uses
				// these group names gets matching column widths.
				for(int i = 0; i < 2; i++)
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition()
					{
						Width
							= new GridLength(1, GridUnitType.Auto),
						SharedSizeGroup = $"ToolTipColumn_{i:d}"
					});
				}

				// The header sits in row 0 and spans both columns, showing name and number as in
				// `ToString`.
				var label = new TextBlock()
				{
					Text = string.Format("{0} {1}", Name, Number),
					FontWeight = FontWeights.Bold,
					HorizontalAlignment = HorizontalAlignment.Center
				};
				label.SetValue(Grid.ColumnSpanProperty, 2);
				grid.Children.Add(label);

				label = new TextBlock()
				{
					Text = "Radius:",
					Margin = new Thickness(0, 0, 5, 0)
				};
				label.SetValue(Grid.RowProperty, 1);
				grid.Children.Add(label);

				// Converts the radius from metres to feet for display. This uses a slightly more
				// precise factor than `RadiusProxy`, so both round to the same value in ordinary
				// cases.
				label = new TextBlock()
				{
					Text = $"{Math.Round(Radius * 3.2808399)} ft",
					HorizontalAlignment = HorizontalAlignment.Right
				};
				label.SetValue(Grid.RowProperty, 1);
				label.SetValue(Grid.ColumnProperty, 1);
				grid.Children.Add(label);

				label = new TextBlock()
				{
					Text = "Airlines:",
					Margin = new Thickness(0, 0, 5, 0)
				};
				label.SetValue(Grid.RowProperty, 2);
				grid.Children.Add(label);

				label = new TextBlock()
				{
					Text = AirlineIds,
					HorizontalAlignment = HorizontalAlignment.Right
				};
				label.SetValue(Grid.RowProperty, 2);
				label.SetValue(Grid.ColumnProperty, 1);
				grid.Children.Add(label);

				label = new TextBlock()
				{
					Text = "Pushback:",
					Margin = new Thickness(0, 0, 5, 0),
					MaxWidth = 200,
					TextWrapping = TextWrapping.Wrap
				};
				label.SetValue(Grid.RowProperty, 3);
				grid.Children.Add(label);

				label = new TextBlock()
				{
					Text = $"{PushbackType.ToDescription()}",
					HorizontalAlignment = HorizontalAlignment.Right
				};
				label.SetValue(Grid.RowProperty, 3);
				label.SetValue(Grid.ColumnProperty, 1);
				grid.Children.Add(label);

				return grid;
			}
		}

		public FrameworkElement ToolTip
		{
			get
			{
				var panel = new StackPanel();
				// Makes the panel the scope for the shared column groups, so the basic grid and
				// any added grid line up their label and value columns.
				Grid.SetIsSharedSizeScope(panel, true);
				var basicGrid = BasicToolTip;
				panel.Children.Add(basicGrid);
				// Reading `Location` requires `Airport` to be set. If the call returns null, the
				// tooltip holds only the basic grid. A new panel and grid are built on every read.
				var userAircratfGrid = Location.GetUserAircraftToolTip();
				if(userAircratfGrid != null) panel.Children.Add(userAircratfGrid);
				return panel;
			}
		}

		#endregion
		
		#region Overrides

		public override string ToString()
		{
			return Name + " " + Number;
		}

		public override int GetHashCode()
		{
			// `unchecked` lets the multiply-and-xor wrap on overflow instead of throwing. Null
			// strings contribute 0. This uses the same three members as `Equals`, so equal
			// parkings hash alike.
			return unchecked(((AirportId?.GetHashCode() ?? 0) * 397 ^ (Name?.GetHashCode() ?? 0)) * 397 ^ Number);
		}

		public override bool Equals(object obj)
		{
			if(obj == null)
				return false;

			// `as` also accepts subclasses. The cast to object in the null test avoids calling the
			// overloaded `==` operator, which would recurse into itself.
			var p2 = obj as Parking;
			if((object)p2 == null)
				return false;

			return (this.AirportId == p2.AirportId && this.Name == p2.Name && this.Number == p2.Number);
		}

		/// <summary>
		/// Mirrors `Equals`. Operands are cast to object for the null tests so that this operator
		/// is not re-entered.
		/// </summary>
		public static bool operator == (Parking p1, Parking p2)
		{
			// If both are null, or both are same instance, return true.
			if(System.Object.ReferenceEquals(p1, p2))
			{
				return true;
			}

			// If one is null, but not both, return false.
			if(((object)p1 == null) || ((object)p2 == null))
			{
				return false;
			}

			// String comparison here is by value, so two separate instances for the same airport,
			// name and number compare equal.
			return (p1.AirportId == p2.AirportId && p1.Name == p2.Name && p1.Number == p2.Number);
		}

		public static bool operator != (Parking p1, Parking p2)
		{
			// If both are null, or both are same instance, return false.
			if(Object.ReferenceEquals(p1, p2))
			{
				return false;
			}

			// If one is null, but not both, return true.
			if(((object)p1 == null) || ((object)p2 == null))
			{
				return true;
			}

			// Exact negation of `operator ==`, so for any pair exactly one of the two operators
			// returns true.
			return (p1.AirportId != p2.AirportId || p1.Name != p2.Name || p1.Number != p2.Number);
		}
		#endregion



		/// <summary>
		/// Each persistent property below follows one pattern. It reads the current value through
		/// its static accessor and, only if the value differs, raises `PropertyChanging`, stores
		/// the value through the accessor, then raises `PropertyChanged`. Assigning the current
		/// value raises no events.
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
					OnPropertyChanging("Id");
					OpenAccessEnhancedSetid(this, value);
					OnPropertyChanged("Id");
				}
			}
		}
		
		/// <summary>
		/// Compared with the string `!=` operator, so assigning an equal string stored in a
		/// different instance is a no-op.
		/// </summary>
		public virtual string Name
		{
			get
			{
				return OpenAccessEnhancedGetname(this);
			}
			set
			{
				if (OpenAccessEnhancedGetname(this) != value)
				{
					OnPropertyChanging("Name");
					OpenAccessEnhancedSetname(this, value);
					OnPropertyChanged("Name");
				}
			}
		}
		
		public virtual int Number
		{
			get
			{
				return OpenAccessEnhancedGetnumber(this);
			}
			set
			{
				if (OpenAccessEnhancedGetnumber(this) != value)
				{
					OnPropertyChanging("Number");
					OpenAccessEnhancedSetnumber(this, value);
					OnPropertyChanged("Number");
				}
			}
		}
		
		public virtual double Latitude
		{
			get
			{
				return OpenAccessEnhancedGetlatitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetlatitude(this) != value)
				{
					OnPropertyChanging("Latitude");
					OpenAccessEnhancedSetlatitude(this, value);
					OnPropertyChanged("Latitude");
				}
			}
		}
		
		public virtual double Longitude
		{
			get
			{
				return OpenAccessEnhancedGetlongitude(this);
			}
			set
			{
				if (OpenAccessEnhancedGetlongitude(this) != value)
				{
					OnPropertyChanging("Longitude");
					OpenAccessEnhancedSetlongitude(this, value);
					OnPropertyChanged("Longitude");
				}
			}
		}
		
		public virtual double Radius
		{
			get
			{
				return OpenAccessEnhancedGetradius(this);
			}
			set
			{
				if (OpenAccessEnhancedGetradius(this) != value)
				{
					OnPropertyChanging("Radius");
					OpenAccessEnhancedSetradius(this, value);
					OnPropertyChanged("Radius");
				}
			}
		}
		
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
					OnPropertyChanging("Heading");
					OpenAccessEnhancedSetheading(this, value);
					OnPropertyChanged("Heading");
				}
			}
		}
		
		public virtual ParkingTypes ParkingType
		{
			get
			{
				return OpenAccessEnhancedGetparkingType(this);
			}
			set
			{
				if (OpenAccessEnhancedGetparkingType(this) != value)
				{
					OnPropertyChanging("ParkingType");
					OpenAccessEnhancedSetparkingType(this, value);
					OnPropertyChanged("ParkingType");
				}
			}
		}

		/// <summary>
		/// Part of the equality key, with `Name` and `Number`. Changing any of these three changes
		/// `GetHashCode`, which matters for parkings already stored in hash-based collections.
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
					OnPropertyChanging("AirportId");
					OpenAccessEnhancedSetairportId(this, value);
					OnPropertyChanged("AirportId");
				}
			}
		}
		
		public virtual PushbackTypes PushbackType
		{
			get
			{
				return OpenAccessEnhancedGetpushbackType(this);
			}
			set
			{
				if (OpenAccessEnhancedGetpushbackType(this) != value)
				{
					OnPropertyChanging("PushbackType");
					OpenAccessEnhancedSetpushbackType(this, value);
					OnPropertyChanged("PushbackType");
				}
			}
		}
		
		public virtual int Index
		{
			get
			{
				return OpenAccessEnhancedGetindex(this);
			}
			set
			{
				if (OpenAccessEnhancedGetindex(this) != value)
				{
					OnPropertyChanging("Index");
					OpenAccessEnhancedSetindex(this, value);
					OnPropertyChanged("Index");
				}
			}
		}

		public virtual string Airlines
		{
			get
			{
				return OpenAccessEnhancedGetairlines(this);
			}
			set
			{
				if (OpenAccessEnhancedGetairlines(this) != value)
				{
					OnPropertyChanging("Airlines");
					OpenAccessEnhancedSetairlines(this, value);
					OnPropertyChanged("Airlines");
				}
			}
		}
		
		/// <summary>
		/// Uses `Airport`'s own `!=` to decide whether anything changed. The accessor pair for this
		/// slot ignores the flags and consults the state manager whenever one is attached.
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
					OnPropertyChanging("Airport");
					OpenAccessEnhancedSetairport(this, value);
					OnPropertyChanged("Airport");
				}
			}
		}
		
		public event PropertyChangingEventHandler PropertyChanging;
		/// <summary>
		/// Raised before the accessor stores the new value, so handlers still see the old value
		/// through the property.
		/// </summary>
		protected virtual void OnPropertyChanging(string propertyName)
		{
			if (this.PropertyChanging != null) this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}
		
		public event PropertyChangedEventHandler PropertyChanged;
		/// <summary>
		/// Raised after the store, so handlers read the new value.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		#region OpenAccess

		/// <summary>
		/// Each status query returns false, or null for the two getters below, while no state
		/// manager is attached, so a plain in-memory instance reports as not persistent, new, dirty
		/// or deleted.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return false; }
			return this.OpenAccessEnhancedStateManager.IsPersistent(this);
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return false; }
			return this.OpenAccessEnhancedStateManager.IsTransactional(this);
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return false; }
			return this.OpenAccessEnhancedStateManager.IsNew(this);
		}


		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDirty(string fieldName)
		{
			if (this.OpenAccessEnhancedStateManager == null) { return false; }
			return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return false; }
			return this.OpenAccessEnhancedStateManager.IsDeleted(this);
		}
		
		/// <summary>
		/// Marks the named field changed in the state manager; it does nothing while detached.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string fieldName)
		{
			if (this.OpenAccessEnhancedStateManager == null) { return; }
			this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return null; }
			return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public Telerik.OpenAccess.IObjectId OpenAccessEnhancedGetObjectId()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return null; }
			return this.OpenAccessEnhancedStateManager.GetObjectId(this);
		}
	
		/// <summary>
		/// Slot 0. The state manager supplies the value only when flags are positive, a manager is
		/// attached, and the slot is not yet loaded. In that case the current field value is passed
		/// along. In every other case the private field is returned directly.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetairlines(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 0;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetStringField(owner, slotNumber, owner.airlines);
					}
				}
			}
			return owner.airlines;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetairlines(Parking owner, string value)
		{
			// With non-zero flags and an attached manager, the manager receives both old and new
			// values and takes over the store. Otherwise the field is written directly, as in the
			// binary constructor before any manager exists.
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetStringField(owner, 0 + OpenAccessEnhancedInheritedFieldCount, owner.airlines, value);
				}
				else
				{
					owner.airlines = value;
				}
			}
			else
			{
				owner.airlines = value;
			}
		}
	
		/// <summary>
		/// Slot 1, the airport reference. Unlike the other accessors, this one skips the flags test
		/// and depends only on whether a state manager is attached.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static Airport OpenAccessEnhancedGetairport(Parking owner)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
			if (stateman != null)
			{
				// access delegate
				int slotNumber = 1;
				slotNumber += OpenAccessEnhancedInheritedFieldCount;
				if (!stateman.IsLoaded(owner, slotNumber))
				{
					return (Airport) stateman.GetObjectField(owner, slotNumber, owner.airport);
				}
			}
			
			return owner.airport;
		}
	
		/// <summary>
		/// Writes through the state manager whenever one is attached, regardless of flags.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetairport(Parking owner, Airport value)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
			if (stateman != null)
			{
				stateman.SetObjectField(owner, 1 + OpenAccessEnhancedInheritedFieldCount, owner.airport, value);
			}
			else
			{
				owner.airport = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetairportId(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 2;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetStringField(owner, slotNumber, owner.airportId);
					}
				}
			}
			return owner.airportId;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetairportId(Parking owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetStringField(owner, 2 + OpenAccessEnhancedInheritedFieldCount, owner.airportId, value);
				}
				else
				{
					owner.airportId = value;
				}
			}
			else
			{
				owner.airportId = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetheading(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 3;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetField(owner, slotNumber, owner.heading);
					}
				}
			}
			return owner.heading;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetheading(Parking owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 3 + OpenAccessEnhancedInheritedFieldCount, owner.heading, value);
				}
				else
				{
					owner.heading = value;
				}
			}
			else
			{
				owner.heading = value;
			}
		}
	
		/// <summary>
		/// Always returns the private field and never asks the state manager to load it.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetid(Parking owner)
		{
			// don't load id because can be PK
			return owner.id;
		}
	
		/// <summary>
		/// Slot 4. Goes through the state manager whenever one is attached, with no flags test.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetid(Parking owner, int value)
		{
			Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
			if (stateman != null)
			{
				// access delegate
				stateman.SetField(owner, 4 + OpenAccessEnhancedInheritedFieldCount, owner.id, value);
			}
			else
			{
				owner.id = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetindex(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 5;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetField(owner, slotNumber, owner.index);
					}
				}
			}
			return owner.index;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetindex(Parking owner, int value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 5 + OpenAccessEnhancedInheritedFieldCount, owner.index, value);
				}
				else
				{
					owner.index = value;
				}
			}
			else
			{
				owner.index = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetlatitude(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 6;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetField(owner, slotNumber, owner.latitude);
					}
				}
			}
			return owner.latitude;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetlatitude(Parking owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 6 + OpenAccessEnhancedInheritedFieldCount, owner.latitude, value);
				}
				else
				{
					owner.latitude = value;
				}
			}
			else
			{
				owner.latitude = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetlongitude(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 7;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetField(owner, slotNumber, owner.longitude);
					}
				}
			}
			return owner.longitude;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetlongitude(Parking owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 7 + OpenAccessEnhancedInheritedFieldCount, owner.longitude, value);
				}
				else
				{
					owner.longitude = value;
				}
			}
			else
			{
				owner.longitude = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetname(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 8;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetStringField(owner, slotNumber, owner.name);
					}
				}
			}
			return owner.name;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetname(Parking owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetStringField(owner, 8 + OpenAccessEnhancedInheritedFieldCount, owner.name, value);
				}
				else
				{
					owner.name = value;
				}
			}
			else
			{
				owner.name = value;
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetnumber(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 9;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetField(owner, slotNumber, owner.number);
					}
				}
			}
			return owner.number;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetnumber(Parking owner, int value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 9 + OpenAccessEnhancedInheritedFieldCount, owner.number, value);
				}
				else
				{
					owner.number = value;
				}
			}
			else
			{
				owner.number = value;
			}
		}
	
		/// <summary>
		/// Slot 10. The enum travels to and from the state manager as an int and is cast back here,
		/// so the manager stores the numeric value.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static ParkingTypes OpenAccessEnhancedGetparkingType(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 10;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return (ParkingTypes)stateman.GetField(owner, slotNumber, (int)owner.parkingType);
					}
				}
			}
			return owner.parkingType;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetparkingType(Parking owner, ParkingTypes value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 10 + OpenAccessEnhancedInheritedFieldCount, (int)owner.parkingType, (int)value);
				}
				else
				{
					owner.parkingType = value;
				}
			}
			else
			{
				owner.parkingType = value;
			}
		}
	
		/// <summary>
		/// Slot 11. As with parking type, the enum is exchanged as an int.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static PushbackTypes OpenAccessEnhancedGetpushbackType(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 11;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return (PushbackTypes)stateman.GetField(owner, slotNumber, (int)owner.pushbackType);
					}
				}
			}
			return owner.pushbackType;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetpushbackType(Parking owner, PushbackTypes value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 11 + OpenAccessEnhancedInheritedFieldCount, (int)owner.pushbackType, (int)value);
				}
				else
				{
					owner.pushbackType = value;
				}
			}
			else
			{
				owner.pushbackType = value;
			}
		}
	
		/// <summary>
		/// Slot 12, the last slot. Slots follow the alphabetical order of the property names, and
		/// this order must match the static registration and both switch statements.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetradius(Parking owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					int slotNumber = 12;
					slotNumber += OpenAccessEnhancedInheritedFieldCount;
					if (!stateman.IsLoaded(owner, slotNumber))
					{
						return stateman.GetField(owner, slotNumber, owner.radius);
					}
				}
			}
			return owner.radius;
		}
		
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetradius(Parking owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				Telerik.OpenAccess.SPI.dataobjects.StateManager stateman = owner.OpenAccessEnhancedStateManager;
				if (stateman != null)
				{
					// access delegate
					stateman.SetField(owner, 12 + OpenAccessEnhancedInheritedFieldCount, owner.radius, value);
				}
				else
				{
					owner.radius = value;
				}
			}
			else
			{
				owner.radius = value;
			}
		}
	
		/// <summary>
		/// When a manager is already attached, the current one decides what replaces it through
		/// `ReplacingStateManager`; otherwise the given manager is adopted as is.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
		{
			// delegate to current statemanager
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
		/// Called so that the state manager can push values into the private fields. This bypasses
		/// the property setters, so no change events fire. Any number outside 0-12 after the offset
		/// throws.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
		{
			switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					// Airlines
					airlines = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 1:
					// Airport
					airport = (Airport)OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					break;
				case 2:
					// AirportId
					airportId = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 3:
					// Heading
					heading = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 4:
					// Id
					id = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 5:
					// Index
					index = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 6:
					// Latitude
					latitude = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 7:
					// Longitude
					longitude = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				case 8:
					// Name
					name = OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					break;
				case 9:
					// Number
					number = OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 10:
					// ParkingType
					parkingType = (ParkingTypes)OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 11:
					// PushbackType
					pushbackType = (PushbackTypes)OpenAccessEnhancedStateManager.ReplacingField<int>(this, fieldNumber);
					break;
				case 12:
					// Radius
					radius = OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					break;
				default:
					throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
			}
		}
	
		/// <summary>
		/// The reverse of `OpenAccessEnhancedReplaceField`: it hands the raw field values to the
		/// state manager, with enums sent as ints. Unknown slot numbers throw.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
		{
			switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					// Airlines
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, airlines);
					break;
				case 1:
					// Airport
					OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, airport);
					break;
				case 2:
					// AirportId
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, airportId);
					break;
				case 3:
					// Heading
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, heading);
					break;
				case 4:
					// Id
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, id);
					break;
				case 5:
					// Index
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, index);
					break;
				case 6:
					// Latitude
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, latitude);
					break;
				case 7:
					// Longitude
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, longitude);
					break;
				case 8:
					// Name
					OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, name);
					break;
				case 9:
					// Number
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, number);
					break;
				case 10:
					// ParkingType
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, (int)parkingType);
					break;
				case 11:
					// PushbackType
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, (int)pushbackType);
					break;
				case 12:
					// Radius
					OpenAccessEnhancedStateManager.ProvidedField(this, fieldNumber, radius);
					break;
				default:
					throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
			}
		}
	
		/// <summary>
		/// Lets the state manager prepare the instance before serialization; does nothing while
		/// detached.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return; }
			this.OpenAccessEnhancedStateManager.PreSerialize(this);
		}
	
		/// <summary>
		/// Must run after a state manager is attached, or it does nothing and the flags stay 0, so
		/// every accessor keeps using the fields directly.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			if (this.OpenAccessEnhancedStateManager == null) { return; }
			this.OpenAccessEnhancedFlags = this.OpenAccessEnhancedStateManager.ReplacingFlags(this);
		}
	
		/// <summary>
		/// Applies `OpenAccessEnhancedReplaceField` to each number in order; a bad number stops the
		/// loop partway with an exception. A null array throws.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
		{
			for (int i = 0; i < fieldNumbers.Length; i++)
			{
				OpenAccessEnhancedReplaceField(fieldNumbers[i]);
			}
		}
	
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
		{
			for (int i = 0; i < fieldNumbers.Length; i++)
			{
				OpenAccessEnhancedProvideField(fieldNumbers[i]);
			}
		}
	
		/// <summary>
		/// Factory passed to the registry so that the runtime can create blank instances without
		/// reflection.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		private static Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedCreateInstance()
		{
			return new Parking();
		}
	
		/// <summary>
		/// Runs once per type. It records the slot count and describes the 13 persistent fields by
		/// reflecting on their private names, then registers the type with integer identity and no
		/// persistent base type.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		static Parking()
		{
			OpenAccessEnhancedSlotCount = 13;
			Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[] fieldInfos = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo[13];
			// `GetField` looks fields up by exact name, so renaming a backing field without
			// updating these strings makes the lookup return null.
			fieldInfos[0] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("airlines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Airlines");
			fieldInfos[1] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("airport", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, false, false, "Airport");
			fieldInfos[2] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("airportId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "AirportId");
			fieldInfos[3] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("heading", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Heading");
			// The `id` entry is the only one whose first flag is set. `airport` is the only one
			// whose second flag is clear. Every other entry uses false, true, false.
			fieldInfos[4] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), true, false, false, "Id");
			fieldInfos[5] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("index", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Index");
			fieldInfos[6] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("latitude", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Latitude");
			fieldInfos[7] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("longitude", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Longitude");
			fieldInfos[8] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("name", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Name");
			fieldInfos[9] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("number", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Number");
			fieldInfos[10] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("parkingType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "ParkingType");
			fieldInfos[11] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("pushbackType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "PushbackType");
			fieldInfos[12] = new Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo(typeof(DorneZa.SimLauncherX.Model.Parking).GetField("radius", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance), false, true, false, "Radius");
			System.Type baseType = null;
			// A single integer key, which is why the object-id methods below cast to and create
			// `IntIdentity`.
			System.Type classIdType = typeof(Telerik.OpenAccess.RT.OID.IntIdentity);
			Telerik.OpenAccess.RT.PersistentClassesRegistry.RegisterType(typeof(DorneZa.SimLauncherX.Model.Parking), classIdType, fieldInfos, baseType, new Telerik.OpenAccess.RT.PersistentClassesRegistry.CreateInstance(OpenAccessEnhancedCreateInstance));
		}
	
		/// <summary>
		/// 13 own fields plus the inherited offset (0 here), matching
		/// `OpenAccessEnhancedSlotCount`.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
		{
			return 13 + OpenAccessEnhancedInheritedFieldCount;
		}
	
		/// <summary>
		/// Always throws when called with a single-field id.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(Telerik.OpenAccess.IObjectId id)
		{
			throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
		}
	
		/// <summary>
		/// Throws `InvalidCastException` for any id that is not an `IntIdentity`. It writes `id`
		/// directly, without the state manager or change events.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(Telerik.OpenAccess.IObjectId id)
		{
			Telerik.OpenAccess.RT.OID.IntIdentity oidObject = (Telerik.OpenAccess.RT.OID.IntIdentity)id;
			this.id = oidObject.getKey();
		}
	
		/// <summary>
		/// Wraps the current `id` value, which is 0 on a fresh instance.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance()
		{
			return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(DorneZa.SimLauncherX.Model.Parking), this.id);
		}
	
		/// <summary>
		/// Builds the identity from its string form; parsing and its failure behaviour are left to
		/// `IntIdentity`.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
		{
			return new Telerik.OpenAccess.RT.OID.IntIdentity(typeof(DorneZa.SimLauncherX.Model.Parking), idString);
		}
	
		/// <summary>
		/// Order matters here. The manager is attached first so that
		/// `OpenAccessEnhancedReplaceFlags` can query it, and the flags are set before the key is
		/// copied. The key copy writes the field directly.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager, Telerik.OpenAccess.IObjectId id)
		{
			DorneZa.SimLauncherX.Model.Parking pc = new DorneZa.SimLauncherX.Model.Parking();
			pc.OpenAccessEnhancedReplaceStateManager(stateManager);
			pc.OpenAccessEnhancedReplaceFlags();
			pc.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
			return pc;
		}
		/// <summary>
		/// The same setup as above but without a key, so `id` stays 0 until the manager replaces
		/// it.
		/// </summary>
		[System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual Telerik.OpenAccess.SPI.dataobjects.PersistenceCapable OpenAccessEnhancedNewInstance(Telerik.OpenAccess.SPI.dataobjects.StateManager stateManager)
		{
			DorneZa.SimLauncherX.Model.Parking pc = new DorneZa.SimLauncherX.Model.Parking();
			pc.OpenAccessEnhancedReplaceStateManager(stateManager);
			pc.OpenAccessEnhancedReplaceFlags();
			return pc;
		}
		#endregion
	}
}
