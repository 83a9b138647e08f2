using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls.Map;
using Xunit;

namespace SimLauncherX.Tests
{
    // The database contexts share a static connection string.
    [CollectionDefinition("Map", DisableParallelization = true)]
    public class MapCollection
    {
    }

    /// <summary>
    /// The map's jobs that run without a window: the layer sources' region queries and the
    /// placemarks file.
    /// </summary>
    [Collection("Map")]
    public class MapTests
    {
        // A database with an airport, a VOR and a runway inside the box 51–53 N, 4–6 E and an airport and a VOR outside
        // it; with "show only filtered airports" the airports pane's filtered list is what the airport layer queries.
        [Fact]
        public void LayerSourcesGiveTheItemsOfTheRegionAtTheirZoomLevelOnly()
        {
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(DatabaseTests.NewFolder(), "SimLauncherX.FSX.sdf"));
            using (var db = new SimLauncherDatabase())
            {
                db.GetSchemaHandler().CreateDatabase();
                db.Add(new Airport { IcaoId = "EHAM", Latitude = 52.3, Longitude = 4.76 });
                db.Add(new Airport { IcaoId = "LFPG", Latitude = 49.0, Longitude = 2.55 });
                db.Add(new Vor { IcaoId = "INS", Latitude = 52.1, Longitude = 5.1 });
                db.Add(new Vor { IcaoId = "OUT", Latitude = 48.7, Longitude = 2.3 });
                db.Add(new Runway { AirportId = "TEST", RunwayId = "9", Latitude = 52.2, Longitude = 5.2 });
                db.SaveChanges();
                db.GetObjectScope().Database.Dispose();
            }
            DatabaseService.RecreateThreadContext();

            var airports = Request(new AirportLayerVirtualizationSource(), Settings.Default.MinZoomLevelAirports);
            Assert.Equal(new[] { "EHAM" }, airports.Cast<Airport>().Select(x => x.IcaoId));
            AirportLayerVirtualizationSource.FilteredCollection = new[] { new Airport { IcaoId = "EHRD", Latitude = 51.96, Longitude = 4.44 } };
            try
            {
                airports = Request(new AirportLayerVirtualizationSource(), Settings.Default.MinZoomLevelAirports);
                Assert.Equal(new[] { "EHRD" }, airports.Cast<Airport>().Select(x => x.IcaoId));
            }
            finally
            {
                AirportLayerVirtualizationSource.FilteredCollection = null;
            }
            var vors = Request(new VorLayerVirtualizationSource(), Settings.Default.MinZoomLevelVors);
            Assert.Equal(new[] { "INS" }, vors.Cast<Vor>().Select(x => x.IcaoId));
            var runways = Request(new RunwayLayerVirtualizationSource(), Settings.Default.MinZoomLevelRunways);
            Assert.Equal(new[] { "9" }, runways.Cast<Runway>().Select(x => x.RunwayId));

            // Another zoom band of the layer is not served.
            Assert.Null(Request(new AirportLayerVirtualizationSource(), Settings.Default.MinZoomLevelAirports - 1));
            Assert.Null(Request(new VorLayerVirtualizationSource(), Settings.Default.MinZoomLevelVors - 1));
            Assert.Null(Request(new RunwayLayerVirtualizationSource(), Settings.Default.MinZoomLevelRunways + 1));
        }

        // Placemarks saved as the placemark dialog and the map's drag and drop save them are what the map loads; an
        // unreadable file gives no placemarks.
        [Fact]
        public void SavedPlacemarksAreLoadedByTheMap()
        {
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.Placemarks.xml");
            var backup = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                var placemarks = new Placemarks();
                placemarks.PlacemarksCollection.Add(new Placemark(new GeoLocation(52.3, 4.76), "Home", "Home field"));
                placemarks.PlacemarksCollection.Add(new Placemark(new GeoLocation(-33.9, 151.2), "Far", string.Empty));
                placemarks.Save();

                var loaded = LoadPlacemarks();
                Assert.Equal(new[] { "HOME", "FAR" }, loaded.Select(x => x.Id));
                Assert.Equal("Home field", loaded[0].Description);
                Assert.Equal(52.3, loaded[0].Location.Latitude, 6);
                Assert.Equal(151.2, loaded[1].Location.Longitude, 6);

                File.WriteAllText(file, "<Placemarks><PlacemarksCollection>");
                Assert.Empty(LoadPlacemarks());
            }
            finally
            {
                if (backup != null)
                {
                    File.WriteAllBytes(file, backup);
                }
                else
                {
                    File.Delete(file);
                }
            }
        }

        // A .kml made by the test, and the same packed in a .kmz, read as the map's OpenKmlFileMessage reads them
        // (KmlFile, KmlReader): the point placemark and the line; another extension is not opened. (The layer MapView
        // fills cannot be checked: ItemsControl.Items is null in the plain WPF stand-in.)
        [Fact]
        public void KmlFileIsReadIntoPlacemarksAndLines()
        {
            string folder = DatabaseTests.NewFolder(), kml = Path.Combine(folder, "trip.kml"), kmz = Path.Combine(folder, "trip.kmz");
            File.WriteAllText(kml, "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>" +
                "<Placemark><name>Home</name><Point><coordinates>4.76,52.3,0</coordinates></Point></Placemark>" +
                "<Placemark><name>Route</name><LineString><coordinates>4.76,52.3,0 5.1,52.1,0</coordinates></LineString></Placemark>" +
                "</Document></kml>");
            using (var zip = System.IO.Compression.ZipFile.Open(kmz, System.IO.Compression.ZipArchiveMode.Create))
            {
                zip.CreateEntry("readme.txt");
                System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, kml, "doc.kml");
            }

            foreach (string file in new[] { kml, kmz })
            {
                List<FrameworkElement> elements;
                using (var stream = KmlFile.Open(file))
                {
                    elements = KmlReader.Read(stream);
                }
                Assert.Equal(2, elements.Count);
                Assert.Equal(new Location(52.3, 4.76), MapLayer.GetLocation(elements[0]));
                Assert.Equal(new[] { new Location(52.3, 4.76), new Location(52.1, 5.1) }, ((MapPolyline)elements[1]).Points);
            }
            Assert.Null(KmlFile.Open(Path.ChangeExtension(kml, ".txt")));
        }

        // "Move aircraft to here" of the map's context menu sends the right-clicked point to the simulator, which
        // then reports its aircraft there.
        [Fact]
        public void MoveAircraftToHereMovesTheSimulatorsAircraft()
        {
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
            SimConnectTests.Connected((ui, service) =>
            {
                var viewModel = (MapViewModel)FormatterServices.GetUninitializedObject(typeof(MapViewModel));
                typeof(MapViewModel).GetField("simConnectService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(viewModel, service);
                viewModel.MapClickLocation = new Location(47.3, 8.55);
                viewModel.MoveAircraftToHereCommand.Execute(null);
                ui.PumpUntil(() => Math.Abs(service.UserAircraft.FlightData.DateTimeLocation.Location.Latitude - 47.3) < 1e-6);
                Assert.Equal(8.55, service.UserAircraft.FlightData.DateTimeLocation.Location.Longitude, 6);
            });
        }

        // Moving the flight (the map's "Move flight to here") tunes the radio stack that drives it again: its NAV 1 is
        // the station on that frequency nearest to the new position.
        [Fact]
        public void MovingTheFlightRetunesTheRadioStackToTheStationsNearItsNewPosition()
        {
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(DatabaseTests.NewFolder(), "SimLauncherX.FSX.sdf"));
            using (var db = new SimLauncherDatabase())
            {
                db.GetSchemaHandler().CreateDatabase();
                db.Add(new Vor { IcaoId = "SPL", Frequency = 113.9, Latitude = 52.3, Longitude = 4.76 });
                db.Add(new Vor { IcaoId = "ZRH", Frequency = 113.9, Latitude = 47.3, Longitude = 8.55 });
                db.SaveChanges();
                db.GetObjectScope().Database.Dispose();
            }
            DatabaseService.RecreateThreadContext();
            EntryAssembly.Ensure();
            var aircraft = new Aircraft();
            aircraft.Systems = new AircraftSystemsStatus(aircraft.ParentFlight) { Nav1 = 113.9 };
            aircraft.FlightData.DateTimeLocation.Location = new GeoLocation(52.2, 4.8, 0);
            // The avionics are on before the flight comes: switching them on searches the frequencies tuned until then.
            var radioStack = new RadioStackViewModel(null, null, null) { CircuitAvionicsOn = true, RadioStackControlsFlight = true };
            try
            {
                Messenger.Default.Send(new FlightChangedMessage(null, aircraft.ParentFlight));
                Assert.True(SpinWait.SpinUntil(() => radioStack.Vor1 is Vor vor && vor.IcaoId == "SPL", 5000));

                var map = (MapViewModel)FormatterServices.GetUninitializedObject(typeof(MapViewModel));
                typeof(MapViewModel).GetField("selectedFlight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(map, aircraft.ParentFlight);
                map.MapClickLocation = new Location(47.4, 8.5);
                map.MoveFlightToHereCommand.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => ((Vor)radioStack.Vor1).IcaoId == "ZRH", 5000));
            }
            finally
            {
                Messenger.Default.Unregister(radioStack);
            }
        }

        // A radio stack that follows the simulator keeps its own values when the loaded flight moves, and finds its
        // stations again when the simulator's avionics come back on with the same frequencies.
        [Fact]
        public void TheRadioStackFollowingTheSimulatorKeepsItsValuesAndFindsItsStationsAgainAfterTheAvionics()
        {
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(DatabaseTests.NewFolder(), "SimLauncherX.FSX.sdf"));
            using (var db = new SimLauncherDatabase())
            {
                db.GetSchemaHandler().CreateDatabase();
                db.Add(new Vor { IcaoId = "SPL", Frequency = 113.9, Latitude = 52.3, Longitude = 4.76 });
                db.SaveChanges();
                db.GetObjectScope().Database.Dispose();
            }
            DatabaseService.RecreateThreadContext();
            EntryAssembly.Ensure();
            var planned = new Aircraft();
            planned.Systems = new AircraftSystemsStatus(planned.ParentFlight) { Nav1 = 110.5 };
            var simulator = new Aircraft { Autopilot = new AircraftAutopilot() };
            simulator.Systems = new AircraftSystemsStatus(simulator.ParentFlight);
            simulator.Variation.AircraftType = new AircraftType();
            simulator.FlightData.DateTimeLocation.Location = new GeoLocation(52.2, 4.8, 0);
            var radioStack = new RadioStackViewModel(null, null, null);
            try
            {
                Messenger.Default.Send(new FlightChangedMessage(null, planned.ParentFlight));
                planned.FlightData.DateTimeLocation.Location = new GeoLocation(47.4, 8.5, 0);
                Assert.False(radioStack.IsConnected);
                Assert.Equal(0, radioStack.Nav1);

                // What the simulator reports, as its poll hands it on.
                Messenger.Default.Send(new UserAircraftDataChangedMessage(null, simulator));
                radioStack.CircuitAvionicsOn = true;
                radioStack.Nav1 = 113.9;
                Assert.True(SpinWait.SpinUntil(() => radioStack.Vor1 is Vor vor && vor.IcaoId == "SPL", 5000));
                radioStack.CircuitAvionicsOn = false;
                Assert.Null(radioStack.Vor1);
                radioStack.CircuitAvionicsOn = true;
                Assert.True(SpinWait.SpinUntil(() => radioStack.Vor1 is Vor vor && vor.IcaoId == "SPL", 5000));
            }
            finally
            {
                Messenger.Default.Unregister(radioStack);
            }
        }

        // With the GPS driving NAV 1, the HSI's glide slope needle shows the aircraft against a 3 degree path down to
        // the next waypoint: 3000 ft up, 10 NM before it, is 2.8 degrees, a little below the path.
        [Fact]
        public void WithTheGpsDrivingNav1TheGlideSlopeNeedleFollowsTheAngleDownToTheNextWaypoint()
        {
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
            EntryAssembly.Ensure();
            var aircraft = new Aircraft { Autopilot = new AircraftAutopilot { GpsDrivesNav1 = true } };
            aircraft.Systems = new AircraftSystemsStatus(aircraft.ParentFlight);
            aircraft.FlightData.DateTimeLocation.Location = new GeoLocation(52, 5 - 10.0 / 60 / Math.Cos(52 * Math.PI / 180), 3000 / 3.2808399);
            var plan = new FlightPlan { DepartureAirport = new Airport { IcaoId = "EHAM", Latitude = 52, Longitude = 4 } };
            plan.DestinationAirport = new Airport { IcaoId = "EHDL", Latitude = 52, Longitude = 5 };
            var flights = (FlightService)FormatterServices.GetUninitializedObject(typeof(FlightService));
            typeof(FlightService).GetField("currentFlight", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(flights, aircraft.ParentFlight);
            var plans = (FlightPlanService)FormatterServices.GetUninitializedObject(typeof(FlightPlanService));
            typeof(FlightPlanService).GetField("currentFlightPlan", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(plans, plan);
            var radioStack = new RadioStackViewModel(null, flights, plans);
            try
            {
                Messenger.Default.Send(new GpsDrivesNav1ChangedMessage(null));
                Assert.True(aircraft.Systems.HsiGsiNeedleValid);
                // (3 - 2.8) / 0.7 * 119: about 30 of the needle's 119.
                Assert.InRange(aircraft.Systems.HsiGsiNeedle, 25, 35);
            }
            finally
            {
                Messenger.Default.Unregister(radioStack);
            }
        }

        private static IList<object> Request(IMapItemsVirtualizationSource source, uint minZoom)
        {
            var args = new MapItemsRequestEventArgs(null, new Location(53, 4), new Location(51, 6), (int)minZoom, 20);
            source.MapItemsRequest(null, args);
            return args.Items;
        }

        // MapViewModel's constructor needs the running program (application resources, dialogs), so its placemark
        // loader is called on an instance made without it.
        private static ObservableCollection<Placemark> LoadPlacemarks()
        {
            var viewModel = FormatterServices.GetUninitializedObject(typeof(MapViewModel));
            return (ObservableCollection<Placemark>)typeof(MapViewModel).GetMethod("LoadPlacemarks", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null);
        }
    }
}
