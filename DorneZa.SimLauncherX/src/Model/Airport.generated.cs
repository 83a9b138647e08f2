/*
 * Maps the persisted part of an airport onto the Telerik OpenAccess ORM and adds map, tooltip and
 * identity helpers on top. The static constructor registers 23 backing fields, in alphabetical
 * order, under fixed slot numbers. Every public data property reads and writes through a static
 * accessor pair that uses the same slot number. Those accessors pass a read or write to the
 * attached state manager when the instance is managed and the flags allow it, and otherwise touch
 * the backing field directly, so a transient airport behaves like a plain object. The manager
 * moves values into and out of the fields through ReplaceField and ProvideField, and NewInstance
 * attaches a manager, reads its flags and copies the string key, in that order. Equality, hashing
 * and the persistent identity all rest on IcaoId alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using DorneZa.Utilities;
using Telerik.OpenAccess;
using Telerik.OpenAccess.RT.OID;
using Telerik.OpenAccess.SPI.dataobjects;
using PersistentClassesRegistry = Telerik.OpenAccess.RT.PersistentClassesRegistry;
using RegistryFieldInfo = Telerik.OpenAccess.RT.PersistentClassesRegistry.RegistryFieldInfo;

namespace DorneZa.SimLauncherX.Model
{
	/// <summary>
	/// Airport model
	/// </summary>
	public partial class Airport : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged, PersistenceCapable
	{
    /// <summary>
    /// Not listed in the field registry, so the ORM neither loads nor saves it. Its value lasts
    /// only as long as this instance, and the same is true of heading below.
    /// </summary>
    private bool isActiveAirport;
    private double heading;
    /// <summary>
    /// Cache for the Location property. It stays null until Location is first read, and nothing in
    /// this class clears it afterwards.
    /// </summary>
    private GeoLocation location;
    /// <summary>
    /// Both coordinates start at negative infinity. TelerikLocation fills this from Latitude and
    /// Longitude on first use while IsEmpty holds.
    /// </summary>
    private Telerik.Windows.Controls.Map.Location telerikLocation = new Telerik.Windows.Controls.Map.Location(double.NegativeInfinity, double.NegativeInfinity);

    /// <summary>
    /// The registry finds this field through reflection by its name string "icaoId". Renaming the
    /// field means changing that string too, or GetField returns null; the same holds for every
    /// registered field below.
    /// </summary>
    private string icaoId;
    /// <summary>
    /// Slot 7. ToString and the tooltip title show it next to the id.
    /// </summary>
    private string icaoName;
    private string country;
    private string state;
    private string city;
    /// <summary>
    /// Slot 9. Location and TelerikLocation copy this value only once, so a later change does not
    /// move either cached position.
    /// </summary>
    private double latitude;
    private double longitude;
    /// <summary>
    /// Slot 0. Treated as feet: the tooltip prints it with ft, and Location divides it by 3.2808399
    /// to get metres.
    /// </summary>
    private double altitude;
    /// <summary>
    /// Slot 12. The tooltip shows it rounded to one decimal, so 2.46 becomes 2.5 followed by a
    /// degree sign.
    /// </summary>
    private double magneticVariation;
    private string timeZone;
    private double trafficScalar;
    private string region;
    /// <summary>
    /// Slot 10. Kept as its own persisted value; nothing in this class recomputes it from the
    /// Runways list.
    /// </summary>
    private double longestRunway;
    /// <summary>
    /// Collections start as empty lists, so a transient airport with no state manager can be filled
    /// and counted without null checks.
    /// </summary>
    private System.Collections.Generic.IList<Runway> runways = new System.Collections.Generic.List<Runway>();
    /// <summary>
    /// Slot 14. The tooltip groups these stations by Type and shows one frequency for each type.
    /// </summary>
    private System.Collections.Generic.IList<RadioStation> radioStations = new System.Collections.Generic.List<RadioStation>();
    private System.Collections.Generic.IList<Parking> parkings = new System.Collections.Generic.List<Parking>();
    private System.Collections.Generic.IList<Waypoint> waypoints = new System.Collections.Generic.List<Waypoint>();
    private System.Collections.Generic.IList<Helipad> helipads = new System.Collections.Generic.List<Helipad>();
    private System.Collections.Generic.IList<Apron> aprons = new System.Collections.Generic.List<Apron>();
    private System.Collections.Generic.IList<TaxiWaypath> taxiWaypaths = new System.Collections.Generic.List<TaxiWaypath>();
    private System.Collections.Generic.IList<Approach> approaches = new System.Collections.Generic.List<Approach>();
    private System.Collections.Generic.IList<TaxiWaypoint> taxiWaypoints = new System.Collections.Generic.List<TaxiWaypoint>();
    /// <summary>
    /// Slot 8. Like the other nine collection fields, it is overwritten with the manager's list
    /// when ReplaceField runs, so a reference taken to this initial empty list can stop being the
    /// airport's list.
    /// </summary>
    private System.Collections.Generic.IList<Ils> ils = new System.Collections.Generic.List<Ils>();
		
		/// <summary>
		/// Number of inherited fields.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedInheritedFieldCount = 0;

		/// <summary>
		/// The state manager and flags belong to the ORM session and are excluded from
		/// serialization.
		/// </summary>
		[System.NonSerialized]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected StateManager OpenAccessEnhancedStateManager;

		/// <summary>
		/// Read by every scalar accessor. Getters consult the manager only when this value is above
		/// zero, and setters whenever it is non-zero, so with a negative value reads skip the
		/// manager but writes still go through it. It stays 0 until OpenAccessEnhancedReplaceFlags
		/// copies a value from an attached manager.
		/// </summary>
		[System.NonSerialized]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		protected short OpenAccessEnhancedFlags;
		
		/// <summary>
		/// Number of own fields.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static readonly int OpenAccessEnhancedSlotCount = 23;
		
		/// <summary>
		/// Registers the 23 persistent fields with the ORM. The array index of each field is its
		/// field number. The same numbers appear in every accessor below, and in the ReplaceField
		/// and ProvideField switches, so they must all change together.
		/// </summary>
		static Airport()
		{
			// The array length must equal OpenAccessEnhancedSlotCount and the count returned by
			// OpenAccessEnhancedGetManagedFieldCount.
			RegistryFieldInfo[] _RegFi = new RegistryFieldInfo[23];
			
			// Entries are in alphabetical order of the field names. Inserting a field shifts every
			// later number.
			_RegFi[0] = new RegistryFieldInfo(typeof(Airport).GetField("altitude", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Altitude");
			// The ten collection fields sit at slots 1, 2, 5, 8, 13, 14, 16, 18, 19 and 22. Their
			// accessors use the manager's object-field calls and do not check the flags.
			_RegFi[1] = new RegistryFieldInfo(typeof(Airport).GetField("approaches", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Approaches");
			_RegFi[2] = new RegistryFieldInfo(typeof(Airport).GetField("aprons", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Aprons");
			// The third argument is true for each non-key scalar field, such as this string, and
			// false for the collections and the key. The last argument is the name of the matching
			// public property.
			_RegFi[3] = new RegistryFieldInfo(typeof(Airport).GetField("city", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "City");
			_RegFi[4] = new RegistryFieldInfo(typeof(Airport).GetField("country", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Country");
			_RegFi[5] = new RegistryFieldInfo(typeof(Airport).GetField("helipads", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Helipads");
			// icaoId is the only entry with the first flag set. It is also the key copied into and
			// out of the StringIdentity used as this type's id.
			_RegFi[6] = new RegistryFieldInfo(typeof(Airport).GetField("icaoId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), true, false, false, "IcaoId");
			// Slot 7 comes right after the key at slot 6, a position set only by the alphabetical
			// order of the field names.
			_RegFi[7] = new RegistryFieldInfo(typeof(Airport).GetField("icaoName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "IcaoName");
			_RegFi[8] = new RegistryFieldInfo(typeof(Airport).GetField("ils", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Ils");
			_RegFi[9] = new RegistryFieldInfo(typeof(Airport).GetField("latitude", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Latitude");
			_RegFi[10] = new RegistryFieldInfo(typeof(Airport).GetField("longestRunway", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "LongestRunway");
			_RegFi[11] = new RegistryFieldInfo(typeof(Airport).GetField("longitude", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Longitude");
			_RegFi[12] = new RegistryFieldInfo(typeof(Airport).GetField("magneticVariation", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "MagneticVariation");
			_RegFi[13] = new RegistryFieldInfo(typeof(Airport).GetField("parkings", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Parkings");
			_RegFi[14] = new RegistryFieldInfo(typeof(Airport).GetField("radioStations", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "RadioStations");
			_RegFi[15] = new RegistryFieldInfo(typeof(Airport).GetField("region", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "Region");
			_RegFi[16] = new RegistryFieldInfo(typeof(Airport).GetField("runways", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Runways");
			_RegFi[17] = new RegistryFieldInfo(typeof(Airport).GetField("state", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "State");
			_RegFi[18] = new RegistryFieldInfo(typeof(Airport).GetField("taxiWaypaths", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "TaxiWaypaths");
			_RegFi[19] = new RegistryFieldInfo(typeof(Airport).GetField("taxiWaypoints", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "TaxiWaypoints");
			_RegFi[20] = new RegistryFieldInfo(typeof(Airport).GetField("timeZone", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "TimeZone");
			_RegFi[21] = new RegistryFieldInfo(typeof(Airport).GetField("trafficScalar", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, true, false, "TrafficScalar");
			// Slot 22 is the last index and must stay one less than the array length of 23.
			_RegFi[22] = new RegistryFieldInfo(typeof(Airport).GetField("waypoints", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic), false, false, false, "Waypoints");
			
			// The single string key type; no base type is registered, which matches an inherited
			// field count of 0.
			Type _Id = typeof(StringIdentity);
			// A null base type registers Airport as the root of its persistent hierarchy, which
			// agrees with the inherited field count of zero.
			Type _Base = null;
			// Registers the type, its id class, the field table and the factory method. The
			// factory lets the ORM create blank airports before it fills their fields.
			PersistentClassesRegistry.RegisterType(typeof(Airport), _Id, _RegFi, _Base, OpenAccessEnhancedCreateInstance);
		}

		#region properties

		/// <summary>
		/// A plain value with no change notification, so bindings to it update only after
		/// RefreshBindings or some other notification for all properties.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool IsActiveAirport
    {
      get
      {
        return this.isActiveAirport;
      }
      set
      {
        // Assigned as given, with no check and no event.
        this.isActiveAirport = value;
      }
    }

		/// <summary>
		/// Heading is likewise not persisted and raises no notification when set.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public double Heading
    {
      get
      {
        return this.heading;
      }
      set
      {
        // Stored as given, with no wrapping into the 0 to 360 range.
        this.heading = value;
      }
    }

    /// <summary>
    /// Read-only. This getter is the only code in the class that assigns the location field;
    /// ToolTip reads it through Location.GetUserAircraftToolTip.
    /// </summary>
    public GeoLocation Location
    {
      get
      {
        // Built once from the persisted values and cached. Later changes to Latitude, Longitude or
        // Altitude are not reflected. Altitude is stored in feet and divided by 3.2808399 feet per
        // metre, so 1000 ft becomes about 304.8 m.
        return this.location ?? (this.location = new GeoLocation(this.Latitude, this.Longitude, (this.Altitude / 3.2808399)));
      }
    }

    /// <summary>
    /// Whatever Latitude and Longitude hold on the first read with an empty cache are the values
    /// kept, even if the manager loads different values later.
    /// </summary>
    public Telerik.Windows.Controls.Map.Location TelerikLocation
    {
      get
      {
        // Once a location has been built and IsEmpty is false, it is kept even if the coordinates
        // change.
        if (this.telerikLocation.IsEmpty) this.telerikLocation = new Telerik.Windows.Controls.Map.Location(this.Latitude, this.Longitude);
        return this.telerikLocation;
      }
    }

    /// <summary>
    /// Raises only PropertyChanged, with no PropertyChanging. Bindings then re-read every bound
    /// property, which re-runs getters that have side effects, such as Publisher, whose getter
    /// resolves the publisher again and can raise more notifications.
    /// </summary>
    public void RefreshBindings()
    {
      // An empty property name tells bindings that every property of this object has changed.
      this.OnPropertyChanged(string.Empty);
    }

    /// <summary>
    /// Builds a new two-column grid on every read. Fixed rows hold the id, altitude and magnetic
    /// variation, followed by a runway section and a radio station section, each showing a
    /// placeholder row when it is empty.
    /// </summary>
    private Grid BasicToolTip
    {
      get
      {
        // Only the first station of each Type is shown, so two frequencies of the same type give
        // one row.
        List<RadioStation> distinctRadioStations = new List<RadioStation>();
        // Stays 0 when there are no radio stations, which selects the "No radio stations"
        // placeholder below.
        int distinctRadioStationsCount = 0;
        if (this.RadioStations.Any())
        {
          // GroupBy keeps the groups in the order in which each Type first appears, and First
          // takes the earliest station of that type, so list order decides which frequency is
          // shown. Two stations of one type plus one of another give two rows.
          distinctRadioStations = this.RadioStations.GroupBy(x => x.Type).Select(x => x.First()).ToList();
          distinctRadioStationsCount = distinctRadioStations.Count();
        }

        // The rows are 6 fixed header rows, then the runways, 3 more separator and header rows,
        // then the radio stations. Empty lists still take one row for the "No ..." text. So the
        // total is 9 + max(runways, 1) + max(station types, 1); for example, 3 runways and 2
        // station types give 14 rows.
        Grid grid = new Grid();
        // Define rows
        for (int i = 0; i < (9 + Math.Max(this.Runways.Count, 1) + Math.Max(distinctRadioStationsCount, 1)); i++)
        {       
          // Auto height lets each row size to its content, so separator rows take only the height
          // of the separator element.
          grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto) });
        }
        // Define columns
        for (int i = 0; i < 2; i++)
        {
          // The shared size groups line these columns up with other grids in the same size scope,
          // such as the aircraft tooltip added next to this one.
          grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto), SharedSizeGroup = $"ToolTipColumn_{i.ToString()}" });          
        }
        // Both locals are reused for every element. Each new instance is added to the grid before
        // the variable is assigned again.
        TextBlock textBlock;
        Telerik.Windows.Controls.RadMenuItem menuItem;

        // ICAO Id and name
        textBlock = new TextBlock() { Text = this.IcaoId + " - " + this.IcaoName, FontWeight = FontWeights.Bold, HorizontalAlignment = HorizontalAlignment.Center };
        // No row is set, so the title lands in row 0. Spanning both columns centres it over the
        // whole grid.
        textBlock.SetValue(Grid.ColumnSpanProperty, 2);
        // The order of Children does not decide placement; the attached Row and Column values do.
        grid.Children.Add(textBlock);

        // Altitude
        textBlock = new TextBlock() { Text = "Altitude:", Margin = new Thickness(0, 0, 5, 0) };
        // Labels go in the default column 0, with a right margin of 5 that keeps them clear of the
        // value column.
        textBlock.SetValue(Grid.RowProperty, 1);
        grid.Children.Add(textBlock);
        // Altitude is shown in whole feet.
        textBlock = new TextBlock() { Text = $"{Math.Round(this.Altitude)} ft", HorizontalAlignment = HorizontalAlignment.Right };
        // Values sit in column 1 and are right-aligned, so the numbers line up on their right
        // edge.
        textBlock.SetValue(Grid.RowProperty, 1);
        textBlock.SetValue(Grid.ColumnProperty, 1);
        grid.Children.Add(textBlock);

        // Magnetic variation
        textBlock = new TextBlock() { Text = "Magnetic variation:", Margin = new Thickness(0, 0, 5, 0) };
        textBlock.SetValue(Grid.RowProperty, 2);
        grid.Children.Add(textBlock);
        // Rounded to one decimal place and followed by the degree sign.
        textBlock = new TextBlock() { Text = $"{Math.Round(this.MagneticVariation, 1)}{Convert.ToChar(176)}", HorizontalAlignment = HorizontalAlignment.Right };
        textBlock.SetValue(Grid.RowProperty, 2);
        textBlock.SetValue(Grid.ColumnProperty, 1);
        grid.Children.Add(textBlock);

        // Separator
        menuItem = new Telerik.Windows.Controls.RadMenuItem { IsSeparator = true };
        // Rows 3 to 5 hold a separator, the Runways header and another separator. Runway rows
        // start at 6, the base used for every gridRow offset below.
        menuItem.SetValue(Grid.RowProperty, 3);
        menuItem.SetValue(Grid.ColumnSpanProperty, 2);
        // A Telerik menu item with IsSeparator set to true draws the divider across both columns.
        grid.Children.Add(menuItem);

        // Runways header
        textBlock = new TextBlock() { Text = "Runways", HorizontalAlignment = HorizontalAlignment.Center };
        textBlock.SetValue(Grid.RowProperty, 4);
        textBlock.SetValue(Grid.ColumnSpanProperty, 2);
        // Row 4 is fixed, so the section still shows this header when there are no runways.
        grid.Children.Add(textBlock);

        // Separator
        menuItem = new Telerik.Windows.Controls.RadMenuItem { IsSeparator = true };
        menuItem.SetValue(Grid.RowProperty, 5);
        menuItem.SetValue(Grid.ColumnSpanProperty, 2);
        grid.Children.Add(menuItem);

        // Runways
        var newRunways = this.Runways.Select(r => new { r = r, rwNr = Regex.Match(r.RunwayId, @"^\d*").Value.ToInt() })
            .Select(a => new { a, rwLRC = Regex.Match(a.r.RunwayId, @"$\D*").Value })
            .OrderBy(a => a.a.rwNr)
            .ThenBy(a => a.rwLRC)
            .Select(a => new { a.a.r.RunwayId, Length = $"{Math.Round(a.a.r.Length ?? 0)} ft" });
        // Runways are ordered by the number formed by the leading digits of RunwayId, then by the
        // second key. Length is rounded to whole feet, with a null length shown as 0 ft. gridRow
        // counts the rows used from row 6 on, so the sections below follow on directly.
        int gridRow = 0;
        // Keeps one row filled when the airport has no runways, matching the max(runways, 1) used
        // when the rows were defined.
        if (!newRunways.Any())
        {
          // Spans both columns and takes row 6. gridRow then becomes 1, so the following separator
          // lands on row 7.
          textBlock = new TextBlock() { Text = "No runways", Margin = new Thickness(0, 0, 5, 0), HorizontalAlignment = HorizontalAlignment.Center };
          textBlock.SetValue(Grid.RowProperty, 6 + gridRow++);
          // Column 0 is set explicitly; with the span of 2, the placeholder covers both columns.
          textBlock.SetValue(Grid.ColumnProperty, 0);
          textBlock.SetValue(Grid.ColumnSpanProperty, 2);
          grid.Children.Add(textBlock);
        }

        // newRunways is a deferred query, so the Any call above and this loop each run the regex
        // parsing and the ordering again.
        foreach (var newRunway in newRunways)
        {
          // RunwayId is a string, and a string ignores the 00 format, so the id appears exactly as
          // stored.
          textBlock = new TextBlock() { Text = $"{newRunway.RunwayId:00}", Margin = new Thickness(0, 0, 5, 0) };
          // Only the second cell advances gridRow, so an id and its length share one row.
          textBlock.SetValue(Grid.RowProperty, 6 + gridRow);
          grid.Children.Add(textBlock);
          textBlock = new TextBlock() { Text = newRunway.Length, HorizontalAlignment = HorizontalAlignment.Right };
          textBlock.SetValue(Grid.RowProperty, 6 + gridRow++);
          textBlock.SetValue(Grid.ColumnProperty, 1);
          grid.Children.Add(textBlock);
        }

        // Separator
        menuItem = new Telerik.Windows.Controls.RadMenuItem { IsSeparator = true };
        // Each separator and header after the runways takes the next row through gridRow++.
        // Reordering these blocks changes every later row.
        menuItem.SetValue(Grid.RowProperty, 6 + gridRow++);
        // With 3 runways, gridRow is 3 here, so this separator goes on row 9, the header on row 10
        // and the next separator on row 11.
        menuItem.SetValue(Grid.ColumnSpanProperty, 2);
        grid.Children.Add(menuItem);

        // Radio stations header
        textBlock = new TextBlock() { Text = "Radio stations", HorizontalAlignment = HorizontalAlignment.Center };
        // After this header and the following separator, gridRow equals the number of runway rows
        // plus 3, with the placeholder counted as one row. The first station row is 6 plus that
        // value.
        textBlock.SetValue(Grid.RowProperty, 6 + gridRow++);
        textBlock.SetValue(Grid.ColumnSpanProperty, 2);
        grid.Children.Add(textBlock);

        // Separator
        menuItem = new Telerik.Windows.Controls.RadMenuItem { IsSeparator = true };
        menuItem.SetValue(Grid.RowProperty, 6 + gridRow++);
        menuItem.SetValue(Grid.ColumnSpanProperty, 2);
        grid.Children.Add(menuItem);

        // As with runways, one placeholder row fills the slot reserved by max(station types, 1).
        if (distinctRadioStationsCount == 0)
        {
          // With 3 runways and no stations, this text lands on row 12, the last of the 13 rows
          // defined (9 + 3 + 1).
          textBlock = new TextBlock() { Text = "No radio stations", Margin = new Thickness(0, 0, 5, 0), HorizontalAlignment = HorizontalAlignment.Center };
          textBlock.SetValue(Grid.RowProperty, 6 + gridRow++);
          textBlock.SetValue(Grid.ColumnProperty, 0);
          textBlock.SetValue(Grid.ColumnSpanProperty, 2);
          grid.Children.Add(textBlock);
        }

        // Radio stations
        foreach (var newRadioStation in distinctRadioStations)
        {
          // Type is turned into its display text through ToDescription from the utilities library.
          textBlock = new TextBlock() { Text = newRadioStation.Type.ToDescription(), Margin = new Thickness(0, 0, 5, 0) };
          // Follows the runway pattern: the label cell uses the current gridRow, and the value
          // cell then advances it.
          textBlock.SetValue(Grid.RowProperty, 6 + gridRow);
          grid.Children.Add(textBlock);
          // Three decimals, so a frequency of 118.1 shows as "118.100 MHz".
          textBlock = new TextBlock() { Text = $"{newRadioStation.Frequency:F3} MHz", HorizontalAlignment = HorizontalAlignment.Right };
          // Continuing the example of 3 runways and 2 station types, the two stations take rows 12
          // and 13, the last of the 14 rows defined.
          textBlock.SetValue(Grid.RowProperty, 6 + gridRow++);
          textBlock.SetValue(Grid.ColumnProperty, 1);
          grid.Children.Add(textBlock);
        } // END Airport radio stations

        // The row count and the gridRow offsets must stay in step. A row added to the sections
        // without raising the 9 in the row loop gets a row number beyond those defined; WPF then
        // places it in the last row, over the content already there.
        return grid;
      }
    }

    /// <summary>
    /// Returns a new panel on every read and caches nothing, so each display rebuilds the grid and
    /// reads the Runways and RadioStations lists again.
    /// </summary>
    public FrameworkElement ToolTip
    {
      get
      {
        StackPanel toolTipStackPanel = new StackPanel();
        // The panel is the size scope, which makes the basic and aircraft grids share their column
        // widths.
        Grid.SetIsSharedSizeScope(toolTipStackPanel, true);

        // A new element tree is built on every read. A WPF element can have only one parent, so
        // the tooltip never reuses earlier instances.
        var basicToolTip = this.BasicToolTip;
        // The airport grid always comes first, above any aircraft section.
        toolTipStackPanel.Children.Add(basicToolTip);

        // The aircraft part is optional; a null result adds nothing.
        var aircraftToolTip = Location.GetUserAircraftToolTip();
        // Reading Location here creates and caches the GeoLocation if nothing has read it yet.
        if (aircraftToolTip != null) toolTipStackPanel.Children.Add(aircraftToolTip);

        return toolTipStackPanel;
      }
    }

    private double AddToHeading(double course, double increment)
    {
      // Keeps the result in 0 to 360. Adding 360 first handles negative increments: 350 + 20 gives
      // 10, and 10 - 30 gives 340. It works for increments down to -360 - course; anything lower
      // still comes out negative.
      return (course + increment + 360) % 360;
    }

		/// <summary>
		/// Gets full airport name and ICAO
		/// </summary>
		/// <returns></returns>
		public override string ToString()
    {
      // Starts as an empty string, so an exception inside the try leaves the result empty.
      string icaoName = string.Empty;
      // Any exception while reading the name or id gives an empty string, so ToString never
      // throws.
      try
      {
        // For IcaoName "Alpha" and IcaoId "XXXX" this gives "Alpha (XXXX)". A null name gives only
        // a space followed by the bracketed id.
        icaoName = string.Format("{0} ({1})", this.IcaoName, this.IcaoId);
      }
      catch
      {
      }
      return icaoName;
    }

		/// <summary>
		/// Uses the same IcaoId as Equals, so equal airports hash alike. Changing IcaoId while an
		/// airport is stored in a hash-based collection leaves it filed under its old hash.
		/// </summary>
		public override int GetHashCode()
    {
      return this.IcaoId == null ? 0 : this.IcaoId.GetHashCode();
    }

		public override bool Equals(object obj)
    {
      // The explicit null check comes first; the as-cast below also returns null for objects of
      // other types.
      if (obj == null) return false;
      // The as-cast gives null for any object that is not an Airport, so a string with the same
      // text as an IcaoId is never equal.
      Airport p = obj as Airport;
      // The cast to object makes this a reference check and keeps it from recursing into the
      // overloaded == operator.
      if ((object)p == null)
      {
        return false;
      }

      // Two airports are equal when their IcaoId strings are equal, with a case-sensitive ordinal
      // comparison. Two airports whose ids are both null count as equal.
      return this.IcaoId == p.IcaoId;
    }

		public static bool operator ==(Airport a1, Airport a2)
    {
      // The casts to object make these null checks compare references. Without them, == would call
      // this operator again and recurse.
      if (((object)a1 == null) && ((object)a2 == null))
      {
        return true;
      }
      if (((object)a1 == null) || ((object)a2 == null))
      {
        return false;
      }
      // Case-sensitive, like Equals: ids "eddf" and "EDDF" are different airports here, although
      // the lookups elsewhere in the class lower-case the id.
      return (a1.IcaoId == a2.IcaoId);
    }

		/// <summary>
		/// The exact negation of ==, case by case: two nulls are not unequal, a single null is, and
		/// otherwise the ids are compared.
		/// </summary>
		public static bool operator !=(Airport a1, Airport a2)
    {
      if (((object)a1 == null) && ((object)a2 == null))
      {
        return false;
      }
      if (((object)a1 == null) || ((object)a2 == null))
      {
        return true;
      }
      // Case-sensitive ordinal comparison, as in ==.
      return (a1.IcaoId != a2.IcaoId);
    }


		/// <summary>
		/// Gets or sets the IcaoId.
		/// </summary>
		public virtual string IcaoId
		{
			// Reads the field through its static accessor with no lazy load, because the key is
			// set when the instance is created from its id.
			get { return OpenAccessEnhancedGeticaoId(this); }
			set
			{
				// Notifications are raised only when the id actually changes. The write goes
				// through OpenAccessEnhancedSeticaoId, so the ORM records it when the object is
				// managed.
				if (OpenAccessEnhancedGeticaoId(this) != value)
				{
					// PropertyChanging fires while the old value is still in place, then the write
					// happens, then PropertyChanged fires with the new value.
					this.OnPropertyChanging("IcaoId");
					// Goes through the key setter, which skips the flags check and passes the
					// change to any attached manager.
					OpenAccessEnhancedSeticaoId(this, value);
					this.OnPropertyChanged("IcaoId");
				}
			}
		}

		/// <summary>
		/// Gets or sets the IcaoName.
		/// </summary>
		public virtual string IcaoName
		{
			get { return OpenAccessEnhancedGeticaoName(this); }
			set
			{
				// The comparison reads through the accessor, so on a managed airport whose field
				// is not loaded yet, the stored value is fetched first and then compared with the
				// new one. The same holds for every setter below.
				if (OpenAccessEnhancedGeticaoName(this) != value)
				{
					this.OnPropertyChanging("IcaoName");
					// On a managed airport with non-zero flags, this hands the write to the
					// manager instead of assigning icaoName directly.
					OpenAccessEnhancedSeticaoName(this, value);
					this.OnPropertyChanged("IcaoName");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Country.
		/// </summary>
		public virtual string Country
		{
			get { return OpenAccessEnhancedGetcountry(this); }
			set
			{
				if (OpenAccessEnhancedGetcountry(this) != value)
				{
					this.OnPropertyChanging("Country");
					OpenAccessEnhancedSetcountry(this, value);
					this.OnPropertyChanged("Country");
				}
			}
		}

		/// <summary>
		/// Gets or sets the State.
		/// </summary>
		public virtual string State
		{
			get { return OpenAccessEnhancedGetstate(this); }
			set
			{
				if (OpenAccessEnhancedGetstate(this) != value)
				{
					this.OnPropertyChanging("State");
					OpenAccessEnhancedSetstate(this, value);
					this.OnPropertyChanged("State");
				}
			}
		}

		/// <summary>
		/// Gets or sets the City.
		/// </summary>
		public virtual string City
		{
			get { return OpenAccessEnhancedGetcity(this); }
			set
			{
				if (OpenAccessEnhancedGetcity(this) != value)
				{
					this.OnPropertyChanging("City");
					OpenAccessEnhancedSetcity(this, value);
					this.OnPropertyChanged("City");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Latitude.
		/// </summary>
		public virtual double Latitude
		{
			get { return OpenAccessEnhancedGetlatitude(this); }
			set
			{
				// A double comparison: setting NaN over NaN still counts as a change, because NaN
				// never equals itself, so both events are raised.
				if (OpenAccessEnhancedGetlatitude(this) != value)
				{
					this.OnPropertyChanging("Latitude");
					// Location and TelerikLocation keep the positions built from the old latitude
					// after this write.
					OpenAccessEnhancedSetlatitude(this, value);
					this.OnPropertyChanged("Latitude");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Longitude.
		/// </summary>
		public virtual double Longitude
		{
			get { return OpenAccessEnhancedGetlongitude(this); }
			set
			{
				if (OpenAccessEnhancedGetlongitude(this) != value)
				{
					this.OnPropertyChanging("Longitude");
					OpenAccessEnhancedSetlongitude(this, value);
					this.OnPropertyChanged("Longitude");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Altitude.
		/// </summary>
		public virtual double Altitude
		{
			get { return OpenAccessEnhancedGetaltitude(this); }
			set
			{
				if (OpenAccessEnhancedGetaltitude(this) != value)
				{
					this.OnPropertyChanging("Altitude");
					// Location and the tooltip use this value, but a Location that is already
					// cached does not change after this write.
					OpenAccessEnhancedSetaltitude(this, value);
					this.OnPropertyChanged("Altitude");
				}
			}
		}

		/// <summary>
		/// Gets or sets the MagneticVariation.
		/// </summary>
		public virtual double MagneticVariation
		{
			get { return OpenAccessEnhancedGetmagneticVariation(this); }
			set
			{
				if (OpenAccessEnhancedGetmagneticVariation(this) != value)
				{
					this.OnPropertyChanging("MagneticVariation");
					OpenAccessEnhancedSetmagneticVariation(this, value);
					this.OnPropertyChanged("MagneticVariation");
				}
			}
		}

		/// <summary>
		/// Gets or sets the TimeZone.
		/// </summary>
		public virtual string TimeZone
		{
			get { return OpenAccessEnhancedGettimeZone(this); }
			set
			{
				if (OpenAccessEnhancedGettimeZone(this) != value)
				{
					this.OnPropertyChanging("TimeZone");
					// TimeZone is stored as a free string; no format is checked here.
					OpenAccessEnhancedSettimeZone(this, value);
					this.OnPropertyChanged("TimeZone");
				}
			}
		}

		/// <summary>
		/// Gets or sets the TrafficScalar.
		/// </summary>
		public virtual double TrafficScalar
		{
			get { return OpenAccessEnhancedGettrafficScalar(this); }
			set
			{
				if (OpenAccessEnhancedGettrafficScalar(this) != value)
				{
					this.OnPropertyChanging("TrafficScalar");
					OpenAccessEnhancedSettrafficScalar(this, value);
					this.OnPropertyChanged("TrafficScalar");
				}
			}
		}

		/// <summary>
		/// Gets or sets the Region.
		/// </summary>
		public virtual string Region
		{
			get { return OpenAccessEnhancedGetregion(this); }
			set
			{
				if (OpenAccessEnhancedGetregion(this) != value)
				{
					this.OnPropertyChanging("Region");
					OpenAccessEnhancedSetregion(this, value);
					this.OnPropertyChanged("Region");
				}
			}
		}

		/// <summary>
		/// Gets or sets the LongestRunway.
		/// </summary>
		public virtual double LongestRunway
		{
			get { return OpenAccessEnhancedGetlongestRunway(this); }
			set
			{
				if (OpenAccessEnhancedGetlongestRunway(this) != value)
				{
					this.OnPropertyChanging("LongestRunway");
					OpenAccessEnhancedSetlongestRunway(this, value);
					this.OnPropertyChanged("LongestRunway");
				}
			}
		}

		/// <summary>
		/// Gets the Runways.
		/// </summary>
		public virtual System.Collections.Generic.IList<Runway> Runways
		{
			// No setter. Callers add to or remove from the returned list, and the list itself can
			// be swapped only by the ORM or the static setter.
			get { return OpenAccessEnhancedGetrunways(this); }
		}

		/// <summary>
		/// Gets the RadioStations.
		/// </summary>
		public virtual System.Collections.Generic.IList<RadioStation> RadioStations
		{
			// The live list returned by the accessor, the same list BasicToolTip groups by Type.
			get { return OpenAccessEnhancedGetradioStations(this); }
		}

		/// <summary>
		/// Gets the Parkings.
		/// </summary>
		public virtual System.Collections.Generic.IList<Parking> Parkings
		{
			// On a managed airport, the first read asks the manager for slot 13 while that slot is
			// not loaded.
			get { return OpenAccessEnhancedGetparkings(this); }
		}

		/// <summary>
		/// Gets the Waypoints.
		/// </summary>
		public virtual System.Collections.Generic.IList<Waypoint> Waypoints
		{
			get { return OpenAccessEnhancedGetwaypoints(this); }
		}

		/// <summary>
		/// Gets the Helipads.
		/// </summary>
		public virtual System.Collections.Generic.IList<Helipad> Helipads
		{
			get { return OpenAccessEnhancedGethelipads(this); }
		}

		/// <summary>
		/// Gets the Aprons.
		/// </summary>
		public virtual System.Collections.Generic.IList<Apron> Aprons
		{
			get { return OpenAccessEnhancedGetaprons(this); }
		}

		/// <summary>
		/// Gets the TaxiWaypaths.
		/// </summary>
		public virtual System.Collections.Generic.IList<TaxiWaypath> TaxiWaypaths
		{
			get { return OpenAccessEnhancedGettaxiWaypaths(this); }
		}

		/// <summary>
		/// Gets the Approaches.
		/// </summary>
		public virtual System.Collections.Generic.IList<Approach> Approaches
		{
			get { return OpenAccessEnhancedGetapproaches(this); }
		}

		/// <summary>
		/// Gets the TaxiWaypoints.
		/// </summary>
		public virtual System.Collections.Generic.IList<TaxiWaypoint> TaxiWaypoints
		{
			get { return OpenAccessEnhancedGettaxiWaypoints(this); }
		}

		/// <summary>
		/// Gets the Ils.
		/// </summary>
		public virtual System.Collections.Generic.IList<Ils> Ils
		{
			// Returns slot 8, the ils field.
			get { return OpenAccessEnhancedGetils(this); }
		}

		#endregion

		#region INotifyPropertyChanging members

		/// <summary>
		/// Occurs when a property value is changing.
		/// </summary>
		public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		
		/// <summary>
		/// Raises the PropertyChanging event.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		protected virtual void OnPropertyChanging(string propertyName)
		{
			// Raised only when someone is subscribed; with no handlers the call does nothing.
			if (PropertyChanging != null)
			{
				// The event args carry only the property name; handlers read the current value
				// from the object itself.
				PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		#endregion

		#region INotifyPropertyChanged members

		/// <summary>
		/// Occurs when the property value changes.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{	
			if (PropertyChanged != null)
			{
				// RefreshBindings calls this with an empty name, which signals that every property
				// changed.
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		
		#endregion


		#region PersistenceCapable implementation


		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsPersistent()
		{
			// An object with no state manager is transient. It reports false here and null from
			// the id and persistence-manager calls below.
			if (this.OpenAccessEnhancedStateManager == null)
			{
				// No manager means a transient object, so each state query in this group answers
				// false.
				return false;
			}
			// Reached only when a manager is attached; the answer comes entirely from that
			// manager.
			return this.OpenAccessEnhancedStateManager.IsPersistent(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsTransactional()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsTransactional(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsNew()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsNew(this);
		}

    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public bool OpenAccessEnhancedIsDirty(string fieldName)
    {
      if (this.OpenAccessEnhancedStateManager == null)
      {
        return false;
      }
      // Takes a field name string rather than a slot number, unlike the accessors below.
      return this.OpenAccessEnhancedStateManager.IsDirty(this, fieldName);
    }

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public bool OpenAccessEnhancedIsDeleted()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return false;
			}
			return this.OpenAccessEnhancedStateManager.IsDeleted(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public void OpenAccessEnhancedMakeDirty(string fieldName)
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				// Silently ignored on a transient airport.
				return;
			}
			// Hands the named field to the manager to be marked as changed.
			this.OpenAccessEnhancedStateManager.MakeDirty(this, fieldName);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			// Returns null for a transient airport, so callers must check before using the result.
			return this.OpenAccessEnhancedStateManager.GetPersistenceManager(this);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public IObjectId OpenAccessEnhancedGetObjectId()
		{
			if (this.OpenAccessEnhancedStateManager == null)
			{
				return null;
			}
			return this.OpenAccessEnhancedStateManager.GetObjectId(this);
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetaltitude(Airport owner)
		{
			// Scalar getters ask the state manager only when the flags are positive and the field
			// has not been loaded. In every other case they return the backing field as it stands.
			// The same rule holds for every double and string field below.
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				// Copied to a local, so the field is read once for both the null check and the
				// call.
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					// Slot 0 plus an inherited count of 0 gives altitude's registry index, 0.
					int field = (0 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						// The manager's result is returned to the caller as it is; this method
						// does not assign it to owner.altitude.
						return OpenAccessEnhancedStateManager.GetField<double>(owner, field, owner.altitude);
					}
				}
			}
			// Reached for transient airports, for flags of zero or less, and once the manager
			// reports the field as loaded.
			return owner.altitude;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetaltitude(Airport owner, double value)
		{
			// When the object is managed, the state manager performs the write and can record the
			// change. The backing field is assigned directly only when there is no manager, or
			// when the flags are zero.
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					// Both the old field value and the new one go to the manager, and the method
					// returns without writing the field itself.
					stateManager.SetField<double>(owner, (0 + OpenAccessEnhancedInheritedFieldCount), owner.altitude, value);
					return;
				}
			}
			// Direct write, used when the flags are 0 or no manager is attached.
			owner.altitude = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Approach> OpenAccessEnhancedGetapproaches(Airport owner)
		{
			// Collection getters check for a state manager regardless of the flags, so a
			// collection not yet loaded is always fetched through the manager.
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			// Unlike the scalar getters, there is no flags check here: any attached manager is
			// asked whether slot 1 is loaded.
			if (OpenAccessEnhancedStateManager != null)
			{
				int field = (1 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					// The manager's result is cast to the list type; a value of another type
					// throws InvalidCastException here.
					return (System.Collections.Generic.IList<Approach>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.approaches);
				}
			}
			return owner.approaches;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetapproaches(Airport owner, System.Collections.Generic.IList<Approach> value)
		{
			// Collection setters also ignore the flags: any attached manager performs the write.
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				// Slot 1 again, matching the getter and the registry entry for approaches.
				stateManager.SetObjectField(owner, (1 + OpenAccessEnhancedInheritedFieldCount), owner.approaches, value);
				return;
			}
			owner.approaches = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Apron> OpenAccessEnhancedGetaprons(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				// Slot 2, aprons. Each collection accessor pair repeats this pattern with its own
				// slot number.
				int field = (2 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<Apron>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.aprons);
				}
			}
			return owner.aprons;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetaprons(Airport owner, System.Collections.Generic.IList<Apron> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (2 + OpenAccessEnhancedInheritedFieldCount), owner.aprons, value);
				return;
			}
			owner.aprons = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetcity(Airport owner)
		{
			// Same flag rule as the double getters: only a positive flags value lets the manager
			// supply the string.
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					// Slot 3, city. String fields use the manager's string-specific calls instead
					// of the generic GetField.
					int field = (3 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetStringField(owner, field, owner.city);
					}
				}
			}
			return owner.city;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetcity(Airport owner, string value)
		{
			// Same write rule as the double setters, using SetStringField.
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, (3 + OpenAccessEnhancedInheritedFieldCount), owner.city, value);
					return;
				}
			}
			owner.city = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetcountry(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (4 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetStringField(owner, field, owner.country);
					}
				}
			}
			return owner.country;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetcountry(Airport owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, (4 + OpenAccessEnhancedInheritedFieldCount), owner.country, value);
					return;
				}
			}
			owner.country = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Helipad> OpenAccessEnhancedGethelipads(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				int field = (5 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<Helipad>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.helipads);
				}
			}
			return owner.helipads;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSethelipads(Airport owner, System.Collections.Generic.IList<Helipad> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (5 + OpenAccessEnhancedInheritedFieldCount), owner.helipads, value);
				return;
			}
			owner.helipads = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGeticaoId(Airport owner)
		{
			// The key field is always read straight from the field and never loaded lazily. It is
			// set when the instance is created from an object id.
			return owner.icaoId;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSeticaoId(Airport owner, string value)
		{
			// Unlike the other scalar setters, the flags are not checked: any attached manager
			// receives the key change.
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager != null)
			{
				// Slot 6, the key; both the old id and the new id go to the manager.
				stateManager.SetStringField(owner, (6 + OpenAccessEnhancedInheritedFieldCount), owner.icaoId, value);
				return;
			}
			// Plain assignment, but only when no manager is attached, whatever the flags are.
			owner.icaoId = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGeticaoName(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					// Slot 7, icaoName. Unlike the key, it follows the same flag-gated path as the
					// other strings.
					int field = (7 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetStringField(owner, field, owner.icaoName);
					}
				}
			}
			return owner.icaoName;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSeticaoName(Airport owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, (7 + OpenAccessEnhancedInheritedFieldCount), owner.icaoName, value);
					return;
				}
			}
			owner.icaoName = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Ils> OpenAccessEnhancedGetils(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				int field = (8 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<Ils>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.ils);
				}
			}
			return owner.ils;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetils(Airport owner, System.Collections.Generic.IList<Ils> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (8 + OpenAccessEnhancedInheritedFieldCount), owner.ils, value);
				return;
			}
			owner.ils = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetlatitude(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					// Slot 9, latitude. Location and TelerikLocation read through this accessor
					// when they first build their cached positions.
					int field = (9 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetField<double>(owner, field, owner.latitude);
					}
				}
			}
			return owner.latitude;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetlatitude(Airport owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, (9 + OpenAccessEnhancedInheritedFieldCount), owner.latitude, value);
					return;
				}
			}
			owner.latitude = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetlongestRunway(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (10 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetField<double>(owner, field, owner.longestRunway);
					}
				}
			}
			return owner.longestRunway;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetlongestRunway(Airport owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, (10 + OpenAccessEnhancedInheritedFieldCount), owner.longestRunway, value);
					return;
				}
			}
			owner.longestRunway = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetlongitude(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (11 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetField<double>(owner, field, owner.longitude);
					}
				}
			}
			return owner.longitude;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetlongitude(Airport owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, (11 + OpenAccessEnhancedInheritedFieldCount), owner.longitude, value);
					return;
				}
			}
			owner.longitude = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGetmagneticVariation(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (12 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetField<double>(owner, field, owner.magneticVariation);
					}
				}
			}
			return owner.magneticVariation;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetmagneticVariation(Airport owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, (12 + OpenAccessEnhancedInheritedFieldCount), owner.magneticVariation, value);
					return;
				}
			}
			owner.magneticVariation = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Parking> OpenAccessEnhancedGetparkings(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				int field = (13 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<Parking>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.parkings);
				}
			}
			return owner.parkings;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetparkings(Airport owner, System.Collections.Generic.IList<Parking> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (13 + OpenAccessEnhancedInheritedFieldCount), owner.parkings, value);
				return;
			}
			owner.parkings = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<RadioStation> OpenAccessEnhancedGetradioStations(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				// Slot 14, radioStations. BasicToolTip reads this list on every tooltip build, so
				// on a managed airport the first build can trigger this load.
				int field = (14 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<RadioStation>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.radioStations);
				}
			}
			return owner.radioStations;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetradioStations(Airport owner, System.Collections.Generic.IList<RadioStation> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (14 + OpenAccessEnhancedInheritedFieldCount), owner.radioStations, value);
				return;
			}
			owner.radioStations = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetregion(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (15 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetStringField(owner, field, owner.region);
					}
				}
			}
			return owner.region;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetregion(Airport owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, (15 + OpenAccessEnhancedInheritedFieldCount), owner.region, value);
					return;
				}
			}
			owner.region = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Runway> OpenAccessEnhancedGetrunways(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				// Slot 16, runways. BasicToolTip reads this list once for the row count and again
				// for the runway rows.
				int field = (16 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<Runway>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.runways);
				}
			}
			return owner.runways;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetrunways(Airport owner, System.Collections.Generic.IList<Runway> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				// Replaces the whole runway list through the manager when one is attached.
				// BasicToolTip sizes its rows from whichever list the getter returns next.
				stateManager.SetObjectField(owner, (16 + OpenAccessEnhancedInheritedFieldCount), owner.runways, value);
				return;
			}
			owner.runways = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGetstate(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (17 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetStringField(owner, field, owner.state);
					}
				}
			}
			return owner.state;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetstate(Airport owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, (17 + OpenAccessEnhancedInheritedFieldCount), owner.state, value);
					return;
				}
			}
			owner.state = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<TaxiWaypath> OpenAccessEnhancedGettaxiWaypaths(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				int field = (18 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<TaxiWaypath>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.taxiWaypaths);
				}
			}
			return owner.taxiWaypaths;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSettaxiWaypaths(Airport owner, System.Collections.Generic.IList<TaxiWaypath> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (18 + OpenAccessEnhancedInheritedFieldCount), owner.taxiWaypaths, value);
				return;
			}
			owner.taxiWaypaths = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<TaxiWaypoint> OpenAccessEnhancedGettaxiWaypoints(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				int field = (19 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<TaxiWaypoint>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.taxiWaypoints);
				}
			}
			return owner.taxiWaypoints;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSettaxiWaypoints(Airport owner, System.Collections.Generic.IList<TaxiWaypoint> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (19 + OpenAccessEnhancedInheritedFieldCount), owner.taxiWaypoints, value);
				return;
			}
			owner.taxiWaypoints = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static string OpenAccessEnhancedGettimeZone(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (20 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetStringField(owner, field, owner.timeZone);
					}
				}
			}
			return owner.timeZone;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSettimeZone(Airport owner, string value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetStringField(owner, (20 + OpenAccessEnhancedInheritedFieldCount), owner.timeZone, value);
					return;
				}
			}
			owner.timeZone = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static double OpenAccessEnhancedGettrafficScalar(Airport owner)
		{
			if (owner.OpenAccessEnhancedFlags > 0)
			{
				StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
				if (OpenAccessEnhancedStateManager != null)
				{
					int field = (21 + OpenAccessEnhancedInheritedFieldCount);
					if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
					{
						return OpenAccessEnhancedStateManager.GetField<double>(owner, field, owner.trafficScalar);
					}
				}
			}
			return owner.trafficScalar;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSettrafficScalar(Airport owner, double value)
		{
			if (owner.OpenAccessEnhancedFlags != 0)
			{
				StateManager stateManager = owner.OpenAccessEnhancedStateManager;
				if (stateManager != null)
				{
					stateManager.SetField<double>(owner, (21 + OpenAccessEnhancedInheritedFieldCount), owner.trafficScalar, value);
					return;
				}
			}
			owner.trafficScalar = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static System.Collections.Generic.IList<Waypoint> OpenAccessEnhancedGetwaypoints(Airport owner)
		{
			StateManager OpenAccessEnhancedStateManager = owner.OpenAccessEnhancedStateManager;
			if (OpenAccessEnhancedStateManager != null)
			{
				// Slot 22, the last slot and the last registry entry.
				int field = (22 + OpenAccessEnhancedInheritedFieldCount);
				if (!OpenAccessEnhancedStateManager.IsLoaded(owner, field))
				{
					return (System.Collections.Generic.IList<Waypoint>)OpenAccessEnhancedStateManager.GetObjectField(owner, field, owner.waypoints);
				}
			}
			return owner.waypoints;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static void OpenAccessEnhancedSetwaypoints(Airport owner, System.Collections.Generic.IList<Waypoint> value)
		{
			StateManager stateManager = owner.OpenAccessEnhancedStateManager;
			if (stateManager!=null)
			{
				stateManager.SetObjectField(owner, (22 + OpenAccessEnhancedInheritedFieldCount), owner.waypoints, value);
				return;
			}
			owner.waypoints = value;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceStateManager(StateManager stateManager)
		{
			// An existing manager decides what replaces it; only an unmanaged object takes the new
			// manager directly.
			if (this.OpenAccessEnhancedStateManager != null)
			{
				// Whatever the current manager returns is stored, including null.
				this.OpenAccessEnhancedStateManager = this.OpenAccessEnhancedStateManager.ReplacingStateManager(this, stateManager);
			}
			else
			{
				// A transient airport simply takes the manager passed in; NewInstance then calls
				// OpenAccessEnhancedReplaceFlags right after this, so the accessors start using
				// it.
				this.OpenAccessEnhancedStateManager = stateManager;
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceField(int fieldNumber)
		{
			// The slot number is the registered field number minus the inherited count, which is 0
			// here. Case numbers must match the registry order.
			switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					// Each case assigns the manager's value straight to the backing field,
					// bypassing the accessors, so no PropertyChanged event is raised for values
					// loaded this way.
					this.altitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					return ;
				case 1:
					// Collections are cast from the object-field result, and the new list replaces
					// the initial empty one.
					this.approaches = (System.Collections.Generic.IList<Approach>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 2:
					this.aprons = (System.Collections.Generic.IList<Apron>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 3:
					// Strings come from the string-specific replacing call and doubles from the
					// generic one, matching the field types.
					this.city = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 4:
					this.country = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 5:
					this.helipads = (System.Collections.Generic.IList<Helipad>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 6:
					// The key can be replaced here as well, which writes icaoId without going
					// through IcaoId.
					this.icaoId = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 7:
					this.icaoName = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 8:
					this.ils = (System.Collections.Generic.IList<Ils>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 9:
					this.latitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					return ;
				case 10:
					this.longestRunway = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					return ;
				case 11:
					this.longitude = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					return ;
				case 12:
					this.magneticVariation = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					return ;
				case 13:
					this.parkings = (System.Collections.Generic.IList<Parking>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 14:
					this.radioStations = (System.Collections.Generic.IList<RadioStation>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 15:
					this.region = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 16:
					this.runways = (System.Collections.Generic.IList<Runway>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 17:
					this.state = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 18:
					this.taxiWaypaths = (System.Collections.Generic.IList<TaxiWaypath>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 19:
					this.taxiWaypoints = (System.Collections.Generic.IList<TaxiWaypoint>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				case 20:
					this.timeZone = this.OpenAccessEnhancedStateManager.ReplacingStringField(this, fieldNumber);
					return ;
				case 21:
					this.trafficScalar = this.OpenAccessEnhancedStateManager.ReplacingField<double>(this, fieldNumber);
					return ;
				case 22:
					this.waypoints = (System.Collections.Generic.IList<Waypoint>)this.OpenAccessEnhancedStateManager.ReplacingObjectField(this, fieldNumber);
					return ;
				default:
					// A slot outside 0 to 22 throws MemberAccessException instead of leaving a
					// field unset.
					throw new System.MemberAccessException("Internal error: struct slot access (replaceField_invalidSlotNumber, slot=-1)");
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideField(int fieldNumber)
		{
			// The mirror of ReplaceField: hands the current value of each slot to the state
			// manager, using the same numbering.
			switch (fieldNumber - OpenAccessEnhancedInheritedFieldCount)
			{
				case 0:
					// Hands over the raw field value, not the accessor's result, so providing a
					// field never triggers a lazy load.
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.altitude);
					return ;
				case 1:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.approaches);
					return ;
				case 2:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.aprons);
					return ;
				case 3:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.city);
					return ;
				case 4:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.country);
					return ;
				case 5:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.helipads);
					return ;
				case 6:
					// Key slot 6 is provided like any other string.
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.icaoId);
					return ;
				case 7:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.icaoName);
					return ;
				case 8:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.ils);
					return ;
				case 9:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.latitude);
					return ;
				case 10:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.longestRunway);
					return ;
				case 11:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.longitude);
					return ;
				case 12:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.magneticVariation);
					return ;
				case 13:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.parkings);
					return ;
				case 14:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.radioStations);
					return ;
				case 15:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.region);
					return ;
				case 16:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.runways);
					return ;
				case 17:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.state);
					return ;
				case 18:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.taxiWaypaths);
					return ;
				case 19:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.taxiWaypoints);
					return ;
				case 20:
					this.OpenAccessEnhancedStateManager.ProvidedStringField(this, fieldNumber, this.timeZone);
					return ;
				case 21:
					this.OpenAccessEnhancedStateManager.ProvidedField<double>(this, fieldNumber, this.trafficScalar);
					return ;
				case 22:
					this.OpenAccessEnhancedStateManager.ProvidedObjectField(this, fieldNumber, this.waypoints);
					return ;
				default:
					// Same error path as ReplaceField for a slot number outside 0 to 22.
					throw new System.MemberAccessException("Internal error: struct slot access (provideField_invalidSlotNumber, slot=-1)");
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedPreSerialize()
		{
			if (OpenAccessEnhancedStateManager != null)
			{
				// Only the manager is told; the fields themselves are not touched here.
				OpenAccessEnhancedStateManager.PreSerialize(this);
			}			
		}
				
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFlags()
		{
			if (OpenAccessEnhancedStateManager != null)
			{
				// The flags are read from the manager only when one is attached. The accessors
				// above use these flags to decide whether to consult the manager.
				this.OpenAccessEnhancedFlags = OpenAccessEnhancedStateManager.ReplacingFlags(this);
			}
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedReplaceFields(int[] fieldNumbers)
		{
			// Processes the fields in array order. An empty array does nothing, and a bad number
			// throws partway through, leaving the earlier fields already replaced.
			for (int i=0; i < fieldNumbers.Length; i++)
			{
				// Each entry goes through the same switch, so the numbers must be registry indices
				// from 0 to 22.
				OpenAccessEnhancedReplaceField(fieldNumbers[i]);
			}
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedProvideFields(int[] fieldNumbers)
		{
			for (int i=0; i < fieldNumbers.Length; i++)
			{
				// Same order and failure behaviour as ReplaceFields, with one ProvideField call
				// per entry.
				OpenAccessEnhancedProvideField(fieldNumbers[i]);
			}
		}
		
		/// <summary>
		/// A factory method that creates a new instance.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		private static PersistenceCapable OpenAccessEnhancedCreateInstance()
		{
			// Passed to the registry in the static constructor, so the ORM can create empty
			// instances through the parameterless constructor.
			return new Airport();
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public static int OpenAccessEnhancedGetManagedFieldCount()
		{
			// Must stay equal to the registry array length and the number of switch cases.
			return 23 + OpenAccessEnhancedInheritedFieldCount;
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsToObjectId(IObjectId id)
		{
			// The id is a single string field, so keys are copied from the object id and through
			// NewObjectIdInstance, never to an existing id.
			throw new System.MemberAccessException("Called CopyKeyFieldsToOjectId with Single Field Id.");
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual void OpenAccessEnhancedCopyKeyFieldsFromObjectId(IObjectId id)
		{
			// The id must be a StringIdentity; any other IObjectId type fails at this cast with
			// InvalidCastException.
			StringIdentity singleId = ((StringIdentity)id);
			// Writes the key field directly, so no IcaoId change notification is raised.
			this.icaoId = singleId.getKey();
		}
		
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance()
		{
			// The id is built from icaoId, so two airports with the same IcaoId map to the same
			// persistent identity.
			return new StringIdentity(typeof(Airport), this.icaoId);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString)
		{
			// Wraps any string as an Airport id; nothing here checks that it matches an existing
			// airport.
			return new StringIdentity(typeof(Airport), idString);
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager stateManager, IObjectId id)
		{
			// Uses the parameterless constructor, so the new object starts with empty collection
			// lists and default field values until the manager replaces them.
			Airport newObject = new Airport();
			// The order matters: the manager must be attached before the flags can be read from
			// it. The key is copied last, straight into icaoId.
			newObject.OpenAccessEnhancedReplaceStateManager(stateManager);
			// Without this step the flags stay 0, and the scalar getters would return the raw
			// fields without ever asking the manager.
			newObject.OpenAccessEnhancedReplaceFlags();
			// The id must be a StringIdentity; its key is copied into icaoId.
			newObject.OpenAccessEnhancedCopyKeyFieldsFromObjectId(id);
			// Only the key is set at this point; every other field keeps its default until the
			// manager replaces it.
			return newObject;
		}

		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		public virtual PersistenceCapable OpenAccessEnhancedNewInstance(StateManager stateManager)
		{
			Airport newObject = new Airport();
			// Same setup without a key; icaoId stays unset until the manager replaces the fields.
			newObject.OpenAccessEnhancedReplaceStateManager(stateManager);
			newObject.OpenAccessEnhancedReplaceFlags();
			// The returned airport has no IcaoId, so Equals treats it as equal to any other
			// airport whose id is still null.
			return newObject;
		}

    #endregion
  }
}
