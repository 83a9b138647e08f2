/*
 * Sets up the map view model when it is created: it stores the SimConnect and profile services,
 * creates the user aircraft trail polyline and subscribes to the shared MVVM Light messenger for
 * flights, flight plans, aircraft data, radios, range rings, placemarks, EZdok world cameras, KML
 * files, overlays and themes. The handlers mostly set properties and collections that the rest of
 * this partial class binds to or reads. After registering, it picks and broadcasts the stored map
 * view mode, asks for the theme, builds the KML menu and loads placemarks, time zone borders and
 * weather layers. It also wires two dispatcher timers, for database object selection and ActiveSky
 * weather refresh.
 */
namespace DorneZa.SimLauncherX.ViewModel
{
   using System.Collections.ObjectModel;
   using System.Net.Http;
   using GalaSoft.MvvmLight;
   using GalaSoft.MvvmLight.Messaging;
   using Messages;
   using Model;
   using Model.Common;
   using Model.Services;
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Diagnostics;
   using System.Linq;
   using System.Threading.Tasks;
   using System.Windows;
   using System.Windows.Media;
   using System.Windows.Threading;
   using Telerik.Windows.Controls;
   using Telerik.Windows.Controls.Map;
   using DorneZa.Utilities;
   using Model.ActiveSky;
   using System.Device.Location;
   using DorneZa.SimLauncherX.Common;
   using DorneZa.SimLauncherX.Views;
   using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml;

   // ReSharper disable ObjectCreationAsStatement
   public partial class MapViewModel : ViewModelBase
   {
      #region Member variables

      MapCenterLockModes mapCenterLockMode = MapCenterLockModes.Unlocked;
      /// <summary>
      /// Holds the ShowOverlays value saved by the theme-changing handler, so the theme-changed
      /// handler can restore it afterwards.
      /// </summary>
      bool oldShowOverlays = true;
      public Location MapClickLocation = Location.Empty;
      /// <summary>
      /// Ticks once a second; its Tick is wired to SelectDatabaseObject further down in the
      /// constructor, and it is not started there.
      /// </summary>
      DispatcherTimer selectDatabaseObjectTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 1) };
      /// <summary>
      /// Ticks every 30 seconds; the ActiveSky refresh handler is attached at the end of the
      /// constructor, which does not start the timer.
      /// </summary>
      DispatcherTimer activeSkyTimer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 30) };
      string flightAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraft.png";
      string userAircraftImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraft.png";
      ObservableCollection<MapPolyline> fpsTrail = new ObservableCollection<MapPolyline>();
      ObservableCollection<MapPolyline> userAircraftTrail = new ObservableCollection<MapPolyline>();
      TiledProvider tileProvider = OpenStreetMapProvider;
      bool footerVisible = true;
      Visibility scaleVisibility = Visibility.Visible;
      bool flightAircraftVisible = true;
      bool userAircraftVisible = true;
      /// <summary>
      /// Starts at 10 with a half range of 5, so the two fields begin in a 2:1 ratio.
      /// </summary>
      double rangeRingRange = 10;
      double rangeRingHalfRange = 5;
      ObservableCollection<WeatherLayer> windLayers = new ObservableCollection<WeatherLayer>();
      ObservableCollection<WeatherLayer> temperatureLayers = new ObservableCollection<WeatherLayer>();
      int zoomLevel = 1;
      bool mapCenterUnlocked = true;
      string flightAircraftLargeImage = "/Resources/Images/Large/flightaircraft.png";
      string flightAircraftSmallImage = "/Resources/Images/Small/flightaircraft.png";
      string userAircraftLargeImage = "/Resources/Images/Large/Useraircraft.png";
      string userAircraftSmallImage = "/Resources/Images/Small/Useraircraft.png";
      string nav1ToolTipDescription = "Unknow VOR tuned into NAV1 radio";
      string nav2ToolTipDescription = "Unknown VOR tuned into NAV2 radio";
      string ndb1ToolTipDescription = "Unkown NDB tuned into ADF1 radio";
      string ndb2ToolTipDescription = "Unkown NDB tuned into ADF2 radio";
      bool zoomInOut = true;
      bool springAnimations = true;
      string icaoId = string.Empty;
      string centerFlightAircraftLargeImage = "/Resources/Images/Large/CenterFlightAircraft.png";
      string centerFlightAircraftSmallImage = "/Resources/Images/Small/CenterFlightAircraft.png";
      string centerUserAircraftLargeImage = "/Resources/Images/Large/CenterUserAircraft.png";
      string centerUserAircraftSmallImage = "/Resources/Images/Small/CenterUserAircraft.png";
      string smallShowHideImage = "/Resources/Images/Small/show.png";
      string largeShowHideImage = "/Resources/Images/Large/show.png";
      bool showOverlays = true;
      ObservableCollection<RadMenuItem> kmlMenuItems = new ObservableCollection<RadMenuItem>();
      Collection<string> kmlFiles = new Collection<string>();
      Collection<string> ftxKmlFiles = new Collection<string>();
      DateTime lastUpdateTime = new DateTime(2014, 1, 1, 0, 0, 0);
      List<string> noaaMetars = new List<string>();
      DateTime lastMetarUpdateTime = new DateTime(2014, 1, 1, 0, 0, 0);

      #endregion

      #region Construction and Disctruction

      /// <summary>
      /// Registration order matters: the MapViewModeChangedMessage handler must be registered
      /// before the mode message is sent further down, otherwise this instance would miss its own
      /// initial mode.
      /// </summary>
      public MapViewModel(ISimConnectService simConnectService, IProfileService profileService)
      {
         this.simConnectService = simConnectService;
         this.profileService = profileService;

         // The single trail polyline, drawn in orchid at 3 pixels wide. Its points grow with each
         // user aircraft data message and are reset by ClearTrailPolygon when a flight starts.
         trailPolygon = new MapPolyline { Points = new LocationCollection(), Stroke = Brushes.Orchid, StrokeThickness = 3 };
         trailPolygon.SetValue(MapLayer.ZoomRangeProperty, new ZoomRange { Min = Convert.ToDouble(Application.Current.Resources["MinZoomLevelUserAircraft"]), Max = 20 });

         // Called when a new database is created
         Messenger.Default.Register<RecreatingDatabaseMessage>(this, message =>
         {
            // A recreated database invalidates every object shown on the map, so selections, the
            // user aircraft and all AI aircraft are dropped.
            SelectedFlight = null;
            SelectedFlightPlan = null;
            UserAircraft = null;
            if (AiAircraft != null)
               AiAircraft.RemoveAll();
         });

         // Called when flightplans are loaded
         Messenger.Default.Register<FlightPlansLoadedMessage>(this, async _ =>
         {
            // A waypoint counts as visited if it is the current waypoint or lies before it in the
            // plan. If ActiveLegPoint1 is a waypoint not in the list, IndexOf gives -1 and
            // no waypoint is marked.
            foreach (var plan in CommonServiceLocator.ServiceLocator.Current.GetInstance<IFlightPlanService>().FlightPlans)
               foreach (var waypoint in plan.Waypoints)
                  waypoint.HasBeenVisited = waypoint == plan.ActiveLegPoint1 || plan.Waypoints.IndexOf(waypoint) < plan.Waypoints.IndexOf(plan.ActiveLegPoint1);

            // Because the handler is an async lambda, the messenger returns to the sender at this
            // await. Time zones load one second after the waypoints are marked.
            await Task.Delay(1000);
            GeoLocation.LoadTimeZones();

         });

         // Called when displaying the map overlays is toggled
         Messenger.Default.Register<ShowOverlaysMessage>(this, message =>
         {
            ShowOverlays = message.Show;
         });

         // Called when the current flight changes
         Messenger.Default.Register<FlightChangedMessage>(this, UpdateCurrentFlight);

         // Called when the current flightplan changes
         Messenger.Default.Register<FlightPlanChangedMessage>(this, UpdateSelectedFlightPlan);

         // Called when the map view mode changes
         Messenger.Default.Register<MapViewModeChangedMessage>(this, ChangeMapViewMode);

         // Called when the center button on the map is pressed
         Messenger.Default.Register<MapCenterLockModeChangedMessage>(this, SetMapCenterLockMode);

         // Called when connected/disconnected from SimConnect
         Messenger.Default.Register<SimConnectStatusChangedMessage>(this, ChangeSimConnectStatus);

         // Called when the user aircraft changes position
         Messenger.Default.Register<UserAircraftChangedMessage>(this, message =>
         {
            // The EngineType check below picks the icon set: any type other than None gets the
            // UserAircraft images, and None gets the GA images. If the aircraft, its variation or
            // its type is null, the previous images stay.
            UserAircraft = message.Aircraft;
            if (userAircraft != null && userAircraft.Variation != null && userAircraft.Variation.AircraftType != null)
            {
               if (userAircraft.Variation.AircraftType.EngineType != EngineTypes.None)
               {
                  UserAircraftImage = @"/SimLauncherX;component/Resources/Images/Large/UserAircraft.png";
                  UserAircraftLargeImage = @"/SimLauncherX;component/Resources/Images/Large/UserAircraft.png";
                  UserAircraftSmallImage = @"/SimLauncherX;component/Resources/Images/Small/UserAircraft.png";
                  CenterUserAircraftLargeImage = @"/SimLauncherX;component/Resources/Images/Large/CenterUserAircraft.png";
                  CenterUserAircraftSmallImage = @"/SimLauncherX;component/Resources/Images/Small/CenterUserAircraft.png";
               }
               else
               {
                  UserAircraftImage = @"/SimLauncherX;component/Resources/Images/Large/UserAircraftGA.png";
                  UserAircraftLargeImage = @"/SimLauncherX;component/Resources/Images/Large/UserAircraftGA.png";
                  UserAircraftSmallImage = @"/SimLauncherX;component/Resources/Images/Small/UserAircraftGA.png";
                  CenterUserAircraftLargeImage = @"/SimLauncherX;component/Resources/Images/Large/CenterUserAircraftGA.png";
                  CenterUserAircraftSmallImage = @"/SimLauncherX;component/Resources/Images/Small/CenterUserAircraftGA.png";
               }
            }
         });

         // Called when a flight plan should be loaded into the map (from the flight plan search tab)
         Messenger.Default.Register<ShowFlightPlanOnMapMessage>(this, ShowFlightPlan);

         // Called when a new requested flight plan is loaded, or is completely deleted
         Messenger.Default.Register<RequestedFlightPlanChangedMessage>(this, SetRequestedFlightPlanElements);

         // Called when the selected approach changes
         Messenger.Default.Register<ApproachElementsChangedMessage>(this, message =>
         {
            // A null approach clears both the approach and the missed approach elements together,
            // so neither is left drawn on its own.
            ApproachElements = message.NewApproach == null ? null : message.NewApproach.MapElements;
            MissedApproachElements = message.NewApproach == null ? null : message.NewApproach.MissedApproachElements;
         });         

         // Called when the selected transition changes
         Messenger.Default.Register<SelectedTransitionChangedMessage>(this, message =>
         {
            TransitionElements = message.NewTransition == null ? null : message.NewTransition.MapElements;
         });

         // Called when the AI collection is initialised
         Messenger.Default.Register<AiCollectionStartedMessage>(this, message =>
         {
            // Replaces the collection taken from SimConnectService.AiAircraft in the constructor.
            AiAircraft = message.AiCollection;
         });

         // Called whenever the user starts a flight
         Messenger.Default.Register<FlyNowMessage>(this, message =>
         {
            // Each new flight starts the trail from scratch.
            ClearTrailPolygon();
         });

         // Called each time user aircraft sends SimConnect data
         Messenger.Default.Register<UserAircraftDataChangedMessage>(this, message =>
         {
            var aircraft = message.Aircraft;
            if (aircraft != null && aircraft.FlightData != null)
            {
               var newLocation = aircraft.FlightData.DateTimeLocation.Location;
               var groundSpeed = aircraft.FlightData.GroundSpeed;
               var count = trailPolygon.Points.Count;
               // A point is added when the trail is empty. Otherwise the aircraft must be moving,
               // must have left the last point by more than it covers in one second at its ground
               // speed, and must be at a new location. Example: a ground speed of 3600 needs a gap
               // above NMILE_TO_METER, and a ground speed of 120 needs above 1/30 of it. While
               // stopped (ground speed 0), no points are added.
               if (count == 0 || (groundSpeed > 0 && GeoLocation.Distance(newLocation, trailPolygon.Points[count - 1]) > groundSpeed * Constants.NMILE_TO_METER / 3600 && (Location)newLocation != trailPolygon.Points.Last()))
               {
                  trailPolygon.Points.Add(newLocation);
                  // A fresh collection holding the same polyline is assigned on every added point,
                  // so the UserAircraftTrail property is set anew each time the trail grows.
                  UserAircraftTrail = new ObservableCollection<MapPolyline>();
                  UserAircraftTrail.Add(trailPolygon);
               }
            }
         });

         // Called when any viewmodel changes the map range ring
         Messenger.Default.Register<RangeRingRangeMessage>(this, message =>
         {
            // Messages this instance sent itself are ignored, so setting RangeRingRange here does
            // not react to its own broadcast.
            if (message.Source != this)
               RangeRingRange = message.Range;
         });

         // Called when any viewmodel changes the visibility of the map range ring
         Messenger.Default.Register<RangeRingVisibilityMessage>(this, message =>
         {
            // Ignore if we are the source.
            if (message.Source != this)
            {
               RangeRingVisible = message.RangeRingVisible;
            }
         });

         // Enable/disable Bing map usage
         IsConnected = IsInDesignMode;
         // Bing modes are enabled only when an EnableBing.txt file exists in the SimLauncherX
         // folder under the user's Personal (Documents) folder. IsConnected starts true only in
         // the designer.
         BingEnabled = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\EnableBing.txt"));

         // Enum.Parse throws if the stored setting does not name a MapViewModes member.
         var desiredMapViewMode = (MapViewModes)Enum.Parse(typeof(MapViewModes), Properties.Settings.Default.MapViewMode);
         // Without Bing enabled, the three Bing modes and ArcGisTopo all fall back to Terrain; the
         // other modes are kept as stored.
         if ((desiredMapViewMode == MapViewModes.BingAerial || desiredMapViewMode == MapViewModes.BingRoad || desiredMapViewMode == MapViewModes.BingBirdseye || desiredMapViewMode == MapViewModes.ArcGisTopo) && !BingEnabled)
            desiredMapViewMode = MapViewModes.Terrain;

         // Since ChangeMapViewMode was registered above for this message type, this instance also
         // receives the mode it broadcasts here.
         Messenger.Default.Send(new MapViewModeChangedMessage(this, desiredMapViewMode));

         // Get theme specific information for images
         Messenger.Default.Send(new RequestThemeMessage(this, theme =>
         {
            // ExpressionDark gets the dark navigation images; every other theme gets the light
            // ones.
            if (theme.ThemeType == ThemeTypes.ExpressionDark)
            {
               SmallNavigationImage = @"/Resources/Images/Small/navigation_dark.png";
               LargeNavigationImage = @"/Resources/Images/Large/navigation_dark.png";
            }
            else
            {
               SmallNavigationImage = @"/Resources/Images/Small/navigation_light.png";
               LargeNavigationImage = @"/Resources/Images/Large/navigation_light.png";
            };
         }));

         // Called when any viewmodel changes the map range ring
         Messenger.Default.Register<RangeRingRangeMessage>(this, message =>
         {
            // The range is rounded before Limit is given the bounds 1 and 1000; for example, 12.6
            // becomes 13.
            if (message.Source != this)
               RangeRingRange = (Math.Round(message.Range)).Limit(1, 1000);
         });

         // Called when requesting the range ring range
         Messenger.Default.Register<RequestRangeRingRangeMessage>(this, message =>
         {
            // Replies through the requester's callback with the current backing field value.
            message.Action.Invoke(rangeRingRange);
         });      

         // Called when the aircraft variation changes
         Messenger.Default.Register<AircraftVariationChangedMessage>(this, message =>
         {
            SetFlightAircraftImages(message.NewVariation, message.IsSimAircraft);
         });

         // Called when navigation data changes
         Messenger.Default.Register<NavChangedMessage>(this, message =>
         {
            // Ids 1 and 2 are the NAV radios, 3 is ADF1, and any other id is treated as ADF2.
            if (message.Id == 1)
            {
               // For an ILS, the radial is the localizer heading rounded with Math.Round's default
               // to-even rule, so 87.5 gives 88 and 86.5 gives 86. Any other radio uses the OBS
               // value from the message.
               Nav1Radial = message.Radio is Ils ? (int)Math.Round((message.Radio as Ils).LocalizerHeading) : message.Obs;
               Nav1Valid = message.Radio == null ? false : true;
            }
            else if (message.Id == 2)
            {
               Nav2Radial = message.Radio is Ils ? (int)Math.Round((message.Radio as Ils).LocalizerHeading) : message.Obs;
               Nav2Valid = message.Radio == null ? false : true;
            }
            else if (message.Id == 3)
            {
               Ndb1Valid = message.Radio == null ? false : true;
            }
            else
            {
               Ndb2Valid = message.Radio == null ? false : true;
            }
         });

         // Called when a kml/kmz file should be loaded
         Messenger.Default.Register<AddKmlFileToMenuMessage>(this, AddKmlFileToMenu);

         // Called when the map footer is shown/hidden
         Messenger.Default.Register<FooterVisibilityMessage>(this, message =>
         {
            FooterVisible = message.Show;
         });

         // Called when the user wants to move the flight to the last location he clicked on
         Messenger.Default.Register<MoveFlightToHereMessage>(this, message =>
         {
            // Requires selectedFlight, its Aircraft and its FlightData to be set; the location is
            // written straight into that flight data.
            selectedFlight.Aircraft.FlightData.DateTimeLocation.Location = message.Location;
         });

         // Called when a placemark edit is requested
         Messenger.Default.Register<EditPlacemarkMessage>(this, message =>
         {
            EditPlacemark(message.Placemark);
         });

         // Called when the map wants to load all placemarks
         Messenger.Default.Register<RequestPlacemarksMessage>(this, message =>
         {
            // Hands the requester the live placemarks collection rather than a copy made here.
            message.Action.Invoke(placemarks);
         });

         // Called when a placemark was moved on the map
         Messenger.Default.Register<SavePlacemarksMessage>(this, _ => pms.Save());

         // Called when a placemark's delete is chosen on the map
         Messenger.Default.Register<DeletePlacemarkMessage>(this, message =>
         {
            ConfirmDialog.Confirm("Are you sure you want to delete this placemark?", (s, e) =>
            {
               // Removal and saving happen only when the dialog result is true; a cancelled or
               // closed dialog leaves the placemarks unchanged.
               if (e.DialogResult == true)
               {
                  placemarks.Remove(message.Placemark);
                  pms.Save();
               }
            });
         });

         // Called when the trash can is dragged over a world camera
         Messenger.Default.Register<DeleteWorldCameraMessage>(this, message =>
         {
            if (worldCameras == null)
               return;

            // Remote profiles cannot delete cameras, because the camera files live beside the
            // simulator on another machine.
            if (profileService.CurrentProfile.IsRemote)
            {
               AlertDialog.Alert("Unable to delete EZdok world cameras on remote client");
               return;
            }

            ConfirmDialog.Confirm("Are you sure you want to delete this EZdok world camera?", (s, e) =>
            {
               if (e.DialogResult == true)
               {
                  // The camera leaves the map collection before the file work, so it disappears
                  // from the map even when the INI file is not found.
                  worldCameras.Remove(message.Camera);

                  // TrimEnd strips trailing backslashes so that GetDirectoryName really moves up a
                  // level. Example: D:\Sims\Cfg\sim.cfg goes up twice to D:\Sims, giving
                  // D:\Sims\EZCA\db\world\world_cameras.INI.
                  var filePath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(profileService.CurrentProfile.SimCfgPath.TrimEnd(new[] { '\\' }))), @"EZCA\db\world\world_cameras.INI");
                  if (!File.Exists(filePath))
                  {
                     logger.Trace("Cannot find world cameras file: {0}", filePath);
                     return;
                  }

                  try
                  {
                     var iniData = new SimIniData(filePath, string.Empty);
                     // Removes the camera's number key from the present_world_camera section, then
                     // saves the INI back before touching the per-camera file.
                     iniData.Sections["present_world_camera"].RemoveKey(message.Camera.CameraNumber.ToString());
                     iniData.Save(true, string.Empty);

                     // The per-camera file is named after the camera title and sits in the same
                     // folder as world_cameras.INI. If loading or saving the INI throws, this
                     // delete is never reached.
                     filePath = Path.Combine(Path.GetDirectoryName(filePath), string.Format("{0}.ini", message.Camera.Title));
                     File.Delete(filePath);
                  }
                  catch
                  {
                     logger.Trace("Error deleting world camera file", message.Camera.Title);
                  }
               }
            });
         });

         // Called when a new camera is requested to be added to the map
         Messenger.Default.Register<AddEzDokWorldCameraMessage>(this, message =>
         {
            CreateWorldCamera(message.Location);
         });

         // Called when an existing camera should be edited
         Messenger.Default.Register<EditWorldCameraMessage>(this, message =>
         {
            // Remote profiles cannot edit cameras, for the same reason they cannot delete them.
            if (profileService.CurrentProfile.IsRemote)
            {
               AlertDialog.Alert("Unable to edit EZdok world cameras on remote client");
               return;
            }
            // The dialog is created on first use and then reused for later edits.
            if (worldCameraDialog == null)
               worldCameraDialog = new WorldCameraDialog();
            // The dialog edits a clone, so a cancelled dialog leaves the original camera
            // untouched.
            worldCameraDialog.Vm.WorldCamera = message.Camera.Clone();
            worldCameraDialog.Vm.WorldCamera.IsNew = false;
            worldCameraDialog.Vm.IsNew = false;
            worldCameraDialog.ShowDialog();

            // The result is read after ShowDialog returns; on true, only Title and Altitude are
            // copied back before the camera saves itself.
            if (worldCameraDialog.DialogResult == true)
            {
               message.Camera.Title = worldCameraDialog.Vm.WorldCamera.Title;
               message.Camera.Altitude = worldCameraDialog.Vm.WorldCamera.Altitude;
               message.Camera.Save();
            }
         });

         // Called when trail should be displayed/hidden
         Messenger.Default.Register<ShowFpsTrailMessage>(this, message =>
         {
            FpsTrailVisible = message.Show;
         });

         // Called when the simulator connection stopped: its aircraft leave the map
         Messenger.Default.Register<ClearMapMessage>(this, _ =>
         {
            // Unlike the database-recreation handler, selections are kept and only the aircraft
            // are cleared.
            UserAircraft = null;
            if (AiAircraft != null)
               AiAircraft.RemoveAll();
         });

         // Called when another profile is current: its FTX .kml/.kmz files make the KML menu
         Messenger.Default.Register<ProfileChangedMessage>(this, _ => KmlFilesChanged());

         // Called when the theme changes
         Messenger.Default.Register<ThemeChangingMessage>(this, _ =>
         {
            // The overlays are hidden while the theme switches. This relies on
            // ThemeChangingMessage arriving before ThemeChangedMessage; otherwise the restore
            // below uses a stale saved value.
            oldShowOverlays = showOverlays;
            ShowOverlays = false;
         });
         Messenger.Default.Register<ThemeChangedMessage>(this, _ =>
         {
            ShowOverlays = oldShowOverlays;
         });

         // Create menu for kml/kmz loading
         RadMenuItem newItem = new RadMenuItem();
         // The starting AI collection comes from the SimConnect service;
         // AiCollectionStartedMessage may replace it later.
         AiAircraft = SimConnectService.AiAircraft;
         newItem.Header = "Open...";
         newItem.IsCheckable = false;
         newItem.Command = OpenKmlFileCommand;
         kmlMenuItems.Add(newItem);
         newItem = new RadMenuItem();
         newItem.Header = "Clear all";
         newItem.IsCheckable = false;
         newItem.Command = ClearKmlFilesCommand;
         // Clear all starts disabled, since no KML files are loaded when the menu is built.
         newItem.IsEnabled = false;
         kmlMenuItems.Add(newItem);

         // Map management
         selectDatabaseObjectTimer.Tick += SelectDatabaseObject;

         // Load placemarks
         placemarks = LoadPlacemarks();

         // Load time zone borders
         var resource = Application.GetResourceStream(new System.Uri(@"/SimLauncherX;component/Resources/ContentFiles/timezones.kml", UriKind.RelativeOrAbsolute));
         // Time zone borders are parsed once, from a KML file embedded in the application's
         // resources.
         timeZoneElements = KmlReader.Read(resource.Stream);

         // Create wind and temperature layers
         var layerAltitudes = new double[] { 0, 3000, 6000, 9000, 12000, 18000, 24000, 30000, 34000, 39000, 44000, 49000, 56000 };
         // Thirteen altitudes, from 0 to 56000; wind and temperature each get their own hidden
         // WeatherLayer objects for every altitude.
         foreach (var altitude in layerAltitudes)
            windLayers.Add(new WeatherLayer { Altitude = altitude, Visible = false });
         foreach (var altitude in layerAltitudes)
            temperatureLayers.Add(new WeatherLayer { Altitude = altitude, Visible = false });

         // Start ActiveSky timer
         activeSkyTimer.Tick += async (s, e) =>
         {
            DateTime utcTime = DateTime.UtcNow;

            // Refreshes only while overlays are shown, a weather source is chosen, the view is
            // visible, and the elapsed-time check against lastHelperUpdate passes.
            if (ShowOverlays && WeatherSource != WeatherSources.None && Visibility == Visibility.Visible && (utcTime - lastHelperUpdate).Minutes >= 5)
            {
               if (WeatherSource == WeatherSources.ActiveSky)
               {
                  // Reorders MapHelperClasses so ActiveSkyWeather helpers come first and the rest
                  // follow. The deferred queries are read by the ObservableCollection constructor
                  // before the property is reassigned; nothing changes when there are no ActiveSky
                  // helpers.
                  var activeSkyWeathers =
                     from a in MapHelperClasses
                     where a is ActiveSkyWeather
                     select a;

                  if (activeSkyWeathers.Any())
                  {
                     var otherHelpers =
                        from a in MapHelperClasses
                        where !(a is ActiveSkyWeather)
                        select a;
                     if (otherHelpers.Any())
                        MapHelperClasses = new ObservableCollection<MapHelper>(activeSkyWeathers.Concat(otherHelpers));
                     else
                        MapHelperClasses = new ObservableCollection<MapHelper>(activeSkyWeathers);
                  }
               }

               // The weather load finishes before WeatherSource is checked again, so a source
               // changed during loading skips the layer update.
               if (await LoadActiveSkyWeather() && WeatherSource == WeatherSources.ActiveSky)
               {
                  #region Determine whether current wx layer is up to date

                  // Shifts the time to the next whole ten minutes unless the minute ends in 4, 5
                  // or 6. Examples: 12:13 becomes 12:20, 12:17 becomes 12:20, 12:15 stays, 12:30
                  // becomes 12:40, and 12:00 is first moved to 12:10 and then to 12:20.
                  if (utcTime.Minute == 0)
                     utcTime = utcTime.AddMinutes(10);

                  if (utcTime.Minute % 10 < 4)
                     utcTime = utcTime.AddMinutes(10 - utcTime.Minute % 10);
                  else if (utcTime.Minute % 10 > 6)
                     utcTime = utcTime.AddMinutes(10 - utcTime.Minute % 10);

                  // The seconds are written as 00 whatever the actual seconds of utcTime are.
                  string utcTimeString = utcTime.ToString("yyyy-MM-dd HH:mm:00");

                  // Keeps cloud layers timed at or after the adjusted time and not on the hour,
                  // with a path longer than 20 characters, whose 17-character slice starting 20
                  // characters before the path end differs from utcTimeString. The precipitation
                  // and cloud street queries below use the same filter.
                  var cloudLayers =
                     from a in ActiveSkyCloudLayers
                     where a.CloudLayer.SelectedTime >= utcTime
                     where a.CloudLayer.SelectedTime.Minute != 0
                     where a.CloudLayer.FileLocation.Length > 20
                     where a.CloudLayer.FileLocation.Substring(a.CloudLayer.FileLocation.Length - 20, 17) != utcTimeString
                     select a.CloudLayer as WeatherLayer;

                  var precipitationLayers =
                     from a in activeSkyPrecipitationLayers
                     where a.PrecipitationLayer.SelectedTime >= utcTime
                     where a.PrecipitationLayer.SelectedTime.Minute != 0
                     where a.PrecipitationLayer.FileLocation.Length > 20
                     where a.PrecipitationLayer.FileLocation.Substring(a.PrecipitationLayer.FileLocation.Length - 20, 17) != utcTimeString
                     select a.PrecipitationLayer as WeatherLayer;

                  var cloudStreetLayers =
                     from a in ActiveSkyCloudStreetLayers
                     where a.CloudStreetLayer.SelectedTime >= utcTime
                     where a.CloudStreetLayer.SelectedTime.Minute != 0
                     where a.CloudStreetLayer.FileLocation.Length > 20
                     where a.CloudStreetLayer.FileLocation.Substring(a.CloudStreetLayer.FileLocation.Length - 20, 17) != utcTimeString
                     select a.CloudStreetLayer as WeatherLayer;

                  // Union removes duplicate layers, so a layer found by more than one query is
                  // counted once.
                  var futureLayers = cloudLayers.Union(precipitationLayers).Union(cloudStreetLayers);

                  if (futureLayers.Any())
                  {
                     // The earliest selected time among the remaining future layers becomes the
                     // candidate ActiveSky time.
                     var newActiveSkyTime = futureLayers.OrderBy(f => f.SelectedTime).First().SelectedTime;

                     if (newActiveSkyTime != activeSkyTime)
                     {
                        // A copy of the list is enumerated because the loop replaces items in
                        // activeSkyFlightCheckLayers. Each stale layer is swapped at the same index for
                        // a fresh layer with the same altitude, visibility, variation and flight
                        // data.
                        foreach (var layer in activeSkyFlightCheckLayers.ToList())
                        {
                           // Flight check layers whose time, shifted back five hours, does not
                           // equal the new ActiveSky time are replaced; matching layers are kept.
                           if (layer.SelectedTime.AddHours(-5) != newActiveSkyTime)
                           {
                              ActiveSkyFlightCheckLayer newLayer = new ActiveSkyFlightCheckLayer();
                              newLayer.Altitude = layer.Altitude;
                              newLayer.Visible = layer.Visible;
                              newLayer.VariationIndex = layer.VariationIndex;
                              newLayer.FlightData = layer.FlightData;
                              // The new layer is inserted at the old layer's index first, so
                              // removing the old one afterwards leaves the replacement in the same
                              // position.
                              activeSkyFlightCheckLayers.Insert(activeSkyFlightCheckLayers.IndexOf(layer), newLayer);
                              activeSkyFlightCheckLayers.Remove(layer);
                           }
                        }
                     }

                     // Stored even when unchanged, so the next tick compares against the latest
                     // earliest-layer time.
                     activeSkyTime = newActiveSkyTime;
                  }
                  #endregion
               }

            }
         };
      }
      #endregion
   }
   // ReSharper restore ObjectCreationAsStatement
}
