using System;
using System.IO;
using System.Reflection;
using System.Xml;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// Flights (J06–J08) on .FLT files made in a temporary folder. AircraftVariation (a Color and a
    /// BitmapImage field) and Airport (a Color field) cannot be loaded under Mono, and with them
    /// neither the database mapping nor an aircraft (it looks its variation up); so the tests take
    /// the parts of a flight that the program saves into the file without them.
    /// </summary>
    public class FlightTests : IDisposable
    {
        private readonly string folder = DatabaseTests.NewFolder();

        static FlightTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public void Dispose()
        {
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
            Profile profile;
            using (var reader = XmlReader.Create(new StringReader("<Profile><Name>Test</Name><Sim>FSX</Sim></Profile>")))
            {
                reader.Read();
                profile = new Profile(reader) { SimSettings = new SimSettings(Simulator.FSX) { SimPath = folder } };
            }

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
    }
}
