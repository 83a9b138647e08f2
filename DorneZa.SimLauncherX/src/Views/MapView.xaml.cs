/*
 * Connects the map control to the application's messenger. Each registered message type gets a
 * handler that changes the map: its centre, zoom, base and weather providers, layer sources, or
 * the radio radial and range overlays. The fields hold the timers, zoom bounds, measure and lock
 * modes, and marker brushes that these handlers and the rest of the class share.
 * InitializeComponent runs first because the handlers and the hot spot setup use the named XAML
 * elements. The constructor sets the timer intervals but starts none of the timers.
 */
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Properties;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.Utilities;
using System;
using System.Collections.Generic;
using System.Device.Location;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Telerik.Windows;
using Telerik.Windows.Controls.Map;
using Action = System.Action;
using HotSpot = Telerik.Windows.Controls.HotSpot;
using MapLayer = Telerik.Windows.Controls.Map.MapLayer;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    ///     Interaction logic for MapView.xaml
    /// </summary>
    public partial class MapView : UserControl
    {
        /// <summary>
        /// Timers that the constructor creates and gives intervals, move 800 ms, zoom 100 ms and
        /// altitude 3 s. It attaches no Tick handler and starts none of them.
        /// </summary>
        private DispatcherTimer moveTimer = new DispatcherTimer();
        private DispatcherTimer zoomInTimer = new DispatcherTimer();
        private DispatcherTimer zoomOutTimer = new DispatcherTimer();
        private DispatcherTimer altitudeTimer = new DispatcherTimer();

        /// <summary>
        /// The zoom bounds are mutable instance fields, not constants. The ZoomMessage handler in
        /// the constructor steps the zoom level without checking either of them.
        /// </summary>
        private int MaxZoomLevel = 13;
        private int MinZoomLevel = 5;

        /// <summary>
        /// Starts Unlocked and is replaced as a whole value by each
        /// MapCenterLockModeChangedMessage.
        /// </summary>
        private MapCenterLockModes centerLock = MapCenterLockModes.Unlocked;
        /// <summary>
        /// Set back to true every time the measure mode changes, so a new measurement starts in
        /// follow-the-mouse state.
        /// </summary>
        private bool measureFollowMouse = true;
        /// <summary>
        /// Holds the last value from a ZoomMapInOutMessage and is true until the first one arrives.
        /// </summary>
        private bool zoomInOut = true;

        private int clickCount = 1;

        /// <summary>
        /// Range ring radius, starting at 10. The constructor does not change it.
        /// </summary>
        private double rangeRingRange = 10d;

        /// <summary>
        /// Lock object shared by the instance. The constructor itself never locks on it.
        /// </summary>
        private object sync = new object();

        /// <summary>
        /// Two separate brush instances, both white at half opacity, so changing one marker fill
        /// leaves the waypoint fill as it is.
        /// </summary>
        private Brush oldMarkerFill = new SolidColorBrush(Colors.White) { Opacity = 0.5 };
        private Brush oldWaypointFill = new SolidColorBrush(Colors.White) { Opacity = 0.5 };

        public MapView()
        {
            // Must come before the hot spot setup below, which writes to the named centre elements
            // that this call creates.
            InitializeComponent();

            // Listen for messages
            Messenger.Default.Register<UserAircraftDataChangedMessage>(this, ProcessNewUserAircraftData);
            // Only stores the new mode. Nothing here moves the map when the lock changes.
            Messenger.Default.Register<MapCenterLockModeChangedMessage>(this, message => { centerLock = message.LockMode; });
            Messenger.Default.Register<MapCenterChangedMessage>(this, SetMapCenter);
            Messenger.Default.Register<RecenterMapMessage>(this, RecenterMap);
            // The mini map provider is set before the layer virtualization sources are built, and
            // both wait until the database reports it is ready.
            Messenger.Default.Register<DatabaseInitialisedMessage>(this,
                message =>
                {
                    SetMiniMapProvider();
                    CreateMapLayersVirtualizationSources();
                });
            Messenger.Default.Register<MapViewModeChangedMessage>(this, ChangeMapProvider);
            // Only the exact string "In" zooms in; any other value, null included, zooms out. For
            // example, level 8 becomes 9 on "In" and 7 otherwise, with no clamping to MinZoomLevel
            // or MaxZoomLevel.
            Messenger.Default.Register<ZoomMessage>(this, message => { Map.ZoomLevel = message.InOrOut == "In" ? Map.ZoomLevel + 1 : Map.ZoomLevel - 1; });
            // Switching mode drops any partly drawn measure line, so the old points do not carry
            // into the new mode.
            Messenger.Default.Register<MeasureModeChangedMessage>(
                this,
                message =>
                {
                    MeasureMode = message.MeasureMode;
                    measureLine.Points.Clear();
                    measureFollowMouse = true;
                });
            Messenger.Default.Register<ClearMeasureLineMessage>(this, message => { measureLine.Points.Clear(); });
            Messenger.Default.Register<ShowKmlLayerMessage>(this, ShowHideKmlLayer);
            Messenger.Default.Register<ClearKmlLayersMessage>(this, ClearKmlLayers);
            // Builds a centre message with this view as its source and the last known user
            // aircraft location, then handles it as if it had arrived from the messenger.
            Messenger.Default.Register<RequestMapCenterChangeToUserAircraftMessage>(this, message => { SetMapCenter(new MapCenterChangedMessage(this, userAircraftLocation)); });
            // The flight is stored at once on the calling thread. Centring is passed to the UI
            // thread, which runs it at once if already there and queues it otherwise.
            Messenger.Default.Register<FlightChangedMessage>(this,
                message =>
                {
                    currentFlight = message.NewFlight;
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // The queued closure reads the currentFlight field when it runs, not when
                        // it was queued. So the null chain is checked again in case a later
                        // message has replaced the flight.
                        if ((currentFlight != null) &&
                            (currentFlight.Aircraft != null) &&
                            (currentFlight.Aircraft.FlightData != null) &&
                            (currentFlight.Aircraft.FlightData.DateTimeLocation != null))
                        {
                            SetMapCenter(new MapCenterChangedMessage(this, currentFlight.Aircraft.FlightData.DateTimeLocation.Location));
                        }
                    });
                    // The day/night update runs on the calling thread and needs all four links of
                    // the chain to be non-null. A flight with no location leaves the old overlay
                    // in place.
                    if ((currentFlight != null) &&
                        (currentFlight.Aircraft != null) &&
                        (currentFlight.Aircraft.FlightData != null) &&
                        (currentFlight.Aircraft.FlightData.DateTimeLocation != null))
                    {
                        // Clearing first keeps at most one day/night shape in the layer, so
                        // repeated changes never stack overlays.
                        xDayNightLayer.Items.Clear();
                        xDayNightLayer.Items.Add(DayNightExtensions.DayNightPoints(currentFlight.Aircraft.FlightData.DateTimeLocation.UtcDateTime));
                    }
                });
            Messenger.Default.Register<UtcChangedMessage>(this, message =>
            {
                // Same clear-then-add step as for a flight change, driven by the message's UTC
                // time. This handler does not check DateTimeLocation for null.
                xDayNightLayer.Items.Clear();
                xDayNightLayer.Items.Add(DayNightExtensions.DayNightPoints(message.DateTimeLocation.UtcDateTime));
            });
            // These four handlers pass straight to methods of this class that take the message.
            Messenger.Default.Register<MapBringIntoViewMessage>(this, BringIntoView);
            Messenger.Default.Register<OpenKmlFileMessage>(this, OpenKmlFile);
            Messenger.Default.Register<MapCenterOnFlightPlanMessage>(this, CenterOnFlightPlan);
            Messenger.Default.Register<MapCenterOnFpsTrailMessage>(this, CenterOnFpsTrail);
            Messenger.Default.Register<ZoomMapInOutMessage>(this, message => { zoomInOut = message.ZoomInOut; });
            Messenger.Default.Register<SpringAnimationsMessage>(this, message => { Map.UseSpringAnimations = message.SpringAnimations; });
            // Selects a radio by Id: 1 and 2 are the VOR navs with their OBS courses, 3 is the
            // first NDB, and any other Id, such as 0 or 4, goes to the second NDB.
            Messenger.Default.Register<NavChangedMessage>(this,
                message =>
                {
                    // Ignores messages this view sent itself, so a change made on the map does not
                    // come back and rebuild the same radial.
                    if (message.Source == this)
                    {
                        return;
                    }

                    if (message.Id == 1)
                    {
                        // A radial is rebuilt only when the station or the OBS actually differs. A
                        // repeated identical message is skipped.
                        if ((nav1 != message.Radio) ||
                            (nav1Obs != message.Obs))
                        {
                            nav1 = message.Radio;
                            nav1Obs = message.Obs;
                            BuildNav1Radial();
                        }
                    }
                    else if (message.Id == 2)
                    {
                        if ((nav2 != message.Radio) ||
                            (nav2Obs != message.Obs))
                        {
                            nav2 = message.Radio;
                            nav2Obs = message.Obs;
                            BuildNav2Radial();
                        }
                    }
                    else if (message.Id == 3)
                    {
                        // The NDB branches compare only the station, cast to Ndb. Radio must be an
                        // Ndb or null here, or the cast throws.
                        if (ndb1 != (Ndb) message.Radio)
                        {
                            ndb1 = (Ndb) message.Radio;
                            BuildNdb1();
                        }
                    }
                    else
                    {
                        if (ndb2 != (Ndb) message.Radio)
                        {
                            ndb2 = (Ndb) message.Radio;
                            BuildNdb2();
                        }
                    }
                });
            // Gives the caller's action direct access to the map control on whatever thread the
            // message is sent from.
            Messenger.Default.Register<RequestMapMessage>(this, message => message.Action.Invoke(Map));
            Messenger.Default.Register<PrintMapMessage>(this, message => Print());
            Messenger.Default.Register<SaveMapMessage>(this, message => Save(message.Profile));
            Messenger.Default.Register<CopyMapToClipboardMessage>(this, message => ToClipboard());
            // Only stores the flag; nothing is redrawn here.
            Messenger.Default.Register<ShowOverlaysMessage>(this, message => showOverlays = message.Show);
            Messenger.Default.Register<RequestExitMessage>(this,
                message =>
                {
                    // Disposes the current base provider, then disposes each VirtualizationLayer
                    // found among the map's items and skips other item types.
                    Map.Provider.Dispose();
                    foreach (var item in Map.Items)
                    {
                        if (item is VirtualizationLayer)
                        {
                            ((VirtualizationLayer)item).Dispose();
                        }
                    }
                });
            // The flag stays true while the sources are rebuilt on ThemeChanged, and is cleared
            // only after CreateMapLayersVirtualizationSources returns.
            Messenger.Default.Register<ThemeChangingMessage>(this, message => { changingTheme = true; });
            Messenger.Default.Register<ThemeChangedMessage>(this, message => { CreateMapLayersVirtualizationSources(); changingTheme = false; });
            Messenger.Default.Register<PaneActivatedMessage>(this,
                message =>
                {
                    if (message.NewPane == PaneTypes.Map)
                    {
                        Map.Focus();
                    }
                });
            // Assigning a new source instance makes the airport layer query its items again.
            Messenger.Default.Register<PublishersChangedMessage>(this, _ => xAirportsLayer.VirtualizationSource = new AirportLayerVirtualizationSource());
            // Fresh weather (ActiveSky snapshot or NOAA reports) asks the stations layer again.
            Messenger.Default.Register<WeatherUpdatedMessage>(this, _ => xWeatherStationsLayer.VirtualizationSource = new WeatherStationLayerVirtualizationSource());
            // The stations show the wind (heading / speed in knots) or the temperature (°C) of the
            // chosen weather layer.
            Messenger.Default.Register<WindVisibilityChangedMessage>(this, message =>
            {
                // Builds the item template with a composite format. Heading 45 and speed 12.4 show
                // as "045°/12 kt". The template is replaced before the source, so the new items
                // are shown with the matching template.
                xActiveSkyWindLayer.ItemTemplate = WeatherLayerTemplate(message.VisibleLayer, "{0:000}°/{1:0} kt", WeatherLayerData.WindHeadingPropertyName, WeatherLayerData.WindSpeedPropertyName);
                xActiveSkyWindLayer.VirtualizationSource = new ActiveSkyWindLayerVirtualizationSource(message.VisibleLayer);
            });
            Messenger.Default.Register<TemperatureVisibilityChangedMessage>(this, message =>
            {
                // With the "0" format a temperature of -3.6 shows as "-4°C".
                xActiveSkyTemperatureLayer.ItemTemplate = WeatherLayerTemplate(message.VisibleLayer, "{0:0}°C", WeatherLayerData.TemperaturePropertyName);
                xActiveSkyTemperatureLayer.VirtualizationSource = new ActiveSkyTemperatureLayerVirtualizationSource(message.VisibleLayer);
            });
            // Calls the visibility handler with a null sender and default event arguments, so that
            // handler must not depend on either.
            Messenger.Default.Register<UpdateMapImage>(this, _ => VisualizationLayerIsVisibleChanged(null, default(DependencyPropertyChangedEventArgs)));
            // Each weather overlay handler follows the same pattern: find the first provider of
            // that type, add one only if none is present, and remove the one found when hiding.
            // Repeated show messages therefore never stack duplicates.
            Messenger.Default.Register<ShowCloudsMessage>(this, message =>
                                                                {
                                                                    if (Map != null)
                                                                    {
                                                                        var provider = Map.Providers.FirstOrDefault(p => p is OpenWeatherMapCloudsProvider) as OpenWeatherMapCloudsProvider;

                                                                        if (message.Show)
                                                                        {
                                                                            if (provider == null)
                                                                            {
                                                                                // Clouds, rain and snow are drawn at 0.75 opacity,
                                                                                // and wind and temperature at 0.5.
                                                                                Map.Providers.Add(new OpenWeatherMapCloudsProvider { Opacity = 0.75 });
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (provider != null)
                                                                            {
                                                                                Map.Providers.Remove(provider);
                                                                            }
                                                                        }
                                                                    }
                                                                });
            Messenger.Default.Register<ShowWindMessage>(this, message =>
                                                                {
                                                                    if (Map != null)
                                                                    {
                                                                        // Wind overlay, same add-once and remove-if-present
                                                                        // rule as the clouds handler.
                                                                        var provider = Map.Providers.FirstOrDefault(p => p is OpenWeatherMapWindProvider) as OpenWeatherMapWindProvider;

                                                                        if (message.Show)
                                                                        {
                                                                            if (provider == null)
                                                                            {
                                                                                Map.Providers.Add(new OpenWeatherMapWindProvider { Opacity = 0.5 });
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (provider != null)
                                                                            {
                                                                                Map.Providers.Remove(provider);
                                                                            }
                                                                        }
                                                                    }
                                                                });
            Messenger.Default.Register<ShowRainMessage>(this, message =>
                                                                {
                                                                    if (Map != null)
                                                                    {
                                                                        // Rain overlay, same rule; a hide message with no
                                                                        // rain provider present does nothing.
                                                                        var provider = Map.Providers.FirstOrDefault(p => p is OpenWeatherMapRainProvider) as OpenWeatherMapRainProvider;

                                                                        if (message.Show)
                                                                        {
                                                                            if (provider == null)
                                                                            {
                                                                                Map.Providers.Add(new OpenWeatherMapRainProvider { Opacity = 0.75 });
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (provider != null)
                                                                            {
                                                                                Map.Providers.Remove(provider);
                                                                            }
                                                                        }
                                                                    }
                                                                });
            Messenger.Default.Register<ShowSnowMessage>(this, message =>
                                                                {
                                                                    if (Map != null)
                                                                    {
                                                                        // Snow overlay, same rule at 0.75 opacity.
                                                                        var provider = Map.Providers.FirstOrDefault(p => p is OpenWeatherMapSnowProvider) as OpenWeatherMapSnowProvider;

                                                                        if (message.Show)
                                                                        {
                                                                            if (provider == null)
                                                                            {
                                                                                Map.Providers.Add(new OpenWeatherMapSnowProvider { Opacity = 0.75 });
                                                                            }
                                                                        }
                                                                        else
                                                                        {
                                                                            if (provider != null)
                                                                            {
                                                                                Map.Providers.Remove(provider);
                                                                            }
                                                                        }
                                                                    }
                                                                });
            Messenger.Default.Register<ShowPressureContourMessage>(this, message =>
                                                                        {
                                                                            if (Map != null)
                                                                            {
                                                                                // Pressure contours follow the same rule.
                                                                                var provider = Map.Providers.FirstOrDefault(p => p is OpenWeatherMapPressureContourProvider) as OpenWeatherMapPressureContourProvider;

                                                                                if (message.Show)
                                                                                {
                                                                                    if (provider == null)
                                                                                    {
                                                                                        // Unlike the other overlays, no opacity is set here,
                                                                                        // so the provider keeps its own default.
                                                                                        Map.Providers.Add(new OpenWeatherMapPressureContourProvider());
                                                                                    }
                                                                                }
                                                                                else
                                                                                {
                                                                                    if (provider != null)
                                                                                    {
                                                                                        Map.Providers.Remove(provider);
                                                                                    }
                                                                                }
                                                                            }
                                                                        });
            Messenger.Default.Register<ShowTemperatureMessage>(this, message =>
                                                                    {
                                                                        if (Map != null)
                                                                        {
                                                                            // Temperature overlay, same rule at 0.5 opacity.
                                                                            var provider = Map.Providers.FirstOrDefault(p => p is OpenWeatherMapTemperatureProvider) as OpenWeatherMapTemperatureProvider;

                                                                            if (message.Show)
                                                                            {
                                                                                if (provider == null)
                                                                                {
                                                                                    Map.Providers.Add(new OpenWeatherMapTemperatureProvider { Opacity = 0.5 });
                                                                                }
                                                                            }
                                                                            else
                                                                            {
                                                                                if (provider != null)
                                                                                {
                                                                                    Map.Providers.Remove(provider);
                                                                                }
                                                                            }
                                                                        }
                                                                    });

            // Database recreation
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, _ => RemoveMapLayersVirtualizationSources());

            // A single HotSpot instance is shared by all five centre markers. X and Y of 0.5 put
            // each element's middle, not its top-left corner, on its geographic location.
            HotSpot hotSpot = new HotSpot { X = 0.5, Y = 0.5 };
            xRangeRingCenter.SetValue(MapLayer.HotSpotProperty, hotSpot);
            xNav1Center.SetValue(MapLayer.HotSpotProperty, hotSpot);
            xNav2Center.SetValue(MapLayer.HotSpotProperty, hotSpot);
            xNdb1Center.SetValue(MapLayer.HotSpotProperty, hotSpot);
            xNdb2Center.SetValue(MapLayer.HotSpotProperty, hotSpot);

            // Both zoom timers tick every 100 ms.
            zoomOutTimer.Interval = TimeSpan.FromMilliseconds(100);
            zoomInTimer.Interval = TimeSpan.FromMilliseconds(100);

            // Movement is checked every 800 ms and altitude every 3 seconds.
            moveTimer.Interval = TimeSpan.FromMilliseconds(800);
            altitudeTimer.Interval = TimeSpan.FromMilliseconds(3000);
        }
    }
}
