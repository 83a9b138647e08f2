/*
 * Handles the messages the map view model receives, and does the helper work behind them:
 * switching tile providers and lock modes, taking up flight and flight-plan selections, tracking
 * connection state and setting overlay visibility. It also builds data the map shows: placemarks
 * from an XML file in the user's documents folder, world cameras from simulator INI files, FTX KML
 * menu entries and METAR-based weather stations. Several methods share instance state.
 * trailPolygon backs both ClearTrailPolygon and SaveTrailToKML. noaaMetars feeds
 * CreateAirportWeatherList and then UpdateAirportWeatherList. PadWeatherData fills the 13 weather
 * layers that UpdateAirportWeatherList creates. CreateAirportWeatherList has to run first, because
 * the update only touches stations already in WeatherStations.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using DorneZa.Utilities.IniParser;
using CommonServiceLocator;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Device.Location;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Timers;
using System.Windows;
using System.Xml.Linq;
using System.Xml.Serialization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.Zip;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// ViewModel for the MapView.
    /// </summary>
    public partial class MapViewModel : ViewModelBase
    {
        #region Private methods

        /// <summary>
        /// Picks the icon set from the aircraft variation. The helicopter category is tested first,
        /// any engine type other than piston gets the default icons, and piston aircraft get the GA
        /// icons. isSimAircraft true writes the User* properties and false writes the Flight*
        /// properties; the other set is left unchanged. In each branch the plain image and the
        /// large image share the same large path.
        /// </summary>
        private void SetFlightAircraftImages(AircraftVariation variation, bool isSimAircraft)
        {
            if (!isSimAircraft)
            {
                if (variation.AircraftType.Category == AircraftCategories.Helicopter)
                {
                    FlightAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraftRotor.png";
                    FlightAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraftRotor.png";
                    FlightAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/FlightAircraftRotor.png";
                    CenterFlightAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/CenterFlightAircraftRotor.png";
                    CenterFlightAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/CenterFlightAircraftRotor.png";
                }
                else if (variation.AircraftType.EngineType != EngineTypes.Piston)
                {
                    FlightAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraft.png";
                    FlightAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraft.png";
                    FlightAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/FlightAircraft.png";
                    CenterFlightAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/CenterFlightAircraft.png";
                    CenterFlightAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/CenterFlightAircraft.png";
                }
                else
                {
                    FlightAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraftGA.png";
                    FlightAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/FlightAircraftGA.png";
                    FlightAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/FlightAircraftGA.png";
                    CenterFlightAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/CenterFlightAircraftGA.png";
                    CenterFlightAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/CenterFlightAircraftGA.png";
                }
            }
            else
            {
                if (variation.AircraftType.Category == AircraftCategories.Helicopter)
                {
                    UserAircraftImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraftRotor.png";
                    UserAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraftRotor.png";
                    UserAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/UserAircraftRotor.png";
                    CenterUserAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/CenterUserAircraftRotor.png";
                    CenterUserAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/CenterUserAircraftRotor.png";
                }
                else if (variation.AircraftType.EngineType != EngineTypes.Piston)
                {
                    UserAircraftImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraft.png";
                    UserAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraft.png";
                    UserAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/UserAircraft.png";
                    CenterUserAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/CenterUserAircraft.png";
                    CenterUserAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/CenterUserAircraft.png";
                }
                else
                {
                    UserAircraftImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraftGA.png";
                    UserAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/UserAircraftGA.png";
                    UserAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/UserAircraftGA.png";
                    CenterUserAircraftLargeImage = "/SimLauncherX;component/Resources/Images/Large/CenterUserAircraftGA.png";
                    CenterUserAircraftSmallImage = "/SimLauncherX;component/Resources/Images/Small/CenterUserAircraftGA.png";
                }
            }
        }

        /// <summary>
        /// Empties the trail only when a polyline exists and has points. After clearing, a new
        /// collection holding the same, now empty, polyline is assigned to UserAircraftTrail rather
        /// than reusing the old collection. SaveTrailToKML reads the same trailPolygon, so a save
        /// after this has no points to write.
        /// </summary>
        private void ClearTrailPolygon()
        {
            if (trailPolygon != null && trailPolygon.Points.Any())
            {
                trailPolygon.Points.Clear();
                UserAircraftTrail = new ObservableCollection<MapPolyline>();
                UserAircraftTrail.Add(trailPolygon);
            }
        }

        /// <summary>
        /// Asks the user for a .kml path and writes the trail points as one styled LineString
        /// placemark. The dialog starts in the current profile's flights folder when a profile
        /// service exists, otherwise in the user's personal documents folder.
        /// </summary>
        private void SaveTrailToKML()
        {
            CommonSaveFileDialog dialog = new CommonSaveFileDialog();
            dialog.Filters.Add(new CommonFileDialogFilter("Kml", "*.kml"));

            if (profileService != null)
            {
                dialog.InitialDirectory = profileService.CurrentProfile.FlightsPath;
            }
            else
            {
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }

            // The default name uses the two-digit year, month and day, then the 12-hour hour,
            // minutes and seconds, so a save at 14:05:09 gives a time part of 02-05-09.
            dialog.DefaultFileName = Path.Combine(dialog.InitialDirectory, string.Format("Flight trail {0:yy-MM-dd hh-mm-ss}", DateTime.Now));
            dialog.DefaultExtension = ".kml";
            dialog.Title = "Save trail to KML";

            // Nothing is written unless the dialog returns Ok; cancelling creates no file.
            if (dialog.ShowDialog().Equals(CommonFileDialogResult.Ok))
            {
                try
                {
                    XElement coordinates = new XElement("coordinates");
                    // The points are formatted with the en-US culture, so decimal separators are
                    // periods whatever the user's regional settings are.
                    coordinates.Add(trailPolygon.Points.ToString(new CultureInfo("En-US"), true));

                    // The placemark refers to the style by its id through styleUrl, so the id
                    // attribute and the #defaultStyle reference must change together.
                    XDocument doc = new XDocument(
                        new XElement("Document",
                            new XElement("Style",
                                new XAttribute("id", "defaultStyle"),
                                new XElement("LineStyle",
                                    new XElement("color", "ffda70d6"),
                                    new XElement("width", "3"))),
                            new XElement("Placemark",
                                new XElement("styleUrl", "#defaultStyle"),
                                new XElement("LineString", coordinates))));

                    doc.Save(dialog.FileName);
                }
                catch (Exception ex)
                {
                    // Any failure while building or saving the document is logged and shown in an
                    // alert rather than passed to the caller.
                    logger.Trace(string.Format("Unable to save trail to {0}", dialog.FileName), ex);
                    DorneZa.SimLauncherX.Common.AlertDialog.Alert(string.Format("Unable to save trail to {0}", dialog.FileName));
                }
            }
        }

        /// <summary>
        /// Copies showOverlays into every overlay visibility property through one chained
        /// assignment, so they all end up with the same value.
        /// </summary>
        private void ShowMapOverlays()
        {
            // The flag is raised before the chain and lowered only after its last assignment, so
            // every setter the chain invokes runs while it is true.
            changingOverlaysVisibility = true;

            AirportsVisible =
            TaxiWaysVisible =
            ParkingsVisible =
            RunwaysVisible =
            HelipadsVisible =
            VorsVisible =
            IlssVisible =
            NdbsVisible =
            WaypointsNamedVisible =
            WaypointsUnnamedVisible =
            JetAirwaysVisible =
            VictorAirwaysVisible =
            AirspacesAVisible =
            AirspacesBVisible =
            AirspacesCVisible =
            AirspacesDVisible =
            AirspacesEVisible =
            AirspacesFVisible =
            AirspacesGVisible =
            AirspacesCenterVisible =
            AirspacesMoaVisible =
            AirspacesRestrictedVisible =
            AirspacesProhibitedVisible =
            AirspacesWarningVisible =
            AirspacesAlertVisible =
            AirspacesDangerVisible =
            AirspacesNationalParkVisible =
            AirspacesModeCVisible =
            AirspacesRadarVisible =
            AirspacesTrainingVisible =
            MarkersVisible =
            GraticuleVisible =
            SelectedApproachVisible =
            SelectedTransitionVisible =
            MissedApproachVisible =
            RangeRingVisible =
            Nav1Visible =
            Nav2Visible =
            Ndb1Visible =
            Ndb2Visible =
            MefVisible =
            GraticuleVisible =
            PlacemarksVisible =
            WorldCamerasVisible =
            FpsTrailVisible =
            TrailVisible =
            showOverlays;

            changingOverlaysVisibility = false;
        }

        /// <summary>
        /// Swaps the tile provider while overlays are off: the current showOverlays is saved,
        /// ShowOverlays is set false, the provider is replaced and the saved value is restored. A
        /// mode with no case keeps the current provider but still goes through the off-and-restore
        /// toggle.
        /// </summary>
        private void ChangeMapViewMode(MapViewModeChangedMessage message)
        {
            // The value has to be saved before ShowOverlays is set false; otherwise the restore at
            // the end would always turn overlays off.
            oldShowOverlays = showOverlays;
            ShowOverlays = false;
            mapViewMode = message.MapViewMode;

            switch (message.MapViewMode)
            {
                case MapViewModes.Terrain:
                    TileProvider = MapQuestOsmProvider;
                    break;
                case MapViewModes.Satellite:
                    TileProvider = MapQuestAerialProvider;
                    break;
                case MapViewModes.Street:
                    TileProvider = OpenStreetMapProvider;
                    break;
                case MapViewModes.Cycle:
                    TileProvider = OpenCycleMapProvider;
                    break;
                case MapViewModes.BingAerial:
                    TileProvider = BingMapAerialProvider;
                    break;
                case MapViewModes.BingRoad:
                    TileProvider = BingMapRoadProvider;
                    break;
                case MapViewModes.ArcGisTopo:
                    TileProvider = ArcGisTopoProvider;
                    break;
                default:
                    break;
            }

            ShowOverlays = oldShowOverlays;
        }

        private void SetMapCenterLockMode(MapCenterLockModeChangedMessage message)
        {
            // Only records the lock mode; no lock flags or map position change here.
            mapCenterLockMode = message.LockMode;
        }

        private void UpdateCurrentFlight(FlightChangedMessage message)
        {
            SelectedFlight = message.NewFlight;

            // Each link of the chain is checked, so a flight without an aircraft or a variation
            // keeps the current Flight* icons. User* icons are never touched here because
            // isSimAircraft is passed as false.
            if (selectedFlight != null && selectedFlight.Aircraft != null && selectedFlight.Aircraft.Variation != null)
            {
                SetFlightAircraftImages(selectedFlight.Aircraft.Variation, false);
            }
        }

        private void UpdateSelectedFlightPlan(FlightPlanChangedMessage message)
        {
            // The new plan is assigned before the zoom runs, so ZoomFlightPlanCommand acts on it;
            // while the selected plan is hidden the map is not zoomed.
            SelectedFlightPlan = message.NewFlightPlan;

            if (selectedFlightPlanVisible)
            {
                ZoomFlightPlanCommand.Execute(null);
            }
        }

        /// <summary>
        /// Sets the visibility of the plan type named in the message. Only when showing does it
        /// send a MapCenterOnFlightPlanMessage for that type. Hiding sends nothing, and a plan type
        /// without a case is ignored.
        /// </summary>
        private void ShowFlightPlan(ShowFlightPlanOnMapMessage message)
        {
            switch (message.FlightPlanType)
            {
                case FlightPlanTypes.Selected:
                    SelectedFlightPlanVisible = message.Show;
                    if (message.Show)
                    {
                        Messenger.Default.Send(new MapCenterOnFlightPlanMessage(this, FlightPlanTypes.Selected));
                    }
                    break;
                case FlightPlanTypes.Active:
                    ActiveFlightPlanVisible = message.Show;
                    if (message.Show)
                    {
                        Messenger.Default.Send(new MapCenterOnFlightPlanMessage(this, FlightPlanTypes.Active));
                    }
                    break;
                case FlightPlanTypes.Requested:
                    RequestedFlightPlanVisible = message.Show;
                    if (message.Show)
                    {
                        Messenger.Default.Send(new MapCenterOnFlightPlanMessage(this, FlightPlanTypes.Requested));
                    }
                    break;
            }
        }

        private void ChangeSimConnectStatus(SimConnectStatusChangedMessage message)
        {
            // Any status other than Red counts as connected. Every status change, whether
            // connecting or not, resets the three lock flags to the unlocked state.
            IsConnected = !message.SimStatus.Equals(SimConnectStatuses.Red);
            MapCenterUnlocked = true;
            MapCenterLocked = false;
            MapCenterFollow = false;
        }

        /// <summary>
        /// Returns the placemarks stored in SimLauncherX\SimLauncherX.Placemarks.xml under the
        /// user's personal documents folder, and keeps the deserialized object in pms.
        /// </summary>
        private ObservableCollection<Placemark> LoadPlacemarks()
        {
            pms = new Placemarks();
            // tempCollection starts as the fresh instance's collection, so a missing file or a
            // failed read still returns that collection.
            ObservableCollection<Placemark> tempCollection = pms.PlacemarksCollection;

            string placemarksFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.Placemarks.xml");

            if (File.Exists(placemarksFile))
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(Placemarks));

                try
                {
                    using (TextReader reader = new StreamReader(placemarksFile))
                    {
                        pms = (Placemarks)deserializer.Deserialize(reader);

                        // A deserialized null leaves tempCollection pointing at the fresh
                        // instance's collection.
                        if (pms != null)
                        {
                            tempCollection = pms.PlacemarksCollection;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Read and parse errors are only traced. Deserialize throws before pms is
                    // reassigned, so pms stays the fresh instance.
                    logger.Trace(string.Format("Unable to read placemarks from {0}", placemarksFile), ex);
                }
            }

            return tempCollection;
        }

        /// <summary>
        /// Builds the camera list from the present_world_cameras section of world_cameras.INI, then
        /// reads each camera's position from its own INI file in the same folder. A remote profile
        /// or a missing list file gives an empty collection.
        /// </summary>
        private ObservableCollection<WorldCamera> LoadWorldCameras()
        {
            string worldCamerasFile = string.Empty;
            Profile currentProfile = profileService.CurrentProfile;
            currentProfile.SimCfgPath.TrimEnd('\\');

            if (currentProfile.IsRemote)
            {
                return new ObservableCollection<WorldCamera>();
            }

            // The list file sits two directory levels above SimCfgPath. For C:\A\B\C\ the trailing
            // backslash is trimmed, the two GetDirectoryName calls give C:\A, and the file is
            // C:\A\EZCA\db\world\world_cameras.INI.
            worldCamerasFile = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(profileService.CurrentProfile.SimCfgPath.TrimEnd('\\'))), @"EZCA\db\world\world_cameras.INI");

            if (!File.Exists(worldCamerasFile))
            {
                logger.Trace("Cannot find world cameras file: {0}", worldCamerasFile);
                return new ObservableCollection<WorldCamera>();
            }

            SimIniData worldCamerasIniFile = new SimIniData(worldCamerasFile, "");

            try
            {
                // Each key in the section becomes one camera: the key name gives CameraNumber, and
                // the value gives both OriginalTitle and Title. If the section is absent, First
                // throws and the catch below returns an empty list.
                ObservableCollection<WorldCamera> tempCollection = new ObservableCollection<WorldCamera>(worldCamerasIniFile.Sections.First(s => s.SectionName == "present_world_cameras").Keys.Select(x => new WorldCamera { CameraNumber = x.KeyName.ToInt(), OriginalTitle = x.Value, Title = x.Value }));

                foreach (WorldCamera camera in tempCollection)
                {
                    camera.Validate();
                    // The per-camera file name is built from Title after Validate has run on the
                    // camera.
                    string cameraFile = Path.Combine(Path.GetDirectoryName(worldCamerasFile), string.Format("{0}.ini", camera.Title));

                    // A camera without its own file stays in the list with its default position
                    // values.
                    if (File.Exists(cameraFile))
                    {
                        // LAT and LON are converted from radians to degrees, e.g. 0.5 * 180 / π ≈
                        // 28.65; ALT is used as read.
                        camera.Latitude = SimIniData.IniRead<Double>(cameraFile, "CAMERA", "LAT", "") * 180.0 / Math.PI;
                        camera.Longitude = SimIniData.IniRead<Double>(cameraFile, "CAMERA", "LON", "") * 180.0 / Math.PI;
                        camera.Altitude = SimIniData.IniRead<Double>(cameraFile, "CAMERA", "ALT", "");
                    }
                }

                return tempCollection;
            }
            catch
            {
                // Any failure while reading or converting throws away the cameras already built
                // and returns an empty list.
                logger.Trace("Error reading world cameras file: {0}", worldCamerasFile);
                return new ObservableCollection<WorldCamera>();
            }
        }

        /// <summary>
        /// Fills layers i through 12 in ascending order, cloning each from the layer just before
        /// it. With i = 1, layer 1 is cloned from layer 0 and layer 2 from the new layer 1, so
        /// every layer repeats layer 0's values. The list must hold at least 13 entries and i must
        /// be at least 1 so that j - 1 is a valid index; i of 13 or more changes nothing.
        /// </summary>
        private void PadWeatherData(List<WeatherLayerData> weatherData, int i)
        {
            for (int j = i; j < 13; j++)
            {
                weatherData[j] = weatherData[j - 1].Clone();
            }
        }

        public override void Cleanup()
        {
            // Runs base cleanup first, then stops the timer and drops the reference to it.
            base.Cleanup();
            activeSkyTimer.Stop();
            activeSkyTimer = null;
        }

        /// <summary>
        /// Contains no await, so the task completes as soon as the work is queued.
        /// CheckBeginInvokeOnUI runs the lambda at once when called on the UI thread and dispatches
        /// it there otherwise, which matters because it creates RadMenuItem controls.
        /// </summary>
        private async System.Threading.Tasks.Task SetFtxKmlMenuItems()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                // Only ORBX\User Documents under the profile's simulator path is searched. If that
                // folder is missing, nothing is added and hasFtxKmlMenuItems keeps its previous
                // value.
                string ftxPath = Path.Combine(profileService.CurrentProfile.SimPath, @"ORBX\User Documents");

                if (Directory.Exists(ftxPath))
                {
                    ZipPackage package = null;

                    try
                    {
                        // Only files directly in the folder are listed; subfolders are not
                        // searched.
                        List<string> files = Directory.EnumerateFiles(ftxPath).Where(x => Path.GetExtension(x) == ".kml" || Path.GetExtension(x) == ".kmz").ToList();
                        string errorMessage;
                        bool hasKml;
                        List<RadMenuItem> ftxMenuItems = new List<RadMenuItem>();

                        foreach (string file in files)
                        {
                            errorMessage = string.Format("Unable to open file {0}", file);
                            hasKml = true;

                            try
                            {
                                // A .kml file is accepted as it is. A .kmz is accepted only if its
                                // archive contains at least one entry ending in .kml, and the scan
                                // stops at the first such entry.
                                if (Path.GetExtension(file).ToLower().Equals(".kmz"))
                                {
                                    hasKml = false;
                                    package = ZipPackage.OpenFile(file, FileAccess.Read);

                                    if (package != null)
                                    {
                                        foreach (ZipPackageEntry entry in package.ZipPackageEntries)
                                        {
                                            if (Path.GetExtension(entry.FileNameInZip).ToLower().Equals(".kml"))
                                            {
                                                hasKml = true;
                                                break;
                                            }
                                        }
                                    }
                                }

                                if (hasKml)
                                {
                                    ftxKmlFiles.Add(file.ToLower().Trim());
                                    RadMenuItem menuItem = new RadMenuItem();
                                    // Underscores are doubled so the menu shows them literally
                                    // instead of taking the first as an access-key marker; my_file
                                    // becomes my__file.
                                    menuItem.Header = Path.GetFileNameWithoutExtension(file.ToLower().Trim()).Replace("_", "__");
                                    menuItem.IsCheckable = true;
                                    menuItem.IsChecked = false;
                                    menuItem.Checked += new RoutedEventHandler(ShowFtxKmlLayer);
                                    menuItem.Unchecked += new RoutedEventHandler(HideKmlLayer);
                                    // The Tag holds the same lower-cased, trimmed path that was
                                    // added to ftxKmlFiles, so the menu item and the list entry
                                    // share one string.
                                    menuItem.Tag = file.ToLower().Trim();
                                    ftxMenuItems.Add(menuItem);
                                }
                                else
                                {
                                    // A .kmz without any .kml entry gets no menu item and is only
                                    // traced.
                                    logger.Trace(errorMessage);
                                }
                            }
                            catch (Exception ex)
                            {
                                logger.Trace(errorMessage, ex);
                            }
                            finally
                            {
                                // The package is disposed after every file, including failed ones,
                                // and reset to null so a following .kml file does not dispose it
                                // again.
                                if (package != null)
                                {
                                    package.Dispose();
                                    package = null;
                                }
                            }
                        }

                        // The separator and the FTX submenu are added only when at least one file
                        // qualified, so a folder with no usable files adds nothing to
                        // kmlMenuItems.
                        if (ftxMenuItems.Any())
                        {
                            hasFtxKmlMenuItems = true;
                            kmlMenuItems.Add(new RadMenuItem { IsSeparator = true });
                            kmlMenuItems.Add(new RadMenuItem { Header = "FTX", ItemsSource = ftxMenuItems });
                        }
                        else
                        {
                            hasFtxKmlMenuItems = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Reached when listing the folder fails, and clears hasFtxKmlMenuItems;
                        // errors in single files are caught inside the loop and do not get here.
                        logger.Trace("Error loading FTX .kml and .kmz file", ex);
                        hasFtxKmlMenuItems = false;
                    }
                }
            });
        }

        /// <summary>
        /// Creates a WeatherStation for each airport whose IcaoId matches the first four characters
        /// of a METAR, copying the airport's name and location and the full METAR text. Stations
        /// are appended to WeatherStations without clearing it first.
        /// </summary>
        private void CreateAirportWeatherList()
        {
            SimLauncherDatabase context = DatabaseService.GetContext();
            // The keys are the four-character ids at the start of each METAR. Two METARs with the
            // same id make ToDictionary throw, and a string shorter than four characters makes
            // Substring throw.
            Dictionary<string, string> metars = noaaMetars.ToDictionary(x => x.Substring(0, 4));

            foreach (Airport airport in context.Airports)
            {
                if (metars.ContainsKey(airport.IcaoId))
                {
                    WeatherStations.Add(new WeatherStation
                    {
                        Id = airport.IcaoId,
                        Name = airport.IcaoName,
                        Location = airport.Location,
                        Metar = metars[airport.IcaoId]
                    });
                }
            }
        }

        /// <summary>
        /// Refreshes existing stations from noaaMetars. Each METAR replaces the station's Metar
        /// text and puts its wind and temperature into layer 0, then PadWeatherData copies layer 0
        /// into layers 1 to 12. A METAR with no matching station is skipped.
        /// </summary>
        private void UpdateAirportWeatherList()
        {
            string windPart;
            string temperaturePart;
            WeatherStation station;
            WeatherLayerData data;

            foreach (string metar in noaaMetars)
            {
                string id = metar.Substring(0, 4);
                // A station matches when its Id contains the four-character prefix, and the first
                // such station in WeatherStations is the one used.
                station = WeatherStations.FirstOrDefault(s => s.Id.Contains(id));

                if (station == null)
                {
                    continue;
                }

                station.Metar = metar;

                // Thirteen empty layers are created the first time a station is updated;
                // PadWeatherData needs them because it indexes up to 12.
                if (station.WeatherData.Count == 0)
                {
                    for (int i = 0; i < 13; i++)
                    {
                        station.WeatherData.Add(new WeatherLayerData());
                    }
                }

                data = station.WeatherData[0];

                // Matches the wind group: three direction digits or VRB, two speed digits, an
                // optional gust, then KT. For 27015G25KT the heading is 270 and the speed 15; the
                // gust is not stored.
                windPart = Regex.Match(metar, @"([0-9]{3}|VRB)[0-9]{2}(G[0-9]{2})?KT").Value;

                // Without a wind group, layer 0 keeps the wind values it had before.
                if (!string.IsNullOrEmpty(windPart))
                {
                    // Variable wind has no single direction, so heading 0 is stored; VRB03KT gives
                    // heading 0 and speed 3.
                    if (windPart.StartsWith("VRB"))
                    {
                        data.WindHeading = 0d;
                    }
                    else
                    {
                        data.WindHeading = windPart.Substring(0, 3).ToDouble();
                    }

                    data.WindSpeed = windPart.Substring(3, 2).ToDouble();
                }

                // Matches the temperature/dew point group together with the spaces around it,
                // where M marks a negative value; only the temperature before the slash is used.
                temperaturePart = Regex.Match(metar, @" M*[0-9]{2}/M*[0-9]{2} ").Value;

                // Any match is at least seven characters including both spaces, so this test
                // passes whenever a match was found; with no match the old temperature is kept.
                if (temperaturePart.Length > 6)
                {
                    temperaturePart = temperaturePart.Trim(' ');

                    // After trimming, M05/M10 gives -5 from the two digits after the M, and 15/08
                    // gives 15 from the first two characters.
                    if (temperaturePart[0] == 'M')
                    {
                        data.Temperature = -temperaturePart.Substring(1, 2).ToDouble();
                    }
                    else
                    {
                        data.Temperature = temperaturePart.Substring(0, 2).ToDouble();
                    }
                }

                // Padding from index 1 runs after layer 0 is updated, so all 13 layers carry the
                // new values.
                PadWeatherData(station.WeatherData, 1);
            }
        }

        #endregion Private methods
    }
}
