/*
 * Builds the map view in code: a grid holding a RadMap, with every layer appended to Map.Items in
 * a fixed order that sets how the layers stack. AddLayer appends a layer and can hook
 * VisualizationLayerIsVisibleChanged to it, and AddShapeLayer also wires shape visualization
 * events before delegating to AddLayer. Layers that show data items get DataTemplates from
 * ItemTemplate, whose ellipses bind their location and carry the item in Tag for the behaviours
 * attached on Loaded. InitializeComponent must run before anything else: AddLayer reads Map and
 * AddMenuItem reads xMapContextMenu, so each needs its field assigned first.
 */
#region Usings
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Common.Behaviors;
using DorneZa.SimLauncherX.Common.UserControls;
using CommonServiceLocator;
using NLog;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.DragDrop;
using Cursors = System.Windows.Input.Cursors;
#endregion
namespace DorneZa.SimLauncherX.Views {
public partial class MapView : UserControl {

#region Enums

#endregion

#region Properties

/// <summary>
/// All of these fields stay null until InitializeComponent runs, and that method assigns each of
/// them exactly once.
/// </summary>
internal Grid xMapGrid;
/// <summary>
/// Assigned before any layer is created, because AddLayer adds to Map.Items and would fail on a
/// null Map.
/// </summary>
internal RadMap Map;

/// <summary>
/// The layers go into Map.Items in the order InitializeComponent creates them. Moving a creation
/// call changes where that layer sits in the stack relative to the others.
/// </summary>
internal InformationLayer xTimeZonestLayer;
internal VisualizationLayer xDayNightLayer;
internal InformationLayer xSunLayer;
/// <summary>
/// The only item of xSunLayer.
/// </summary>
internal Image xSun;
internal VisualizationLayer xGraticuleLayer;
internal VisualizationLayer xWeatherStationsLayer;
internal VisualizationLayer xActiveSkyWindLayer;
internal VisualizationLayer xActiveSkyTemperatureLayer;
internal VisualizationLayer xMefLayer;

/// <summary>
/// Every airspace layer is built by AddShapeLayer. Its shape visualization events are therefore
/// wired up, and its visibility is tracked like the other tracked layers.
/// </summary>
internal VisualizationLayer xAirspacesALayer;
internal VisualizationLayer xAirspacesCenterLayer;
internal VisualizationLayer xAirspacesELayer;
internal VisualizationLayer xAirspacesGLayer;
internal VisualizationLayer xAirspacesDLayer;
internal VisualizationLayer xAirspacesCLayer;
internal VisualizationLayer xAirspacesBLayer;
internal VisualizationLayer xAirspacesFLayer;
internal VisualizationLayer xAirspacesMoaLayer;
internal VisualizationLayer xAirspacesRestrictedLayer;
internal VisualizationLayer xAirspacesProhibitedLayer;
internal VisualizationLayer xAirspacesWarningLayer;
internal VisualizationLayer xAirspacesAlertLayer;
internal VisualizationLayer xAirspacesDangerLayer;
internal VisualizationLayer xAirspacesNationalParkLayer;
internal VisualizationLayer xAirspacesModeCLayer;
internal VisualizationLayer xAirspacesRadarLayer;
internal VisualizationLayer xAirspacesTrainingLayer;

/// <summary>
/// The range ring, procedure, user aircraft, tracked flight and measure layers are added with
/// trackVisibility false. VisualizationLayerIsVisibleChanged never hears about them.
/// </summary>
internal InformationLayer RangeRingLayer;
/// <summary>
/// Added to RangeRingLayer in this order: outer ring, inner ring, centre, full-range text,
/// half-range text.
/// </summary>
internal MapPath xRangeOuterRing;
internal MapPath xRangeInnerRing;
/// <summary>
/// The only range ring element with input handlers: left button down, mouse up and mouse wheel.
/// </summary>
internal Ellipse xRangeRingCenter;
internal TextBlock xFullRangeText;
internal TextBlock xHalfRangeText;

internal InformationLayer ApproachInformationLayer;
internal InformationLayer TransitionInformationLayer;
internal InformationLayer MissedApproachInformationLayer;

internal VisualizationLayer xTaxiWaysLayer;
/// <summary>
/// Untracked, while its xTaxiWaysLayer partner is tracked; the two airway annotation layers follow
/// the same pattern.
/// </summary>
internal VisualizationLayer xTaxiWaysTextLayer;
internal VisualizationLayer xJetAirwaysLayer;
internal VisualizationLayer xJetAirwaysAnnotationLayer;
internal VisualizationLayer xVictorAirwaysLayer;
internal VisualizationLayer xVictorAirwaysAnnotationLayer;
internal VisualizationLayer xVorsLayer;

internal InformationLayer xNav1Layer;
/// <summary>
/// Unlike the range ring, both NAV layers are created with trackVisibility true.
/// </summary>
internal MapLine xNav1Radial;
internal MapLine xNav1InverseRadial;
internal TextBlock xNav1RadialText;
internal TextBlock xNav1InverseRadialText;
/// <summary>
/// Handles only MouseWheel; the radials and texts have no handlers.
/// </summary>
internal Ellipse xNav1Center;

internal InformationLayer xNav2Layer;
internal MapLine xNav2Radial;
internal MapLine xNav2InverseRadial;
internal TextBlock xNav2RadialText;
internal TextBlock xNav2InverseRadialText;
internal Ellipse xNav2Center;

internal VisualizationLayer xIlssLayer;
/// <summary>
/// xIlssLayer is a shape layer, while this heading layer is a plain untracked layer whose items use
/// the ILS radio menu template.
/// </summary>
internal VisualizationLayer xIlssHeadingLayer;
internal VisualizationLayer xNdb1Layer;
/// <summary>
/// A Rectangle rather than an Ellipse, with no input handlers, and the only item of its layer.
/// </summary>
internal Rectangle xNdb1Center;
internal VisualizationLayer xNdb2Layer;
internal Rectangle xNdb2Center;
internal VisualizationLayer xNdbsLayer;
internal VisualizationLayer xRunwaysLayer;
internal VisualizationLayer xParkingsLayer;
internal VisualizationLayer xHelipadsLayer;
internal VisualizationLayer xAirportsLayer;
internal VisualizationLayer xWaypointsUnnamedLayer;
internal VisualizationLayer xWaypointsNamedLayer;
internal VisualizationLayer xMarkersLayer;
/// <summary>
/// Its template binds the location through FlightData.DateTimeLocation.Location, not the plain
/// Location the other item templates use.
/// </summary>
internal VisualizationLayer xAiTrafficLayer;

/// <summary>
/// These three are VirtualizationLayer, not VisualizationLayer. Code that handles flight plan
/// layers needs to handle that type.
/// </summary>
internal VirtualizationLayer SelectedFlightPlanInformationLayer;
/// <summary>
/// Unlike the selected and requested layers, this one gets no TargetUpdated handler.
/// </summary>
internal VirtualizationLayer ActiveFlightPlanInformationLayer;
internal VirtualizationLayer RequestedFlightPlanInformationLayer;
internal VisualizationLayer PlacemarksInformationLayer;
internal VisualizationLayer WorldCamerasInformationLayer;

internal InformationLayer FpsTrailInformationLayer;
internal InformationLayer FpsTrailAircraftInformationLayer;
internal Image xFpsAircraft;

internal InformationLayer UserAircraftTrailInformationLayer;
/// <summary>
/// This layer is not tracked by AddLayer. Instead it has its own IsVisibleChanged handler,
/// xUserAircraftInformationLayerLayerIsVisibleChanged.
/// </summary>
internal InformationLayer xUserAircraftInformationLayerLayer;
/// <summary>
/// Added to the layer before xUserAircraft.
/// </summary>
internal Border xUserAircraftAltitudeTextBlock;
internal Image xUserAircraft;
internal InformationLayer xUserAircraftWindLayer;
internal Image xUserAircraftWind;
internal InformationLayer xUserAircraftWindTextLayer;

internal InformationLayer FlightInformationLayer;
internal Border xFlightAircraftAltitudeTextBlock;
internal Image xFlightImage;

internal InformationLayer xMeasureLayer;

internal RadContextMenu xMapContextMenu;
/// <summary>
/// The first item of the context menu, added before every AddMenuItem entry, with no header or
/// command set here.
/// </summary>
internal RadMenuItem xMefMenuItem;

/// <summary>
/// Added to xMapGrid after Map, so these overlays share its cell and, as later children, draw above
/// the map.
/// </summary>
internal NauticalMileScale xNauticalMileScale;
internal RadVerticalLinearGauge xThermometer;
internal RadVerticalLinearGauge xWindmeter;
internal RadVerticalLinearGauge xPrecipitationmeter;

#endregion

#region Construction

/// <summary>
/// Builds the map, its layers, overlays and context menu and hooks up their events.
/// </summary>
public void InitializeComponent() {
    xMapGrid = new Grid { Name = "xMapGrid" };
    Content = xMapGrid;

    Map = new RadMap { Name = "Map" };
    Map.InitializeCompleted += MapInitializeCompleted;
    Map.KeyUp += MapKeyUp;
    Map.Loaded += MapLoaded;
    Map.Unloaded += MapUnloaded;
    Map.MapMouseClick += MapMapMouseClick;
    Map.MapMouseDoubleClick += MapMapMouseDoubleClick;
    Map.MouseLeftButtonUp += MapMouseLeftButtonUp;
    Map.MouseMove += MapMouseMove;
    Map.MouseRightButtonDown += MapMouseRightButtonDown;
    Map.MouseRightButtonUp += MapMouseRightButtonUp;
    Map.ZoomChanging += MapZoomChanging;
    Map.ZoomChanged += MapZoomChanged;
    Map.MouseLeftButtonDown += Map_MouseLeftButtonDown;
    Map.CenterChanged += MapCenterChanged;
    Map.KeyDown += MapKeyDown;
    Map.AllowDrop = true;
    MapDragDropBehavior.SetIsEnabled(Map, true);
    xMapGrid.Children.Add(Map);

    // Background layers
    xTimeZonestLayer = AddLayer(new InformationLayer { Name = "xTimeZonestLayer" }, true);
    xDayNightLayer = AddLayer(new VisualizationLayer { Name = "xDayNightLayer" }, true);
    xSunLayer = AddLayer(new InformationLayer { Name = "xSunLayer" }, true);
    xSun = new Image { Name = "xSun" };
    xSunLayer.Items.Add(xSun);
    xGraticuleLayer = AddLayer(new VisualizationLayer { Name = "xGraticuleLayer" }, true);
    xWeatherStationsLayer = AddLayer(new VisualizationLayer { Name = "xWeatherStationsLayer" }, true);
    xActiveSkyWindLayer = AddLayer(new VisualizationLayer { Name = "xActiveSkyWindLayer" }, true);
    xActiveSkyTemperatureLayer = AddLayer(new VisualizationLayer { Name = "xActiveSkyTemperatureLayer" }, true);
    xMefLayer = AddLayer(new VisualizationLayer { Name = "xMefLayer" }, true);

    // Airspaces
    xAirspacesALayer = AddShapeLayer("xAirspacesALayer");
    xAirspacesCenterLayer = AddShapeLayer("xAirspacesCenterLayer");
    xAirspacesELayer = AddShapeLayer("xAirspacesELayer");
    xAirspacesGLayer = AddShapeLayer("xAirspacesGLayer");
    xAirspacesDLayer = AddShapeLayer("xAirspacesDLayer");
    xAirspacesCLayer = AddShapeLayer("xAirspacesCLayer");
    xAirspacesBLayer = AddShapeLayer("xAirspacesBLayer");
    xAirspacesFLayer = AddShapeLayer("xAirspacesFLayer");
    xAirspacesMoaLayer = AddShapeLayer("xAirspacesMoaLayer");
    xAirspacesRestrictedLayer = AddShapeLayer("xAirspacesRestrictedLayer");
    xAirspacesProhibitedLayer = AddShapeLayer("xAirspacesProhibitedLayer");
    xAirspacesWarningLayer = AddShapeLayer("xAirspacesWarningLayer");
    xAirspacesAlertLayer = AddShapeLayer("xAirspacesAlertLayer");
    xAirspacesDangerLayer = AddShapeLayer("xAirspacesDangerLayer");
    xAirspacesNationalParkLayer = AddShapeLayer("xAirspacesNationalParkLayer");
    xAirspacesModeCLayer = AddShapeLayer("xAirspacesModeCLayer");
    xAirspacesRadarLayer = AddShapeLayer("xAirspacesRadarLayer");
    xAirspacesTrainingLayer = AddShapeLayer("xAirspacesTrainingLayer");

    // Range ring
    RangeRingLayer = AddLayer(new InformationLayer { Name = "RangeRingLayer" }, false);
    xRangeOuterRing = new MapPath { Name = "xRangeOuterRing" };
    xRangeInnerRing = new MapPath { Name = "xRangeInnerRing" };
    xRangeRingCenter = new Ellipse { Name = "xRangeRingCenter" };
    xRangeRingCenter.MouseLeftButtonDown += xRangeRingCenterMouseLeftButtonDown;
    xRangeRingCenter.MouseUp += xRangeRingCenterMouseUp;
    xRangeRingCenter.MouseWheel += xRangeRingCenterMouseWheel;
    xFullRangeText = new TextBlock { Name = "xFullRangeText" };
    xHalfRangeText = new TextBlock { Name = "xHalfRangeText" };
    RangeRingLayer.Items.Add(xRangeOuterRing);
    RangeRingLayer.Items.Add(xRangeInnerRing);
    RangeRingLayer.Items.Add(xRangeRingCenter);
    RangeRingLayer.Items.Add(xFullRangeText);
    RangeRingLayer.Items.Add(xHalfRangeText);

    // Procedures
    ApproachInformationLayer = AddLayer(new InformationLayer { Name = "ApproachInformationLayer" }, false);
    ApproachInformationLayer.TargetUpdated += ApproachInformationLayerTargetUpdated;
    TransitionInformationLayer = AddLayer(new InformationLayer { Name = "TransitionInformationLayer" }, false);
    TransitionInformationLayer.TargetUpdated += TransitionInformationLayerTargetUpdated;
    MissedApproachInformationLayer = AddLayer(new InformationLayer { Name = "MissedApproachInformationLayer" }, false);
    MissedApproachInformationLayer.TargetUpdated += MissedApproachInformationLayerTargetUpdated;

    // Taxiways and airways
    xTaxiWaysLayer = AddLayer(new VisualizationLayer { Name = "xTaxiWaysLayer" }, true);
    xTaxiWaysTextLayer = AddLayer(new VisualizationLayer { Name = "xTaxiWaysTextLayer" }, false);
    xJetAirwaysLayer = AddLayer(new VisualizationLayer { Name = "xJetAirwaysLayer" }, true);
    xJetAirwaysAnnotationLayer = AddLayer(new VisualizationLayer { Name = "xJetAirwaysAnnotationLayer" }, false);
    xVictorAirwaysLayer = AddLayer(new VisualizationLayer { Name = "xVictorAirwaysLayer" }, true);
    xVictorAirwaysAnnotationLayer = AddLayer(new VisualizationLayer { Name = "xVictorAirwaysAnnotationLayer" }, false);
    xVorsLayer = AddLayer(new VisualizationLayer { Name = "xVorsLayer" }, true);

    // NAV1 radials
    xNav1Layer = AddLayer(new InformationLayer { Name = "xNav1Layer" }, true);
    xNav1Radial = new MapLine { Name = "xNav1Radial" };
    xNav1InverseRadial = new MapLine { Name = "xNav1InverseRadial" };
    xNav1RadialText = new TextBlock { Name = "xNav1RadialText" };
    xNav1InverseRadialText = new TextBlock { Name = "xNav1InverseRadialText" };
    xNav1Center = new Ellipse { Name = "xNav1Center" };
    xNav1Center.MouseWheel += xNav1CenterMouseWheel;
    xNav1Layer.Items.Add(xNav1Radial);
    xNav1Layer.Items.Add(xNav1InverseRadial);
    xNav1Layer.Items.Add(xNav1RadialText);
    xNav1Layer.Items.Add(xNav1InverseRadialText);
    xNav1Layer.Items.Add(xNav1Center);

    // NAV2 radials
    xNav2Layer = AddLayer(new InformationLayer { Name = "xNav2Layer" }, true);
    xNav2Radial = new MapLine { Name = "xNav2Radial" };
    xNav2InverseRadial = new MapLine { Name = "xNav2InverseRadial" };
    xNav2RadialText = new TextBlock { Name = "xNav2RadialText" };
    xNav2InverseRadialText = new TextBlock { Name = "xNav2InverseRadialText" };
    xNav2Center = new Ellipse { Name = "xNav2Center" };
    xNav2Center.MouseWheel += xNav2CenterMouseWheel;
    xNav2Layer.Items.Add(xNav2Radial);
    xNav2Layer.Items.Add(xNav2InverseRadial);
    xNav2Layer.Items.Add(xNav2RadialText);
    xNav2Layer.Items.Add(xNav2InverseRadialText);
    xNav2Layer.Items.Add(xNav2Center);

    // ILS and NDB
    xIlssLayer = AddShapeLayer("xIlssLayer");
    xIlssHeadingLayer = AddLayer(new VisualizationLayer { Name = "xIlssHeadingLayer" }, false);
    xNdb1Layer = AddLayer(new VisualizationLayer { Name = "xNdb1Layer" }, true);
    xNdb1Center = new Rectangle { Name = "xNdb1Center" };
    xNdb1Layer.Items.Add(xNdb1Center);
    xNdb2Layer = AddLayer(new VisualizationLayer { Name = "xNdb2Layer" }, true);
    xNdb2Center = new Rectangle { Name = "xNdb2Center" };
    xNdb2Layer.Items.Add(xNdb2Center);
    xNdbsLayer = AddLayer(new VisualizationLayer { Name = "xNdbsLayer" }, true);

    // Airports
    xRunwaysLayer = AddLayer(new VisualizationLayer { Name = "xRunwaysLayer" }, true);
    xParkingsLayer = AddLayer(new VisualizationLayer { Name = "xParkingsLayer" }, true);
    xHelipadsLayer = AddLayer(new VisualizationLayer { Name = "xHelipadsLayer" }, true);
    xAirportsLayer = AddLayer(new VisualizationLayer { Name = "xAirportsLayer" }, true);

    // Waypoints, markers and traffic
    xWaypointsUnnamedLayer = AddLayer(new VisualizationLayer { Name = "xWaypointsUnnamedLayer" }, true);
    xWaypointsNamedLayer = AddLayer(new VisualizationLayer { Name = "xWaypointsNamedLayer" }, true);
    xMarkersLayer = AddLayer(new VisualizationLayer { Name = "xMarkersLayer" }, true);
    xAiTrafficLayer = AddLayer(new VisualizationLayer { Name = "xAiTrafficLayer" }, true);

    // Flight plans
    SelectedFlightPlanInformationLayer = AddLayer(new VirtualizationLayer { Name = "SelectedFlightPlanInformationLayer" }, true);
    SelectedFlightPlanInformationLayer.TargetUpdated += SelectedFlightPlanInformationLayerTargetUpdated;
    ActiveFlightPlanInformationLayer = AddLayer(new VirtualizationLayer { Name = "ActiveFlightPlanInformationLayer" }, true);
    RequestedFlightPlanInformationLayer = AddLayer(new VirtualizationLayer { Name = "RequestedFlightPlanInformationLayer" }, true);
    RequestedFlightPlanInformationLayer.TargetUpdated += RequestedFlightPlanInformationLayerTargetUpdated;
    PlacemarksInformationLayer = AddLayer(new VisualizationLayer { Name = "PlacemarksInformationLayer" }, true);
    WorldCamerasInformationLayer = AddLayer(new VisualizationLayer { Name = "WorldCamerasInformationLayer" }, true);

    // Recorded flight trail
    FpsTrailInformationLayer = AddLayer(new InformationLayer { Name = "FpsTrailInformationLayer" }, true);
    FpsTrailAircraftInformationLayer = AddLayer(new InformationLayer { Name = "FpsTrailAircraftInformationLayer" }, true);
    xFpsAircraft = new Image { Name = "xFpsAircraft" };
    FpsTrailAircraftInformationLayer.Items.Add(xFpsAircraft);

    // User aircraft
    UserAircraftTrailInformationLayer = AddLayer(new InformationLayer { Name = "UserAircraftTrailInformationLayer" }, false);
    xUserAircraftInformationLayerLayer = AddLayer(new InformationLayer { Name = "xUserAircraftInformationLayerLayer" }, false);
    xUserAircraftInformationLayerLayer.IsVisibleChanged += xUserAircraftInformationLayerLayerIsVisibleChanged;
    xUserAircraftAltitudeTextBlock = new Border { Name = "xUserAircraftAltitudeTextBlock" };
    xUserAircraft = new Image { Name = "xUserAircraft" };
    xUserAircraft.MouseWheel += xUserAircraftMouseWheel;
    xUserAircraft.MouseLeftButtonDown += xUserAircraftMouseLeftButtonDown;
    xUserAircraft.MouseLeftButtonUp += xUserAircraftMouseLeftButtonUp;
    xUserAircraftInformationLayerLayer.Items.Add(xUserAircraftAltitudeTextBlock);
    xUserAircraftInformationLayerLayer.Items.Add(xUserAircraft);
    xUserAircraftWindLayer = AddLayer(new InformationLayer { Name = "xUserAircraftWindLayer" }, false);
    xUserAircraftWind = new Image { Name = "xUserAircraftWind" };
    xUserAircraftWindLayer.Items.Add(xUserAircraftWind);
    xUserAircraftWindTextLayer = AddLayer(new InformationLayer { Name = "xUserAircraftWindTextLayer" }, false);

    // Tracked flight
    FlightInformationLayer = AddLayer(new InformationLayer { Name = "FlightInformationLayer" }, false);
    xFlightAircraftAltitudeTextBlock = new Border { Name = "xFlightAircraftAltitudeTextBlock" };
    xFlightImage = new Image { Name = "xFlightImage" };
    xFlightImage.MouseLeftButtonDown += xFlightImageMouseLeftButtonDown;
    xFlightImage.MouseWheel += xFlightImageMouseWheel;
    FlightInformationLayer.Items.Add(xFlightAircraftAltitudeTextBlock);
    FlightInformationLayer.Items.Add(xFlightImage);

    xMeasureLayer = AddLayer(new InformationLayer { Name = "xMeasureLayer" }, false);

    // Item templates: each item of a layer is drawn at its location, the item in its Tag, with
    // the behaviours written for it
    xWeatherStationsLayer.ItemTemplate = ItemTemplate("Location", Brushes.LightBlue, null, () => new WeatherStationContextMenuBehavior());
    xVorsLayer.ItemTemplate = ItemTemplate("Location", Brushes.Blue, VorDragDropBehavior.IsEnabledProperty, () => new VorRadioContextMenuBehavior());
    xIlssHeadingLayer.ItemTemplate = ItemTemplate("Location", Brushes.Magenta, null, () => new IlsRadioContextMenuBehavior());
    xNdbsLayer.ItemTemplate = ItemTemplate("Location", Brushes.Brown, NdbDragDropBehavior.IsEnabledProperty, () => new AdfRadioContextMenuBehavior());
    xRunwaysLayer.ItemTemplate = ItemTemplate("Location", Brushes.Gray, RunwayDragDropBehavior.IsEnabledProperty, () => new RunwayContextMenuBehavior());
    xParkingsLayer.ItemTemplate = ItemTemplate("Location", Brushes.Orange, ParkingDragDropBehavior.IsEnabledProperty, () => new ParkingContextMenuBehavior());
    xHelipadsLayer.ItemTemplate = ItemTemplate("Location", Brushes.Green, null, () => new HelipadContextMenuBehavior());
    xAirportsLayer.ItemTemplate = ItemTemplate("Location", Brushes.DodgerBlue, AirportDragDropBehavior.IsEnabledProperty, () => new AirportContextMenuBehavior());
    xWaypointsUnnamedLayer.ItemTemplate = ItemTemplate("Location", Brushes.White, WaypointDragDropBehavior.IsEnabledProperty, () => new WaypointContextMenuBehavior());
    xWaypointsNamedLayer.ItemTemplate = ItemTemplate("Location", Brushes.White, WaypointDragDropBehavior.IsEnabledProperty, () => new WaypointContextMenuBehavior());
    xMarkersLayer.ItemTemplate = ItemTemplate("Location", Brushes.White, null);
    PlacemarksInformationLayer.ItemTemplate = ItemTemplate("Location", Brushes.Red, PlacemarkDragDropBehavior.IsEnabledProperty, () => new PlacemarkContextMenuBehavior());
    WorldCamerasInformationLayer.ItemTemplate = ItemTemplate("Location", Brushes.Yellow, null, () => new WorldCameraContextMenuBehavior());
    xAiTrafficLayer.ItemTemplate = ItemTemplate("FlightData.DateTimeLocation.Location", Brushes.Cyan, null);

    // Context menu
    xMapContextMenu = new RadContextMenu { Name = "xMapContextMenu" };
    xMapContextMenu.Opening += xMapContextMenuOpening;
    xMefMenuItem = new RadMenuItem { Name = "xMefMenuItem" };
    xMapContextMenu.Items.Add(xMefMenuItem);
    AddMenuItem("Move flight to here", "MoveFlightToHereCommand");
    AddMenuItem("Move aircraft to here", "MoveAircraftToHereCommand");
    AddMenuItem("Add to flight plan", "AddToFlightPlanCommand");
    AddMenuItem("Add placemark", "AddPlacemarkCommand");
    AddMenuItem("Add EZdok world camera", "AddEzDokWorldCameraCommand");
    AddMenuItem("Show range ring", "ShowRangeRingCommand");
    AddMenuItem("Hide range ring", "HideRangeRingCommand");
    AddMenuItem("Clear measure line", "ClearMeasureLineCommand");
    AddMenuItem("Center on flight", "ResetMapCenterToFlightCommand");
    AddMenuItem("Center on user aircraft", "ResetMapCenterToUserAircraftCommand");
    RadContextMenu.SetContextMenu(Map, xMapContextMenu);

    // Overlays
    xNauticalMileScale = new NauticalMileScale { Name = "xNauticalMileScale" };
    xThermometer = new RadVerticalLinearGauge { Name = "xThermometer" };
    xWindmeter = new RadVerticalLinearGauge { Name = "xWindmeter" };
    xPrecipitationmeter = new RadVerticalLinearGauge { Name = "xPrecipitationmeter" };
    xMapGrid.Children.Add(xNauticalMileScale);
    xMapGrid.Children.Add(xThermometer);
    xMapGrid.Children.Add(xWindmeter);
    xMapGrid.Children.Add(xPrecipitationmeter);
}

#endregion

#region Logic

/// <summary>
/// Adds a layer to the map and optionally tracks its visibility.
/// </summary>
private T AddLayer<T>(T layer, bool trackVisibility) where T : FrameworkElement {
    // The handler is attached before the layer joins Map.Items. A visibility change caused by
    // inserting the layer is therefore reported too.
    if (trackVisibility) {
        layer.IsVisibleChanged += VisualizationLayerIsVisibleChanged;
    }
    // This call only appends to the end. The caller's call order alone decides where the layer
    // ends up in the stack.
    Map.Items.Add(layer);
    // The same instance is returned with its type unchanged, so a caller can create, register and
    // store a layer in one expression.
    return layer;
}

/// <summary>
/// Adds a shape layer to the map that reports created and removed shape visualizations.
/// </summary>
private VisualizationLayer AddShapeLayer(string name) {
    var layer = new VisualizationLayer { Name = name };
    // Both shape events are subscribed before AddLayer puts the layer on the map. Visualizations
    // created as soon as the layer joins the map are still reported.
    layer.MapShapeVisualizationCreated += MapShapeVisualizationCreated;
    layer.MapShapeVisualizationRemoved += MapShapeVisualizationRemoved;
    // Shape layers are always visibility-tracked. There is no way to opt out through this method.
    return AddLayer(layer, true);
}

/// <summary>
/// A layer's item template: a small ellipse centred on the item's location (the path to it), the
/// item in its Tag (as the behaviours read it), its drag source switched on, and once it is loaded
/// (the Tag bound) the tooltip, glow and the item's own behaviours attached.
/// </summary>
private static DataTemplate ItemTemplate(string location, Brush fill, DependencyProperty dragDropBehavior, params Func<Behavior>[] behaviors) {
    // A factory rather than an element, so each item the layer shows gets its own ellipse.
    var ellipse = new FrameworkElementFactory(typeof(Ellipse));
    ellipse.SetValue(WidthProperty, 10d);
    ellipse.SetValue(HeightProperty, 10d);
    ellipse.SetValue(Shape.FillProperty, fill);
    ellipse.SetValue(Shape.StrokeProperty, Brushes.Black);
    // Centring the hotspot places the 10-pixel ellipse 5 pixels left and up, so its middle falls
    // on the location.
    ellipse.SetValue(MapLayer.HotSpotProperty, new HotSpot { X = 0.5, Y = 0.5 });
    // The path is resolved against the item, and the converter turns the item's geo location into
    // the Location the map expects.
    ellipse.SetBinding(MapLayer.LocationProperty, new Binding(location) { Converter = new GeoLocationToTelerikLocationConverter() });
    // A Binding with no path binds Tag to the item itself.
    ellipse.SetBinding(TagProperty, new Binding());
    if (dragDropBehavior != null) {
        // Drag is switched on only for layers that pass a drag-drop property.
        ellipse.SetValue(DragDropManager.AllowCapturedDragProperty, true);
        ellipse.SetValue(dragDropBehavior, true);
    }
    // Registered on the factory, so every generated ellipse gets this handler.
    ellipse.AddHandler(LoadedEvent, new RoutedEventHandler((sender, e) => {
        // Loaded comes again when the layer brings the element back: its behaviours stay.
        var attached = Interaction.GetBehaviors((DependencyObject)sender);
        // Checking for an empty collection keeps repeated Loaded events from attaching a second
        // set.
        if (attached.Count == 0) {
            attached.Add(new TagToolTipBehavior());
            attached.Add(new GlowBehavior());
            // Each factory is called per ellipse, so no behaviour instance is shared, since a
            // Behavior attaches to one element.
            foreach (var behavior in behaviors) {
                attached.Add(behavior());
            }
        }
    }));
    return new DataTemplate { VisualTree = ellipse };
}

/// <summary>
/// A weather station's item template: the values of one of its weather layers (an index of
/// WeatherStation.WeatherData) as text, centred on the station's location.
/// </summary>
private static DataTemplate WeatherLayerTemplate(int visibleLayer, string format, params string[] properties) {
    var text = new FrameworkElementFactory(typeof(TextBlock));
    text.SetValue(MapLayer.HotSpotProperty, new HotSpot { X = 0.5, Y = 0.5 });
    text.SetBinding(MapLayer.LocationProperty, new Binding("Location") { Converter = new GeoLocationToTelerikLocationConverter() });
    // A MultiBinding to a text target with no converter needs StringFormat to join its values.
    var values = new MultiBinding { StringFormat = format };
    foreach (var property in properties) {
        // For visibleLayer 2 and property "Temperature", the path is "WeatherData[2].Temperature";
        // the values fill format placeholders {0}, {1}… in the order of properties.
        values.Bindings.Add(new Binding(string.Format("WeatherData[{0}].{1}", visibleLayer, property)));
    }
    text.SetBinding(TextBlock.TextProperty, values);
    return new DataTemplate { VisualTree = text };
}

/// <summary>
/// Adds an item to the map's context menu that runs the view model's command of that name (the
/// "here" commands act on the right-clicked point).
/// </summary>
private void AddMenuItem(string header, string command) {
    var menuItem = new RadMenuItem { Header = header };
    // The path is resolved against the menu item's data context, so for example "Add placemark"
    // runs AddPlacemarkCommand if that context has it.
    menuItem.SetBinding(RadMenuItem.CommandProperty, new Binding(command));
    // Appended, so items appear in call order after xMefMenuItem.
    xMapContextMenu.Items.Add(menuItem);
}

#endregion
}
}
