/*
 * Code-behind for a flight plans view: a master grid lists flight plans, and the selected row's
 * details area holds a waypoints grid and a cartesian chart of the route profile. Messenger
 * messages trigger grid rebinds, rename editing, filter state and focus. Grid events validate
 * renames, guard waypoint deletion and reorder waypoints with F3/F4. Chart mouse handlers let the
 * user drag the cruising altitude line or single waypoints: each press captures the mouse on the
 * chart and attaches a MouseMove handler, and the matching release detaches it. The cached chart
 * and the dragged waypoint fields are the state that links press, move and release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls.GridView;
using System.Collections.ObjectModel;
using System.Windows.Data;
using Telerik.Windows.Controls.ChartView;
using Telerik.Charting;
using System.Windows.Shapes;
using NLog;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    ///  Interaction logic for FlightPlansView
    /// </summary>
    public partial class FlightPlansView : UserControl
    {
        /// <summary>
        /// Casts DataContext directly, so it is null while DataContext is null and throws if
        /// DataContext holds another type.
        /// </summary>
        public FlightPlansViewModel Vm => (FlightPlansViewModel)DataContext;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Cached chart from the selected row's details area. It is cleared on
        /// FlightPlanChangedMessage, looked up again on every master selection change, and fetched
        /// lazily by the mouse handlers when it is null.
        /// </summary>
        private RadCartesianChart chart;
        /// <summary>
        /// Flag flipped each time a file name edit passes validation; it decides whether
        /// FlightPlanTitleChangedMessage is sent.
        /// </summary>
        private bool validating = false;
        /// <summary>
        /// Waypoint being dragged on the chart. It is set on press only for draggable waypoint
        /// types and cleared on the chart-wide mouse release.
        /// </summary>
        private Waypoint draggedWaypoint;
        /// <summary>
        /// Chart point under the dragged ellipse, taken from the ellipse's Tag; its YValue moves
        /// the point on screen while the drag runs.
        /// </summary>
        private ScatterDataPoint draggedScatterDataPoint;

        public FlightPlansView()
        {
            this.InitializeComponent();
            // The master grid and each waypoints grid (see the Initialized handler) use the same
            // custom keyboard command provider.
            xRadGridViewFlightPlans.KeyboardCommandProvider = new GridCustomKeyboardCommandProvider(xRadGridViewFlightPlans);

            // Register to messages
            Messenger.Default.Register<ThemeChangedMessage>(this, ThemeChanged);
            // Clears the cached chart, so the next handler that needs it looks it up again from
            // the rebound grid.
            Messenger.Default.Register<FlightPlanChangedMessage>(this, (message) =>
            {
                chart = null;
                xRadGridViewFlightPlans.Rebind();
            });
            Messenger.Default.Register<RebindWaypointsMessage>(this, _ =>
            {
                RebindWaypoints();
            });
            Messenger.Default.Register<RenameFlightPlanMessage>(this, message =>
            {
                xRadGridViewFlightPlans.BeginEdit();
            });
            // Filter messages can come from any grid, so this handler only acts when the message
            // names this view's master grid.
            Messenger.Default.Register<CustomFilterChangedMessage>(this, message =>
            {
                if (message.Grid != null && message.Grid == this.xRadGridViewFlightPlans)
                {
                    if (xRadGridViewFlightPlans.SelectedItem != null)
                    {
                        xRadGridViewFlightPlans.ScrollIntoView(xRadGridViewFlightPlans.SelectedItem);
                    }
                    if (this.Vm != null)
                    {
                        // Any filter value that is not null, empty or whitespace counts as an
                        // active custom filter.
                        Vm.HasCustomFilter = !string.IsNullOrWhiteSpace(message.FilterValue);
                    }
                }
            });

            Messenger.Default.Register<PaneActivatedMessage>(this, message =>
            {
                if (message.NewPane == PaneTypes.FlightPlans)
                {
                    this.xRadGridViewFlightPlans.Focus();
                }
            });
        }

        /// <summary>
        /// Refreshing the items view makes the waypoints grid re-read its rows. Nothing happens
        /// when no flight plan is selected or its details grid cannot be found.
        /// </summary>
        private void RebindWaypoints()
        {
            var grid = GetWaypointsGrid();
            if (grid != null)
            {
                grid.Items.Refresh();
            }
        }

        /// <summary>
        /// Recalculates the selected flight plan's route; the guard covers only a missing view
        /// model, not a missing selection.
        /// </summary>
        private async Task RefreshChart()
        {
            if (Vm != null)
            {
                await Vm.SelectedFlightPlan.CalculateRouteAsync();
            }
        }

        /// <summary>
        /// Walks from the selected item to its row container, then to the row's DetailsPresenter,
        /// and returns the first RadGridView inside the presenter's content. It returns null as
        /// soon as any step is missing, such as a row whose container has not been generated.
        /// </summary>
        private RadGridView GetWaypointsGrid()
        {
            var selectedItem = xRadGridViewFlightPlans.SelectedItem;
            if (selectedItem != null)
            {
                GridViewRow row = (GridViewRow)xRadGridViewFlightPlans.ItemContainerGenerator.ContainerFromItem(selectedItem);
                if (row != null)
                {
                    var presenter = row.FindChildByType<DetailsPresenter>();
                    if (presenter != null)
                    {
                        var contentControl = presenter.Content as DependencyObject;
                        if (contentControl != null)
                        {
                            return contentControl.FindChildByType<RadGridView>();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Follows the same path as GetWaypointsGrid but returns the first RadCartesianChart in the
        /// details content.
        /// </summary>
        private RadCartesianChart GetChart()
        {
            var selectedItem = xRadGridViewFlightPlans.SelectedItem;
            if (selectedItem != null)
            {
                GridViewRow row = (GridViewRow)xRadGridViewFlightPlans.ItemContainerGenerator.ContainerFromItem(selectedItem);
                if (row != null)
                {
                    var presenter = row.FindChildByType<DetailsPresenter>();
                    if (presenter != null)
                    {
                        var contentControl = presenter.Content as DependencyObject;
                        if (contentControl != null)
                        {
                            return contentControl.FindChildByType<RadCartesianChart>();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Registered for theme change messages in the constructor; receiving one has no effect.
        /// </summary>
        private void ThemeChanged(ThemeChangedMessage message)
        {
        }

        private void xRadGridViewFlightPlansTargetUpdated(object sender, DataTransferEventArgs e)
        {
        }

        /// <summary>
        /// Only the FileName column is validated; edits to every other column pass through
        /// untouched.
        /// </summary>
        private void xRadGridViewFlightPlansCellValidating(object sender, GridViewCellValidatingEventArgs e)
        {
            if (e.Cell.Column.UniqueName == "FileName")
            {
                // If the value has not changed, don't do anything...
                if (e.NewValue == e.OldValue)
                {
                    return;
                }

                // Check for empty file name
                if (string.IsNullOrWhiteSpace(e.NewValue as string))
                {
                    e.IsValid = false;
                    e.ErrorMessage = "The name of the flight plan cannot be empty";
                    return;
                }
                
                // Check for existing file name
                var sf = xRadGridViewFlightPlans.SelectedItem as FlightPlan;
                // Checks the new name against every other flight plan in the grid. The match is
                // exact and case-sensitive, so "ksea" does not clash with "KSEA".
                foreach (var item in xRadGridViewFlightPlans.Items)
                {
                    var ofp = item as FlightPlan;
                    if (ofp != null)
                    {
                        if (ofp != sf)
                        {
                            
                            if (ofp.FileName == e.NewValue.ToString())
                            {
                                e.IsValid = false;
                                e.ErrorMessage = $"Another flight plan exists with file name: {e.NewValue.ToString()}";
                                return;
                            }
                        }
                    }
                }

                // Check if new file can be saved
                if (!sf.SaveAs(e.NewValue.ToString()))
                {
                    e.IsValid = false;
                    e.ErrorMessage = $"Unable to save flight plan";
                    return;
                }

                // Send message
                if (!(validating = !validating))
                {
                    Messenger.Default.Send(new FlightPlanTitleChangedMessage(this));
                }
                e.IsValid = true;
            }
        }

        /// <summary>
        /// Only a single-row delete is allowed, and the row may not be the first or last waypoint,
        /// which hold the departure and destination airports. The waypoint is removed from the
        /// bound collection here and the grid is rebound. Every other case cancels the delete.
        /// </summary>
        private void xRadGridViewWaypointsDeleting(object sender, GridViewDeletingEventArgs e)
        {
            // Get deleted waypoint
            var deletedWaypoints = e.Items.ToList();
            if (deletedWaypoints == null || deletedWaypoints.Count != 1)
            {
                e.Cancel = true;
                return;
            }

            // Get datasource (flight plan waypoints collection)
            var grid = sender as RadGridView;
            if (grid != null)
            {
                var waypoints = grid.ItemsSource as ObservableCollection<Waypoint>;
                if (waypoints != null)
                {
                    // Don't allow first or last item to be removed
                    if (deletedWaypoints.Contains(waypoints.ElementAt(0)))
                    {
                        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot delete departure airport"));
                        e.Cancel = true;
                        return;
                    }
                    if (deletedWaypoints.Contains(waypoints.ElementAt(waypoints.Count - 1)))
                    {
                        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot delete destination airport"));
                        e.Cancel = true;
                        return;
                    }

                    // Delete waypoint
                    waypoints.Remove((Waypoint)deletedWaypoints[0]);
                    grid.Rebind();
                }
                else
                {
                    e.Cancel = true;
                    return;
                }
            }
            else
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// OriginalSource is used because the event can arrive from a nested grid. When the
        /// selection empties because the previously selected row went away, the grid scrolls to
        /// where that waypoint was.
        /// </summary>
        private void xRadGridViewWaypointsSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var waypointsGrid = e.OriginalSource as RadGridView;
            if (waypointsGrid != null)
            {
                if (waypointsGrid.SelectedItem == null && e.RemovedItems.Any() && e.RemovedItems[0] != null)
                {
                    // Ensure deleted waypoint is still in view by scrolling to previous location
                    waypointsGrid.ScrollIntoViewAsync(e.RemovedItems[0]);
                }
            }
        }

        /// <summary>
        /// F3 moves the selected waypoint up one place and F4 moves it down one place, but the
        /// first and last slots never change. With 5 waypoints (indices 0–4), F3 works for indices
        /// 2 and 3, and F4 works for indices 1 and 2.
        /// </summary>
        private void xRadGridViewWaypointsPreviewKeyUp(object sender, KeyEventArgs e)
        {
            var grid = sender as RadGridView;
            if (grid != null)
            {
                if (grid.SelectedItem != null)
                {
                    // Check for F3 and F4 keys to reorder items
                    if (e.Key == Key.F3 || e.Key == Key.F4)
                    {
                        var collection = grid.ItemsSource as ObservableCollection<Waypoint>;
                        if (collection != null)
                        {
                            var waypoint = grid.SelectedItem as Waypoint;
                            if (waypoint != null)
                            {
                                int index = collection.IndexOf(waypoint);

                                if (e.Key == Key.F3 && index > 1 && index < collection.Count - 1)
                                {
                                    collection.Move(index, index - 1);
                                    // The waypoint is selected again and the grid refocused after
                                    // Move, so repeated key presses keep acting on the same
                                    // waypoint.
                                    grid.SelectedItem = waypoint;
                                    grid.Focus();
                                    e.Handled = true;
                                }
                                else if (e.Key == Key.F4 && index > 0 && index < collection.Count - 2)
                                {
                                    collection.Move(index, index + 1);
                                    grid.SelectedItem = waypoint;
                                    grid.Focus();
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Refreshes the grid's items after a binding pushes a value back to its source, so rows
        /// bound to that value show the change.
        /// </summary>
        private void xRadGridViewWaypointsSourceUpdated(object sender, DataTransferEventArgs e)
        {
            var grid = sender as RadGridView;
            if (grid != null)
            {
                grid.Items.Refresh();
            }
        }

        /// <summary>
        /// Only the first newly selected chart point is used. Its data item is sent as the waypoint
        /// to select elsewhere.
        /// </summary>
        private void ChartSelectionBehaviorSelectionChanged(object sender, ChartSelectionChangedEventArgs e)
        {
            if (e.AddedPoints.Any())
            {
                var waypoint = (e.AddedPoints[0] as ScatterDataPoint).DataItem as Waypoint;
                if (waypoint != null)
                {
                    Messenger.Default.Send(new SetSelectedWaypointMessage(this, waypoint));
                }
            }
        }

        private void ScatterLineSeries_SourceUpdated(object sender, DataTransferEventArgs e)
        {
        }

        /// <summary>
        /// Pressing the cruising altitude line captures the mouse on the chart, so moves outside
        /// the annotation still report. DragCruisingAltitude then follows the pointer until a
        /// matching button-up handler detaches it.
        /// </summary>
        private void CartesianCustomLineAnnotationMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is CartesianCustomLineAnnotation)
            {
                if (chart == null)
                {
                    chart = GetChart();
                }
                chart.CaptureMouse();
                chart.MouseMove += DragCruisingAltitude;
            }
            else
            {
                logger.Trace($"Annotation not found");
            }
        }

        /// <summary>
        /// Converts the pointer position to chart data and uses the vertical value. The chart's
        /// DataContext is the flight plan whose cruising altitude changes.
        /// </summary>
        private void DragCruisingAltitude(object sender, MouseEventArgs e)
        {
            if (chart == null)
            {
                chart = GetChart();
            }

            var data = chart.ConvertPointToData(e.GetPosition(chart));
            if (data != null)
            {
                if (data.SecondValue != null)
                {
                    // Round
                    var value = (int)(Math.Round((double)data.SecondValue / 500) * 500);
                    var flightplan = chart.DataContext as FlightPlan;
                    if (flightplan != null)
                    {
                        // The property is assigned only when the snapped value changes, so small
                        // moves inside one 500 step do not set it again.
                        if (flightplan.CruisingAltitude != value)
                        {
                            flightplan.CruisingAltitude = value;
                        }
                    }
                }
            }
        }

        private void CartesianCustomLineAnnotationMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is CartesianCustomLineAnnotation)
            {
                if (chart == null)
                {
                    chart = GetChart();
                }
                chart.ReleaseMouseCapture();
                chart.MouseMove -= DragCruisingAltitude;
            }
        }

        private void xRadGridViewFlightPlansDataLoaded(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// After sorting, the selected flight plan may sit at a new position, so the grid scrolls
        /// back to it.
        /// </summary>
        private void xRadGridViewFlightPlansSorted(object sender, GridViewSortedEventArgs e)
        {
            if (this.xRadGridViewFlightPlans.SelectedItem != null)
            {
                this.xRadGridViewFlightPlans.ScrollIntoView(this.xRadGridViewFlightPlans.SelectedItem);
            }
        }

        private void xRadGridViewFlightPlansLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void xRadGridViewFlightPlansSelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            if (this.xRadGridViewFlightPlans.SelectedItem != null)
            {
                // If selecting a new item
                if (e.AddedItems.Any(x => x.GetType() == typeof(FlightPlan)))
                {
                    this.xRadGridViewFlightPlans.ScrollIntoView(this.xRadGridViewFlightPlans.SelectedItem);
                }
            }

            // Refresh visual tree of chart
            this.chart = this.GetChart();
            if (this.chart != null)
            {
                this.chart.InvalidateVisual();
            }
        }

        /// <summary>
        /// Each waypoints grid created in a details area gets the same keyboard command provider as
        /// the master grid.
        /// </summary>
        private void xRadGridViewWaypointsInitialized(object sender, EventArgs e)
        {
            var grid = sender as RadGridView;
            if (grid != null)
            {
                grid.KeyboardCommandProvider = new GridCustomKeyboardCommandProvider(grid);
            }
        }

        private void ChartWaypointMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var ellipse = sender as Ellipse;
            if (ellipse != null)
            {
                this.draggedScatterDataPoint = ellipse.Tag as ScatterDataPoint;
                if (this.draggedScatterDataPoint != null)
                {
                    this.draggedWaypoint = this.draggedScatterDataPoint.DataItem as Waypoint;
                    // Waypoints of type A, Adep and Ades cannot be dragged. For these the waypoint
                    // field is cleared, so the chart-wide release handler does not finish a
                    // waypoint drag.
                    if (this.draggedWaypoint != null && this.draggedWaypoint.Type != WaypointTypes.A && this.draggedWaypoint.Type != WaypointTypes.Adep && this.draggedWaypoint.Type != WaypointTypes.Ades)
                    {
                        if (this.chart == null)
                        {
                            this.chart = this.GetChart();
                        }
                        this.chart.CaptureMouse();
                        this.chart.MouseMove += this.ChartWaypointDragAltitude;
                    }
                    else
                    {
                        this.draggedWaypoint = null;
                    }
                }
            }
        }

        /// <summary>
        /// Runs on each mouse move while a waypoint drag is active. It also runs once more on
        /// release, with the release position, to set the final altitude.
        /// </summary>
        private void ChartWaypointDragAltitude(object sender, MouseEventArgs e)
        {
            if (this.chart == null)
            {
                this.chart = this.GetChart();
            }

            // Get new altitude of waypoint
            var position = e.GetPosition(this.chart);
            var data = this.chart.ConvertPointToData(position);
            if (data != null)
            {
                if (data.SecondValue != null)
                {
                    // Round to nearest 100 feet
                    var newAltitude = (int)(Math.Round((double)data.SecondValue / 100) * 100);

                    if (this.draggedScatterDataPoint != null)
                    {
                        // Setting YValue moves the point on the chart immediately, before the
                        // route is recalculated.
                        this.draggedScatterDataPoint.YValue = newAltitude;

                        if (this.draggedWaypoint != null)
                        {
                            this.draggedWaypoint.Altitude = newAltitude;
                        }

                        // The annotation named "WaypointAnnotation" follows the drag only when its
                        // horizontal value exactly equals the dragged point's X value.
                        var customAnnotation = this.chart.Annotations.FirstOrDefault(x => x.Name == "WaypointAnnotation") as CartesianCustomAnnotation;
                        if (customAnnotation != null)
                        {
                            if ((double)customAnnotation.HorizontalValue == this.draggedScatterDataPoint.XValue)
                            {
                                customAnnotation.VerticalValue = newAltitude;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// An async void event handler. Everything up to the first incomplete await runs before
        /// control returns to the caller, so the drag fields are still set for those steps. The
        /// route is recalculated before the waypoints grid refreshes, so the grid shows the new
        /// results.
        /// </summary>
        private async void ChartWaypointMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Calculate final value
            this.ChartWaypointDragAltitude(sender, e);

            if (this.chart == null)
            {
                this.chart = this.GetChart();
            }

            this.chart.ReleaseMouseCapture();
            this.chart.MouseMove -= this.ChartWaypointDragAltitude;
            if (this.draggedScatterDataPoint != null)
            {
                // The released point is marked selected. This may raise the chart selection
                // handler, which sends the waypoint as the current selection.
                this.draggedScatterDataPoint.IsSelected = true;
            }

            await this.RefreshChart();
            this.RebindWaypoints();
        }

        /// <summary>
        /// Any committed waypoint cell edit recalculates the selected flight plan's route.
        /// </summary>
        private async void xRadGridViewWaypointsCellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Recalculate flight plan with new waypoint
            await this.RefreshChart();
        }

        /// <summary>
        /// Chart-wide button release. It releases capture and detaches the cruising altitude
        /// handler whichever drag was running, and it finishes a waypoint drag if one is in
        /// progress.
        /// </summary>
        private void xElevationChartMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.chart == null)
            {
                this.chart = this.GetChart();
            }

            this.chart.ReleaseMouseCapture();
            this.chart.MouseMove -= DragCruisingAltitude;


            if (this.draggedWaypoint != null)
            {
                this.ChartWaypointMouseLeftButtonUp(sender, e);
            }

            // Cleared only after ChartWaypointMouseLeftButtonUp has returned from its synchronous
            // part, which uses both fields before its first await.
            this.draggedWaypoint = null;
            this.draggedScatterDataPoint = null;
        }

        private void xRadGridViewFlightPlans_ToolTipClosing(object sender, ToolTipEventArgs e)
        {
        }
    }
}
