using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using MapLayer = Telerik.Windows.Controls.Map.MapLayer;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// The members MapView's other pieces call: the handlers Map.xaml.cs subscribes, the message
    /// methods of the constructor, the drawing of radials and range rings, and the map's output.
    /// </summary>
    public partial class MapView
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        // Shared with MapWaypointDragDropBehavior (a waypoint drag it starts, this view moves and
        // ends) and MefLayerVirtualizationSource (no MEF labels while zooming).
        public static bool MeasureMode;
        public static FrameworkElement DraggedElement;
        public static bool IsDraggingStarted;
        public static Point ShiftPoint;
        public static Location StartLocation;
        public static bool mapZooming;

        private Flight currentFlight;
        private INavLocation nav1;
        private INavLocation nav2;
        private int nav1Obs;
        private int nav2Obs;
        private Ndb ndb1;
        private Ndb ndb2;
        private GeoLocation userAircraftLocation;
        private MapPolyline measureLine = new MapPolyline { Stroke = Brushes.Red, StrokeThickness = 2 };
        private bool showOverlays = true;
        private bool changingTheme;
        private bool rangeRingDragging;
        private readonly Dictionary<string, InformationLayer> kmlLayers = new Dictionary<string, InformationLayer>();

        private GeoLocation RangeRingCenter { get; set; }

        private MapViewModel Vm
        {
            get { return DataContext as MapViewModel; }
        }

        #region Map events

        /// <summary>
        /// Once the map is ready: the measure line joins its layer, the layers follow the view
        /// model, the timers get their work and the base map its provider.
        /// </summary>
        private void MapInitializeCompleted(object sender, EventArgs e)
        {
            xMeasureLayer.Items.Add(measureLine);
            BindToViewModel();
            zoomInTimer.Tick += (s, a) => Map.ZoomLevel = Math.Min(Map.ZoomLevel + 1, 20);
            zoomOutTimer.Tick += (s, a) => Map.ZoomLevel = Math.Max(Map.ZoomLevel - 1, 1);
            moveTimer.Tick += (s, a) =>
            {
                moveTimer.Stop();
                if (Vm != null)
                {
                    Vm.MapCenter = Map.Center;
                }
            };
            altitudeTimer.Tick += (s, a) =>
            {
                altitudeTimer.Stop();
                xUserAircraftAltitudeTextBlock.Visibility = Visibility.Collapsed;
                xFlightAircraftAltitudeTextBlock.Visibility = Visibility.Collapsed;
            };
            SetMiniMapProvider();
        }

        /// <summary>
        /// Plus and minus zoom in and out while held; Escape ends a measurement.
        /// </summary>
        private void MapKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Add || e.Key == Key.OemPlus)
            {
                zoomInTimer.Start();
            }
            else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
            {
                zoomOutTimer.Start();
            }
            else if (e.Key == Key.Escape && MeasureMode)
            {
                measureFollowMouse = false;
            }
        }

        private void MapKeyUp(object sender, KeyEventArgs e)
        {
            zoomInTimer.Stop();
            zoomOutTimer.Stop();
        }

        /// <summary>
        /// The view model loads what the map shows besides the database layers (world cameras,
        /// weather) the first time the map is shown.
        /// </summary>
        private void MapLoaded(object sender, RoutedEventArgs e)
        {
            if (Vm != null)
            {
                Vm.LoadWorldCamerasAndWeather();
            }
        }

        private void MapUnloaded(object sender, RoutedEventArgs e)
        {
            zoomInTimer.Stop();
            zoomOutTimer.Stop();
        }

        /// <summary>
        /// A click is the location the map's commands act on; a runway, parking or helipad clicked
        /// on the map is selected in the airports pane.
        /// </summary>
        private void MapMapMouseClick(object sender, MapMouseRoutedEventArgs e)
        {
            if (Vm != null)
            {
                Vm.MapClickLocation = e.Location;
            }

            var element = Mouse.DirectlyOver as FrameworkElement;
            var tag = element == null ? null : element.Tag;
            if (tag is Runway)
            {
                Messenger.Default.Send(new SetSelectedRunwayMessage(this, (Runway)tag));
            }
            else if (tag is Parking)
            {
                Messenger.Default.Send(new SetSelectedParkingMessage(this, (Parking)tag));
            }
            else if (tag is Helipad)
            {
                Messenger.Default.Send(new SetSelectedHelipadMessage(this, (Helipad)tag));
            }
        }

        /// <summary>
        /// With "zoom in/out" on, a double click zooms in on the clicked point.
        /// </summary>
        private void MapMapMouseDoubleClick(object sender, MapMouseRoutedEventArgs e)
        {
            if (zoomInOut && !MeasureMode)
            {
                Map.Center = e.Location;
                Map.ZoomLevel = Math.Min(Map.ZoomLevel + 1, 20);
            }
        }

        /// <summary>
        /// In measure mode each click fixes a point of the line and a double click ends it.
        /// </summary>
        private void Map_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            clickCount = e.ClickCount;
            if (!MeasureMode)
            {
                return;
            }

            var location = Location.GetCoordinates(Map, e.GetPosition(Map));
            if (clickCount == 2)
            {
                measureFollowMouse = false;
            }
            else
            {
                if (!measureFollowMouse)
                {
                    measureLine.Points.Clear();
                    measureFollowMouse = true;
                }

                // The first click adds the start and the point that follows the mouse.
                if (measureLine.Points.Count == 0)
                {
                    measureLine.Points.Add(location);
                }
                measureLine.Points.Add(location);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Ends a drag: a waypoint marker gets the button release its behavior waits for, a range
        /// ring centre stays where it was dropped.
        /// </summary>
        private void MapMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (rangeRingDragging)
            {
                xRangeRingCenterMouseUp(sender, e);
            }

            if (!IsDraggingStarted)
            {
                return;
            }

            IsDraggingStarted = false;
            Map.ReleaseMouseCapture();
            if (DraggedElement != null)
            {
                DraggedElement.RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, e.Timestamp, MouseButton.Left) { RoutedEvent = UIElement.MouseLeftButtonUpEvent });
                DraggedElement = null;
            }
        }

        /// <summary>
        /// Moves what is being dragged (a waypoint marker keeps its grab offset, the range ring
        /// centre) and lets the measure line's last point follow the mouse.
        /// </summary>
        private async void MapMouseMove(object sender, MouseEventArgs e)
        {
            var point = e.GetPosition(Map);
            if (IsDraggingStarted && DraggedElement != null)
            {
                MapLayer.SetLocation(DraggedElement, Location.GetCoordinates(Map, new Point(point.X + ShiftPoint.X, point.Y + ShiftPoint.Y)));
            }
            else if (rangeRingDragging)
            {
                RangeRingCenter = (GeoLocation)Location.GetCoordinates(Map, point);
                await BuildRangeRings();
            }
            else if (MeasureMode && measureFollowMouse && measureLine.Points.Count > 1)
            {
                measureLine.Points[measureLine.Points.Count - 1] = Location.GetCoordinates(Map, point);
            }
        }

        /// <summary>
        /// The map's commands (move aircraft here, add placemark…) act on the right-clicked point.
        /// </summary>
        private void MapMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Vm != null)
            {
                Vm.MapClickLocation = Location.GetCoordinates(Map, e.GetPosition(Map));
            }
        }

        private async void MapMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            await FillMefMenuItemAsync(sender, e);
        }

        private void MapZoomChanging(object sender, EventArgs e)
        {
            mapZooming = true;
        }

        private void MapZoomChanged(object sender, EventArgs e)
        {
            mapZooming = false;
            if (Vm != null)
            {
                Vm.ZoomLevel = Map.ZoomLevel;
            }
            xNauticalMileScale.Update(Map.Center.Latitude, Map.ZoomLevel);
        }

        /// <summary>
        /// The view model learns the new centre once the map has stopped moving for a moment.
        /// </summary>
        private void MapCenterChanged(object sender, EventArgs e)
        {
            moveTimer.Stop();
            moveTimer.Start();
            xNauticalMileScale.Update(Map.Center.Latitude, Map.ZoomLevel);
        }

        /// <summary>
        /// A layer shown or hidden (or a null sender: UpdateMapImage) redraws the map, except
        /// while the overlays are hidden together or the theme changes.
        /// </summary>
        private void VisualizationLayerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (changingTheme || !showOverlays || Map == null)
            {
                return;
            }

            Map.InvalidateVisual();
        }

        /// <summary>
        /// The shape drawn for an airspace or ILS knows the item it came from (the "Tag" the layer
        /// sources store) and shows its tooltip.
        /// </summary>
        private void MapShapeVisualizationCreated(object sender, MapShapeOperationEventArgs e)
        {
            if (e.Visualization == null || e.ShapeData == null || e.ShapeData.ExtendedData == null)
            {
                return;
            }

            var item = e.ShapeData.ExtendedData.GetValue("Tag");
            e.Visualization.Tag = item;
            if (item is IToolTip)
            {
                e.Visualization.ToolTip = ((IToolTip)item).ToolTip;
            }
        }

        private void MapShapeVisualizationRemoved(object sender, MapShapeOperationEventArgs e)
        {
            if (e.Visualization != null)
            {
                e.Visualization.Tag = null;
                e.Visualization.ToolTip = null;
            }
        }

        private void xMapContextMenuOpening(object sender, RadRoutedEventArgs e)
        {
            // No menu while something is dragged or measured.
            if (IsDraggingStarted || rangeRingDragging || MeasureMode)
            {
                e.Handled = true;
            }
        }

        #endregion

        #region Range ring, radials, aircraft and layer events

        private void xRangeRingCenterMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            rangeRingDragging = true;
            Map.CaptureMouse();
            e.Handled = true;
        }

        private void xRangeRingCenterMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (rangeRingDragging)
            {
                rangeRingDragging = false;
                Map.ReleaseMouseCapture();
                e.Handled = true;
            }
        }

        /// <summary>
        /// The wheel on the ring's centre changes its range by 1 NM (Ctrl 5, Shift 10).
        /// </summary>
        private async void xRangeRingCenterMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Messenger.Default.Send(new RequestRangeRingRangeMessage(this, range => rangeRingRange = range));
            rangeRingRange = (rangeRingRange + (e.Delta > 0 ? 1 : -1) * WheelStep(1, 5, 10)).Limit(1, 1000);
            Messenger.Default.Send(new RangeRingRangeMessage(this, rangeRingRange));
            await BuildRangeRings();
            e.Handled = true;
        }

        private void ApproachInformationLayerTargetUpdated(object sender, DataTransferEventArgs e)
        {
            BringElementsIntoView(ApproachInformationLayer.Items.OfType<object>());
        }

        private void TransitionInformationLayerTargetUpdated(object sender, DataTransferEventArgs e)
        {
            BringElementsIntoView(TransitionInformationLayer.Items.OfType<object>());
        }

        private void MissedApproachInformationLayerTargetUpdated(object sender, DataTransferEventArgs e)
        {
            BringElementsIntoView(MissedApproachInformationLayer.Items.OfType<object>());
        }

        private void SelectedFlightPlanInformationLayerTargetUpdated(object sender, DataTransferEventArgs e)
        {
            BringElementsIntoView(SelectedFlightPlanInformationLayer.Items.OfType<object>());
        }

        private void RequestedFlightPlanInformationLayerTargetUpdated(object sender, DataTransferEventArgs e)
        {
            BringElementsIntoView(RequestedFlightPlanInformationLayer.Items.OfType<object>());
        }

        /// <summary>
        /// The wheel on a VOR's centre turns its OBS by 1 degree (Ctrl 5, Shift 10); the radio
        /// stack and the map's view model hear the new course.
        /// </summary>
        private void xNav1CenterMouseWheel(object sender, MouseWheelEventArgs e)
        {
            nav1Obs = TurnObs(nav1Obs, e.Delta);
            BuildNav1Radial();
            Messenger.Default.Send(new NavChangedMessage(this, 1, nav1, nav1Obs));
            e.Handled = true;
        }

        private void xNav2CenterMouseWheel(object sender, MouseWheelEventArgs e)
        {
            nav2Obs = TurnObs(nav2Obs, e.Delta);
            BuildNav2Radial();
            Messenger.Default.Send(new NavChangedMessage(this, 2, nav2, nav2Obs));
            e.Handled = true;
        }

        /// <summary>
        /// Shown again, the user aircraft is put at its last known place.
        /// </summary>
        private void xUserAircraftInformationLayerLayerIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if ((bool)e.NewValue && userAircraftLocation != null)
            {
                PlaceUserAircraft();
            }
        }

        /// <summary>
        /// The wheel on the user aircraft climbs or descends it in the simulator by 100 ft (Ctrl
        /// 500, Shift 1000) and shows its altitude for a few seconds.
        /// </summary>
        private async void xUserAircraftMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            if (Vm == null || SimConnectService.simConnectService == null)
            {
                return;
            }

            xUserAircraftAltitudeTextBlock.Visibility = Visibility.Visible;
            altitudeTimer.Stop();
            altitudeTimer.Start();
            await SimConnectService.simConnectService.SetAltitudeAsync(Vm.UserAircraftAltitudeInFeet + (e.Delta > 0 ? 1 : -1) * WheelStep(100, 500, 1000));
        }

        /// <summary>
        /// A double click on the user aircraft locks the map's centre on it.
        /// </summary>
        private void xUserAircraftMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                Messenger.Default.Send(new MapCenterLockModeChangedMessage(this, MapCenterLockModes.Locked));
            }
            e.Handled = true;
        }

        private void xUserAircraftMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A click on the aircraft is no click on the map (no measure point, no drag end).
            e.Handled = !IsDraggingStarted;
        }

        /// <summary>
        /// A double click on the flight's aircraft centres the map on it.
        /// </summary>
        private void xFlightImageMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2 && currentFlight != null && currentFlight.Aircraft != null && currentFlight.Aircraft.FlightData != null)
            {
                Map.Center = currentFlight.Aircraft.FlightData.DateTimeLocation.Location;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The wheel on the flight's aircraft changes the flight's altitude by 100 ft (Ctrl 500,
        /// Shift 1000) and shows it for a few seconds.
        /// </summary>
        private void xFlightImageMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            if (currentFlight == null || currentFlight.Aircraft == null || currentFlight.Aircraft.FlightData == null)
            {
                return;
            }

            var location = currentFlight.Aircraft.FlightData.DateTimeLocation.Location;
            currentFlight.Aircraft.FlightData.DateTimeLocation.Location = new GeoLocation(location.Latitude, location.Longitude, Math.Max(0, location.Altitude + (e.Delta > 0 ? 1 : -1) * WheelStep(100, 500, 1000) / 3.2808399));
            currentFlight.IsDirty = true;
            xFlightAircraftAltitudeTextBlock.Visibility = Visibility.Visible;
            altitudeTimer.Stop();
            altitudeTimer.Start();
        }

        #endregion

        #region Message methods

        /// <summary>
        /// The user aircraft moves to its new place; a locked or following map moves with it.
        /// </summary>
        private void ProcessNewUserAircraftData(UserAircraftDataChangedMessage message)
        {
            var aircraft = message.Aircraft;
            if (aircraft == null || aircraft.FlightData == null || aircraft.FlightData.DateTimeLocation == null)
            {
                return;
            }

            userAircraftLocation = aircraft.FlightData.DateTimeLocation.Location;
            PlaceUserAircraft();
            xUserAircraft.RenderTransformOrigin = new Point(0.5, 0.5);
            xUserAircraft.RenderTransform = new RotateTransform(aircraft.FlightData.Heading);

            if (centerLock == MapCenterLockModes.Locked || (centerLock == MapCenterLockModes.Follow && !new LocationRect(Location.GetCoordinates(Map, new Point(0, 0)), Location.GetCoordinates(Map, new Point(Map.ActualWidth, Map.ActualHeight))).Contains(userAircraftLocation)))
            {
                Map.Center = userAircraftLocation;
            }
        }

        private void SetMapCenter(MapCenterChangedMessage message)
        {
            if (message.NewCenter != null)
            {
                Map.Center = message.NewCenter;
            }
        }

        private void RecenterMap(RecenterMapMessage message)
        {
            if (userAircraftLocation != null)
            {
                Map.Center = userAircraftLocation;
            }
        }

        /// <summary>
        /// The view model changes its tile provider on the same message, so the map takes it
        /// after the message is handled.
        /// </summary>
        private void ChangeMapProvider(MapViewModeChangedMessage message)
        {
            Dispatcher.BeginInvoke(new Action(SetMiniMapProvider));
        }

        private void ShowHideKmlLayer(ShowKmlLayerMessage message)
        {
            InformationLayer layer;
            if (message.LayerName != null && kmlLayers.TryGetValue(message.LayerName, out layer))
            {
                layer.Visibility = message.Show ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void ClearKmlLayers(ClearKmlLayersMessage message)
        {
            foreach (var fileName in message.KmlFiles)
            {
                InformationLayer layer;
                if (kmlLayers.TryGetValue(fileName, out layer))
                {
                    Map.Items.Remove(layer);
                    kmlLayers.Remove(fileName);
                }
            }
        }

        /// <summary>
        /// Reads a .kml (or the first .kml of a .kmz) into a layer of its own, named by the file,
        /// and has the view model list it in the KML menu.
        /// </summary>
        private void OpenKmlFile(OpenKmlFileMessage message)
        {
            if (kmlLayers.ContainsKey(message.FileName))
            {
                ShowHideKmlLayer(new ShowKmlLayerMessage(this, message.FileName, true));
                return;
            }

            try
            {
                List<FrameworkElement> elements;
                using (var stream = KmlFile.Open(message.FileName))
                {
                    if (stream == null)
                    {
                        AlertDialog.Alert($"Unable to open file: {message.FileName}");
                        return;
                    }
                    elements = KmlReader.Read(stream);
                }

                var layer = new InformationLayer();
                foreach (var element in elements)
                {
                    layer.Items.Add(element);
                }
                Map.Items.Add(layer);
                kmlLayers[message.FileName] = layer;
                Messenger.Default.Send(new AddKmlFileToMenuMessage(this, message.FileName, message.IsFtx));
            }
            catch (Exception ex)
            {
                logger.Trace($"Unable to open file: {message.FileName}", ex);
                AlertDialog.Alert($"Unable to open file: {message.FileName}");
            }
        }

        private void BringIntoView(MapBringIntoViewMessage message)
        {
            if (message.Location != null)
            {
                Map.Center = message.Location;
                Map.ZoomLevel = MaxZoomLevel;
            }
        }

        /// <summary>
        /// The selected, active or requested plan of the current flight fills the map.
        /// </summary>
        private void CenterOnFlightPlan(MapCenterOnFlightPlanMessage message)
        {
            FlightPlan flightPlan = null;
            if (message.FlightPlanType == FlightPlanTypes.Selected)
            {
                flightPlan = Vm == null ? null : Vm.SelectedFlightPlan;
            }
            else if (currentFlight != null)
            {
                flightPlan = message.FlightPlanType == FlightPlanTypes.Active ? currentFlight.ActiveFlightPlan : currentFlight.RequestedFlightPlan;
            }

            if (flightPlan != null)
            {
                BringIntoView(flightPlan.Waypoints.Select(x => (Location)x.Location));
            }
        }

        private void CenterOnFpsTrail(MapCenterOnFpsTrailMessage message)
        {
            if (message.FpsTrail != null)
            {
                BringIntoView(message.FpsTrail.SelectMany(x => new[] { x.Point1, x.Point2 }));
            }
        }

        #endregion

        #region Layers

        /// <summary>
        /// The base map shows the view model's tile provider.
        /// </summary>
        private void SetMiniMapProvider()
        {
            if (Vm != null && Vm.TileProvider != null && Map.Provider != Vm.TileProvider)
            {
                Map.Provider = Vm.TileProvider;
            }
        }

        /// <summary>
        /// Gives every database layer the source that queries its region (again, after a new
        /// database or theme).
        /// </summary>
        private void CreateMapLayersVirtualizationSources()
        {
            xGraticuleLayer.VirtualizationSource = new GraticuleLayerVirtualizationSource();
            xMefLayer.VirtualizationSource = new MefLayerVirtualizationSource();
            xAirspacesALayer.VirtualizationSource = new AirspaceLayerVirtualizationSource(BoundaryTypes.ClassA);
            xAirspacesCenterLayer.VirtualizationSource = new AirspaceCenterLayerVirtualizationSource();
            xAirspacesELayer.VirtualizationSource = new AirspaceELayerVirtualizationSource();
            xAirspacesGLayer.VirtualizationSource = new AirspaceGLayerVirtualizationSource();
            xAirspacesDLayer.VirtualizationSource = new AirspaceDLayerVirtualizationSource();
            xAirspacesCLayer.VirtualizationSource = new AirspaceCLayerVirtualizationSource();
            xAirspacesBLayer.VirtualizationSource = new AirspaceBLayerVirtualizationSource();
            xAirspacesFLayer.VirtualizationSource = new AirspaceFLayerVirtualizationSource();
            xAirspacesMoaLayer.VirtualizationSource = new AirspaceMoaLayerVirtualizationSource();
            xAirspacesRestrictedLayer.VirtualizationSource = new AirspaceRestrictedLayerVirtualizationSource();
            xAirspacesProhibitedLayer.VirtualizationSource = new AirspaceProhibitedLayerVirtualizationSource();
            xAirspacesWarningLayer.VirtualizationSource = new AirspaceWarningLayerVirtualizationSource();
            xAirspacesAlertLayer.VirtualizationSource = new AirspaceAlertLayerVirtualizationSource();
            xAirspacesDangerLayer.VirtualizationSource = new AirspaceDangerLayerVirtualizationSource();
            xAirspacesNationalParkLayer.VirtualizationSource = new AirspaceNationalParkLayerVirtualizationSource();
            xAirspacesModeCLayer.VirtualizationSource = new AirspaceModeCLayerVirtualizationSource();
            xAirspacesRadarLayer.VirtualizationSource = new AirspaceRadarLayerVirtualizationSource();
            xAirspacesTrainingLayer.VirtualizationSource = new AirspaceTrainingLayerVirtualizationSource();
            xTaxiWaysLayer.VirtualizationSource = new TaxiWayLayerVirtualizationSource();
            xTaxiWaysTextLayer.VirtualizationSource = new TaxiWayTextLayerVirtualizationSource();
            xJetAirwaysLayer.VirtualizationSource = new JetAirwayLayerVirtualizationSource();
            xJetAirwaysAnnotationLayer.VirtualizationSource = new JetAirwayAnnotationLayerVirtualizationSource();
            xVictorAirwaysLayer.VirtualizationSource = new VictorAirwayLayerVirtualizationSource();
            xVictorAirwaysAnnotationLayer.VirtualizationSource = new VictorAirwayAnnotationLayerVirtualizationSource();
            xVorsLayer.VirtualizationSource = new VorLayerVirtualizationSource();
            xIlssLayer.VirtualizationSource = new IlsLayerVirtualizationSource();
            xIlssHeadingLayer.VirtualizationSource = new IlsHeadingLayerVirtualizationSource();
            xNdbsLayer.VirtualizationSource = new NdbLayerVirtualizationSource();
            xRunwaysLayer.VirtualizationSource = new RunwayLayerVirtualizationSource();
            xParkingsLayer.VirtualizationSource = new ParkingLayerVirtualizationSource();
            xHelipadsLayer.VirtualizationSource = new HelipadLayerVirtualizationSource();
            xAirportsLayer.VirtualizationSource = new AirportLayerVirtualizationSource();
            xWaypointsUnnamedLayer.VirtualizationSource = new WaypointUnNamedLayerVirtualizationSource();
            xWaypointsNamedLayer.VirtualizationSource = new WaypointNamedLayerVirtualizationSource();
            xMarkersLayer.VirtualizationSource = new MarkerLayerVirtualizationSource();
        }

        /// <summary>
        /// Before the database is rebuilt no layer may query it.
        /// </summary>
        private void RemoveMapLayersVirtualizationSources()
        {
            foreach (var layer in Map.Items.OfType<VisualizationLayer>())
            {
                layer.VirtualizationSource = null;
                layer.ItemsSource = null;
            }
        }

        /// <summary>
        /// The layers show and hide with the view model's switches and show its collections.
        /// </summary>
        private void BindToViewModel()
        {
            var visibility = new BooleanToVisibilityConverter();
            var visible = new Dictionary<FrameworkElement, string>
            {
                { xTimeZonestLayer, "TimeZonesVisible" }, { xDayNightLayer, "DayNightVisible" }, { xGraticuleLayer, "GraticuleVisible" },
                { xWeatherStationsLayer, "WeatherStationsVisible" }, { xActiveSkyWindLayer, "ActiveSkyWindVisible" }, { xActiveSkyTemperatureLayer, "ActiveSkyTemperatureVisible" },
                { xMefLayer, "MefVisible" }, { xAirspacesALayer, "AirspacesAVisible" }, { xAirspacesCenterLayer, "AirspacesCenterVisible" },
                { xAirspacesELayer, "AirspacesEVisible" }, { xAirspacesGLayer, "AirspacesGVisible" }, { xAirspacesDLayer, "AirspacesDVisible" },
                { xAirspacesCLayer, "AirspacesCVisible" }, { xAirspacesBLayer, "AirspacesBVisible" }, { xAirspacesFLayer, "AirspacesFVisible" },
                { xAirspacesMoaLayer, "AirspacesMoaVisible" }, { xAirspacesRestrictedLayer, "AirspacesRestrictedVisible" }, { xAirspacesProhibitedLayer, "AirspacesProhibitedVisible" },
                { xAirspacesWarningLayer, "AirspacesWarningVisible" }, { xAirspacesAlertLayer, "AirspacesAlertVisible" }, { xAirspacesDangerLayer, "AirspacesDangerVisible" },
                { xAirspacesNationalParkLayer, "AirspacesNationalParkVisible" }, { xAirspacesModeCLayer, "AirspacesModeCVisible" }, { xAirspacesRadarLayer, "AirspacesRadarVisible" },
                { xAirspacesTrainingLayer, "AirspacesTrainingVisible" }, { RangeRingLayer, "RangeRingVisible" }, { ApproachInformationLayer, "SelectedApproachVisible" },
                { TransitionInformationLayer, "SelectedTransitionVisible" }, { MissedApproachInformationLayer, "MissedApproachVisible" }, { xTaxiWaysLayer, "TaxiWaysVisible" },
                { xTaxiWaysTextLayer, "TaxiWaysVisible" }, { xJetAirwaysLayer, "JetAirwaysVisible" }, { xJetAirwaysAnnotationLayer, "JetAirwaysVisible" },
                { xVictorAirwaysLayer, "VictorAirwaysVisible" }, { xVictorAirwaysAnnotationLayer, "VictorAirwaysVisible" }, { xVorsLayer, "VorsVisible" },
                { xIlssLayer, "IlssVisible" }, { xIlssHeadingLayer, "IlssVisible" }, { xNdbsLayer, "NdbsVisible" }, { xRunwaysLayer, "RunwaysVisible" },
                { xParkingsLayer, "ParkingsVisible" }, { xHelipadsLayer, "HelipadsVisible" }, { xAirportsLayer, "AirportsVisible" },
                { xWaypointsUnnamedLayer, "WaypointsUnnamedVisible" }, { xWaypointsNamedLayer, "WaypointsNamedVisible" }, { xMarkersLayer, "MarkersVisible" },
                { xAiTrafficLayer, "AiAircraftVisible" }, { SelectedFlightPlanInformationLayer, "SelectedFlightPlanVisible" }, { ActiveFlightPlanInformationLayer, "ActiveFlightPlanVisible" },
                { RequestedFlightPlanInformationLayer, "RequestedFlightPlanVisible" }, { PlacemarksInformationLayer, "PlacemarksVisible" }, { WorldCamerasInformationLayer, "WorldCamerasVisible" },
                { FpsTrailInformationLayer, "FpsTrailVisible" }, { UserAircraftTrailInformationLayer, "TrailVisible" }, { xUserAircraftInformationLayerLayer, "UserAircraftVisible" },
                { xUserAircraftWindLayer, "UserAircraftWindVisible" }, { FlightInformationLayer, "FlightAircraftVisible" }
            };
            foreach (var pair in visible)
            {
                pair.Key.SetBinding(VisibilityProperty, new Binding(pair.Value) { Converter = visibility });
            }

            var items = new Dictionary<ItemsControl, string>
            {
                { xTimeZonestLayer, "TimeZoneElements" }, { ApproachInformationLayer, "ApproachElements" }, { TransitionInformationLayer, "TransitionElements" },
                { MissedApproachInformationLayer, "MissedApproachElements" }, { SelectedFlightPlanInformationLayer, "SelectedFlightPlan.MapElements" },
                { ActiveFlightPlanInformationLayer, "SelectedFlight.ActiveFlightPlan.MapElements" }, { RequestedFlightPlanInformationLayer, "SelectedFlight.RequestedFlightPlan.MapElements" },
                { PlacemarksInformationLayer, "Placemarks" }, { WorldCamerasInformationLayer, "WorldCameras" }, { xAiTrafficLayer, "AiAircraft" },
                { FpsTrailInformationLayer, "FpsTrail" }, { UserAircraftTrailInformationLayer, "UserAircraftTrail" }
            };
            foreach (var pair in items)
            {
                pair.Key.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(pair.Value) { NotifyOnTargetUpdated = true });
            }

            xNauticalMileScale.SetBinding(VisibilityProperty, new Binding("ScaleVisibility"));
            xUserAircraft.SetBinding(Image.SourceProperty, new Binding("UserAircraftImage"));
            xFlightImage.SetBinding(Image.SourceProperty, new Binding("FlightAircraftImage"));
        }

        #endregion

        #region Radials and rings

        /// <summary>
        /// NAV1's VOR with its radial (the OBS course, corrected by the station's magnetic
        /// variation) and the inverse radial, each drawn out to the station's range.
        /// </summary>
        private void BuildNav1Radial()
        {
            BuildRadial(nav1, nav1Obs, xNav1Layer, xNav1Center, xNav1Radial, xNav1InverseRadial, xNav1RadialText, xNav1InverseRadialText);
        }

        private void BuildNav2Radial()
        {
            BuildRadial(nav2, nav2Obs, xNav2Layer, xNav2Center, xNav2Radial, xNav2InverseRadial, xNav2RadialText, xNav2InverseRadialText);
        }

        private static void BuildRadial(INavLocation nav, int obs, InformationLayer layer, Ellipse center, MapLine radial, MapLine inverseRadial, TextBlock radialText, TextBlock inverseRadialText)
        {
            if (nav == null || nav.Location == null)
            {
                layer.Visibility = Visibility.Collapsed;
                return;
            }

            Location station = nav.Location;
            var course = obs - nav.MagneticVariation;
            var range = (nav.Range > 0 ? nav.Range : 50) * Constants.NMILE_TO_METER;
            MapLayer.SetLocation(center, station);
            radial.Point1 = inverseRadial.Point1 = station;
            radial.Point2 = station.BearingAndDistance(course, range);
            inverseRadial.Point2 = station.BearingAndDistance(course + 180, range);
            radialText.Text = $"R{obs:000}";
            inverseRadialText.Text = $"R{(obs + 180) % 360:000}";
            MapLayer.SetLocation(radialText, radial.Point2);
            MapLayer.SetLocation(inverseRadialText, inverseRadial.Point2);
            layer.Visibility = Visibility.Visible;
        }

        private void BuildNdb1()
        {
            BuildNdb(ndb1, xNdb1Layer, xNdb1Center);
        }

        private void BuildNdb2()
        {
            BuildNdb(ndb2, xNdb2Layer, xNdb2Center);
        }

        private static void BuildNdb(Ndb ndb, VisualizationLayer layer, FrameworkElement center)
        {
            if (ndb == null || ndb.Location == null)
            {
                layer.Visibility = Visibility.Collapsed;
                return;
            }

            MapLayer.SetLocation(center, ndb.Location);
            layer.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Rings of the view model's range and half of it (nautical miles) around the ring's
        /// centre (the user aircraft while none is set), each labelled at its north.
        /// </summary>
        private Task BuildRangeRings()
        {
            Messenger.Default.Send(new RequestRangeRingRangeMessage(this, range => rangeRingRange = range));
            Location center = RangeRingCenter ?? userAircraftLocation ?? (GeoLocation)Map.Center;
            var kilometres = rangeRingRange * 1.852;
            xRangeOuterRing.Data = new MapEllipseGeometry { Center = center, RadiusX = kilometres, RadiusY = kilometres };
            xRangeInnerRing.Data = new MapEllipseGeometry { Center = center, RadiusX = kilometres / 2, RadiusY = kilometres / 2 };
            MapLayer.SetLocation(xRangeRingCenter, center);
            xFullRangeText.Text = $"{rangeRingRange:0.#} NM";
            xHalfRangeText.Text = $"{rangeRingRange / 2:0.#} NM";
            MapLayer.SetLocation(xFullRangeText, center.BearingAndDistance(0, rangeRingRange * Constants.NMILE_TO_METER));
            MapLayer.SetLocation(xHalfRangeText, center.BearingAndDistance(0, rangeRingRange * 926));
            return Task.FromResult(0);
        }

        #endregion

        #region Output

        /// <summary>
        /// Prints the map as it is shown.
        /// </summary>
        private void Print()
        {
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() == true)
            {
                dialog.PrintVisual(Map, "SimLauncherX map");
            }
        }

        /// <summary>
        /// Saves the map as a PNG image, offered in the profile's flights folder.
        /// </summary>
        private void Save(Profile profile)
        {
            var dialog = new CommonSaveFileDialog { Title = "Save map", DefaultExtension = ".png" };
            dialog.Filters.Add(new CommonFileDialogFilter("PNG image", "*.png"));
            dialog.InitialDirectory = profile != null ? profile.FlightsPath : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.DefaultFileName = string.Format("Map {0:yy-MM-dd hh-mm-ss}", DateTime.Now);
            if (!dialog.ShowDialog().Equals(CommonFileDialogResult.Ok))
            {
                return;
            }

            try
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(RenderMap()));
                using (var stream = File.Create(dialog.FileName))
                {
                    encoder.Save(stream);
                }
            }
            catch (Exception ex)
            {
                logger.Trace($"Unable to save map to {dialog.FileName}", ex);
                AlertDialog.Alert($"Unable to save map to {dialog.FileName}");
            }
        }

        /// <summary>
        /// Copies the map as an image.
        /// </summary>
        private void ToClipboard()
        {
            Clipboard.SetImage(RenderMap());
        }

        private RenderTargetBitmap RenderMap()
        {
            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)Map.ActualWidth), Math.Max(1, (int)Map.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(Map);
            return bitmap;
        }

        #endregion

        #region Helpers

        private void PlaceUserAircraft()
        {
            MapLayer.SetLocation(xUserAircraft, userAircraftLocation);
            MapLayer.SetLocation(xUserAircraftAltitudeTextBlock, userAircraftLocation);
            MapLayer.SetLocation(xUserAircraftWind, userAircraftLocation);
        }

        /// <summary>
        /// The centre and the largest zoom level that shows all the locations (the map's width and
        /// height in 256-pixel tiles), kept within MinZoomLevel and MaxZoomLevel.
        /// </summary>
        private void BringIntoView(IEnumerable<Location> locations)
        {
            var list = locations.Where(x => !x.IsNull()).ToList();
            if (!list.Any() || centerLock == MapCenterLockModes.Locked)
            {
                return;
            }

            double north = list.Max(x => x.Latitude), south = list.Min(x => x.Latitude), east = list.Max(x => x.Longitude), west = list.Min(x => x.Longitude);
            Map.Center = new Location((north + south) / 2, (east + west) / 2);
            var span = Math.Max(Math.Max(east - west, (north - south) * 2), 1e-6);
            var zoom = (int)Math.Floor(Math.Log(360 * Math.Max(Map.ActualWidth, 256) / 256 / span, 2));
            Map.ZoomLevel = Math.Max(MinZoomLevel, Math.Min(MaxZoomLevel, zoom));
        }

        /// <summary>
        /// The locations of a layer's elements: points where MapLayer places them, the points of
        /// lines and polylines.
        /// </summary>
        private void BringElementsIntoView(IEnumerable<object> elements)
        {
            var locations = new List<Location>();
            foreach (var element in elements)
            {
                if (element is MapPolyline)
                {
                    locations.AddRange(((MapPolyline)element).Points);
                }
                else if (element is MapLine)
                {
                    locations.Add(((MapLine)element).Point1);
                    locations.Add(((MapLine)element).Point2);
                }
                else if (element is DependencyObject)
                {
                    locations.Add(MapLayer.GetLocation((DependencyObject)element));
                }
                else if (element is ILocation && ((ILocation)element).Location != null)
                {
                    locations.Add(((ILocation)element).Location);
                }
            }
            BringIntoView(locations);
        }

        private static double WheelStep(double step, double controlStep, double shiftStep)
        {
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                return controlStep;
            }
            return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ? shiftStep : step;
        }

        private static int TurnObs(int obs, int delta)
        {
            return ((obs + (delta > 0 ? 1 : -1) * (int)WheelStep(1, 5, 10)) % 360 + 360) % 360;
        }

        #endregion
    }
}
