/*
 * Handles the map's search box and its weather overlays. Search text is either read as a
 * latitude,longitude pair and shown at once, or looked up in the database and resolved through a
 * modal dialog that also switches on the layer of the chosen object. ActiveSky stations are loaded
 * from a bundled name list plus the simulator's station list. The weather snapshot file is then
 * parsed into each station's METAR and thirteen wind and temperature layers, but only when its
 * write time changes. File parsing and METAR downloads run on the thread pool, and the weather
 * messages are sent once each background step has finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.Views;
using Telerik.Windows.Controls;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.ViewModel
	{
	public partial class MapViewModel : GalaSoft.MvvmLight.ViewModelBase
		{
        /// <summary>
        /// Runs the search for the text in icaoId. Coordinates are tried first; anything else goes
        /// to the database. The timer is stopped first so that the handler does not fire again
        /// while it awaits the database and the modal dialog.
        /// </summary>
        private async void SelectDatabaseObject(object sender, EventArgs e)
            {
            selectDatabaseObjectTimer.Stop();
            string[] s = icaoId.Split(new char[] { ',' });
            IEnumerable<MapDatabaseObject> mapDatabaseObjects;

            // Only text with exactly one comma can be a coordinate pair. For example "47.5,8.2"
            // gives latitude 47.5 and longitude 8.2, which pass the range check, so the map is
            // brought into view there and the method returns without searching the database.
            if (s.Length == 2)
                {
                double latitude = 0;
                double longitude = 0;

                // Each part is first tried as a plain number and then in the GeoLocation text
                // form. If either part fails, or the values fall outside ±90 and ±180, control
                // falls through to the database search.
                if (double.TryParse(s[0], out latitude) || GeoLocation.TryGoogleLatitudeToDouble(s[0], out latitude))
                    {
                    if (double.TryParse(s[1], out longitude) || GeoLocation.TryGoogleLongitudeToDouble(s[1], out longitude))
                        {
                        if (latitude >= -90.0 && latitude <= 90.0 && longitude >= -180.0 && longitude <= 180.0)
                            {
                            Messenger.Default.Send(new MapBringIntoViewMessage(this, new GeoLocation(latitude, longitude, 0)));
                            Messenger.Default.Send(new ClearIcaoIdSearchBoxMessage(this));
                            return;
                            }
                        }
                    }
                }

            // The busy indicator stays up for the awaited query and is cleared on both exit paths
            // below: the not-found alert and the dialog.
            Messenger.Default.Send(new BusyChangedMessage(this, true, "Searching database ...", true, 0));
            // The current map center is passed along with the text, so the database lookup can
            // take the current view into account.
            mapDatabaseObjects = await DatabaseService.GetMapDatabaseObjects(this.icaoId, mapCenter);
            Messenger.Default.Send(new ClearIcaoIdSearchBoxMessage(this));

            if (!mapDatabaseObjects.Any())
                {
                Messenger.Default.Send(new BusyChangedMessage(this, false, "", true, 0));
                AlertDialog.Alert(String.Format("Icao Id {0} not found in database", this.icaoId));
                return;
                }

            // The dialog's view model gets a reference back to its own window, together with the
            // matches wrapped in an observable collection for binding.
            this.selectDatabaseObjectDialog = new SelectDatabaseObjectDialog();
            this.selectDatabaseObjectDialog.Vm.SelectDatabaseObjectDialog = this.selectDatabaseObjectDialog;
            this.selectDatabaseObjectDialog.Vm.DatabaseObjects = new ObservableCollection<MapDatabaseObject>(mapDatabaseObjects);
            // The main window only becomes the owner once it exists and is initialized; otherwise
            // the dialog is centered on the screen instead.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsInitialized)
                {
                this.selectDatabaseObjectDialog.Owner = Application.Current.MainWindow;
                this.selectDatabaseObjectDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
            else
                {
                this.selectDatabaseObjectDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                }
            // Busy is cleared before ShowDialog because that call blocks until the user closes the
            // dialog.
            Messenger.Default.Send(new BusyChangedMessage(this, false, "", true, 0));
            this.selectDatabaseObjectDialog.ShowDialog();
            bool? dialogResult = this.selectDatabaseObjectDialog.DialogResult;

            // DialogResult is a nullable bool, so a closed or cancelled dialog (false or null)
            // leaves the map unchanged.
            if (dialogResult == true)
                {
                MapDatabaseObject databaseObject = this.selectDatabaseObjectDialog.Vm.SelectedDatabaseObject;
                // The map is centered on the selected object's location. The switch then makes
                // that object type's layer visible, so the target is actually drawn.
                Messenger.Default.Send(new MapCenterChangedMessage(this, databaseObject.Tag.Location));

                switch (databaseObject.Type)
                    {
                    case MapDatabaseObjectType.Airport:
                        this.AirportsVisible = true;
                        break;

                    case MapDatabaseObjectType.Vor:
                        this.VorsVisible = true;
                        break;

                    case MapDatabaseObjectType.Ndb:
                        this.NdbsVisible = true;
                        break;

                    case MapDatabaseObjectType.Waypoint:
                        // Waypoints are split into named and unnamed layers. If Tag is not a
                        // Waypoint, no layer is changed.
                        Waypoint waypoint = databaseObject.Tag as Waypoint;
                        if (waypoint != null)
                            {
                            if (waypoint.Type == WaypointTypes.Named)
                                {
                                this.WaypointsNamedVisible = true;
                                }
                            else
                                {
                                this.WaypointsUnnamedVisible = true;
                                }
                            }

                        break;

                    case MapDatabaseObjectType.Placemark:
                        this.PlacemarksVisible = true;
                        break;
                    }
                }


            // Drops the result list from the dialog's view model once the dialog has closed.
            this.selectDatabaseObjectDialog.Vm.DatabaseObjects = null;
            }


		/// <summary>
		/// Runs initializeWaypointsForBackground on the thread pool, so the caller can await it
		/// without blocking the UI thread.
		/// </summary>
		private async Task initializeWaypoints()
			{
			await Task.Run(new Action(initializeWaypointsForBackground));
			}


        /// <summary>
        /// Loads stations only once, while the list is still empty and ActiveSky is installed, and
        /// only if wx_station_list.txt exists in the profile's ActiveSky folder.
        /// </summary>
        private async Task LoadActiveSkyWeatherStations()
            {
            if (!WeatherStations.Any() && activeSkyInstalled)
                {
                string activeSkyPath = profileService.CurrentProfile.SimSettings.ActiveSkyPath;
                string stationsFile = Path.Combine(activeSkyPath, @"wx_station_list.txt");
                if (File.Exists(stationsFile))
                    {
                    await Task.Run(() =>
                    {
                        logger.Trace("Loading ActiveSky weather stations");
                        Dictionary<string, string> countryLookup = new Dictionary<string, string>();
                        string[] ss;

                        // Reads the bundled weatherstations.csv into an id-to-name lookup. Only
                        // lines with exactly four ';' fields are used. For example,
                        // "ABCD;City;;Country" becomes "City, Country", while a non-blank third
                        // field is inserted as "City, Region, Country".
                        using (StreamReader sr = new StreamReader(Application.GetResourceStream(new Uri("/SimLauncherX;component/Resources/ContentFiles/weatherstations.csv", UriKind.RelativeOrAbsolute)).Stream))
                            {
                            while (!sr.EndOfStream)
                                {
                                ss = sr.ReadLine().Split(new char[] { ';' });
                                if (ss.Length == 4)
                                    {
                                    // A repeated id overwrites the earlier entry, so the last line
                                    // for an id wins.
                                    countryLookup[ss[0]] = ss[1] + (!string.IsNullOrWhiteSpace(ss[2]) ? ", " + ss[2] : string.Empty) + ", " + ss[3];
                                    }
                                }
                            }

                        // Each station line must have exactly four comma fields: id, latitude,
                        // longitude and a third coordinate, which is passed as the GeoLocation's
                        // third argument. Other lines are skipped. A station missing from the
                        // lookup gets an empty name.
                        foreach (string line in ReadLines(stationsFile))
                            {
                            ss = line.Split(new char[] { ',' });
                            if (ss.Length == 4)
                                {
                                WeatherStations.Add(new WeatherStation()
                                    {
                                    Id = ss[0],
                                    Name = countryLookup.FirstOrDefault(x => x.Key == ss[0]).Value ?? string.Empty,
                                    Location = new GeoLocation(ss[1].ToDouble(), ss[2].ToDouble(), ss[3].ToDouble())
                                    });
                                }
                            }

                        if (!WeatherStations.Any())
                            {
                            logger.Trace("No ActiveSky weather stations found");
                            return;
                            }

                        logger.Trace("ActiveSky weather stations loaded");
                    });
                    }
                }
            }

        
        /// <summary>
        /// Parses the ActiveSky current_wx_snapshot.txt into the loaded stations. It does nothing
        /// until stations exist, and also does nothing while a previous parse is still running.
        /// </summary>
        private async Task UpdateActiveSkyWeather()
            {
            if (WeatherStations.Any() && !loadingWeather)
                {
                string activeSkyPath = profileService.CurrentProfile.SimSettings.ActiveSkyPath;
                if (!string.IsNullOrWhiteSpace(activeSkyPath))
                    {
                    string weatherFile = Path.Combine(activeSkyPath, @"current_wx_snapshot.txt");
                    if (File.Exists(weatherFile))
                        {
                        // The write time is recorded before parsing starts. An unchanged file
                        // therefore returns at once, and a file that has already been parsed is
                        // not read again until ActiveSky writes it anew.
                        if (File.GetLastWriteTimeUtc(weatherFile) != lastUpdateTime)
                            {
                            lastUpdateTime = File.GetLastWriteTimeUtc(weatherFile);
                            }
                        else
                            {
                            return;
                            }

                        // loadingWeather guards against overlapping parses and is reset in the
                        // finally block, so it is cleared even if the background task throws.
                        loadingWeather = true;

                        try
                        {
                        await Task.Run(() =>
                        {
                            logger.Trace("Loading ActiveSky weather");

                            // Each line has the form "ID::METAR" or "ID::METAR::layers". Lines
                            // without "::", or with an id that matches no loaded station, are
                            // skipped. A line that throws while being parsed is dropped without
                            // stopping the others.
                            foreach (string line in ReadLines(weatherFile))
                                {
                                try
                                    {
                                    int i = line.IndexOf(@"::");
                                    if (i == -1)
                                        {
                                        continue;
                                        }

                                    string id = line.Substring(0, i);
                                    WeatherStation weatherStation = WeatherStations.FirstOrDefault(x => x.Id == id);

                                    if (weatherStation == null)
                                        {
                                        continue;
                                        }

                                    // The first time a station gets weather, it receives 13 layer
                                    // slots: index 0 for surface data taken from the METAR, and
                                    // indexes 1 to 12 for the '/'-separated layer blocks.
                                    if (weatherStation.WeatherData.Count == 0)
                                        {
                                        for (int j = 0; j < 13; j++)
                                            {
                                            weatherStation.WeatherData.Add(new WeatherLayerData());
                                            }
                                        }

                                    WeatherLayerData surfaceData = weatherStation.WeatherData[0];
                                    // Surface wind comes from the METAR wind group, and any gust
                                    // part is ignored. For example, "27015G25KT" gives heading 270
                                    // and speed 15, while "VRB05KT" gives heading 0 and speed 5.
                                    string s = Regex.Match(line, @"([0-9]{3}|VRB)[0-9]{2}(G[0-9]{2})?KT").Value;
                                    if (!string.IsNullOrEmpty(s))
                                        {
                                        if (s.StartsWith("VRB"))
                                            {
                                            surfaceData.WindHeading = 0;
                                            }
                                        else
                                            {
                                            surfaceData.WindHeading = s.Substring(0, 3).ToDouble();
                                            }
                                        surfaceData.WindSpeed = s.Substring(3, 2).ToDouble();
                                        }
                                    // Matches the space-delimited temperature/dewpoint group,
                                    // which needs at least seven characters including the spaces.
                                    // Only the temperature is used: " M05/M10 " trims to "M05/M10"
                                    // and yields -5, while " 15/10 " yields 15.
                                    s = Regex.Match(line, " M*[0-9]{2}/M*[0-9]{2} ").Value;
                                    if (s.Length > 6)
                                        {
                                        s = s.Trim(new char[] { ' ' });
                                        if (s[0] == 'M')
                                            {
                                            surfaceData.Temperature = -s.Substring(1, 2).ToDouble();
                                            }
                                        else
                                            {
                                            surfaceData.Temperature = s.Substring(0, 2).ToDouble();
                                            }
                                        }

                                    int j1 = line.LastIndexOf(@"::");
                                    string[] ss;
                                    // If the first and last "::" are the same, there are no layer
                                    // blocks, and everything after the id separator is the METAR
                                    // (empty when nothing follows).
                                    if (j1 == i)
                                        {
                                        if (line.Length > i + 2)
                                            {
                                            weatherStation.Metar = line.Substring(i + 2);
                                            }
                                        else
                                            {
                                            weatherStation.Metar = string.Empty;
                                            }
                                        }
                                    else
                                        {
                                        // Otherwise the METAR is the text between the two
                                        // separators, and the text after the last "::" is split on
                                        // '/'. For example, "270,20,10/280,30,5" sets layer 1 to
                                        // heading 270, speed 20 and temperature 10, and layer 2 to
                                        // 280, 30 and 5.
                                        weatherStation.Metar = line.Substring(i + 2, j1 - i - 2);
                                        int p = 0;
                                        foreach (string block in line.Substring(j1 + 2).Split(new char[] { '/' }))
                                            {
                                            p++;
                                            // Stops after the twelfth block so that indexes stay
                                            // within the 13 slots. A block without exactly three
                                            // comma fields leaves its slot unchanged.
                                            if (p > 12) break;

                                            ss = block.Split(new char[] { ',' });
                                            if (ss.Length == 3)
                                                {
                                                weatherStation.WeatherData[p].WindHeading = ss[0].ToDouble();
                                                weatherStation.WeatherData[p].WindSpeed = ss[1].ToDouble();
                                                weatherStation.WeatherData[p].Temperature = ss[2].ToDouble();
                                                }
                                            }
                                        // Passes one past the last block position reached to
                                        // PadWeatherData for the remaining slots.
                                        PadWeatherData(weatherStation.WeatherData, p + 1);
                                        }
                                    // Strips a trailing "::*" marker from the stored METAR text.
                                    if (weatherStation.Metar.EndsWith("::*"))
                                        {
                                        weatherStation.Metar = weatherStation.Metar.Substring(0, weatherStation.Metar.Length - 3);
                                        }
                                    }
                                catch
                                    {
                                    }
                                }

                            logger.Trace("AcitveSky weather loaded");
                        });

                        // These messages are sent after the background parse has completed,
                        // telling listeners that weather changed and passing the current wind and
                        // temperature display settings.
                        Messenger.Default.Send(new WeatherUpdatedMessage(this));
                        Messenger.Default.Send(new WindVisibilityChangedMessage(this, Settings.Default.ShowActiveSkyWinds));
                        Messenger.Default.Send(new TemperatureVisibilityChangedMessage(this, Settings.Default.ShowActiveSkyTemperatures));
                        }
                        finally
                        {
                        loadingWeather = false;
                        }
                        }
                    }
                }
            }
        
        
        private async Task GetNoaaMetarsAsync(bool forceRefresh)
            {
            // Public METARs are fetched at most every 15 minutes unless a refresh is forced, and never
            // while a previous request is still running.
            if (!metarRequestRunning && (forceRefresh || DateTime.Now.Subtract(lastMetarUpdateTime).TotalMinutes >= 15))
                {
                // Set before the download and cleared only after it, so a second call made in the
                // meantime returns at once.
                metarRequestRunning = true;

                // DownloadNoaaMetars is awaited inside Task.Run, so it starts on the thread pool
                // while the messages below are sent only after it completes.
                await Task.Run(async () =>
                {
                    await DownloadNoaaMetars();
                });

                Messenger.Default.Send(new WeatherUpdatedMessage(this));
                Messenger.Default.Send(new WindVisibilityChangedMessage(this, Settings.Default.ShowActiveSkyWinds));
                Messenger.Default.Send(new TemperatureVisibilityChangedMessage(this, Settings.Default.ShowActiveSkyTemperatures));

                NoaaWeatherAvailable = true;
                metarRequestRunning = false;
                // The fifteen-minute interval is counted from when a download finishes, not from
                // when it starts.
                lastMetarUpdateTime = DateTime.Now;
                }
            }


        /// <summary>
        /// Yields the file's lines lazily. The file is opened when enumeration starts and closed
        /// when the enumeration ends or is disposed, which foreach does.
        /// </summary>
        private IEnumerable<string> ReadLines(string path)
            {
            // FileShare.ReadWrite lets the file be opened while another process still has it open
            // for writing, and SequentialScan hints at the front-to-back read.
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 4096, FileOptions.SequentialScan))
                using (var sr = new StreamReader(fs))
                    {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                        {
                        yield return line;
                        }
                    }
            }        
		}
	}
