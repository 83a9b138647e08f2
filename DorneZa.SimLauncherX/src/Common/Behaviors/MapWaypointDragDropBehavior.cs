/*
 * Lets a waypoint marker on a RadMap be dragged to a new position and committed to its flight
 * plan. Mouse-down backs up the waypoint's location, captures the mouse on the map and fills the
 * static drag fields on MapView, which the map view uses to move the marker. Mouse-up reads where
 * the marker now sits and either commits that location as a user waypoint and recalculates the
 * route, or restores the backup. The waypoint is read once from the element's Tag when the
 * behavior attaches.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using DorneZa.SimLauncherX.Model;
using System.Windows.Interactivity;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Views;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.DragDrop;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class MapWaypointDragDropBehavior : Behavior<FrameworkElement>
    {
        private Waypoint waypoint;
        /// <summary>
        /// Times the press from mouse-down, and is reset on mouse-up, so IsRunning shows whether
        /// the current press started on this marker.
        /// </summary>
        private Stopwatch stopwatch = new Stopwatch();

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseLeftButtonDown += MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp += MouseLeftButtonUp;
            // Read only once; if the Tag is not a Waypoint, both handlers do nothing.
            waypoint = AssociatedObject.Tag as Waypoint;
        }

        private void MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (waypoint != null)
            {
                try
                {
                    // The marker's current map location, which may already differ from the backup
                    // taken on mouse-down.
                    GeoLocation location = new GeoLocation((Location)AssociatedObject.GetValue(MapLayer.LocationProperty));

                    // A move counts only if the press lasted over 250 ms and the marker ended more
                    // than 10 (in GetDistanceTo's units) from the backup; for example, a 100 ms
                    // click that shifted it by 50 is treated as a plain click.
                    if (stopwatch.ElapsedMilliseconds > 250 && location.GetDistanceTo(waypoint.LocationBackup) > 10)
                    {
                        // We're dragging
                        waypoint.Location = location;
                        waypoint.ConvertToUserWaypoint();
                        waypoint.IsDirty = true;
                        waypoint.ParentFlightPlan.RefreshElevationPointsNeeded = true;
                        // The elevation flag is set before the route is recalculated on the
                        // changed location.
                        waypoint.ParentFlightPlan.CalculateRoute();
                    }
                    else if (stopwatch.IsRunning)
                    {
                        // We're not dragging, restore backup
                        waypoint.Location = waypoint.LocationBackup.Clone();
                    }
                    // Runs in both outcomes, and also when neither branch applies, so the marker
                    // is redrawn at the committed or restored location.
                    waypoint.ParentFlightPlan.SetMapElements();
                }
                catch
                {
                    // No op
                }
               finally
                {
                    // Set even when an exception was swallowed above.
                    e.Handled = true;
                }
                // Reset stops and zeroes the timer, so a mouse-up without a matching mouse-down
                // falls into neither branch.
                stopwatch.Reset();
            }
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= MouseLeftButtonDown;
            AssociatedObject.MouseLeftButtonUp -= MouseLeftButtonUp;
            base.OnDetaching();
        }

        private void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // No drag starts in measure mode, without a waypoint, or when the waypoint's flight
            // plan is not the current one.
            if (MapView.MeasureMode || waypoint == null || !waypoint.ParentFlightPlan.IsCurrent) return;

            FrameworkElement originalSource = sender as FrameworkElement;
            if (originalSource != null)
            {
                RadMap map = (RadMap)originalSource.FindParentOfType<RadMap>();

                if (map != null)
                {
                    // The copy taken before any movement is what mouse-up measures against and
                    // restores from.
                    waypoint.LocationBackup = waypoint.Location.Clone();

                    map.CaptureMouse();
                    MapView.DraggedElement = originalSource;
                    Point point = e.GetPosition(map);
                    Location location = MapLayer.GetLocation(originalSource);
                    MapView.StartLocation = Location.GetCoordinates(map, point);
                    // ShiftPoint ends up as the marker's pixel position minus the cursor's; with
                    // the marker at (100,50) and the cursor at (104,58), it is (-4,-8).
                    MapView.ShiftPoint = location.GetPoint(map);
                    MapView.ShiftPoint.X -= point.X;
                    MapView.ShiftPoint.Y -= point.Y;
                    MapView.IsDraggingStarted = true;
                    stopwatch.Restart();
                    e.Handled = true;
                }
            }
        }
    }
}
