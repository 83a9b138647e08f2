/*
 * Holds the map view's bindable state and commands: overlay and weather visibility flags, weather
 * layer selection, the map-centre lock mode, aircraft images, radio tooltips and map actions such
 * as zoom, print, save and KML export. Most setters return early on an unchanged value, raise
 * PropertyChanging, store the field and raise PropertyChanged. Many setters also broadcast a
 * message through the MvvmLight default Messenger so other listeners can apply the change, and a
 * few save the choice to Settings.Default. Several visibility getters AND their stored flag with
 * the shared showOverlays field, and PlacemarksVisible and WorldCamerasVisible ignore writes while
 * changingOverlaysVisibility is set. Commands are built on first access and cached in backing
 * fields.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.Utilities;
using System;
using System.IO;
using System.Windows;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Views;
using System.Collections.ObjectModel;
using System.Linq;
using DorneZa.SimLauncherX.Model;
using FlightPlanTypes = DorneZa.SimLauncherX.Common.FlightPlanTypes;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Utilities;
using DorneZa.SimLauncherX.Properties;
using System.Windows.Threading;
using Microsoft.WindowsAPICodePack.Dialogs;
using System.Xml.Linq;

namespace DorneZa.SimLauncherX.ViewModel
{
    public partial class MapViewModel : ViewModelBase
    {
        #region MapEnhancements

        #region MapPlacemarks

        /// <summary>
        /// Exports the current placemarks to a KML file the user picks. The file holds a Document
        /// with a name, one shared pushpin Style with id defaultStyle, and a Folder containing name
        /// and open elements followed by one Placemark per entry. The command can execute only when
        /// placemarks is non-null and holds at least one item. Any exception thrown inside the
        /// action is caught and discarded, so the command returns without a message.
        /// </summary>
        public RelayCommand PlacemarksToKmlCommand
        {
            get
            {
                // The ?? assignment builds the RelayCommand once and stores it in
                // placemarksToKmlCommand, so every binding that reads this property gets the same
                // instance.
                return placemarksToKmlCommand
                    ?? (placemarksToKmlCommand = new RelayCommand(
                    () =>
                    {
                        try
                        {
                            CommonSaveFileDialog dialog = new CommonSaveFileDialog();
                            dialog.Filters.Add(new CommonFileDialogFilter("Kml", "*.kml"));

                            // The dialog starts in the current profile's FlightsPath when a
                            // profile service is present; otherwise it starts in the user's
                            // Personal (Documents) folder.
                            if (profileService != null)
                            {
                                dialog.InitialDirectory = profileService.CurrentProfile.FlightsPath;
                            }
                            else
                            {
                                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                            }
                            // The suggested name is "Placemarks " followed by the current time in
                            // the format yy-MM-dd hh-mm-ss, placed in the initial directory.
                            // DefaultExtension supplies .kml when the user types a name without
                            // one.
                            dialog.DefaultFileName = Path.Combine(dialog.InitialDirectory, string.Format("Placemarks {0:yy-MM-dd hh-mm-ss}", DateTime.Now));
                            dialog.DefaultExtension = ".kml";
                            dialog.Title = "Save placemarks to KML";

                            // A file is written only on an Ok result; cancelling leaves the disk
                            // untouched.
                            if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                            {
                                Placemark placemark;
                                // The array is sized Count + 2 because slots 0 and 1 hold the
                                // folder's Name and open elements and placemark i goes to slot i +
                                // 2. For example, three placemarks give a five-element array with
                                // the placemarks at slots 2, 3 and 4.
                                XElement[] eData = new XElement[placemarks.Count + 2];
                                eData[0] = new XElement("Name", Path.GetFileNameWithoutExtension(dialog.FileName));
                                // In KML, an open value of 1 shows the folder expanded in viewers
                                // that honour it.
                                eData[1] = new XElement("open", "1");
                                for (int index = 0; index < placemarks.Count; index++)
                                {
                                    placemark = placemarks.ElementAt(index);
                                    // Each placemark is named by its Id, carries its Description
                                    // and refers to the shared style through "#defaultStyle".
                                    // Coordinates are written longitude first, as KML requires,
                                    // with 14 decimals and the invariant culture so the separator
                                    // is always a dot. For example, longitude 2.5 and latitude
                                    // 48.75 become "2.50000000000000,48.75000000000000,0".
                                    eData[index + 2] = new XElement("Placemark",
                                            new XElement("name", placemark.Id),
                                            new XElement("description", placemark.Description),
                                            new XElement("styleUrl", "#defaultStyle"),
                                            new XElement("Point",
                                                new XElement("coordinates", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F14},{1:F14},0", placemark.Longitude, placemark.Latitude)
                                                    )
                                                )
                                            );
                                }

                                // The style's id attribute must match the "#defaultStyle"
                                // reference used by each placemark. The icon is scaled by 1.1,
                                // with its hotspot at pixel x 20, y 2. The placemark elements
                                // collected in eData form the children of the single Folder.
                                XDocument kml = new XDocument(
                                     new XElement("Document",
                                            new XElement("Name", Path.GetFileNameWithoutExtension(dialog.FileName)),
                                            new XElement("Style",
                                                    new XAttribute("id", "defaultStyle"),
                                                    new XElement("IconStyle",
                                                        new XElement("Scale", "1.1"),
                                                        new XElement("Icon",
                                                            new XElement("href", "http://maps.google.com/mapfiles/kml/pushpin/ylw-pushpin.png")
                                                            ),
                                                            new XElement("hotSpot",
                                                                new XAttribute("x", "20"),
                                                                new XAttribute("y", "2"),
                                                                new XAttribute("xunits", "pixels"),
                                                                new XAttribute("yunits", "pixels")
                                                            )
                                                        )
                                                    ),
                                            new XElement("Folder", eData)
                                         )
                                 );
                                // XDocument.Save creates the file, or overwrites an existing file
                                // at the chosen path.
                                kml.Save(dialog.FileName);
                            }
                        }
                        catch { }
                    },
                    () => placemarks != null && placemarks.Any()
                    ));
            }
        }

        /* Combined IsVisible and Visible properties for Telerik MapPlacemarkLayer */
        public bool PlacemarksVisible
        {
            // Reports the stored choice only while overlays are shown. For example,
            // placemarksVisible true with showOverlays false reads as false, and it reads true
            // again once overlays return, without the stored flag ever changing.
            get
            {
                return placemarksVisible && showOverlays;
            }
            // There is no equality check, so both change events fire on every write. While
            // changingOverlaysVisibility is set, the incoming value is dropped and the stored flag
            // keeps the user's choice. Bindings still re-read the combined getter.
            set
            {
                RaisePropertyChanging(PlacemarksVisiblePropertyName);
                if (!changingOverlaysVisibility)
                {
                    placemarksVisible = value;
                }
                RaisePropertyChanged(PlacemarksVisiblePropertyName);
            }
        }
        /// <summary>
        /// The equality check compares references, so only replacing the whole collection raises
        /// these events. Items added to or removed from the same collection are reported by the
        /// ObservableCollection itself. PlacemarksToKmlCommand reads this same field for both its
        /// export and its can-execute check.
        /// </summary>
        public ObservableCollection<Placemark> Placemarks
        {
            get
            {
                return placemarks;
            }

            set
            {
                if (placemarks == value)
                {
                    return;
                }

                RaisePropertyChanging(PlacemarksPropertyName);
                placemarks = value;
                RaisePropertyChanged(PlacemarksPropertyName);
            }
        }


        #endregion


        #region WorldCameras

        /* Combined IsVisible and Visible properties for Telerik MapPlacemarkLayer */
        public bool WorldCamerasVisible
        {
            // Combines the stored world-camera flag with showOverlays in the same way as
            // PlacemarksVisible.
            get
            {
                return worldCamerasVisible && showOverlays;
            }
            set
            {
                // Writes made while changingOverlaysVisibility is set are ignored. Otherwise, a
                // true value is stored as false when the current profile IsRemote, so world
                // cameras stay hidden for remote profiles even after a user request.
                RaisePropertyChanging(WorldCamerasVisiblePropertyName);
                if (!changingOverlaysVisibility)
                {
                    worldCamerasVisible = value && !profileService.CurrentProfile.IsRemote;
                }
                RaisePropertyChanged(WorldCamerasVisiblePropertyName);
            }
        }

        #endregion

        #endregion

        #region Weather

        /// <summary>
        /// Unlike the other weather flags, this getter is not gated by showOverlays. The
        /// ShowCloudsMessage is sent before the field is stored. MvvmLight delivers Send
        /// synchronously, so receivers get the new value in the message while CloudsVisible still
        /// reads the old value.
        /// </summary>
        public bool CloudsVisible
        {
            get
            {
                return cloudsVisible;
            }
            set
            {
                if (cloudsVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(CloudsVisiblePropertyName);
                Messenger.Default.Send(new ShowCloudsMessage(this, value));
                cloudsVisible = value;
                RaisePropertyChanged(CloudsVisiblePropertyName);
            }
        }

        /// <summary>
        /// The getter is gated by showOverlays, but the setter's equality check compares against
        /// the raw windVisible field. For example, with overlays hidden and windVisible already
        /// true, setting true again sends no ShowWindMessage.
        /// </summary>
        public bool WindVisible
        {

            get
            {
                return windVisible && showOverlays;
            }

            set
            {
                if (windVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(WindVisiblePropertyName);
                Messenger.Default.Send(new ShowWindMessage(this, value));
                windVisible = value;
                RaisePropertyChanged(WindVisiblePropertyName);
            }
        }

        public bool RainVisible
        {

            get
            {
                return rainVisible && showOverlays;
            }

            set
            {
                if (rainVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(RainVisiblePropertyName);
                Messenger.Default.Send(new ShowRainMessage(this, value));
                rainVisible = value;
                // The combined flag is recomputed from the raw fields rather than the
                // overlay-gated getters, so it tracks whether either precipitation layer is
                // switched on. For example, rain off and snow on gives true. This step must follow
                // the assignment to rainVisible, or it would use the old rain value.
                RainOrSnowVisible = rainVisible || snowVisible;
                RaisePropertyChanged(RainVisiblePropertyName);
            }
        }

        /// <summary>
        /// Mirrors RainVisible for snow, sending a ShowSnowMessage and refreshing RainOrSnowVisible
        /// after storing the new value.
        /// </summary>
        public bool SnowVisible
        {

            get
            {
                return snowVisible && showOverlays;
            }

            set
            {
                if (snowVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(SnowVisiblePropertyName);
                Messenger.Default.Send(new ShowSnowMessage(this, value));
                snowVisible = value;
                RainOrSnowVisible = rainVisible || snowVisible;
                RaisePropertyChanged(SnowVisiblePropertyName);
            }
        }

        /// <summary>
        /// A derived flag written only by the Rain and Snow setters in this code. It sends no
        /// message of its own, and its getter is also hidden while showOverlays is false.
        /// </summary>
        public bool RainOrSnowVisible
        {

            get
            {
                return rainOrSnowVisible && showOverlays;
            }

            set
            {
                if (rainOrSnowVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(RainOrSnowVisiblePropertyName);
                rainOrSnowVisible = value;
                RaisePropertyChanged(RainOrSnowVisiblePropertyName);
            }
        }

        /// <summary>
        /// Sends ShowTemperatureMessage with the new value before storing it. Reads are gated by
        /// showOverlays.
        /// </summary>
        public bool TemperatureVisible
        {

            get
            {
                return temperatureVisible && showOverlays;
            }

            set
            {
                if (temperatureVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(TemperatureVisiblePropertyName);
                Messenger.Default.Send(new ShowTemperatureMessage(this, value));
                temperatureVisible = value;
                RaisePropertyChanged(TemperatureVisiblePropertyName);
            }
        }

        /// <summary>
        /// Sends ShowPressureContourMessage with the new value before storing it. Reads are gated
        /// by showOverlays.
        /// </summary>
        public bool PressureContourVisible
        {

            get
            {
                return pressureContourVisible && showOverlays;
            }

            set
            {
                if (pressureContourVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(PressureContourVisiblePropertyName);
                Messenger.Default.Send(new ShowPressureContourMessage(this, value));
                pressureContourVisible = value;
                RaisePropertyChanged(PressureContourVisiblePropertyName);
            }
        }

        /// <summary>
        /// A plain notifying flag with no message and no persistence; its value comes from whoever
        /// sets it.
        /// </summary>
        public bool ActiveSkyInstalled
        {
            get
            {
                return activeSkyInstalled;
            }
            set
            {
                if (activeSkyInstalled == value)
                {
                    return;
                }

                RaisePropertyChanging(ActiveSkyInstalledPropertyName);
                activeSkyInstalled = value;
                RaisePropertyChanged(ActiveSkyInstalledPropertyName);
            }
        }

        public bool ActiveSkyDataAvailable
        {
            get
            {
                return activeSkyDataAvailable;
            }
            set
            {
                if (activeSkyDataAvailable == value)
                {
                    return;
                }

                RaisePropertyChanging(ActiveSkyDataAvailablePropertyName);
                activeSkyDataAvailable = value;
                RaisePropertyChanged(ActiveSkyDataAvailablePropertyName);
            }
        }

        /// <summary>
        /// Layer positions in this collection are the indices that ShowWindLayer receives as its
        /// string parameter and saves to settings.
        /// </summary>
        public ObservableCollection<WeatherLayer> WindLayers
        {
            get
            {
                return windLayers;
            }

            set
            {
                if (windLayers == value)
                {
                    return;
                }

                RaisePropertyChanging(WindLayersPropertyName);
                windLayers = value;
                RaisePropertyChanged(WindLayersPropertyName);
            }
        }

        /// <summary>
        /// Set by ShowWindLayer to report whether any wind layer is currently visible.
        /// </summary>
        public bool ActiveSkyWindVisible
        {
            get
            {
                return activeSkyWindVisible;
            }
            set
            {
                if (activeSkyWindVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(ActiveSkyWindVisiblePropertyName);
                activeSkyWindVisible = value;
                RaisePropertyChanged(ActiveSkyWindVisiblePropertyName);
            }
        }

        public bool ActiveSkyTemperatureVisible
        {
            get
            {
                return activeSkyTemperatureVisible;
            }
            set
            {
                if (activeSkyTemperatureVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(ActiveSkyTemperatureVisiblePropertyName);
                activeSkyTemperatureVisible = value;
                RaisePropertyChanged(ActiveSkyTemperatureVisiblePropertyName);
            }
        }

        public ObservableCollection<WeatherLayer> TemperatureLayers
        {
            get
            {
                return temperatureLayers;
            }

            set
            {
                if (temperatureLayers == value)
                {
                    return;
                }

                RaisePropertyChanging(TemperatureLayersPropertyName);
                temperatureLayers = value;
                RaisePropertyChanged(TemperatureLayersPropertyName);
            }
        }

        /// <summary>
        /// The parameter is a layer index as text, converted with ToInt. The chosen layer's
        /// visibility flips and every other layer is switched off, so at most one layer is visible.
        /// For example, if layer 2 is showing, p "2" hides all layers and stores and sends -1,
        /// while p "1" shows only layer 1 and stores and sends 1. An index outside 0..Count-1 hides
        /// every layer and yields -1.
        /// </summary>
        public RelayCommand<string> ShowWindLayer
        {
            get
            {
                return showWindLayer
                    ?? (showWindLayer = new RelayCommand<string>((string p) =>
                    {
                        int index = p.ToInt();
                        for (int n = 0; n < windLayers.Count; n++)
                        {
                            windLayers[n].Visible = n == index ? !windLayers[n].Visible : false;
                        }
                        // Going through the property raises change notifications. Its setter
                        // stores activeSkyWindVisible before the next line reads that field to
                        // decide between index and -1.
                        ActiveSkyWindVisible = windLayers.Any(x => x.Visible);
                        var activeWindLayer = activeSkyWindVisible ? index : -1;

                        // The chosen index, or -1 for none, is saved to user settings on every
                        // click, before listeners are told through WindVisibilityChangedMessage.
                        Settings.Default.ShowActiveSkyWinds = activeWindLayer;
                        Settings.Default.Save();

                        Messenger.Default.Send(new WindVisibilityChangedMessage(this, activeWindLayer));
                    }));
            }
        }

        /// <summary>
        /// Works the same way as ShowWindLayer for temperatureLayers. It toggles one layer, clears
        /// the rest, saves the index or -1 to ShowActiveSkyTemperatures, and sends
        /// TemperatureVisibilityChangedMessage.
        /// </summary>
        public RelayCommand<string> ShowTemperatureLayer
        {
            get
            {
                return showTemperatureLayer
                    ?? (showTemperatureLayer = new RelayCommand<string>((string p) =>
                    {
                        int index = p.ToInt();
                        for (int n = 0; n < temperatureLayers.Count; n++)
                        {
                            temperatureLayers[n].Visible = n == index ? !temperatureLayers[n].Visible : false;
                        }
                        ActiveSkyTemperatureVisible = temperatureLayers.Any(x => x.Visible);
                        var activeTemperatureLayer = activeSkyTemperatureVisible ? index : -1;

                        Settings.Default.ShowActiveSkyTemperatures = activeTemperatureLayer;
                        Settings.Default.Save();

                        Messenger.Default.Send(new TemperatureVisibilityChangedMessage(this, activeTemperatureLayer));
                    }));
            }
        }

        /// <summary>
        /// Not gated by showOverlays. Each real change is written to Settings.Default and saved
        /// immediately, before PropertyChanged is raised.
        /// </summary>
        public bool WeatherStationsVisible
        {
            get
            {
                return weatherStationsVisible;
            }
            set
            {
                if (weatherStationsVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(WeatherStationsVisiblePropertyName);
                weatherStationsVisible = value;
                Settings.Default.ShowActiveSkyWeatherStations = weatherStationsVisible;
                Settings.Default.Save();
                RaisePropertyChanged(WeatherStationsVisiblePropertyName);
            }
        }


        /// <summary>
        /// A plain notifying flag with no message and no persistence.
        /// </summary>
        public bool NoaaWeatherAvailable
        {
            get
            {
                return noaaWeatherAvailable;
            }
            set
            {
                if (noaaWeatherAvailable == value)
                {
                    return;
                }

                RaisePropertyChanging(NoaaWeatherAvailablePropertyName);
                noaaWeatherAvailable = value;
                RaisePropertyChanged(NoaaWeatherAvailablePropertyName);
            }
        }

        #endregion

        #region WorldCameras

        /// <summary>
        /// Reference equality decides whether a new collection raises change events; in-place edits
        /// rely on ObservableCollection's own notifications.
        /// </summary>
        public ObservableCollection<WorldCamera> WorldCameras
        {
            get
            {
                return worldCameras;
            }

            set
            {
                if (worldCameras == value)
                {
                    return;
                }

                RaisePropertyChanging(WorldCamerasPropertyName);
                worldCameras = value;
                RaisePropertyChanged(WorldCamerasPropertyName);
            }
        }

        #endregion

        #region Map Zoom, Center and Bing tab

        /// <summary>
        /// The setter raises no change notification, so writes from code are not pushed to
        /// bindings.
        /// </summary>
        public Location MapCenter
        {
            get
            {
                return mapCenter;
            }
            set
            {
                mapCenter = value;
            }
        }

        public int ZoomLevel
        {
            get
            {
                return zoomLevel;
            }
            set
            {
                if (zoomLevel == value)
                {
                    return;
                }

                RaisePropertyChanging(ZoomLevelPropertyName);
                zoomLevel = value;
                RaisePropertyChanged(ZoomLevelPropertyName);
            }
        }

        /// <summary>
        /// MapCenterLocked, MapCenterFollow and MapCenterUnlocked behave like a radio group.
        /// Setting one to true records its mode and clears the other two through their setters.
        /// Each of those setters sends a MapCenterLockModeChangedMessage with the already-updated
        /// mode. For example, going from Follow to Locked sends Locked twice: once from the cleared
        /// Follow setter and once here.
        /// </summary>
        public bool MapCenterLocked
        {
            get
            {
                return mapCenterLocked;
            }
            set
            {
                if (mapCenterLocked == value)
                {
                    return;
                }

                RaisePropertyChanging(MapCenterLockedPropertyName);
                mapCenterLocked = value;
                if (mapCenterLocked)
                {
                    // The mode is assigned before the other flags are cleared so that messages
                    // sent from their setters already carry Locked. The early-return guard in each
                    // setter stops the clearing from recursing back here.
                    mapCenterLockMode = MapCenterLockModes.Locked;
                    MapCenterFollow = false;
                    MapCenterUnlocked = false;
                }
                // The message is sent when the flag becomes false too. In that case
                // mapCenterLockMode is unchanged, so listeners receive the current mode again.
                Messenger.Default.Send<MapCenterLockModeChangedMessage>(new MapCenterLockModeChangedMessage(this, mapCenterLockMode));
                RaisePropertyChanged(MapCenterLockedPropertyName);
            }
        }

        /// <summary>
        /// Same radio-group rule as MapCenterLocked: true selects Follow and clears the other two
        /// flags.
        /// </summary>
        public bool MapCenterFollow
        {
            get
            {
                return mapCenterFollow;
            }
            set
            {
                if (mapCenterFollow == value)
                {
                    return;
                }

                RaisePropertyChanging(MapCenterFollowPropertyName);
                mapCenterFollow = value;
                if (mapCenterFollow)
                {
                    mapCenterLockMode = MapCenterLockModes.Follow;
                    MapCenterLocked = false;
                    MapCenterUnlocked = false;
                }
                Messenger.Default.Send<MapCenterLockModeChangedMessage>(new MapCenterLockModeChangedMessage(this, mapCenterLockMode));
                RaisePropertyChanged(MapCenterFollowPropertyName);
            }
        }

        /// <summary>
        /// Same radio-group rule: true selects Unlocked and clears Locked and Follow.
        /// </summary>
        public bool MapCenterUnlocked
        {
            get
            {
                return mapCenterUnlocked;
            }
            set
            {
                if (mapCenterUnlocked == value)
                {
                    return;
                }

                RaisePropertyChanging(MapCenterUnlockedPropertyName);
                mapCenterUnlocked = value;
                if (mapCenterUnlocked)
                {
                    mapCenterLockMode = MapCenterLockModes.Unlocked;
                    MapCenterLocked = false;
                    MapCenterFollow = false;
                }
                Messenger.Default.Send<MapCenterLockModeChangedMessage>(new MapCenterLockModeChangedMessage(this, mapCenterLockMode));
                RaisePropertyChanged(MapCenterUnlockedPropertyName);
            }
        }

        #endregion

        #region Flight Map

        /// <summary>
        /// The large and small flight aircraft image strings are plain notifying properties with no
        /// message.
        /// </summary>
        public string FlightAircraftLargeImage
        {
            get
            {
                return flightAircraftLargeImage;
            }
            set
            {
                if (flightAircraftLargeImage == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightAircraftLargeImagePropertyName);
                flightAircraftLargeImage = value;
                RaisePropertyChanged(FlightAircraftLargeImagePropertyName);
            }
        }

        public string FlightAircraftSmallImage
        {
            get
            {
                return flightAircraftSmallImage;
            }
            set
            {
                if (flightAircraftSmallImage == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightAircraftSmallImagePropertyName);
                flightAircraftSmallImage = value;
                RaisePropertyChanged(FlightAircraftSmallImagePropertyName);
            }
        }

        #endregion

        #region User Map

        /// <summary>
        /// Reference equality decides whether a new aircraft object raises change events.
        /// </summary>
        public Aircraft UserAircraft
        {
            get
            {
                return userAircraft;
            }
            set
            {
                if (userAircraft == value)
                {
                    return;
                }

                RaisePropertyChanging(UserAircraftPropertyName);
                userAircraft = value;
                RaisePropertyChanged(UserAircraftPropertyName);
            }
        }

        /// <summary>
        /// The large and small user aircraft image strings are plain notifying properties.
        /// </summary>
        public string UserAircraftLargeImage
        {
            get
            {
                return userAircraftLargeImage;
            }
            set
            {
                if (userAircraftLargeImage == value)
                {
                    return;
                }

                RaisePropertyChanging(UserAircraftLargeImagePropertyName);
                userAircraftLargeImage = value;
                RaisePropertyChanged(UserAircraftLargeImagePropertyName);
            }
        }

        public string UserAircraftSmallImage
        {
            get
            {
                return userAircraftSmallImage;
            }
            set
            {
                if (userAircraftSmallImage == value)
                {
                    return;
                }

                RaisePropertyChanging(UserAircraftSmallImagePropertyName);
                userAircraftSmallImage = value;
                RaisePropertyChanged(UserAircraftSmallImagePropertyName);
            }
        }

        /// <summary>
        /// The dialog is created on the first invocation, owned by the application's main window
        /// and given a reference to itself through its view model. Later invocations reuse that
        /// same instance. ShowDialog is modal, so the command blocks until the dialog closes.
        /// </summary>
        public RelayCommand AiSettingsCommand
        {
            get
            {
                return aiSettingsCommand
                    ?? (aiSettingsCommand = new RelayCommand(
                    () =>
                    {
                        if (aiSettingsDialog == null)
                        {
                            aiSettingsDialog = new AiSettingsDialog()
                            {
                                Owner = App.Current.MainWindow
                            };
                            aiSettingsDialog.Vm.AiSettingsDialog = aiSettingsDialog;
                        }
                        aiSettingsDialog.ShowDialog();

                    }));
            }
        }

        /// <summary>
        /// Clears the trail through ClearTrailPolygon. It is enabled whenever
        /// simConnectService.Status is anything other than Red.
        /// </summary>
        public RelayCommand ClearTrailCommand
        {
            get
            {
                return clearTrailCommand
                    ?? (clearTrailCommand = new RelayCommand(
                    () =>
                    {
                        ClearTrailPolygon();
                    },
                    () => simConnectService.Status != SimConnectStatuses.Red));
            }
        }

        /// <summary>
        /// Saves the trail through SaveTrailToKML. It also requires trailPolygon to hold at least
        /// two points, so a trail with a single point leaves saving disabled.
        /// </summary>
        public RelayCommand SaveTrailCommand
        {
            get
            {
                return saveTrailCommand
                    ?? (saveTrailCommand = new RelayCommand(
                    () =>
                    {
                        SaveTrailToKML();
                    },
                    () => simConnectService.Status != SimConnectStatuses.Red && trailPolygon != null && trailPolygon.Points.Count > 1));
            }
        }

        /// <summary>
        /// Each real change also rewrites Nav1ToolTipDescription, which raises its own notification
        /// before Nav1Valid's PropertyChanged. Binders therefore see matching text when they react
        /// to the validity change.
        /// </summary>
        public bool Nav1Valid
        {
            get
            {
                return nav1Valid;
            }
            set
            {
                if (nav1Valid == value)
                {
                    return;
                }

                RaisePropertyChanging(Nav1ValidPropertyName);
                nav1Valid = value;
                if (nav1Valid)
                {
                    Nav1ToolTipDescription = "Show NAV1 radial on the map";
                }
                else
                {
                    Nav1ToolTipDescription = "Unknown VOR tuned into NAV1 radio";
                }
                RaisePropertyChanged(Nav1ValidPropertyName);
            }
        }

        public string Nav1ToolTipDescription
        {
            get
            {
                return nav1ToolTipDescription;
            }
            set
            {
                if (nav1ToolTipDescription == value)
                {
                    return;
                }

                RaisePropertyChanging(Nav1ToolTipDescriptionPropertyName);
                nav1ToolTipDescription = value;
                RaisePropertyChanged(Nav1ToolTipDescriptionPropertyName);
            }
        }

        /// <summary>
        /// Same pattern as Nav1Valid, updating Nav2ToolTipDescription.
        /// </summary>
        public bool Nav2Valid
        {
            get
            {
                return nav2Valid;
            }
            set
            {
                if (nav2Valid == value)
                {
                    return;
                }

                RaisePropertyChanging(Nav2ValidPropertyName);
                nav2Valid = value;
                if (nav2Valid)
                {
                    Nav2ToolTipDescription = "Show NAV2 radial on the map";
                }
                else
                {
                    Nav2ToolTipDescription = "Unknown VOR tuned into NAV2 radio";
                }
                RaisePropertyChanged(Nav2ValidPropertyName);
            }
        }

        public string Nav2ToolTipDescription
        {
            get
            {
                return nav2ToolTipDescription;
            }
            set
            {
                if (nav2ToolTipDescription == value)
                {
                    return;
                }

                RaisePropertyChanging(Nav2ToolTipDescriptionPropertyName);
                nav2ToolTipDescription = value;
                RaisePropertyChanged(Nav2ToolTipDescriptionPropertyName);
            }
        }

        /// <summary>
        /// Same pattern for ADF1, updating Ndb1ToolTipDescription.
        /// </summary>
        public bool Ndb1Valid
        {
            get
            {
                return ndb1Valid;
            }
            set
            {
                if (ndb1Valid == value)
                {
                    return;
                }

                RaisePropertyChanging(Ndb1ValidPropertyName);
                ndb1Valid = value;
                if (ndb1Valid)
                {
                    Ndb1ToolTipDescription = "Show NDB tuned with ADF1 on the map";
                }
                else
                {
                    Ndb1ToolTipDescription = "Unknown NDB tuned into ADF1 radio";
                }
                RaisePropertyChanged(Ndb1ValidPropertyName);
            }
        }

        public string Ndb1ToolTipDescription
        {
            get
            {
                return ndb1ToolTipDescription;
            }
            set
            {
                if (ndb1ToolTipDescription == value)
                {
                    return;
                }

                RaisePropertyChanging(Ndb1ToolTipDescriptionPropertyName);
                ndb1ToolTipDescription = value;
                RaisePropertyChanged(Ndb1ToolTipDescriptionPropertyName);
            }
        }

        public string Ndb2ToolTipDescription
        {
            get
            {
                return ndb2ToolTipDescription;
            }
            set
            {
                if (ndb2ToolTipDescription == value)
                {
                    return;
                }

                RaisePropertyChanging(Ndb2ToolTipDescriptionPropertyName);
                ndb2ToolTipDescription = value;
                RaisePropertyChanged(Ndb2ToolTipDescriptionPropertyName);
            }
        }

        /// <summary>
        /// Same pattern for ADF2, updating Ndb2ToolTipDescription.
        /// </summary>
        public bool Ndb2Valid
        {
            get
            {
                return ndb2Valid;
            }
            set
            {
                if (ndb2Valid == value)
                {
                    return;
                }

                RaisePropertyChanging(Ndb2ValidPropertyName);
                ndb2Valid = value;
                if (ndb2Valid)
                {
                    Ndb2ToolTipDescription = "Show NDB tuned with ADF2 on the map";
                }
                else
                {
                    Ndb2ToolTipDescription = "Unknown NDB tuned into ADF2 radio";
                }
                RaisePropertyChanged(Ndb2ValidPropertyName);
            }
        }



        /// <summary>
        /// Asks listeners to centre the map on the selected flight plan. It is enabled only while
        /// selectedFlightPlan is non-null.
        /// </summary>
        public RelayCommand ZoomFlightPlanCommand
        {
            get
            {
                return zoomFlightPlanCommand
                    ?? (zoomFlightPlanCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new MapCenterOnFlightPlanMessage(this, FlightPlanTypes.Selected));
                    },
                    () => selectedFlightPlan != null));
            }
        }

        /// <summary>
        /// Each real change is broadcast through ZoomMapInOutMessage with the new value, already
        /// stored at that point.
        /// </summary>
        public bool ZoomInOut
        {
            get
            {
                return zoomInOut;
            }
            set
            {
                if (zoomInOut == value)
                {
                    return;
                }

                RaisePropertyChanging(ZoomInOutPropertyName);
                zoomInOut = value;
                Messenger.Default.Send(new ZoomMapInOutMessage(this, zoomInOut));
                RaisePropertyChanged(ZoomInOutPropertyName);
            }
        }

        /// <summary>
        /// Each real change is broadcast through SpringAnimationsMessage after the field is stored.
        /// </summary>
        public bool SpringAnimations
        {
            get
            {
                return springAnimations;
            }
            set
            {
                if (springAnimations == value)
                {
                    return;
                }

                RaisePropertyChanging(SpringAnimationsPropertyName);
                springAnimations = value;
                Messenger.Default.Send(new SpringAnimationsMessage(this, springAnimations));
                RaisePropertyChanged(SpringAnimationsPropertyName);
            }
        }

        /// <summary>
        /// Forwards the command parameter unchanged inside a ZoomMessage; how the text is read is
        /// up to the receiver.
        /// </summary>
        public RelayCommand<string> ZoomCommand
        {
            get
            {
                return zoomCommand
                    ?? (zoomCommand = new RelayCommand<string>((string p) =>
                    {
                        Messenger.Default.Send(new ZoomMessage(this, p));
                    }));
            }
        }

        public RelayCommand PrintMapCommand
        {
            get
            {
                return printMapCommand
                    ?? (printMapCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new PrintMapMessage(this));
                    }));
            }
        }

        public RelayCommand CopyMapToClipboardCommand
        {
            get
            {
                return copyMapToClipboardCommand
                    ?? (copyMapToClipboardCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new CopyMapToClipboardMessage(this));
                    }));
            }
        }

        /// <summary>
        /// Sends the current profile along with the save request.
        /// </summary>
        public RelayCommand SaveMapCommand
        {
            get
            {
                return saveMapCommand
                    ?? (saveMapCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new SaveMapMessage(this, profileService.CurrentProfile));
                    }));
            }
        }

        #endregion

        #region ICAO id

        public string IcaoId
        {
            get
            {
                return icaoId;
            }
            set
            {
                if (icaoId == value)
                {
                    return;
                }

                RaisePropertyChanging(IcaoIdPropertyName);
                icaoId = value;
                RaisePropertyChanged(IcaoIdPropertyName);
            }
        }

        /// <summary>
        /// Stopping the timer before starting it restarts the countdown. Rapid repeated invocations
        /// therefore postpone a single tick instead of queuing several, and the lookup runs when
        /// the timer fires. The command is enabled only while icaoId contains non-whitespace text.
        /// </summary>
        public RelayCommand GotoIcaoIdCommand
        {
            get
            {
                return gotoIcaoIdCommand
                    ?? (gotoIcaoIdCommand = new RelayCommand(
                    () =>
                    {
                        selectDatabaseObjectTimer.Stop();
                        selectDatabaseObjectTimer.Start();
                    },
                    () => !string.IsNullOrWhiteSpace(icaoId)));
            }
        }

        #endregion

    }
}
