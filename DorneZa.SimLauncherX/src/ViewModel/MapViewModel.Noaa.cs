/*
 * Loads weather for the map from either Active Sky files or NOAA METAR reports, and also handles
 * KML menu changes and moving the aircraft. DownloadNoaaMetars fills noaaMetars and then calls
 * LoadNoaaWeatherStations, which builds the station list once and hands off to UpdateNoaaWeather
 * to refresh it on a background thread. LoadWorldCamerasAndWeather picks the weather source a
 * single time, and GetNoaaMetars later refreshes whichever source was chosen.
 */
using System;
using System.Collections.Concurrent;
using System.Device.Location;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Xml.Schema;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Model;
using NLog;
using CommonServiceLocator;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using WeatherLayer = DorneZa.SimLauncherX.Model.WeatherLayer;

namespace DorneZa.SimLauncherX.ViewModel
{
    public partial class MapViewModel : ViewModelBase
    {
        /// <summary>
        /// Returns with no METARs; the station list is only built while empty, so later downloads
        /// just update it.
        /// </summary>
        public async Task LoadNoaaWeatherStations() { if (noaaMetars.Count == 0) { return; } if (!WeatherStations.Any()) { await Task.Run(() => CreateAirportWeatherList()); } logger.Trace("NOAA weather stations loaded"); await UpdateNoaaWeather(); }
        public async Task DownloadNoaaMetars()
        {
            // An empty result marks a failed download, and parsing is then skipped.
            var result = "";
            var url = Properties.Settings.Default.WeatherMetarCyclesAddress;
            // Any exception, blank body or 404 page becomes an empty result, so no error leaves
            // this method.
            using (var client = new HttpClient { Timeout = new TimeSpan(0, 0, 15) }) { try { result = await client.GetStringAsync(url); if (string.IsNullOrWhiteSpace(result) || Regex.IsMatch(result, "<title>404 Not Found</title>", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture)) result = string.Empty; } catch { result = string.Empty; } }
            // Keeps only lines holding a six-digit time ending in Z, one per four-character
            // prefix: if "KJFK..." is already stored, another "KJFK..." line is dropped.
            if (!string.IsNullOrWhiteSpace(result)) { StringReader reader = new StringReader(result); string line; while ((line = reader.ReadLine()) != null) { if (Regex.IsMatch(line, @"[0-9]{6}Z") && string.IsNullOrEmpty(noaaMetars.FirstOrDefault(x => x.StartsWith(line.Substring(0, 4))))) noaaMetars.Add(line); } }
            logger.Trace("NOAA METARs downloaded");
            await LoadNoaaWeatherStations();
        }

        /// <summary>
        /// Does nothing until both stations and METARs exist.
        /// </summary>
        public async Task UpdateNoaaWeather() { if (!WeatherStations.Any() || noaaMetars.Count == 0) { return; } await Task.Run(() => UpdateAirportWeatherList()); logger.Trace("NOAA weather updated"); }
        /// <summary>
        /// Index 3 is removed before index 2 so the second removal still hits the intended item.
        /// </summary>
        public async void KmlFilesChanged() { try { if (kmlFiles.Any()) { ClearKmlFilesCommand.Execute(null); } if (hasFtxKmlMenuItems) { hasFtxKmlMenuItems = false; kmlMenuItems.RemoveAt(3); kmlMenuItems.RemoveAt(2); } await SetFtxKmlMenuItems(); } catch (Exception error) { logger.Trace("Error setting KML menu items", error); } }
        public async void SetAircraftPosition() { if (!MapClickLocation.IsEmpty) { await simConnectService.SetPositionAsync(MapClickLocation); } }
        /// <summary>
        /// initDone makes this run once. Active Sky is used only when both its files exist;
        /// otherwise NOAA is used, and a setting of -1 hides layer "0".
        /// </summary>
        public async void LoadWorldCamerasAndWeather() { if (!initDone) { initDone = true; WorldCameras = LoadWorldCameras(); if (profileService.CurrentProfile != null) { string activeSkyPath = profileService.CurrentProfile.SimSettings.ActiveSkyPath; ActiveSkyInstalled = !string.IsNullOrWhiteSpace(activeSkyPath) && Directory.Exists(activeSkyPath); ActiveSkyDataAvailable = activeSkyInstalled && File.Exists(Path.Combine(activeSkyPath, "wx_station_list.txt")) && File.Exists(Path.Combine(activeSkyPath, "current_wx_snapshot.txt")); if (activeSkyDataAvailable) { await LoadActiveSkyWeatherStations(); await UpdateActiveSkyWeather(); activeSkyTimer.Start(); int showWind = Properties.Settings.Default.ShowActiveSkyWinds; if (showWind >= 0) ShowWindLayer.Execute(showWind.ToString()); int showTemp = Properties.Settings.Default.ShowActiveSkyTemperatures; if (showTemp >= 0) ShowTemperatureLayer.Execute(showTemp.ToString()); WeatherStationsVisible = Properties.Settings.Default.ShowActiveSkyWeatherStations; } else { await GetNoaaMetarsAsync(false); if (Properties.Settings.Default.ShowActiveSkyWinds == -1) { WeatherLayer windLayer = windLayers.FirstOrDefault(x => x.Id == "0"); if (windLayer != null) windLayer.Visible = false; } else { ShowWindLayer.Execute("0"); } if (Properties.Settings.Default.ShowActiveSkyTemperatures == -1) { WeatherLayer temperatureLayer = temperatureLayers.FirstOrDefault(x => x.Id == "0"); if (temperatureLayer != null) temperatureLayer.Visible = false; } else { ShowTemperatureLayer.Execute("0"); } WeatherStationsVisible = Properties.Settings.Default.ShowActiveSkyWeatherStations; } } } }
        public async void GetNoaaMetars() { if (activeSkyDataAvailable) { await UpdateActiveSkyWeather(); } else { await GetNoaaMetarsAsync(false); } }

    }
}
