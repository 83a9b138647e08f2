/*
 * Holds the map toolbar's bound state and commands: image paths and flags the view binds to, plus
 * relay commands for recentring, overlay toggling, zoom limits, KML loading and measuring. Most
 * actions are not done here but sent as messages on the default Messenger, so their receivers do
 * the work. AddKmlFileToMenu is the handler that grows the KML menu once a file has been opened.
 * The open, add and clear paths share kmlFiles, ftxKmlFiles, hasFtxKmlMenuItems and kmlMenuItems,
 * and rely on fixed indices in kmlMenuItems, so they must be changed together.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.Zip;
using NLog;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;

namespace DorneZa.SimLauncherX.ViewModel
{
    public partial class MapViewModel : ViewModelBase
    {
        #region Constructors

        /// <summary>
        /// Runs once before the type is first used, so the logger, the map providers and the
        /// weather station list are shared by every instance. Both Bing providers are built even
        /// though BingEnabled starts false. The station list is given room for 20000 entries up
        /// front so filling it does not regrow it repeatedly.
        /// </summary>
        static MapViewModel()
        {
            logger = LogManager.GetCurrentClassLogger();

            BingEnabled = false;
            OpenStreetMapProvider = new OpenStreetMapProvider();
            MapQuestAerialProvider = new MapQuestAerialProvider();
            MapQuestOsmProvider = new MapQuestOsmProvider();
            OpenCycleMapProvider = new OpenCycleMapProvider();
            BingMapAerialProvider = new BingMapProvider(MapMode.Aerial, true, "YOUR_BING_MAPS_KEY");
            BingMapRoadProvider = new BingMapProvider(MapMode.Road, true, "YOUR_BING_MAPS_KEY");
            ArcGisTopoProvider = new ArcGisMapProvider() { Mode = ArcGisMapMode.Topographic };
            WeatherStations = new List<WeatherStation>(20000);
        }

        #endregion // Constructors

        #region UI properties

        #region CenterFlightAircraftLargeImage

        /// <summary>
        /// Sets and gets the CenterFlightAircraftLargeImage property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string CenterFlightAircraftLargeImage
        {
            get
            {
                return centerFlightAircraftLargeImage;
            }

            set
            {
                // Equal values return early so bindings are not notified of non-changes. Every
                // setter in this file uses the same guard and raises PropertyChanging before the
                // field changes and PropertyChanged after it.
                if (centerFlightAircraftLargeImage == value)
                    return;

                RaisePropertyChanging(CenterFlightAircraftLargeImagePropertyName);
                centerFlightAircraftLargeImage = value;
                RaisePropertyChanged(CenterFlightAircraftLargeImagePropertyName);
            }
        }

        #endregion // CenterFlightAircraftLargeImage

        #region CenterFlightAircraftSmallImage

        /// <summary>
        /// Sets and gets the CenterFlightAircraftSmallImage property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string CenterFlightAircraftSmallImage
        {
            get
            {
                return centerFlightAircraftSmallImage;
            }

            set
            {
                if (centerFlightAircraftSmallImage == value)
                {
                    return;
                }

                RaisePropertyChanging(CenterFlightAircraftSmallImagePropertyName);
                centerFlightAircraftSmallImage = value;
                RaisePropertyChanged(CenterFlightAircraftSmallImagePropertyName);
            }
        }

        #endregion // CenterFlightAircraftSmallImage

        #region ResetMapCenterToFlightCommand

        /// <summary>
        /// Created on first access and then cached. The button is enabled only while
        /// mapCenterUnlocked is true, and pressing it sends RecenterMapMessage so the receiver can
        /// centre the map back on the flight.
        /// </summary>
        public RelayCommand ResetMapCenterToFlightCommand => resetMapCenterToFlightCommand ?? (resetMapCenterToFlightCommand = new RelayCommand(() => Messenger.Default.Send<RecenterMapMessage>(new RecenterMapMessage(this)), () => mapCenterUnlocked));

        #endregion // ResetMapCenterToFlightCommand

        #region CenterUserAircraftLargeImage

        /// <summary>
        /// Sets and gets the CenterUserAircraftLargeImage property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string CenterUserAircraftLargeImage
        {
            get
            {
                return centerUserAircraftLargeImage;
            }

            set
            {
                if (centerUserAircraftLargeImage == value)
                {
                    return;
                }

                RaisePropertyChanging(CenterUserAircraftLargeImagePropertyName);
                centerUserAircraftLargeImage = value;
                RaisePropertyChanged(CenterUserAircraftLargeImagePropertyName);
            }
        }

        #endregion // CenterUserAircraftLargeImage

        #region CenterUserAircraftSmallImage

        /// <summary>
        /// Sets and gets the CenterUserAircraftSmallImage property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string CenterUserAircraftSmallImage
        {
            get
            {
                return centerUserAircraftSmallImage;
            }

            set
            {
                if (centerUserAircraftSmallImage == value)
                {
                    return;
                }

                RaisePropertyChanging(CenterUserAircraftSmallImagePropertyName);
                centerUserAircraftSmallImage = value;
                RaisePropertyChanged(CenterUserAircraftSmallImagePropertyName);
            }
        }

        #endregion // CenterUserAircraftSmallImage

        #region ResetMapCenterToUserAircraftCommand

        /// <summary>
        /// Enabled whenever the SimConnect status is anything other than Red. Pressing it sends the
        /// request to centre the map on the user aircraft instead of moving the map here.
        /// </summary>
        public RelayCommand ResetMapCenterToUserAircraftCommand => resetMapCenterToUserAircraftCommand ?? (resetMapCenterToUserAircraftCommand = new RelayCommand(() => Messenger.Default.Send<RequestMapCenterChangeToUserAircraftMessage>(new RequestMapCenterChangeToUserAircraftMessage(this)), () => simConnectService.Status != SimConnectStatuses.Red));


        #endregion // ResetMapCenterToUserAircraftCommand

        #region SmallNavigationImage

        public string SmallNavigationImage
        {
            get
            {
                return smallNavigationImage;
            }

            set
            {
                if (smallNavigationImage == value)
                {
                    return;
                }

                RaisePropertyChanging(SmallNavigationImagePropertyName);
                smallNavigationImage = value;
                RaisePropertyChanged(SmallNavigationImagePropertyName);
            }
        }

        #endregion // SmallNavigationImage

        #region SmallShowHideImage

        public string SmallShowHideImage
        {
            get
            {
                return smallShowHideImage;
            }

            set
            {
                if (smallShowHideImage == value)
                {
                    return;
                }

                RaisePropertyChanging(SmallShowHideImagePropertyName);
                smallShowHideImage = value;
                RaisePropertyChanged(SmallShowHideImagePropertyName);
            }
        }

        #endregion // SmallShowHideImage

        #region LargeShowHideImage

        public string LargeShowHideImage
        {
            get
            {
                return largeShowHideImage;
            }

            set
            {
                if (largeShowHideImage == value)
                {
                    return;
                }

                RaisePropertyChanging(LargeShowHideImagePropertyName);
                largeShowHideImage = value;
                RaisePropertyChanged(LargeShowHideImagePropertyName);
            }
        }

        #endregion // LargeShowHideImage

        #region ShowOverlays

        public bool ShowOverlays
        {
            get
            {
                return showOverlays;
            }

            set
            {
                if (showOverlays == value)
                {
                    return;
                }

                // Unlike the other setters, this one does extra work between the two
                // notifications, so the images and overlays are already updated when
                // PropertyChanged for ShowOverlays is raised.
                RaisePropertyChanging(ShowOverlaysPropertyName);

                showOverlays = value;
                // Both icon paths follow the new value. For example, true gives
                // /Resources/Images/Small/show.png and /Resources/Images/Large/show.png, and false
                // gives the matching hide.png paths.
                SmallShowHideImage = $"/Resources/Images/Small/{(value ? "show" : "hide")}.png";
                LargeShowHideImage = $"/Resources/Images/Large/{(value ? "show" : "hide")}.png";
                ShowMapOverlays();

                RaisePropertyChanged(ShowOverlaysPropertyName);
            }
        }

        #endregion // ShowOverlays

        #region ToggleNavigationSymbolsCommand

        /// <summary>
        /// Flips the value through the ShowOverlays setter rather than the field, so the icons, the
        /// overlays and the notifications all update.
        /// </summary>
        public RelayCommand ToggleNavigationSymbolsCommand => toggleNavigationSymbolsCommand ?? (toggleNavigationSymbolsCommand = new RelayCommand(() => ShowOverlays = !showOverlays));

        #endregion // ToggleNavigationSymbolsCommand

        #region SetMinimumZoomLevelsCommand

        public RelayCommand SetMinimumZoomLevelsCommand
        {
            get
            {
                return setMinimumZoomLevelsCommand ?? (setMinimumZoomLevelsCommand = new RelayCommand(() =>
                {
                    // The dialog is built once and reused on later clicks. Its view model is
                    // handed a reference back to the window, and the main window becomes its owner
                    // so the dialog stays above it. ShowDialog blocks until the user closes it.
                    if (minimumZoomLevelsDialog == null)
                    {
                        minimumZoomLevelsDialog = new MinimumZoomLevelsDialog();
                        minimumZoomLevelsDialog.Owner = Application.Current.MainWindow;
                        minimumZoomLevelsDialog.Vm.MinimumZoomLevelsDialog = minimumZoomLevelsDialog;
                    }

                    minimumZoomLevelsDialog.ShowDialog();
                }));
            }
        }

        #endregion // SetMinimumZoomLevelsCommand

        #region LargeNavigationImage

        public string LargeNavigationImage
        {
            get
            {
                return largeNavigationImage;
            }

            set
            {
                if (largeNavigationImage == value)
                {
                    return;
                }

                RaisePropertyChanging(LargeNavigationImagePropertyName);
                largeNavigationImage = value;
                RaisePropertyChanged(LargeNavigationImagePropertyName);
            }
        }

        #endregion // LargeNavigationImage

        #region KmlMenuItems

        public ObservableCollection<RadMenuItem> KmlMenuItems
        {
            get
            {
                return kmlMenuItems;
            }

            set
            {
                if (kmlMenuItems == value)
                {
                    return;
                }

                RaisePropertyChanging(KmlMenuItemsPropertyName);
                kmlMenuItems = value;
                RaisePropertyChanged(KmlMenuItemsPropertyName);
            }
        }

        #endregion // KmlMenuItems

        #region OpenKmlFileCommand

        public RelayCommand OpenKmlFileCommand
        {
            get
            {
                return openKmlFileCommand ?? (openKmlFileCommand = new RelayCommand(() =>
                {
                    OpenFileDialog openFileDialog = new OpenFileDialog();
                    openFileDialog.Title = "Open .kml file";
                    // The dialog starts in the current profile's flights folder.
                    openFileDialog.InitialDirectory = profileService.CurrentProfile.FlightsPath;
                    openFileDialog.DefaultExt = ".kml";
                    openFileDialog.Filter = "kml files|*.kml;*.kmz";

                    // ShowDialog returns a nullable bool, so comparing with true treats both
                    // cancel and null as doing nothing.
                    if (openFileDialog.ShowDialog(Application.Current.MainWindow) == true)
                    {
                        // The path is lowercased and trimmed before the lookups and extension
                        // tests below, so case differences in what the user picked do not matter.
                        // For example, C:\Flights\Route.KMZ becomes c:\flights\route.kmz with
                        // extension .kmz.
                        string fileNameWithPath = openFileDialog.FileName.ToLower().Trim();
                        string extension = Path.GetExtension(fileNameWithPath);

                        // The dialog filter can be bypassed by typing a file name, so the
                        // extension is checked again here.
                        if (extension.Equals(".kml") || extension.Equals(".kmz"))
                        {
                            RadMenuItem ftxSubmenu = null;

                            // A file that is in the FTX list is not loaded directly. Its entry in
                            // the first submenu header of kmlMenuItems is looked up instead.
                            if (hasFtxKmlMenuItems && ftxKmlFiles.Contains(fileNameWithPath))
                                ftxSubmenu = kmlMenuItems.FirstOrDefault(k => k.IsSubmenuHeader);

                            // If an FTX entry was found, it is checked. Otherwise a file not yet
                            // in kmlFiles is requested through OpenKmlFile with isFtx false. If
                            // the file is already in kmlFiles, an alert is shown and nothing is
                            // reopened.
                            if (ftxSubmenu != null)
                            {
                                RadMenuItem menuItem;

                                foreach (object o in ftxSubmenu.ItemsSource)
                                    if ((menuItem = o as RadMenuItem) != null)
                                        if (menuItem.Tag as string == fileNameWithPath)
                                        {
                                            // Setting IsChecked raises the entry's Checked event,
                                            // so loading goes through whatever handler that entry
                                            // has. The loop stops at the first entry whose Tag
                                            // matches the path.
                                            menuItem.IsChecked = true;
                                            break;
                                        }
                            }
                            else if (!kmlFiles.Contains(fileNameWithPath))
                                OpenKmlFile(fileNameWithPath, false);
                            else
                                AlertDialog.Alert($"{fileNameWithPath} already opened.");
                        }
                        else
                            AlertDialog.Alert("Only .kml or .kmz files can be loaded.");
                    }
                }));
            }
        }

        /// <summary>
        /// Handles AddKmlFileToMenuMessage. Every file, FTX or not, is recorded in kmlFiles, which
        /// is what enables ClearKmlFilesCommand. Only non-FTX files get their own checkable menu
        /// item, tagged with the full path so the Checked and Unchecked handlers can name the layer
        /// to show or hide.
        /// </summary>
        private void AddKmlFileToMenu(AddKmlFileToMenuMessage message)
        {
            string fileNameWithPath = message.FileName;

            kmlFiles.Add(fileNameWithPath);

            if (!message.IsFtx)
            {
                // A count of 1 means this is the first file since kmlFiles was last cleared. The
                // separator is added only then, and the item at index 1 is enabled. An FTX file
                // only enables that same item.
                if (kmlFiles.Count == 1)
                {
                    kmlMenuItems.Add(new RadMenuItem() { IsSeparator = true });
                    kmlMenuItems.ElementAt(1).IsEnabled = true;
                }

                RadMenuItem radMenuItem = new RadMenuItem();
                radMenuItem.Header = Path.GetFileNameWithoutExtension(fileNameWithPath);
                radMenuItem.IsCheckable = true;
                // The item starts checked because its file has just been loaded. Checked and
                // Unchecked are hooked up after IsChecked is set, so ShowKmlLayer does not fire
                // for this initial state.
                radMenuItem.IsChecked = true;
                radMenuItem.Checked += ShowKmlLayer;
                radMenuItem.Unchecked += HideKmlLayer;
                radMenuItem.Tag = fileNameWithPath;
                kmlMenuItems.Add(radMenuItem);
            }
            else
                kmlMenuItems.ElementAt(1).IsEnabled = true;
        }

        /// <summary>
        /// Loads nothing itself. The receiver of OpenKmlFileMessage does the reading, and the isFtx
        /// flag travels with the request.
        /// </summary>
        private void OpenKmlFile(string fileName, bool isFtx)
        {
            Messenger.Default.Send<OpenKmlFileMessage>(new OpenKmlFileMessage(this, fileName, isFtx));
        }

        /// <summary>
        /// The sender must be a RadMenuItem whose Tag holds the file path, as AddKmlFileToMenu sets
        /// it. The message carries false here and true in ShowKmlLayer.
        /// </summary>
        private void HideKmlLayer(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send<ShowKmlLayerMessage>(new ShowKmlLayerMessage(this, (sender as RadMenuItem).Tag as string, false));
        }

        private void ShowKmlLayer(object sender, RoutedEventArgs e)
        {
            Messenger.Default.Send<ShowKmlLayerMessage>(new ShowKmlLayerMessage(this, (sender as RadMenuItem).Tag as string, true));
        }

        /// <summary>
        /// Before an FTX file is requested, this checks that the file can be opened. For .kmz, an
        /// entry ending in .kml must exist and open. For .kml, the file itself must open. The
        /// stream is only a probe and is closed again, and the actual read is left to the
        /// OpenKmlFileMessage receiver.
        /// </summary>
        private void ShowFtxKmlLayer(object sender, RoutedEventArgs e)
        {
            string fileNameWithPath = (sender as RadMenuItem).Tag as string;

            // A blank or missing Tag does nothing and shows no alert.
            if (!string.IsNullOrWhiteSpace(fileNameWithPath))
            {
                string showFtxKmlFileError = $"Unable to open file: {fileNameWithPath}";
                Stream stream = null;
                ZipPackage zipPackage = null;

                try
                {
                    // Any extension other than .kmz or .kml leaves stream null and falls through
                    // to the error branch.
                    string extension = Path.GetExtension(fileNameWithPath).ToLower();

                    if (extension.Equals(".kmz"))
                    {
                        zipPackage = ZipPackage.OpenFile(fileNameWithPath, FileAccess.Read);

                        if (zipPackage != null)
                            foreach (ZipPackageEntry zipPackageEntry in zipPackage.ZipPackageEntries)
                                if (Path.GetExtension(zipPackageEntry.FileNameInZip).ToLower().Equals(".kml"))
                                {
                                    // Only the first .kml entry in the archive is probed. An
                                    // archive with no .kml entry leaves stream null, and the user
                                    // sees the same alert as for an unreadable file.
                                    stream = zipPackageEntry.OpenInputStream();
                                    break;
                                }
                    }
                    else if (extension.Equals(".kml"))
                        stream = File.Open(fileNameWithPath, FileMode.Open, FileAccess.Read);

                    if (stream != null)
                        OpenKmlFile(fileNameWithPath, true);
                    else
                    {
                        logger.Trace(showFtxKmlFileError);
                        AlertDialog.Alert(showFtxKmlFileError);
                    }
                }
                catch(Exception ex)
                {
                    // Exceptions such as a missing file or an unreadable archive are logged at
                    // Trace level and reported with the same message as the null-stream case.
                    logger.Trace(showFtxKmlFileError, ex);
                    AlertDialog.Alert(showFtxKmlFileError);
                }
                finally
                {
                    // The finally block runs on every path, so the probe stream and the archive
                    // are released whether or not OpenKmlFile was called. The stream is disposed
                    // before the archive it came from.
                    if (stream != null)
                        stream.Dispose();

                    if (zipPackage != null)
                        zipPackage.Dispose();
                }
            }
        }

        #endregion // OpenKmlFileCommand

        #region ClearKmlFilesCommand

        public RelayCommand ClearKmlFilesCommand
        {
            get
            {
                // Enabled only while kmlFiles has any entry, which includes FTX files as well as
                // files with their own menu items.
                return clearKmlFilesCommand ?? (clearKmlFilesCommand = new RelayCommand(() =>
                {
                    var i = kmlMenuItems.Count - 1;

                    // Items are removed from the end down to, but not including, index 1, or index
                    // 3 when FTX items exist. For example, with FTX items and 7 entries, indices
                    // 6, 5 and 4 are removed. Without them and 5 entries, indices 4, 3 and 2 are
                    // removed.
                    while (i > 1 + (hasFtxKmlMenuItems ? 2 : 0))
                    {
                        kmlMenuItems.RemoveAt(i);
                        --i;
                    }

                    // The message carries the kmlFiles list itself, so it is sent before Clear
                    // empties that list.
                    Messenger.Default.Send<ClearKmlLayersMessage>(new ClearKmlLayersMessage(this, kmlFiles));
                    kmlFiles.Clear();

                    // When there is an FTX submenu, each of its items is unchecked, which raises
                    // their Unchecked events, and the item at index 1 is left as it is. Without
                    // one, the item at index 1 is disabled, undoing what AddKmlFileToMenu enabled.
                    RadMenuItem ftxSubmenu = hasFtxKmlMenuItems ? kmlMenuItems.FirstOrDefault(k => k.IsSubmenuHeader) : null;

                    if (ftxSubmenu != null)
                    {
                        RadMenuItem menuItem;

                        foreach (object o in ftxSubmenu.ItemsSource)
                            if ((menuItem = o as RadMenuItem) != null)
                                menuItem.IsChecked = false;
                    }
                    else
                        kmlMenuItems.ElementAt(1).IsEnabled = false;
                },
                  () => kmlFiles.Any()));
            }
        }

        #endregion // ClearKmlFilesCommand

        #region MeasureMode

        public bool MeasureMode
        {
            get
            {
                return measureMode;
            }

            set
            {
                if (measureMode == value)
                {
                    return;
                }

                RaisePropertyChanging(MeasureModePropertyName);
                measureMode = value;
                // The field is already updated when the message goes out, so receivers that read
                // MeasureMode see the new value before PropertyChanged is raised.
                Messenger.Default.Send<MeasureModeChangedMessage>(new MeasureModeChangedMessage(this, value));
                RaisePropertyChanged(MeasureModePropertyName);
            }
        }

        #endregion // MeasureMode

        #region ClearMeasureLineCommand

        /// <summary>
        /// Sends the clear request and changes no state here. No CanExecute is given, so the
        /// command is always enabled.
        /// </summary>
        public RelayCommand ClearMeasureLineCommand => clearMeasureLine ?? (clearMeasureLine = new RelayCommand(() => Messenger.Default.Send<ClearMeasureLineMessage>(new ClearMeasureLineMessage(this))));

        #endregion // ClearMeasureLineCommand

        #endregion // UI properties
    }
}
