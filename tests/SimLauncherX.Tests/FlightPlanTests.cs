using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// Flight plans (J20) on .PLN files made in a temporary folder.
    /// </summary>
    public class FlightPlanTests : IDisposable
    {
        private readonly string folder = DatabaseTests.NewFolder();
        private readonly Profile profile;

        static FlightPlanTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public FlightPlanTests()
        {
            using (var reader = XmlReader.Create(new StringReader($"<Profile><Name>Test</Name><Sim>FSX</Sim><FlightPlansPath>{folder}</FlightPlansPath></Profile>")))
            {
                reader.Read();
                profile = new Profile(reader) { SimSettings = new SimSettings(Simulator.FSX) { SimPath = folder } };
            }
        }

        public void Dispose()
        {
            DispatcherHelper.Reset();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// An FSX IFR plan north along 122° W: departure, two fixes 30' of latitude apart, destination.
        /// </summary>
        internal static string WritePlan(string folder, string name)
        {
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
            var file = WritePlan(folder, "Route");
            var plan = new FlightPlan(profile, file);
            Assert.True(plan.Loaded);
            Assert.Equal(new[] { "KAAA", "BBB", "CCC", "KDDD" }, plan.Waypoints.Select(x => x.IcaoId));
            Assert.Equal(new[] { "A", "Vor", "I", "A" }, plan.Waypoints.Select(x => x.Type.ToString()));
            Assert.Equal(12000, plan.CruisingAltitude);
            Assert.Equal(90, plan.Waypoints.Last().TotalDistance, 0);

            plan.Waypoints.Move(2, 1);
            Assert.True(plan.IsDirty);
            Assert.True(plan.Save());

            var reloaded = new FlightPlan(profile, file);
            Assert.Equal(new[] { "KAAA", "CCC", "BBB", "KDDD" }, reloaded.Waypoints.Select(x => x.IcaoId));
            Assert.Equal(150, reloaded.Waypoints.Last().TotalDistance, 0);
            Assert.Equal(new[] { 12000, 47.5 }, new[] { reloaded.CruisingAltitude, reloaded.Waypoints[2].Latitude });
            Assert.Equal("K1", reloaded.Waypoints[1].Region);
        }

        [Fact]
        public async Task DuplicatesAreNamedCopyThenCopyWithACount()
        {
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            WritePlan(folder, "Route");
            var service = new FlightPlanService();
            await service.LoadFlightPlansAsync(profile);
            var original = service.CurrentFlightPlan;

            service.DuplicateFlightPlan(profile);
            service.CurrentFlightPlan = original;
            service.DuplicateFlightPlan(profile);

            Assert.Equal(new[] { "Route", "Route - Copy", "Route - Copy (2)" }, Directory.GetFiles(folder, "*.pln").Select(Path.GetFileNameWithoutExtension).OrderBy(x => x));
            Assert.Equal("Route - Copy (2)", service.CurrentFlightPlan.FileName);
            Assert.Equal(4, service.CurrentFlightPlan.Waypoints.Count);
            Messenger.Default.Unregister(service);
        }
    }
}
