/*
 * Adds map display to the persisted segment. It provides endpoint locations built from the
 * waypoint coordinate properties, a midpoint and a rotation angle derived from them, a short
 * heading-and-altitude label, and a tooltip grid listing the airway and both waypoint altitudes.
 * Each endpoint is built on first read and kept, so later coordinate changes do not reach it
 * unless the cache is cleared through its setter.
 */
using System;
using System.Runtime.CompilerServices;


using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata.Fluent;
using Telerik.OpenAccess.Metadata.Fluent.Advanced;

using Telerik.OpenAccess.Data.Common;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Map;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Represents a segment in a victor airway.
    /// </summary>
    public partial class VictorAirwaySegment : IToolTip
    {
        /// <summary>
        /// Cache for LocationA; null means it is rebuilt from the waypoint A properties on the next
        /// read.
        /// </summary>
        private GeoLocation locationA;

        /// <summary>
        /// Gets the first position of the victor airway segment.
        /// </summary>
        public GeoLocation LocationA
        {
            // The first read builds and stores the location. Later edits to WaypointALatitude,
            // WaypointALongitude or WaypointAMinimumAltitude are not reflected until the setter
            // stores null or a new location.
            get { return locationA ?? (locationA = new GeoLocation(WaypointALatitude, WaypointALongitude, WaypointAMinimumAltitude)); }
            set { locationA = value; }
        }

        /// <summary>
        /// Cache for LocationB; null means it is rebuilt from the waypoint B properties on the next
        /// read.
        /// </summary>
        private GeoLocation locationB;

        /// <summary>
        /// Gets the second position of the victor airway segment.
        /// </summary>
        public GeoLocation LocationB
        {
            get { return locationB ?? (locationB = new GeoLocation(WaypointBLatitude, WaypointBLongitude, WaypointBMinimumAltitude)); }
            set { locationB = value; }
        }

        /// <summary>
        /// Gets the mid point of the two waypoints.
        /// </summary>
        public Location MidPoint
        {
            // Built from the cached endpoints on every read, so it follows their values, not the
            // current waypoint properties.
            get { return (Location)GeoLocation.MidPoint(LocationA, LocationB, false); }
        }

        /// <summary>
        /// Gets the rotation angle of the airway segment.
        /// </summary>
        public double RotationAngle
        {
            // Folds the bearing into a half turn, then shifts it by -90. A bearing of 45 gives 45
            // - 90 = -45, and a bearing of 270 gives 90 - 90 = 0, so opposite directions along the
            // same line give the same angle. For bearings from 0 to under 360, the result runs
            // from -90 to under 90.
            get { return (LocationA.BearingTo(LocationB) % 180) - 90; }
        }

        /// <summary>
        /// Gets the heading text, which indicates the current heading with an arrow as well as the heading.
        /// </summary>
        public string HeadingText
        {
            get
            {
                string result;

                // Above 180, character 8592, a leftward arrow, goes before the number; at 180 or
                // below, character 8594, a rightward arrow, goes after it. Character 176 is the
                // degree sign. For example, Heading 90.4 gives "90°", space, arrow, then " / ".
                if (Heading > 180)
                    result = string.Format(Convert.ToChar(8592) + " {0:F0}" + Convert.ToChar(176) + " / ", Heading);
                else
                    result = string.Format("{0:F0}" + Convert.ToChar(176) + " " + Convert.ToChar(8594) + " / ", Heading);

                // Uses waypoint A's minimum altitude, falls back to waypoint B's, and shows ---
                // only when both are null. Math.Round rounds halves to even by default, so 2500.5
                // shows as 2500.
                result += WaypointAMinimumAltitude == null
                    ? (WaypointBMinimumAltitude == null ? "---" : string.Format("{0}", Math.Round(WaypointBMinimumAltitude.Value)))
                    : string.Format("{0}", Math.Round(WaypointAMinimumAltitude.Value));

                return result;
            }
        }

        /// <summary>
        /// Gets the tool tip for the airway segment.
        /// </summary>
        public FrameworkElement ToolTip
        {
            get
            {
                // A new grid is built on every read, so each caller gets its own element tree.
                Grid grid = new Grid();

                // Three auto-height rows: the title, then one row per waypoint.
                for (int i = 0; i < 3; i++)
                    grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1.0, GridUnitType.Auto) });

                for (int i = 0; i < 2; i++)
                    grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1.0, GridUnitType.Auto) });

                TextBlock textBlock = new TextBlock()
                {
                    Text = string.Format("Victor airway {0}", AirwayId),
                    FontWeight = FontWeights.Bold,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center
                };
                // The title sits in row 0, spanning both columns.
                textBlock.SetValue(Grid.ColumnSpanProperty, 2);
                grid.Children.Add(textBlock);

                textBlock = new TextBlock()
                {
                    Text = string.Format("Minimum altitude at {0}:", WaypointAId),
                    Margin = new Thickness(0, 0, 5, 0)
                };
                textBlock.SetValue(Grid.RowProperty, 1);
                grid.Children.Add(textBlock);

                textBlock = new TextBlock()
                {
                    Text = string.Format("Minimum altitude at {0}:", WaypointBId),
                    Margin = new Thickness(0, 0, 5, 0)
                };
                textBlock.SetValue(Grid.RowProperty, 2);
                grid.Children.Add(textBlock);

                // Values go in column 1, right-aligned, rounded with " ft" appended, or --- when
                // the altitude is null.
                textBlock = new TextBlock()
                {
                    Text = WaypointAMinimumAltitude == null ? "---" : string.Format("{0} ft", Math.Round(WaypointAMinimumAltitude.Value)),
                    TextAlignment = TextAlignment.Right
                };
                textBlock.SetValue(Grid.RowProperty, 1);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                textBlock = new TextBlock()
                {
                    Text = WaypointBMinimumAltitude == null ? "---" : string.Format("{0} ft", Math.Round(WaypointBMinimumAltitude.Value)),
                    TextAlignment = TextAlignment.Right
                };
                textBlock.SetValue(Grid.RowProperty, 2);
                textBlock.SetValue(Grid.ColumnProperty, 1);
                grid.Children.Add(textBlock);

                return grid;
            }
        }
    }
}
