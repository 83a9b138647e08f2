using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Xunit;

namespace SimLauncherX.Tests
{
    // The UI dispatcher the airport's reports go through is one for the process.
    [CollectionDefinition("Weather", DisableParallelization = true)]
    public class WeatherCollection
    {
    }

    /// <summary>
    /// Weather: an airport's METAR, decoded METAR and TAF fetched through the addresses of the settings from the
    /// stand-in weather server, started on a free loopback port over files made in a temporary folder; the map's
    /// stations read from an ActiveSky snapshot.
    /// </summary>
    [Collection("Weather")]
    public class WeatherTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "weathertests" + Guid.NewGuid().ToString("N"));
        private readonly WeatherServer.WeatherServer server;

        static WeatherTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public WeatherTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = new WeatherServer.WeatherServer(folder, port);
            string root = string.Format("http://localhost:{0}/", port);
            Settings.Default.WeatherMetarAddress = root + "metar/{0}.TXT";
            Settings.Default.WeatherMetarDecodedAddress = root + "decoded/{0}.TXT";
            Settings.Default.WeatherTafAddress = root + "taf/{0}.TXT";
            Settings.Default.WeatherMetarCyclesAddress = root + "cycles/00Z.TXT";
        }

        public void Dispose()
        {
            server.Dispose();
            Directory.Delete(folder, true);
        }

        private void Write(string name, string text)
        {
            string file = Path.Combine(folder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
        }

        // Airport's field initializers build a WPF Color, which Mono cannot: the airport is made without them.
        private static Airport NewAirport(string icaoId)
        {
            var airport = (Airport)FormatterServices.GetUninitializedObject(typeof(Airport));
            airport.IcaoId = icaoId;
            return airport;
        }

        /// <summary>
        /// The airport hands its report messages to the UI dispatcher (DispatcherHelper), which Mono can only run
        /// inline: the work runs on a thread of its own made the UI thread, its awaits resuming on that thread.
        /// </summary>
        private static void OnUiThread(Func<Task> work)
        {
            var queue = new BlockingCollection<Action>();
            Exception error = null;
            var thread = new Thread(() =>
            {
                DispatcherHelper.Reset();
                DispatcherHelper.Initialize();
                SynchronizationContext.SetSynchronizationContext(new QueueContext(queue));
                work().ContinueWith(t => { error = t.Exception; queue.CompleteAdding(); }, TaskScheduler.Default);
                foreach (Action action in queue.GetConsumingEnumerable())
                    action();
            });
            thread.Start();
            thread.Join();
            DispatcherHelper.Reset();
            if (error != null)
                throw error;
        }

        private class QueueContext : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue;

            public QueueContext(BlockingCollection<Action> queue)
            {
                this.queue = queue;
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add(() => d(state));
            }
        }

        [Fact]
        public void AirportReportsComeFromTheWeatherServer()
        {
            Write("metar/EGLL.TXT", "2014/06/01 12:20\nEGLL 011220Z 27012KT 9999 FEW030 18/09 Q1016\n");
            Write("decoded/EGLL.TXT", "London / Heathrow Airport\nTemperature: 64 F (18 C)\n\n");
            Write("taf/EGLL.TXT", "<html><body><pre>TAF EGLL 011100Z 0112/0218 27012KT 9999 FEW030</pre></body></html>");
            var airport = NewAirport("egll");

            OnUiThread(() => airport.SetMetarTaf(true));

            Assert.Equal("2014/06/01 12:20\nEGLL 011220Z 27012KT 9999 FEW030 18/09 Q1016\n", airport.Metar);
            Assert.Equal("London / Heathrow Airport\nTemperature: 64 F (18 C)", airport.MetarDecoded);
            Assert.Equal("TAF EGLL 011100Z 0112/0218 27012KT 9999 FEW030", airport.Taf);
        }

        // A station the server has no decoded report or forecast for gets the no-response texts, which are fetched
        // again at once; a forecast page without a TAF reads as no data.
        [Fact]
        public void MissingReportsGiveTheNoResponseTexts()
        {
            Write("taf/LFPG.TXT", "<html><body>Sorry, no TAF found</body></html>");
            var airport = NewAirport("KSEA");

            OnUiThread(async () => { await airport.GetMetarDecodedAsync(); await airport.GetTafAsync(); });
            Assert.Equal("No response from http://weather.noaa.gov/", airport.MetarDecoded);
            Assert.Equal("No response from http://aviationweather.gov/", airport.Taf);

            Write("decoded/KSEA.TXT", "Seattle-Tacoma\n");
            OnUiThread(() => airport.GetMetarDecodedAsync());
            Assert.Equal("Seattle-Tacoma", airport.MetarDecoded);

            var paris = NewAirport("LFPG");
            OnUiThread(() => paris.GetTafAsync());
            Assert.Equal("No data available", paris.Taf);
        }

        // MapViewModel's constructor needs the running program (timers, map shapes, application resources), so the
        // station list and snapshot readers run on a view model made without it, whose profile service holds a profile
        // with the ActiveSky folder. The station list names its stations from the program's weatherstations.csv;
        // lines not of four fields are left out.
        [Fact]
        public void ActiveSkyStationListAndSnapshotGiveTheStationsWindAndTemperature()
        {
            Write("activesky/wx_station_list.txt", string.Join("\n",
                "EGLL,51.4775,-0.4614,83", "KSEA,47.449,-122.309,433", "LFPG,49.0097,2.5478,392", "ZZZZ,1,2", "QQQQ,10,20,30"));
            Write("activesky/current_wx_snapshot.txt", string.Join("\n",
                "EGLL::EGLL 011220Z 27015G25KT 9999 FEW030 M05/M10 Q1016::250,20,-10/260,30,-20",
                "KSEA::KSEA 011220Z VRB03KT 10SM FEW050 12/08 A3001::*",
                "LFPG::LFPG 011220Z 18010KT 9999 20/12 Q1012",
                "XXXX::XXXX 011220Z 09005KT 9999 10/05 Q1020"));
            var profile = new Profile(Simulator.FSX) { SimSettings = new SimSettings(Simulator.FSX) { ActiveSkyPath = Path.Combine(folder, "activesky") } };
            var profileService = (ProfileService)FormatterServices.GetUninitializedObject(typeof(ProfileService));
            typeof(ProfileService).GetField("currentProfile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(profileService, profile);
            var viewModel = FormatterServices.GetUninitializedObject(typeof(MapViewModel));
            typeof(MapViewModel).GetField("profileService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, profileService);
            typeof(MapViewModel).GetField("activeSkyInstalled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, true);
            try
            {
                ((Task)typeof(MapViewModel).GetMethod("LoadActiveSkyWeatherStations", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null)).Wait();
                Assert.Equal(new[] { "EGLL", "KSEA", "LFPG", "QQQQ" }, MapViewModel.WeatherStations.Select(x => x.Id));
                Assert.Equal(new[] { "London Heathrow, United Kingdom", "Seattle Tacoma, WA, United States", "Paris Charles de Gaulle, France", "" },
                    MapViewModel.WeatherStations.Select(x => x.Name));
                Assert.Equal(47.449, MapViewModel.WeatherStations[1].Location.Latitude, 6);
                Assert.Equal(-122.309, MapViewModel.WeatherStations[1].Location.Longitude, 6);
                Assert.Equal(433, MapViewModel.WeatherStations[1].Location.Altitude, 6);

                ((Task)typeof(MapViewModel).GetMethod("UpdateActiveSkyWeather", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null)).Wait();

                var london = MapViewModel.WeatherStations[0].WeatherData;
                Assert.Equal(new[] { 270d, 15, -5 }, new[] { london[0].WindHeading, london[0].WindSpeed, london[0].Temperature });
                Assert.Equal(new[] { 250d, 20, -10 }, new[] { london[1].WindHeading, london[1].WindSpeed, london[1].Temperature });
                // The layers above the last block take its values.
                Assert.All(london.Skip(2), x => Assert.Equal(new[] { 260d, 30, -20 }, new[] { x.WindHeading, x.WindSpeed, x.Temperature }));
                Assert.Equal("EGLL 011220Z 27015G25KT 9999 FEW030 M05/M10 Q1016", MapViewModel.WeatherStations[0].Metar);
                var seattle = MapViewModel.WeatherStations[1];
                Assert.Equal("KSEA 011220Z VRB03KT 10SM FEW050 12/08 A3001", seattle.Metar);
                Assert.Equal(new[] { 0d, 3, 12 }, new[] { seattle.WeatherData[0].WindHeading, seattle.WeatherData[0].WindSpeed, seattle.WeatherData[0].Temperature });
                Assert.Equal("LFPG 011220Z 18010KT 9999 20/12 Q1012", MapViewModel.WeatherStations[2].Metar);
                Assert.Equal(20, MapViewModel.WeatherStations[2].WeatherData[0].Temperature);
            }
            finally
            {
                MapViewModel.WeatherStations.Clear();
            }
        }
    }
}
