using System;
using System.IO;
using System.Reflection;
using System.Xml;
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
    /// Flights (J06–J09) on .FLT files made in a temporary folder. An AircraftVariation cannot be
    /// made in a test (its applicationDirectory field reads Assembly.GetEntryAssembly(), which is
    /// null in the test runner's AppDomain), and with it neither a flight whose aircraft is found
    /// in the database nor aircraft.cfg written back; so the tests take the parts of a flight that
    /// the program saves into the file without a variation.
    /// </summary>
    [Collection("Flights")]
    public class FlightTests : IDisposable
    {
        private readonly string folder = DatabaseTests.NewFolder();
        private readonly Profile profile;

        static FlightTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public FlightTests()
        {
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(folder, "SimLauncherX.FSX.sdf"));
            DatabaseService.RecreateThreadContext();
            using (var reader = XmlReader.Create(new StringReader("<Profile><Name>Test</Name><Sim>FSX</Sim></Profile>")))
            {
                reader.Read();
                profile = new Profile(reader) { SimSettings = new SimSettings(Simulator.FSX) { SimPath = folder } };
            }
        }

        public void Dispose()
        {
            DatabaseService.RecreateThreadContext();
            Directory.Delete(folder, true);
        }

        private string WriteFlight(string appVersion)
        {
            string file = Path.Combine(folder, "test.flt");
            File.WriteAllLines(file, new[]
            {
                "[Main]", "Title=Test flight", "Description=Seattle", "AppVersion=" + appVersion, "FlightVersion=1",
                "[Sim.0]", "Sim=Cessna Skyhawk 172SP Paint1",
                "[SimVars.0]", "Latitude=N47° 25' 52.36\"", "Longitude=W122° 18' 29.10\"", "Altitude=+000433.00",
                "Pitch=0", "Bank=0", "Heading=-90", "SimOnGround=True",
                "[DateTimeSeason]", "Season=Summer", "Year=2006", "Day=196", "Hours=10", "Minutes=30", "Seconds=0",
                "[Unknown.0]", "Keep=me",
            });
            return file;
        }

        [Fact]
        public void FlightsSavedByFs9OrEarlierAreRefused()
        {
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
            Assert.Equal(270, flightData.Heading);
            var runway = new Runway { Latitude = 47.4498611, Longitude = -122.3079722, Altitude = 433, Heading = 163.5, MagneticVariation = 18 };

            flightData.DateTimeLocation.Location = runway.Location;
            flightData.Heading = (runway.Heading + runway.MagneticVariation) % 360.0;
            flightData.SimOnGround = true;
            flightData.Save(data);
            data.Save(false, "");

            Assert.True(flight.IsPositionDirty);
            var saved = new SimIniData(file);
            var reloaded = new FlightData(saved, new Flight());
            Assert.Equal(47.4498611, reloaded.DateTimeLocation.Latitude, 5);
            Assert.Equal(-122.3079722, reloaded.DateTimeLocation.Longitude, 5);
            Assert.Equal(433, reloaded.DateTimeLocation.AltitudeInFeet, 1);
            Assert.Equal(181.5, reloaded.Heading, 6);
            Assert.Equal(new DateTime(2006, 7, 15, 10, 30, 0), reloaded.DateTimeLocation.LocalDateTime);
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

            left.FuelInGallons = 20;
            center.PercentageFull = 25;
            left.Save(data);
            center.Save(data);
            data.Save(false, "");

            var fuel = new AircraftFuel(new SimIniData(file));
            Assert.Equal(40, fuel.Fuel[FuelTankTypes.Leftmain], 6);
            Assert.Equal(25, fuel.Fuel[FuelTankTypes.Center1], 6);
            Assert.Equal(0, fuel.Fuel[FuelTankTypes.Rightmain]);
        }

        // J09: the presets go down to cold and dark, which the engines' sections then hold.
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
            Assert.True(data.Read<bool>("Engine Parameters.1.0", "LeftMagneto"));

            aircraft.SetColdAndDark();
            aircraft.EngineSettings[0].Save(data, 1);
            data.Save(false, "");

            var engine = new EngineParameters(new SimIniData(file), 1, new Flight());
            Assert.False(engine.LeftMagneto || engine.RightMagneto || engine.Generator || engine.FuelPump);
            Assert.Equal(0, engine.MixtureLeverPercentage);
            Assert.False(aircraft.Systems.BatterySwitch || aircraft.Systems.AvionicsSwitch || aircraft.Systems.NavLights);
            Assert.True(aircraft.Systems.ParkingBrakeSet);
            DispatcherHelper.Reset();
        }
    }
}
