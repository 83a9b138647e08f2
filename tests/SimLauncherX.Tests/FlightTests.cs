using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Xunit;

namespace SimLauncherX.Tests
{
    // The database contexts share a static connection string.
    [CollectionDefinition("Flights", DisableParallelization = true)]
    public class FlightsCollection
    {
    }

    /// <summary>
    /// Flights and flight plans on .FLT and .PLN files made in a temporary folder,
    /// with the flight's aircraft in a database made by the test.
    /// </summary>
    [Collection("Flights")]
    public class FlightTests : IDisposable
    {
        /// <summary>
        /// Each test gets its own folder and database file.
        /// </summary>
        private readonly string folder = DatabaseTests.NewFolder();
        private readonly Profile profile;

        static FlightTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public FlightTests()
        {
            // The connection string is static, which is why the collection runs without
            // parallelism; the thread's context is recreated so it uses this file.
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(folder, "SimLauncherX.FSX.sdf"));
            DatabaseService.RecreateThreadContext();
            // Read moves the reader onto the Profile element before Profile reads its name,
            // simulator and flight plans folder from it.
            using (var reader = XmlReader.Create(new StringReader($"<Profile><Name>Test</Name><Sim>FSX</Sim><FlightPlansPath>{folder}</FlightPlansPath></Profile>")))
            {
                reader.Read();
                profile = new Profile(reader) { SimSettings = new SimSettings(Simulator.FSX) { SimPath = folder } };
            }
        }

        public void Dispose()
        {
            // Handlers and the dispatcher are reset and the thread's context recreated before
            // deleting, so the next test starts without this test's state or database.
            Messenger.Default.Unregister(this);
            DispatcherHelper.Reset();
            DatabaseService.RecreateThreadContext();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// AppVersion decides whether the flight loads; [Unknown.0] checks that a section the
        /// program does not know survives a save.
        /// </summary>
        private string WriteFlight(string appVersion)
        {
            string file = Path.Combine(folder, "test.flt");
            File.WriteAllLines(file, new[]
            {
                "[Main]", "Title=Test flight", "Description=Seattle", "AppVersion=" + appVersion, "FlightVersion=1",
                "[Window.1]", "Order=0", "Active=True", "CurrentCamera={B1386D92-4782-4682-A137-738E25D1BAB5}",
                "[Sim.0]", "Sim=Cessna Skyhawk 172SP Paint1",
                "[SimVars.0]", "Latitude=N47° 25' 52.36\"", "Longitude=W122° 18' 29.10\"", "Altitude=+000433.00",
                "Pitch=0", "Bank=0", "Heading=-90", "SimOnGround=True",
                "[DateTimeSeason]", "Season=Summer", "Year=2006", "Day=196", "Hours=10", "Minutes=30", "Seconds=0",
                "[Weather]", "WeatherType=1", "[Unknown.0]", "Keep=me",
            });
            return file;
        }

        [Fact]
        public void FlightsSavedByFs9OrEarlierAreRefused()
        {
            // A 9.x AppVersion marks a flight from FS9 or earlier: it does not load and the title
            // stays empty.
            string file = WriteFlight("9.1.40901");

            var flight = new Flight(profile, file);

            Assert.False(flight.Loaded);
            Assert.Empty(flight.Title);
        }

        // What AirportsViewModel does with a picked runway, then Flight.Save's part for the flight data.
        [Fact]
        public void AFlightMovedToARunwayIsSavedWithItsPositionHeadingAndTime()
        {
            string file = WriteFlight("10.0.61472");
            var data = new SimIniData(file);
            var flight = new Flight();
            var flightData = new FlightData(data, flight);
            // The file's Heading of -90 reads back as 270, in the range 0 to 360.
            Assert.Equal(270, flightData.Heading);
            var runway = new Runway { Latitude = 47.4498611, Longitude = -122.3079722, Altitude = 433, Heading = 163.5, MagneticVariation = 18 };

            flightData.DateTimeLocation.Location = runway.Location;
            // Runway heading plus magnetic variation, wrapped into 0 to 360: (163.5 + 18) % 360 =
            // 181.5.
            flightData.Heading = (runway.Heading + runway.MagneticVariation) % 360.0;
            flightData.SimOnGround = true;
            flightData.Save(data);
            data.Save(false, "");

            // The flight handed to FlightData learns of the position change.
            Assert.True(flight.IsPositionDirty);
            var saved = new SimIniData(file);
            var reloaded = new FlightData(saved, new Flight());
            // Five places: the file keeps seconds to two decimals, about 0.000003 degrees.
            Assert.Equal(47.4498611, reloaded.DateTimeLocation.Latitude, 5);
            Assert.Equal(-122.3079722, reloaded.DateTimeLocation.Longitude, 5);
            Assert.Equal(433, reloaded.DateTimeLocation.AltitudeInFeet, 1);
            Assert.Equal(181.5, reloaded.Heading, 6);
            // Year and day of the year combine with the hours and minutes into the local time.
            Assert.Equal(new DateTime(2006, 7, 15, 10, 30, 0), reloaded.DateTimeLocation.LocalDateTime);
            // The unknown section is written back unchanged.
            Assert.Equal("me", saved.Read<string>("Unknown.0", "Keep"));
        }

        // The fuel view edits a tank in gallons; Aircraft.Save writes each tank, AircraftFuel reads them back.
        [Fact]
        public void FuelPercentagesAreSavedAndReloaded()
        {
            string file = WriteFlight("10.0.61472");
            var data = new SimIniData(file);
            var left = new FuelTank { FuelTankType = new FuelTankType(FuelTankTypes.Leftmain), UsableCapacity = 50, FuelType = FuelTypes.AvGas };
            var center = new FuelTank { FuelTankType = new FuelTankType(FuelTankTypes.Center1), UsableCapacity = 80 };

            // 20 of 50 usable gallons is 40 percent, the value AircraftFuel reads back.
            left.FuelInGallons = 20;
            // 25 percent of 80 gallons; AircraftFuel reports percentages, so 25 comes back.
            center.PercentageFull = 25;
            left.Save(data);
            center.Save(data);
            data.Save(false, "");

            var fuel = new AircraftFuel(new SimIniData(file));
            Assert.Equal(40, fuel.Fuel[FuelTankTypes.Leftmain], 6);
            Assert.Equal(25, fuel.Fuel[FuelTankTypes.Center1], 6);
            // A tank never written reads as 0.
            Assert.Equal(0, fuel.Fuel[FuelTankTypes.Rightmain]);
        }

        // The presets go down to cold and dark, which the engines' sections then hold.
        [Fact]
        public void ColdAndDarkWritesTheSwitchesOff()
        {
            string file = WriteFlight("10.0.61472");
            // An engine started or stopped is told on the UI thread: here that is the test's thread.
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            var aircraft = new Aircraft(profile, "Cessna Skyhawk 172SP Paint1");
            var data = new SimIniData(file);
            aircraft.SetEnginesRunning();
            aircraft.EngineSettings[0].Save(data, 1);
            // Running engines write the magnetos on, so the cold and dark save that follows is a
            // real change.
            Assert.True(data.Read<bool>("Engine Parameters.1.0", "LeftMagneto"));

            aircraft.SetColdAndDark();
            aircraft.EngineSettings[0].Save(data, 1);
            data.Save(false, "");

            var engine = new EngineParameters(new SimIniData(file), 1, new Flight());
            Assert.False(engine.LeftMagneto || engine.RightMagneto || engine.Generator || engine.FuelPump);
            Assert.Equal(0, engine.MixtureLeverPercentage);
            Assert.False(aircraft.Systems.BatterySwitch || aircraft.Systems.AvionicsSwitch || aircraft.Systems.NavLights);
            // Cold and dark sets the parking brake while every other switch goes off.
            Assert.True(aircraft.Systems.ParkingBrakeSet);
            // Reset again so later tests do not inherit this thread's dispatcher.
            DispatcherHelper.Reset();
        }

        /// <summary>
        /// The aircraft of the test flights, put in the database as the database rebuild does it.
        /// </summary>
        private string AddAircraft()
        {
            EntryAssembly.Ensure();
            // The path stored in the database keeps what follows SimPath: "\simobjects\..." on Windows, whose
            // leading backslash CfgFileProxy trims; with '/' as separator SimPath takes the separator instead.
            profile.SimSettings.SimPath = folder + Path.DirectorySeparatorChar;
            var cfg = Path.Combine(folder, "simobjects", "airplanes", "c172", "aircraft.cfg");
            Directory.CreateDirectory(Path.GetDirectoryName(cfg));
            File.WriteAllLines(cfg, new[]
            {
                "[fltsim.0]", "title=Cessna Skyhawk 172SP Paint1", "sim=c172", "ui_manufacturer=Cessna", "atc_id=N172SP", "atc_id_enable=1", "atc_id_color=0xffffffff", "atc_heavy=0",
                "[General]", "atc_type=Cessna", "atc_model=C172", "category=airplane",
                "[GeneralEngineData]", "engine_type=0",
            });
            // The profile service answers this request in the program.
            Messenger.Default.Register<RequestCurrentProfileMessage>(this, m => m.Action(profile), true);
            var db = DatabaseService.GetContext();
            // The fresh database file needs its schema before rows can be added.
            db.GetSchemaHandler().CreateDatabase();
            // The cfg path is stored lower-cased, as the rebuild stores it.
            db.Add(new AircraftType(db, profile, cfg.ToLower(), false));
            db.SaveChanges();
            return cfg;
        }

        // Every key of the file keeps its value but the one edited; keys the program does not know stay.
        [Fact]
        public void AFlightSavedWithOneEditedKeyKeepsTheRestOfTheFile()
        {
            AddAircraft();
            string file = Path.Combine(folder, "full.FLT");
            File.WriteAllLines(file, new[]
            {
                "[Main]", "Title=Test flight", "Description=Seattle", "AppVersion=10.0.61472", "FlightVersion=1",
                "[Options]", "Sound=True", "Pause=False",
                "[Window.1]", "Order=0", "Active=True", "Undocked=False", "Maximized=False", "ScreenUniCoords=0, 0, 8192, 6144", "CurrentCamera={B1386D92-4782-4682-A137-738E25D1BAB5}",
                "[Panels]", "Panel.on=True", "HUD.on=False",
                "[Sim.0]", "Sim=Cessna Skyhawk 172SP Paint1",
                "[SimVars.0]", "Latitude=N47° 25' 52.36\"", "Longitude=W122° 18' 29.10\"", "Altitude=433", "Heading=270", "SimOnGround=True", "Unknown=1",
                "[DateTimeSeason]", "Season=Summer", "Year=2006", "Day=196", "Hours=10", "Minutes=30", "Seconds=0",
                "[Weather]", "WeatherType=1",
                "[GPS_Engine]", "Keep=me",
            });
            var original = new SimIniData(file);
            var flight = new Flight(profile, file);
            Assert.True(flight.Loaded);

            flight.Title = "Edited";
            Assert.True(flight.Save());

            var saved = new SimIniData(file);
            Assert.Equal("Edited", saved.Read<string>("Main", "Title"));
            foreach (var section in original.Sections)
            {
                foreach (var key in section.Keys.Where(x => x.KeyName != "Title"))
                {
                    // Section and key names sit on both sides of the comparison, so a failure
                    // shows which key changed.
                    Assert.Equal(section.SectionName + key.KeyName + "=" + key.Value, section.SectionName + key.KeyName + "=" + saved.Read<string>(section.SectionName, key.KeyName));
                }
            }
        }

        // A description's line breaks are written as "\n", which the load turns back; a save that cannot reopen the file
        // leaves the flight dirty.
        [Fact]
        public void ADescriptionWithALineBreakIsSavedAndAFailedSaveKeepsTheFlightDirty()
        {
            AddAircraft();
            var file = WriteFlight("10.0.61472");
            var flight = new Flight(profile, file);
            flight.Description = "Line one\r\nLine two";
            Assert.True(flight.Save());
            // The CR LF typed into the description comes back as a single LF after save and load.
            Assert.Equal("Line one\nLine two", new Flight(profile, file).Description);

            flight.Description = "Edited";
            // With the file gone the save cannot reopen it: Save returns false and the flight
            // keeps its unsaved edit.
            File.Delete(file);
            Assert.False(flight.Save());
            Assert.True(flight.IsDirty);
        }

        // The simulator's title with spaces or a tab around it still names the variation in the database.
        [Fact]
        public void ASimulatorTitleWithSpacesAroundItFindsItsVariation()
        {
            AddAircraft();
            // The title is trimmed of spaces and tabs before the database lookup.
            Assert.True(new Aircraft(profile, " Cessna Skyhawk 172SP Paint1\t").IsInDatabase);
        }

        // The variations view edits the flight's variation, commits the database, then writes aircraft.cfg.
        [Fact]
        public void AVariationsTailNumberIsWrittenToAircraftCfg()
        {
            var cfg = AddAircraft();
            var flight = new Flight(profile, WriteFlight("10.0.61472"));
            var variation = flight.Aircraft.Variation;
            Assert.Equal("N172SP", variation.TailNumber);

            variation.TailNumber = "N123AB";
            // The database is committed before aircraft.cfg is written, in the order the
            // variations view uses.
            DatabaseService.GetContext().SaveChanges();
            Assert.True(variation.Save());

            Assert.Equal("N123AB", SimIniData.IniRead<string>(cfg, "fltsim.0", "atc_id", ""));
            // Keys that were not edited keep their values.
            Assert.Equal("1", SimIniData.IniRead<string>(cfg, "fltsim.0", "atc_id_enable", ""));
            Assert.Equal("0xffffffff", SimIniData.IniRead<string>(cfg, "fltsim.0", "atc_id_color", ""));
            Assert.Equal("C172", SimIniData.IniRead<string>(cfg, "General", "atc_model", ""));
            // The write keeps the previous cfg, with the old tail number, in a backup file next to
            // it.
            Assert.Contains("atc_id=N172SP", File.ReadAllText(cfg + ".SimLauncherX_Backup.cfg"));
            // A new context reads from the database file rather than from the entity already in
            // memory.
            DatabaseService.RecreateThreadContext();
            Assert.Equal("N123AB", DatabaseService.GetContext().AircraftVariations.Single().TailNumber);
        }

        /// <summary>
        /// An FSX IFR plan north along 122° W: departure, two fixes 30' of latitude apart, destination.
        /// </summary>
        private string WritePlan(string name)
        {
            // Minutes count from 47° N: 30 gives N47° 30', 60 gives N48° 0' and 90 gives N48° 30'.
            Func<string, string, int, string> waypoint = (id, type, minutes) =>
                $"<ATCWaypoint id=\"{id}\"><ATCWaypointType>{type}</ATCWaypointType><WorldPosition>N{47 + minutes / 60}° {minutes % 60}' 0.00\",W122° 0' 0.00\",+000400.00</WorldPosition>"
                + $"<ICAO>{(type == "Airport" ? "" : "<ICAORegion>K1</ICAORegion>")}<ICAOIdent>{id}</ICAOIdent></ICAO></ATCWaypoint>";
            var file = Path.Combine(folder, name + ".pln");
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<SimBase.Document Type=\"AceXML\" version=\"1,0\"><Descr>AceXML Document</Descr><FlightPlan.FlightPlan>"
                + "<Title>KAAA to KDDD</Title><FPType>IFR</FPType><RouteType>LowAlt</RouteType><CruisingAlt>12000</CruisingAlt>"
                + "<DepartureID>KAAA</DepartureID><DepartureLLA>N47° 0' 0.00\",W122° 0' 0.00\",+000400.00</DepartureLLA>"
                + "<DestinationID>KDDD</DestinationID><DestinationLLA>N48° 30' 0.00\",W122° 0' 0.00\",+000400.00</DestinationLLA>"
                + "<Descr>KAAA, KDDD</Descr><DeparturePosition>34</DeparturePosition><DepartureName>Alpha</DepartureName><DestinationName>Delta</DestinationName>"
                + "<AppVersion><AppVersionMajor>10</AppVersionMajor><AppVersionBuild>61472</AppVersionBuild></AppVersion>"
                + waypoint("KAAA", "Airport", 0) + waypoint("BBB", "VOR", 30) + waypoint("CCC", "Intersection", 60) + waypoint("KDDD", "Airport", 90)
                + "</FlightPlan.FlightPlan></SimBase.Document>");
            return file;
        }

        // Load, then the flight plans view's Move up, save and reload.
        [Fact]
        public void APlanIsLoadedAndAMovedWaypointIsSavedAndReloaded()
        {
            var file = WritePlan("Route");
            var plan = new FlightPlan(profile, file);
            Assert.True(plan.Loaded);
            Assert.Equal(new[] { "KAAA", "BBB", "CCC", "KDDD" }, plan.Waypoints.Select(x => x.IcaoId));
            // Airports read as A and intersections as I.
            Assert.Equal(new[] { "A", "Vor", "I", "A" }, plan.Waypoints.Select(x => x.Type.ToString()));
            Assert.Equal(12000, plan.CruisingAltitude);
            // Each 30' of latitude along one meridian is 30 nautical miles, so the three legs add
            // up to 90.
            Assert.Equal(90, plan.Waypoints.Last().TotalDistance, 0);

            // Move(2, 1) puts CCC ahead of BBB.
            plan.Waypoints.Move(2, 1);
            Assert.True(plan.IsDirty);
            Assert.True(plan.Save());

            var reloaded = new FlightPlan(profile, file);
            Assert.Equal(new[] { "KAAA", "CCC", "BBB", "KDDD" }, reloaded.Waypoints.Select(x => x.IcaoId));
            // Now 60 to CCC, back 30 to BBB and on 60 to KDDD: 150.
            Assert.Equal(150, reloaded.Waypoints.Last().TotalDistance, 0);
            // BBB, at 30', is now third: 47.5° N.
            Assert.Equal(new[] { 12000, 47.5 }, new[] { reloaded.CruisingAltitude, reloaded.Waypoints[2].Latitude });
            // The fix keeps its region through the save; airports are written without one.
            Assert.Equal("K1", reloaded.Waypoints[1].Region);
        }

        // FlightPlanService.DuplicateFlightPlan copies the current plan under the first free name.
        [Fact]
        public async Task DuplicatesAreNamedCopyThenCopyWithACount()
        {
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            WritePlan("Route");
            var service = new FlightPlanService();
            await service.LoadFlightPlansAsync(profile);
            var original = service.CurrentFlightPlan;

            service.DuplicateFlightPlan(profile);
            // Duplicating makes the copy current; with the original current again, the second name
            // is counted from Route rather than from the copy.
            service.CurrentFlightPlan = original;
            service.DuplicateFlightPlan(profile);

            Assert.Equal(new[] { "Route", "Route - Copy", "Route - Copy (2)" }, Directory.GetFiles(folder, "*.pln").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x));
            Assert.Equal("Route - Copy (2)", service.CurrentFlightPlan.FileName);
            Assert.Equal(4, service.CurrentFlightPlan.Waypoints.Count);
            // The service registers on the default messenger; unregistering keeps it from
            // answering in later tests.
            Messenger.Default.Unregister(service);
        }

        // The flight plans view attaches a copy of the plan as the flight's requested ATC plan; the flights view drops it.
        [Fact]
        public void APlanAttachedToAFlightIsSavedAsItsRequestedAtcPlanAndDropped()
        {
            AddAircraft();
            var file = WriteFlight("10.0.61472");
            var flight = new Flight(profile, file);
            // A clone, so the flight's plan is a separate object from the one loaded from the
            // .pln.
            flight.RequestedFlightPlan = new FlightPlan(profile, WritePlan("Route")).Clone();
            flight.RequestedFlightPlan.IsRequested = true;
            Assert.True(flight.Save());

            var reloaded = new Flight(profile, file);
            Assert.True(reloaded.HasRequestedFlightPlan);
            var plan = reloaded.RequestedFlightPlan;
            Assert.Equal(new[] { "KAAA", "BBB", "CCC", "KDDD" }, plan.Waypoints.Select(x => x.IcaoId));
            Assert.Equal(12000, plan.CruisingAltitude);
            Assert.Equal(47, plan.DepartureLocation.Latitude, 6);
            Assert.Equal(90, plan.Waypoints.Last().TotalDistance, 0);
            // Only a requested plan is written, not an active one.
            Assert.False(reloaded.HasActiveFlightPlan);

            reloaded.HasRequestedFlightPlan = false;
            Assert.True(reloaded.Save());
            var data = new SimIniData(file);
            // Dropping the plan clears the flag and removes every requested plan section.
            Assert.False(data.Read<bool>("ATC_Aircraft.0", "RequestedFlightPlan"));
            Assert.DoesNotContain(data.Sections, x => x.SectionName.StartsWith("ATC_RequestedFlightPlan", StringComparison.OrdinalIgnoreCase));
        }
    }
}
