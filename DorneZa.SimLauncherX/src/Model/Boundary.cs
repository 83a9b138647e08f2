/*
 * Holds one airspace boundary: its type, altitude limits, lat/lon bounding box, name and outline
 * points. A boundary can be built empty and filled through its properties, or parsed from a binary
 * record by the reader constructor. Each scalar property raises PropertyChanging before and
 * PropertyChanged after a real change, so listeners see old and new values. Center and Size are
 * derived from the bounding box, ToolTip builds a WPF grid for display, and CompareTo orders
 * boundaries by rounded minimum altitude, highest first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
	public class Boundary : IComparable<Boundary>, IToolTip, INotifyPropertyChanging, INotifyPropertyChanged
	{
        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

	    /// <summary>
	    /// Created with the object, so BoundaryPoints is never null; points are only ever added to
	    /// it, by the reader constructor or by callers through the getter.
	    /// </summary>
	    private IList<BoundaryPoint> boundaryPoints = new List<BoundaryPoint>();
		/// <summary>
		/// Stays null until Center is first read or set; after that the cached value is returned as
		/// it is.
		/// </summary>
		private GeoLocation center;
        private int id;
        private BoundaryTypes type;
        private AltitudeTypes minimumAltitudeType;
        private AltitudeTypes maximumAltitudeType;
        private double minimumLatitude;
        private double maximumLatitude;
        private double minimumLongitude;
        private double maximumLongitude;
        private double minimumAltitude;
        private double maximumAltitude;
        private string name;
        private int nrPoints;

        public Boundary()
        {
        }

        /// <summary>
        /// Reads fields in a fixed order, then sub-records each starting with a 2-byte opcode and a
        /// 4-byte size that counts those 6 bytes too. Points are read only while the stream is at
        /// most endPos - 10, so a short record ends the loop early instead of reading past it.
        /// </summary>
        public Boundary(BinaryReader reader, int endPos)
		{
			BglFile.Skip(reader, 6);			// Skip ident and size
			// Only the low 5 bits carry the type, so a byte of 0x25 gives type 5.
			this.Type = (BoundaryTypes) (reader.ReadByte() & 0x1F);
			byte altitudeByte = reader.ReadByte();	
			this.MaximumAltitudeType = (AltitudeTypes) (altitudeByte & 0x0F);		// Low nibble: maximum altitude type, high nibble: minimum altitude type
			// Values 0 and anything above 3 are treated as out of range and fall back to Msl; for
			// example a low nibble of 7 becomes Msl.
			if ((this.MaximumAltitudeType == 0) || ((int) this.MaximumAltitudeType > 3)) { this.MaximumAltitudeType = AltitudeTypes.Msl; }
			this.MinimumAltitudeType = (AltitudeTypes) ((altitudeByte >> 4) & 0x0F);
			if ((this.MinimumAltitudeType == 0) || ((int) this.MinimumAltitudeType > 3)) { this.MinimumAltitudeType = AltitudeTypes.Msl; }
			this.MinimumLongitude = BglFile.ReadLongitude(reader);
			this.MinimumLatitude = BglFile.ReadLatitude(reader);
			this.MinimumAltitude = BglFile.ReadAltitude(reader);
			this.MaximumLongitude = BglFile.ReadLongitude(reader);
			this.MaximumLatitude = BglFile.ReadLatitude(reader);
			this.MaximumAltitude = BglFile.ReadAltitude(reader);
			
			int opCode = reader.ReadInt16();
		    // Subtracting 6 from the size skips the rest of the sub-record, because the opcode and
		    // size fields were already read. Any number of these records in a row is skipped.
		    while (opCode == 18)		// Unknown sub record, skipped
		    {
		        int subOpSize = reader.ReadInt32();
                BglFile.Skip(reader, subOpSize - 6);

                opCode = reader.ReadInt16();
		    }
		    // The name length is the sub-record size minus the 6 header bytes; a size of 16 gives
		    // a 10-byte name.
		    if (opCode == 25)		// Code for fixed size name
            {
                int subOpSize = reader.ReadInt32();
                this.Name = BglFile.GetString(reader, subOpSize - 6);
            }
            else
            {
                // With no name record, the sub-record found in its place is still skipped by its
                // own size, so the next opcode is read from the right position.
                this.Name = string.Empty;
                int subOpSize = reader.ReadInt32();
                BglFile.Skip(reader, subOpSize - 6);
            }
			opCode = reader.ReadInt16();
			// Any opcode other than 33 leaves NrPoints at 0 and the point list empty.
			if (opCode == 33)		// Boundary details
			{
				int subOpSize = reader.ReadInt32();
			    // The larger of the stored count and the count the size allows is used, with 8
			    // header bytes (opcode, size, count) and 10 bytes per point. For example a size of
			    // 48 gives (48 - 8) / 10 = 4, so a stored count of 3 becomes 4. Because the loop
			    // can stop at endPos, NrPoints may be larger than BoundaryPoints.Count.
			    this.NrPoints = Math.Max(reader.ReadInt16(), (int) Math.Floor((subOpSize - 8)/10.0));
			    for (int i = 0; (i < this.NrPoints) && (reader.BaseStream.Position <= endPos - 10); i++)
					this.BoundaryPoints.Add(new BoundaryPoint(reader));
			}
		}
		
		public GeoLocation Center
		{
			// The midpoint of the bounding box at altitude 0, computed once: latitudes 10 and 20
			// with longitudes 4 and 6 give (15, 5). Changing the bounds afterwards does not move a
			// cached center.
			get { return this.center ?? (this.center = new GeoLocation((this.MinimumLatitude + this.MaximumLatitude) / 2, (this.MinimumLongitude + this.MaximumLongitude) / 2, 0)); }
            set { this.center = value; }
		}
		
		public System.Windows.FrameworkElement ToolTip
		{
			get
			{
				// A new grid is built on each read: 4 auto-height rows and 2 auto-width columns,
				// the name across both columns in row 0, then one label and value pair per row for
				// type, minimum and maximum altitude.
				Grid grid = new Grid();
				for (int i = 0; i < 4; i++)
				    grid.RowDefinitions.Add(new RowDefinition { Height = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });
			    for (int i = 0; i < 2; i++)
			        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto) });

			    TextBlock textBlock = new TextBlock { Text = this.Name, FontWeight = System.Windows.FontWeights.Bold, HorizontalAlignment = System.Windows.HorizontalAlignment.Center };
				textBlock.SetValue(Grid.ColumnSpanProperty, 2);
				grid.Children.Add(textBlock);

			    textBlock = new TextBlock { Text = "Type:", Margin = new System.Windows.Thickness(0, 0, 5, 0) };
				textBlock.SetValue(Grid.RowProperty, 1);
				grid.Children.Add(textBlock);

			    textBlock = new TextBlock { Text = this.Type.ToDescription(), HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
				textBlock.SetValue(Grid.RowProperty, 1);
				textBlock.SetValue(Grid.ColumnProperty, 1);
				grid.Children.Add(textBlock);
				
			    textBlock = new TextBlock { Text = "Minimum altitude:", Margin = new System.Windows.Thickness(0, 0, 5, 0) };
				textBlock.SetValue(Grid.RowProperty, 2);
				grid.Children.Add(textBlock);

                // The altitude is rounded to a whole number before display, followed by its
                // altitude type in parentheses, as in "1500 (Msl)".
                textBlock = new TextBlock { Text = string.Format("{0} ({1})", Math.Round(this.MinimumAltitude), this.MinimumAltitudeType.ToDescription()), HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 2);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                textBlock = new TextBlock { Text = "Maximum altitude:", Margin = new System.Windows.Thickness(0, 0, 5, 0) };
                textBlock.SetValue(Grid.RowProperty, 3);
                grid.Children.Add(textBlock);

                textBlock = new TextBlock { Text = string.Format("{0} ({1})", Math.Round(this.MaximumAltitude), this.MaximumAltitudeType.ToDescription()), HorizontalAlignment = System.Windows.HorizontalAlignment.Right };
                textBlock.SetValue(Grid.RowProperty, 3);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                return grid;
			}
		}

		public double Size
		{
			// The area of the bounding box in the units of the latitude and longitude values; a
			// box 2 high and 3 wide gives 6. Abs keeps it positive if minimum and maximum are
			// swapped.
			get { return (Math.Abs(this.MaximumLatitude - this.MinimumLatitude) * Math.Abs(this.MaximumLongitude - this.MinimumLongitude)); }
		}
		
	    /// <summary>
	    /// Sorts by descending rounded minimum altitude: a boundary with minimum 3000 comes before
	    /// one with 1000, and null sorts after any boundary. Math.Round uses banker's rounding, so
	    /// 100.4 and 99.6 both become 100 and compare equal, as do 100.5 and 99.5.
	    /// </summary>
	    public int CompareTo(Boundary other)
	    {
	        if (other == null)
	            return -1;
	        if (Math.Round(other.MinimumAltitude) < Math.Round(this.MinimumAltitude))
	            return -1;
	        if (Math.Round(other.MinimumAltitude) == Math.Round(this.MinimumAltitude))
	            return 0;
	        return 1;
	    }

        // **********************
        // *** Database fields ***
        // **********************
    
        public virtual int Id
        {
            get { return this.id; }
            // Equal values raise no events; the same pattern holds for every setter below.
            set
            {
                if (this.id != value)
                {
                    // PropertyChanging is raised while the old value is still stored, so handlers
                    // can read it; PropertyChanged follows once the field holds the new value.
                    this.OnPropertyChanging("Id");
                    this.id = value;
                    this.OnPropertyChanged("Id");
                }
            }
        }
    
        public virtual BoundaryTypes Type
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
    
        public virtual AltitudeTypes MinimumAltitudeType
        {
            get { return this.minimumAltitudeType; }
            set
            {
                if (this.minimumAltitudeType != value)
                {
                    this.OnPropertyChanging("MinimumAltitudeType");
                    this.minimumAltitudeType = value;
                    this.OnPropertyChanged("MinimumAltitudeType");
                }
            }
        }
    
        public virtual AltitudeTypes MaximumAltitudeType
        {
            get { return this.maximumAltitudeType; }
            set
            {
                if (this.maximumAltitudeType != value)
                {
                    this.OnPropertyChanging("MaximumAltitudeType");
                    this.maximumAltitudeType = value;
                    this.OnPropertyChanged("MaximumAltitudeType");
                }
            }
        }
    
        public virtual double MinimumLatitude
        {
            get { return this.minimumLatitude; }
            set
            {
                if (this.minimumLatitude != value)
                {
                    this.OnPropertyChanging("MinimumLatitude");
                    this.minimumLatitude = value;
                    this.OnPropertyChanged("MinimumLatitude");
                }
            }
        }
    
        public virtual double MaximumLatitude
        {
            get { return this.maximumLatitude; }
            set
            {
                if (this.maximumLatitude != value)
                {
                    this.OnPropertyChanging("MaximumLatitude");
                    this.maximumLatitude = value;
                    this.OnPropertyChanged("MaximumLatitude");
                }
            }
        }
    
        public virtual double MinimumLongitude
        {
            get { return this.minimumLongitude; }
            set
            {
                if (this.minimumLongitude != value)
                {
                    this.OnPropertyChanging("MinimumLongitude");
                    this.minimumLongitude = value;
                    this.OnPropertyChanged("MinimumLongitude");
                }
            }
        }
    
        public virtual double MaximumLongitude
        {
            get { return this.maximumLongitude; }
            set
            {
                if (this.maximumLongitude != value)
                {
                    this.OnPropertyChanging("MaximumLongitude");
                    this.maximumLongitude = value;
                    this.OnPropertyChanged("MaximumLongitude");
                }
            }
        }
    
        public virtual double MinimumAltitude
        {
            get { return this.minimumAltitude; }
            set
            {
                if (this.minimumAltitude != value)
                {
                    this.OnPropertyChanging("MinimumAltitude");
                    this.minimumAltitude = value;
                    this.OnPropertyChanged("MinimumAltitude");
                }
            }
        }
    
        public virtual double MaximumAltitude
        {
            get { return this.maximumAltitude; }
            set
            {
                if (this.maximumAltitude != value)
                {
                    this.OnPropertyChanging("MaximumAltitude");
                    this.maximumAltitude = value;
                    this.OnPropertyChanged("MaximumAltitude");
                }
            }
        }
    
        public virtual string Name
        {
            get { return this.name; }
            set
            {
                // Uses string value equality, so assigning an equal string from another instance
                // raises no events.
                if (this.name != value)
                {
                    this.OnPropertyChanging("Name");
                    this.name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }
    
        public virtual int NrPoints
        {
            get { return this.nrPoints; }
            set
            {
                if (this.nrPoints != value)
                {
                    this.OnPropertyChanging("NrPoints");
                    this.nrPoints = value;
                    this.OnPropertyChanged("NrPoints");
                }
            }
        }
    
        /// <summary>
        /// Only a getter is exposed; adding or removing points changes the list in place and raises
        /// no property events.
        /// </summary>
        public virtual IList<BoundaryPoint> BoundaryPoints
        {
          get { return this.boundaryPoints; }
        }

	    public event PropertyChangingEventHandler PropertyChanging;
	
	    protected virtual void OnPropertyChanging(string propertyName)
	    {
	        // The null check covers the case with no subscribers, where invoking the event would
	        // throw a NullReferenceException.
	        if (this.PropertyChanging != null)
	            this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
	    }

	    public event PropertyChangedEventHandler PropertyChanged;
	
	    protected virtual void OnPropertyChanged(string propertyName)
	    {
	        // As with PropertyChanging, nothing is raised while no handler is attached.
	        if (this.PropertyChanged != null)
	            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
	    }
    }
}
