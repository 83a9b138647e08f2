/*
 * Holds one non-directional beacon record, either filled in property by property or read in one
 * pass from a binary navigation stream, and presents it to the map UI. Each editable property
 * raises change notifications, and the binary constructor goes through those same setters,
 * converting raw values into MHz, nautical miles and degrees. Location and TelerikLocation are
 * built once from the coordinates and then cached, so coordinate changes made after first access
 * do not reach them. ToolTip builds fresh WPF elements on every read. Equality and hashing look
 * only at IcaoId, Name and Region.
 */
using System;
using System.Text;
using Telerik.Windows.Controls;
using DorneZa.Utilities;
using CommonServiceLocator;
using System.ComponentModel;
using System.IO;
using System.ComponentModel.DataAnnotations;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Beacon model used both as a bindable data object and as a map location; identity for
    /// equality is the ICAO id, name and region, not Id or coordinates.
    /// </summary>
    public class Ndb : INotifyPropertyChanging, INotifyPropertyChanged, INavLocation, ILocation
    {
        private int id;
        private NdbTypes type;
        private double frequency;
        private double latitude;
        private double longitude;
        private double altitude;
        private double range;
        private double magneticVariation;
        private string icaoId;
        private string region;
        private string name;
        /// <summary>
        /// Lazily created cache for the Location property; stays set once built.
        /// </summary>
        private GeoLocation location;

        public virtual int Id
        {
            get { return this.id; }
            set
            {
                // Skipping equal values means no PropertyChanging/PropertyChanged pair is raised
                // for a no-op assignment; every property below follows the same changing, assign,
                // changed order.
                if (this.id != value)
                {
                    this.OnPropertyChanging("Id");
                    this.id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }

        public virtual NdbTypes Type
        {
            get { return this.type; }
            set
            {
                if (this.type != value)
                {
                    this.OnPropertyChanging("Type");
                    this.type = value;
                    this.OnPropertyChanged("Type");
                }
            }
        }

        public virtual double Frequency
        {
            get { return this.frequency; }
            set
            {
                if (this.frequency != value)
                {
                    this.OnPropertyChanging("Frequency");
                    this.frequency = value;
                    this.OnPropertyChanged("Frequency");
                }
            }
        }

        public virtual double Latitude
        {
            get { return this.latitude; }
            set
            {
                if (this.latitude != value)
                {
                    this.OnPropertyChanging("Latitude");
                    this.latitude = value;
                    this.OnPropertyChanged("Latitude");
                }
            }
        }

        public virtual double Longitude
        {
            get { return this.longitude; }
            set
            {
                if (this.longitude != value)
                {
                    this.OnPropertyChanging("Longitude");
                    this.longitude = value;
                    this.OnPropertyChanged("Longitude");
                }
            }
        }

        public virtual double Altitude
        {
            get { return this.altitude; }
            set
            {
                if (this.altitude != value)
                {
                    this.OnPropertyChanging("Altitude");
                    this.altitude = value;
                    this.OnPropertyChanged("Altitude");
                }
            }
        }

        public virtual double Range
        {
            get { return this.range; }
            set
            {
                if (this.range != value)
                {
                    this.OnPropertyChanging("Range");
                    this.range = value;
                    this.OnPropertyChanged("Range");
                }
            }
        }

        public virtual double MagneticVariation
        {
            get { return this.magneticVariation; }
            set
            {
                if (this.magneticVariation != value)
                {
                    this.OnPropertyChanging("MagneticVariation");
                    this.magneticVariation = value;
                    this.OnPropertyChanged("MagneticVariation");
                }
            }
        }

        public virtual string IcaoId
        {
            get { return this.icaoId; }
            set
            {
                if (this.icaoId != value)
                {
                    this.OnPropertyChanging("IcaoId");
                    this.icaoId = value;
                    this.OnPropertyChanged("IcaoId");
                }
            }
        }

        public virtual string Region
        {
            get { return this.region; }
            set
            {
                if (this.region != value)
                {
                    this.OnPropertyChanging("Region");
                    this.region = value;
                    this.OnPropertyChanged("Region");
                }
            }
        }

        public virtual string Name
        {
            get { return this.name; }
            set
            {
                if (this.name != value)
                {
                    this.OnPropertyChanging("Name");
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Called before the backing field is written, so handlers still see the old value; nothing
        /// is raised when no handler is attached, as during construction.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called after the backing field is written, so handlers read the new value.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Starts at negative-infinity coordinates; the TelerikLocation getter rebuilds it from
        /// Latitude and Longitude while IsEmpty reports true.
        /// </summary>
        private Telerik.Windows.Controls.Map.Location telerikLocation = new Telerik.Windows.Controls.Map.Location(double.NegativeInfinity, double.NegativeInfinity);

        public Ndb()
        {
        }

        /// <summary>
        /// Reads fields in a fixed order, each read advancing the stream, so reordering or removing
        /// any line shifts every later field; the reader must already be positioned at the start of
        /// the record.
        /// </summary>
        public Ndb(BinaryReader reader)
        {
            Type = (NdbTypes)reader.ReadInt16();
            // Raw integer divided by one million, e.g. 350000 becomes 0.35, which the tooltip
            // shows as 350 kHz.
            Frequency = reader.ReadInt32() / 1000000d;
            Longitude = BglFile.ReadLongitude(reader);
            Latitude = BglFile.ReadLatitude(reader);
            Altitude = BglFile.ReadAltitude(reader);
            // Divides by 1852 metres per nautical mile, e.g. a raw 46300 becomes 25.
            Range = reader.ReadSingle() / 1852;
            // The stored value is negated and then pulled into range: a raw 350 gives -350, which
            // is below -180, so 360 is added to give 10.
            MagneticVariation = -reader.ReadSingle();
            if (MagneticVariation < -180) MagneticVariation = MagneticVariation + 360;
            IcaoId = BglFile.IcaoDecode(reader.ReadUInt32(), true);
            // Only the low 11 bits of the raw region value are passed to the decoder.
            Region = BglFile.IcaoDecode(reader.ReadUInt32() & 0x7FF, false);
            // The Int16 is always consumed; only when it equals 25 is the Int32 length read and
            // reduced by 6 before the string is read, e.g. 20 leaves 14. Otherwise Name stays null
            // and the stream stays just after the Int16.
            if (reader.ReadInt16() == 25) Name = BglFile.GetString(reader, reader.ReadInt32() - 6);
        }

        /// <summary>
        /// Plain auto-property with no change notification, unlike the other editable properties.
        /// </summary>
        public double Heading { get; set; }

        [Browsable(false)]
        public GeoLocation Location
        {
            // Built from Latitude, Longitude and Altitude on first access only; later coordinate
            // edits are not reflected.
            get { return location ?? (location = new GeoLocation(Latitude, Longitude, Altitude)); }
        }

        /// <summary>
        /// Two-dimensional map location; altitude is not passed.
        /// </summary>
        public Telerik.Windows.Controls.Map.Location TelerikLocation
        {
            get
            {
                if (telerikLocation.IsEmpty)
                {
                    telerikLocation = new Telerik.Windows.Controls.Map.Location(Latitude, Longitude);
                }
                return telerikLocation;
            }
        }

        /// <summary>
        /// Derived from IcaoId on every read; the setter discards the value so the property can
        /// appear in editable property grids without storing anything.
        /// </summary>
        [Display(Name = "Morse code", Description = "Morse code of NDB", Order = 9)]
        public string MorseCode
        {
            get
            {
                return IcaoId.ToMorse();
            }
            set
            {
            }
        }

        /// <summary>
        /// Creates a new element tree per access rather than reusing one, since a WPF element can
        /// have only one parent.
        /// </summary>
        public System.Windows.FrameworkElement ToolTip
        {
            get
            {
                var result = new System.Windows.Controls.StackPanel();
                // Makes the basic grid's SharedSizeGroup columns line up with any other grid
                // placed in this panel.
                System.Windows.Controls.Grid.SetIsSharedSizeScope(result, true);

                var basicToolTip = this.BasicToolTip;
                result.Children.Add(basicToolTip);

                // The aircraft section is added only when the location returns a non-null element;
                // otherwise the tooltip holds just the beacon details.
                var userAircraftTooltip = this.Location.GetUserAircraftToolTip();
                if (userAircraftTooltip != null) result.Children.Add(userAircraftTooltip);

                return result;
            }
        }

        /// <summary>
        /// Seven auto-height rows: row 0 a header spanning both columns, rows 1 to 4 label/value
        /// pairs, row 5 a separator and row 6 a hint line.
        /// </summary>
        private System.Windows.Controls.Grid BasicToolTip
        {
            get
            {
                var grid = new System.Windows.Controls.Grid();
                for (int i = 0; i < 7; i++)
                {
                    var gridRow = new System.Windows.Controls.RowDefinition();
                    gridRow.Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
                    grid.RowDefinitions.Add(gridRow);
                }
                for (int i = 0; i < 2; i++)
                {
                    var gridColumn = new System.Windows.Controls.ColumnDefinition();
                    gridColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
                    // Produces ToolTipColumn_0 and ToolTipColumn_1, the group names that the
                    // shared size scope in ToolTip uses to align columns.
                    gridColumn.SharedSizeGroup = string.Format("ToolTipColumn_{0}", i.ToString());
                    grid.ColumnDefinitions.Add(gridColumn);
                }

                var grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = string.Format(@"NDB {0} ({1}) {2}", IcaoId, Name, IcaoId.ToMorse());
                grid1TextBlock.FontWeight = System.Windows.FontWeights.Bold;
                grid1TextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 2);
                grid.Children.Add(grid1TextBlock);

                grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = "Frequency:";
                grid1TextBlock.Margin = new System.Windows.Thickness(0, 0, 5, 0);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                grid.Children.Add(grid1TextBlock);
                grid1TextBlock = new System.Windows.Controls.TextBlock();
                // Converts the stored MHz value back to kHz, rounded to two decimals.
                grid1TextBlock.Text = string.Format("{0} kHz", Math.Round(Frequency * 1000, 2));
                grid1TextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(grid1TextBlock);

                grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = "Range:";
                grid1TextBlock.Margin = new System.Windows.Thickness(0, 0, 5, 0);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 2);
                grid.Children.Add(grid1TextBlock);
                grid1TextBlock = new System.Windows.Controls.TextBlock();
                // Range is already in nautical miles from the constructor, so it is only rounded
                // here.
                grid1TextBlock.Text = string.Format("{0} nm", Math.Round(Range));
                grid1TextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 2);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(grid1TextBlock);

                grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = "Altitude:";
                grid1TextBlock.Margin = new System.Windows.Thickness(0, 0, 5, 0);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 3);
                grid.Children.Add(grid1TextBlock);
                grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = string.Format("{0} ft", Math.Round(Altitude));
                grid1TextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 3);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(grid1TextBlock);

                grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = "Magnetic variation:";
                grid1TextBlock.Margin = new System.Windows.Thickness(0, 0, 5, 0);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 4);
                grid.Children.Add(grid1TextBlock);
                grid1TextBlock = new System.Windows.Controls.TextBlock();
                // Character 176 is the degree sign appended after the value rounded to one
                // decimal.
                grid1TextBlock.Text = string.Format(@"{0}" + Convert.ToChar(176), Math.Round(MagneticVariation, 1));
                grid1TextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 4);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.ColumnProperty, 1);
                grid.Children.Add(grid1TextBlock);

                // A separator-style menu item used as a horizontal rule across both columns.
                var radMenuItem = new RadMenuItem();
                radMenuItem.IsSeparator = true;
                radMenuItem.SetValue(System.Windows.Controls.Grid.RowProperty, 5);
                radMenuItem.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 2);
                grid.Children.Add(radMenuItem);

                grid1TextBlock = new System.Windows.Controls.TextBlock();
                grid1TextBlock.Text = "Right click to tune ADF radio";
                grid1TextBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.RowProperty, 6);
                grid1TextBlock.SetValue(System.Windows.Controls.Grid.ColumnSpanProperty, 2);
                grid.Children.Add(grid1TextBlock);
                return grid;
            }
        }

        /// <summary>
        /// Mixes the same three fields Equals compares, so equal beacons share a hash; a null field
        /// adds 0, and unchecked lets the multiply-and-add wrap on overflow instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 23 + (IcaoId != null ? IcaoId.GetHashCode() : 0);
                hash = hash * 23 + (Name != null ? Name.GetHashCode() : 0);
                hash = hash * 23 + (Region != null ? Region.GetHashCode() : 0);
                return hash;
            }
        }

        public override bool Equals(object obj)
        {
            // If parameter is null return false.
            if (obj == null)
            {
                return false;
            }

            // If parameter cannot be cast to Ndb return false.
            Ndb p = obj as Ndb;
            // Casting to object forces a reference null test instead of the overloaded == operator
            // below.
            if ((object)p == null)
            {
                return false;
            }

            // Return true if the fields match:
            return (IcaoId == p.IcaoId) && (Name == p.Name) && (Region == p.Region);
        }

        /// <summary>
        /// ReferenceEquals is used for the null checks because using == on Ndb here would call this
        /// operator again and recurse.
        /// </summary>
        public static bool operator ==(Ndb a1, Ndb a2)
        {
            if (object.ReferenceEquals(a1, null) && object.ReferenceEquals(a2, null))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
            {
                return false;
            }

            // Return true if the fields match:
            return (a1.IcaoId == a2.IcaoId) && (a1.Name == a2.Name) && (a1.Region == a2.Region);
        }

        /// <summary>
        /// Exact negation of ==: two nulls are equal, a single null differs, otherwise any of the
        /// three fields differing makes the result true.
        /// </summary>
        public static bool operator !=(Ndb a1, Ndb a2)
        {
            if (object.ReferenceEquals(a1, null) && object.ReferenceEquals(a2, null))
            {
                return false;
            }

            // If one is null, but not both, return true.
            if (object.ReferenceEquals(a1, null) || object.ReferenceEquals(a2, null))
            {
                return true;
            }

            // Return true if any field differs:
            return (a1.IcaoId != a2.IcaoId) || (a1.Name != a2.Name) || (a1.Region != a2.Region);
        }
    }
}
