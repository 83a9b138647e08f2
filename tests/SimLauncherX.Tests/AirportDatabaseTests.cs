using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls.Map;
using Xunit;

namespace SimLauncherX.Tests
{
    // One class: the database contexts share a static connection string, so these tests run one after the other.
    public class AirportDatabaseTests
    {
        static AirportDatabaseTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        // Round trip: an airport with its runways and parking saved, read back by a new context.
        [Fact]
        public void AirportWithRunwaysAndParkingsIsReadBackByIcao()
        {
            // Each test gets its own folder, so no test reads a database file another test wrote.
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(DatabaseTests.NewFolder(), "SimLauncherX.FSX.sdf"));
            using (var db = new SimLauncherDatabase())
            {
                db.GetSchemaHandler().CreateDatabase();
                var airport = new Airport { IcaoId = "EHAM", IcaoName = "Schiphol", Latitude = 52.3, Longitude = 4.76 };
                airport.Runways.Add(new Runway { AirportId = "EHAM", RunwayId = "18R", Length = 12467 });
                airport.Runways.Add(new Runway { AirportId = "EHAM", RunwayId = "36L", Length = 12467 });
                airport.Parkings.Add(new Parking { AirportId = "EHAM", Number = 12, Latitude = 52.31, Longitude = 4.77 });
                db.Add(airport);
                db.SaveChanges();
                // Closing the store makes the second context read from the file rather than from
                // the objects cached by this one.
                db.GetObjectScope().Database.Dispose();
            }
            using (var db = new SimLauncherDatabase())
            {
                var airport = db.Airports.Single(x => x.IcaoId == "EHAM");
                Assert.Equal(new[] { "18R", "36L" }, airport.Runways.Select(x => x.RunwayId).OrderBy(x => x));
                Assert.Equal(12, airport.Parkings.Single().Number);
                Assert.Same(airport, airport.Parkings.Single().Airport);
            }
        }

        // The rebuild reads the layers of scenery.cfg, the aircraft of fsx.cfg (each fuel tank keeps its type) and Cameras.cfg
        // (a camera without InitialZoom gets 0; the rotation is InitialPbh, the translation InitialXyz); a restart reads it back.
        [Fact]
        public void RebuildFillsTheDatabaseFromTheSimulatorFolder()
        {
            string sim = NewSimulator();
            WriteBgl(Path.Combine(sim, "layer1", "scenery", "test.bgl"),
                Section(0x03, AirportRecord("TEST", 52, 5, "Test Field",
                    RunwayRecord(9, 0, 27, 0, "ITST", 52, 5, 1000),
                    RunwayRecord(18, 0, 36, 0, null, 52.001, 5.001, 800),
                    ParkingRecord(7, 52.002, 5.002))),
                Section(0x13, VorRecord("TSV", "Testvor", 113.9, 52.1, 5.1), IlsRecord("ITST", "TEST", 9, 110.3, 270.5f, 3, 51.99, 4.99)),
                Section(0x17, NdbRecord("TS", "Testndb", 350, 52.2, 5.2)));
            DatabaseService service = Rebuild(sim);
            Assert.True(DatabaseService.DatabaseReady, service.FatalError);

            ReadBack(db =>
            {
                var airport = db.Airports.Single(x => x.IcaoId == "TEST");
                Assert.Equal("Test Field", airport.IcaoName);
                Assert.Equal(52, airport.Latitude, 5);
                Assert.Equal(5, airport.Longitude, 5);
                // The record length is in metres and the airport keeps feet: 1000 m gives 3280.84.
                Assert.Equal(1000 * 3.2808399, airport.LongestRunway, 2);
                Assert.Equal(new[] { "18", "27", "36", "9" }, airport.Runways.Select(x => x.RunwayId).OrderBy(x => x));
                var runway9 = airport.Runways.Single(x => x.RunwayId == "9");
                Assert.Equal(90, runway9.Heading);
                Assert.Equal(270, airport.Runways.Single(x => x.RunwayId == "27").Heading);
                Assert.True(runway9.HasIls);
                Assert.Equal(110.3, runway9.IlsFrequency, 3);
                Assert.Equal(7, airport.Parkings.Single().Number);
                Assert.Equal(52.002, airport.Parkings.Single().Latitude, 5);

                var ils = db.Ils.Single();
                // The localizer subrecord's heading 270.5 comes back as LocalizerHeading, and the
                // glide slope subrecord makes HasGlideSlope true.
                Assert.Equal(new object[] { "ITST", "TEST", "9", 270.5, true }, new object[] { ils.IcaoId, ils.AirportId, ils.RunwayId, ils.LocalizerHeading, ils.HasGlideSlope });
                Assert.Same(airport, db.Airports.Single(x => x.Ils.Contains(ils)));
                var vor = db.Vors.Single();
                Assert.Equal(new object[] { "TSV", "Testvor", VorTypes.High, 113.9 }, new object[] { vor.IcaoId, vor.Name, vor.Type, Math.Round(vor.Frequency, 3) });
                Assert.Equal(52.1, vor.Latitude, 5);
                var ndb = db.Ndbs.Single();
                // The NDB record holds 350 kHz as 350000 Hz, and it is read back as 0.35.
                Assert.Equal(new object[] { "TS", "Testndb", 0.35 }, new object[] { ndb.IcaoId, ndb.Name, ndb.Frequency });

                // The airline and time zone rows are not in the simulator folder, so the rebuild
                // fills them from elsewhere.
                Assert.Equal(3, db.Versions.Single().Id);
                Assert.Equal(new[] { "KLM" }, db.Airlines.Where(x => x.IcaoId == "KLM").Select(x => x.CallSign));
                Assert.True(db.TimeZones.Any());
                // The path is stored relative to the simulator folder, with a leading separator.
                Assert.Equal(Path.DirectorySeparatorChar + Path.Combine("simobjects", "airplanes", "c172", "aircraft.cfg"), db.AircraftTypes.Single().CfgFile);
                // Ordered by title, Cockpit comes before Tower; Tower has no InitialZoom, so its
                // zoom is 0.
                Assert.Equal(new object[] { "{11111111-2222-3333-4444-555555555555}", 0.6, "{66666666-7777-8888-9999-000000000000}", 0.0 },
                    db.Cameras.Where(x => x.IsDefault).OrderBy(x => x.Title).SelectMany(x => new object[] { x.Guid, x.InitialZoom }));
                var cockpit = db.Cameras.Single(x => x.Title == "Cockpit");
                Assert.Equal(new[] { "10, 0, 0", "0, 0.5, 1" }, new[] { cockpit.Rotation, cockpit.Translation });
                // There is one FuelTankTypes row for each enum value, whether an aircraft uses
                // that value or not.
                Assert.Equal(Enum.GetValues(typeof(FuelTankTypes)).Length, db.FuelTankTypes.Count());
                // LeftMain lists 20 and RightMain lists 25 in the fourth field, so ordering by
                // capacity puts the left tank first.
                var tanks = db.AircraftTypes.Single().FuelTanks.OrderBy(x => x.UsableCapacity).ToList();
                Assert.Equal(new[] { FuelTankTypes.Leftmain, FuelTankTypes.Rightmain }, tanks.Select(x => x.FuelTankTypeId).ToArray());
                Assert.Equal(new[] { FuelTankTypes.Leftmain, FuelTankTypes.Rightmain }, tanks.Select(x => x.FuelTankType.Type).ToArray());
            });
        }

        // A delete record of a higher layer: listed runways go, or all of them with the Runways flag.
        [Fact]
        public void DeleteRecordOfAHigherLayerRemovesTheLowerLayersRunwaysAsItsFlagsSay()
        {
            string sim = NewSimulator();
            WriteBgl(Path.Combine(sim, "layer1", "scenery", "base.bgl"), Section(0x03,
                AirportRecord("AAAA", 50, 5, "Listed", RunwayRecord(9, 0, 27, 0, null, 50, 5, 900), RunwayRecord(18, 0, 36, 0, null, 50, 5, 700)),
                AirportRecord("BBBB", 51, 5, "All", RunwayRecord(9, 1, 27, 2, null, 51, 5, 900), RunwayRecord(9, 2, 27, 1, null, 51, 5, 900))));
            // This file is in layer 2, so its delete records act on the airports layer 1 wrote.
            // AAAA keeps 9/27 and adds 4/22; BBBB loses both of its runway records and keeps only
            // 6/24.
            WriteBgl(Path.Combine(sim, "layer2", "scenery", "addon.bgl"), Section(0x03,
                AirportRecord("AAAA", 50, 5, "Listed", DeleteRecord(0, 18, 36), RunwayRecord(4, 0, 22, 0, null, 50, 5, 1200)),
                AirportRecord("BBBB", 51, 5, "All", DeleteRecord((short)Airport.DeleteFlags.Runways), RunwayRecord(6, 0, 24, 0, null, 51, 5, 1100))));
            DatabaseService service = Rebuild(sim);
            Assert.True(DatabaseService.DatabaseReady, service.FatalError);

            ReadBack(db =>
            {
                Assert.Equal(new[] { "22", "27", "4", "9" }, db.Runways.Where(x => x.AirportId == "AAAA").Select(x => x.RunwayId).OrderBy(x => x));
                Assert.Equal(new[] { "24", "6" }, db.Runways.Where(x => x.AirportId == "BBBB").Select(x => x.RunwayId).OrderBy(x => x));
            });
        }

        // The Exclude of a higher layer (read lower-cased) removes the lower layers' airports in its area.
        [Fact]
        public void ExcludeOfAHigherLayerRemovesTheLowerLayersAirportsInItsArea()
        {
            string sim = NewSimulator();
            // The line is appended after Area.002, so the Exclude belongs to layer 2. Its box runs
            // from N53 to N52 and from E004 to E006, so GONE at 52.5/5 is inside it and STAY at
            // 50/5 is not.
            File.AppendAllText(Path.Combine(sim, "scenery.cfg"), "Exclude=N53 0.0,E004 0.0,N52 0.0,E006 0.0,objects\n");
            WriteBgl(Path.Combine(sim, "layer1", "scenery", "base.bgl"), Section(0x03,
                AirportRecord("GONE", 52.5, 5, "Excluded", RunwayRecord(9, 0, 27, 0, null, 52.5, 5, 900)),
                AirportRecord("STAY", 50, 5, "Kept", RunwayRecord(9, 0, 27, 0, null, 50, 5, 900))));
            DatabaseService service = Rebuild(sim);
            Assert.True(DatabaseService.DatabaseReady, service.FatalError);

            ReadBack(db => Assert.Equal(new[] { "STAY" }, db.Airports.Select(x => x.IcaoId)));
        }

        [Fact]
        public void MapDatabaseObjectsAreFoundByIcaoPrefixAndByName()
        {
            string sim = NewSimulator();
            WriteBgl(Path.Combine(sim, "layer1", "scenery", "test.bgl"),
                Section(0x03, AirportRecord("EGLL", 51.47, -0.46, "Heathrow", RunwayRecord(9, 1, 27, 2, null, 51.47, -0.46, 3900))),
                Section(0x13, VorRecord("BIG", "Biggin", 115.1, 51.33, 0.03)));
            DatabaseService service = Rebuild(sim);
            Assert.True(DatabaseService.DatabaseReady, service.FatalError);

            // The prefix is given lower-case. From 51/0 to 51.47/-0.46 is about 28.2 nm north and
            // 17.4 nm west, which is about 33 nm, the value the 30–36 range brackets.
            var airports = DatabaseService.GetMapDatabaseObjects("egl", new Location(51, 0)).Result.ToList();
            Assert.Equal(new[] { "EGLL" }, airports.Where(x => x.Type == MapDatabaseObjectType.Airport).Select(x => x.IcaoId));
            Assert.InRange(airports[0].Distance, 30, 36);
            var vors = DatabaseService.GetMapDatabaseObjects("biggin", new Location(51, 0)).Result.ToList();
            Assert.Equal("BIG", vors.Single(x => x.Type == MapDatabaseObjectType.Vor).IcaoId);
        }

        private static DatabaseService Rebuild(string sim)
        {
            var profile = new Profile(Simulator.FSX) { Name = "Test " + Path.GetFileName(sim) };
            profile.SimSettings = new SimSettings(Simulator.FSX) { SimPath = sim, SimCfgPath = sim, Server = "." };
            profile.SimCfgFile = Path.Combine(sim, "fsx.cfg");
            profile.SceneryCfgFile = Path.Combine(sim, "scenery.cfg");
            // The profile service answers this request in the program.
            var recipient = new object();
            // The true argument also delivers messages derived from the request type.
            Messenger.Default.Register<RequestCurrentProfileMessage>(recipient, m => m.Action(profile), true);
            var service = new DatabaseService();
            service.LoadDatabaseAsync(profile, DatabaseRebuild.All).Wait();
            // Unregistering keeps this profile from answering the requests of later tests.
            Messenger.Default.Unregister(recipient);
            return service;
        }

        // A restart: the store of the file is closed and a new context reads it.
        private static void ReadBack(Action<SimLauncherDatabase> check)
        {
            // The store is closed first so that the recreated context opens the file again.
            DatabaseService.GetContext().GetObjectScope().Database.Dispose();
            DatabaseService.RecreateThreadContext();
            check(DatabaseService.GetContext());
        }

        private static string NewSimulator()
        {
            string sim = DatabaseTests.NewFolder();
            File.WriteAllText(Path.Combine(sim, "scenery.cfg"),
                "[General]\nTitle=FS9 World Scenery\nClean_on_Exit=TRUE\n\n" +
                "[Area.001]\nTitle=Base\nLocal=layer1\nLayer=1\nActive=TRUE\nRequired=FALSE\n\n" +
                "[Area.002]\nTitle=Addon\nLocal=layer2\nLayer=2\nActive=TRUE\nRequired=FALSE\n");
            // Area.001 and Area.002 above point at these folders as layers 1 and 2.
            Directory.CreateDirectory(Path.Combine(sim, "layer1", "scenery"));
            Directory.CreateDirectory(Path.Combine(sim, "layer2", "scenery"));
            File.WriteAllText(Path.Combine(sim, "fsx.cfg"), "[Main]\nSimObjectPaths.0=simobjects/airplanes\n");
            Directory.CreateDirectory(Path.Combine(sim, "simobjects", "airplanes", "c172"));
            File.WriteAllText(Path.Combine(sim, "simobjects", "airplanes", "c172", "aircraft.cfg"),
                "[fltsim.0]\ntitle=Test Cessna\nsim=c172\nui_manufacturer=Cessna\nui_type=C172\n\n[General]\natc_type=Cessna\natc_model=C172\ncategory=airplane\n" +
                "\n[fuel]\nLeftMain=-1,-5,0,20,1\nRightMain=-1,5,0,25,1\n");
            Directory.CreateDirectory(Path.Combine(sim, "simobjects", "airplanes", "c172", "panel"));
            File.WriteAllText(Path.Combine(sim, "simobjects", "airplanes", "c172", "panel", "panel.cfg"), "");
            File.WriteAllText(Path.Combine(sim, "Cameras.cfg"), "[CameraDefinition.001]\nTitle=Cockpit\nGuid={11111111-2222-3333-4444-555555555555}\nInitialZoom=0.6\n" +
                "InitialXyz=0, 0.5, 1\nInitialPbh=10, 0, 0\n\n" +
                "[CameraDefinition.002]\nTitle=Tower\nGuid={66666666-7777-8888-9999-000000000000}\n");
            return sim;
        }

        // ---- A scenery (BGL) file: header, section table, each section's one subsection with its records ----

        private static void WriteBgl(string file, params KeyValuePair<int, byte[][]>[] sections)
        {
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write((short)0x0201);
                w.Write((short)0);
                // The header is 0x38 bytes. The fields written here take 24 bytes, and the zero
                // padding below fills the remaining 32.
                w.Write(0x38);
                w.Write(new byte[12]);
                w.Write(sections.Length);
                w.Write(new byte[0x38 - 24]);
                // The subsections start after the 20-byte table entries. With 3 sections the first
                // subsection header is at 0x38 + 60 = 116, and its records start at 132.
                int offset = 0x38 + 20 * sections.Length;
                foreach (var section in sections)
                {
                    w.Write(section.Key);
                    w.Write(0);
                    // Each entry describes one subsection, whose 16-byte header sits at the offset
                    // written next.
                    w.Write(1);
                    w.Write(offset);
                    w.Write(16);
                    offset += 16 + section.Value.Sum(x => x.Length);
                }
                // This must repeat the first loop's offsets exactly, or the table points at the
                // wrong bytes.
                offset = 0x38 + 20 * sections.Length;
                foreach (var section in sections)
                {
                    w.Write(section.Key);
                    w.Write(section.Value.Length);
                    // This is where the records begin, just past the subsection's own 16-byte
                    // header.
                    w.Write(offset + 16);
                    w.Write(section.Value.Sum(x => x.Length));
                    foreach (var record in section.Value) w.Write(record);
                    offset += 16 + section.Value.Sum(x => x.Length);
                }
            }
        }

        private static KeyValuePair<int, byte[][]> Section(int type, params byte[][] records)
        {
            return new KeyValuePair<int, byte[][]>(type, records);
        }

        private static byte[] Record(int id, Action<BinaryWriter> body, params byte[][] subRecords)
        {
            var stream = new MemoryStream();
            var w = new BinaryWriter(stream);
            body(w);
            foreach (var sub in subRecords) w.Write(sub);
            var content = stream.ToArray();
            var result = new MemoryStream();
            var r = new BinaryWriter(result);
            r.Write((short)id);
            // The size counts the 6 bytes of id and size. For example, the name record "Test
            // Field" plus its NUL is 11 bytes, so its size is 17.
            r.Write(content.Length + 6);
            r.Write(content);
            return result.ToArray();
        }

        private static byte[] AirportRecord(string icao, double latitude, double longitude, string name, params byte[][] subRecords)
        {
            return Record(0x3C, w =>
            {
                w.Write(new byte[6]);
                Position(w, latitude, longitude);
                w.Write(new byte[12]);
                w.Write(0f);
                w.Write(Ident(icao) << 5);
                w.Write(Ident("EH"));
                w.Write(new byte[8]);
            }, new[] { Record(0x19, w => Name(w, name)) }.Concat(subRecords).ToArray());
        }

        private static byte[] RunwayRecord(int primary, int primaryDesignator, int secondary, int secondaryDesignator, string ils, double latitude, double longitude, float length)
        {
            return Record(0x04, w =>
            {
                w.Write((short)RunwaySurfaceTypes.Asphalt);
                w.Write((byte)primary);
                w.Write((byte)primaryDesignator);
                w.Write((byte)secondary);
                w.Write((byte)secondaryDesignator);
                w.Write(ils == null ? 0 : Ident(ils) << 5);
                w.Write(0u);
                Position(w, latitude, longitude);
                w.Write(length);
                w.Write(45f);
                // The heading is the primary number times ten: runway 9 gives 90, the value the
                // read-back checks.
                w.Write(primary * 10f);
                w.Write(new byte[8]);
            });
        }

        private static byte[] ParkingRecord(int number, double latitude, double longitude)
        {
            return Record(0x3D, w =>
            {
                w.Write((short)1);
                // The number sits from bit 12 up and the type from bit 8 up; number 7 alone gives
                // 28672.
                w.Write(number << 12 | (int)ParkingTypes.GateSmall << 8);
                w.Write(15f);
                w.Write(90f);
                w.Write(new byte[16]);
                // Parking takes longitude and latitude without the altitude that Position adds.
                w.Write(LongitudeValue(longitude));
                w.Write(LatitudeValue(latitude));
            });
        }

        private static byte[] DeleteRecord(short flags, params int[] runways)
        {
            return Record(0x33, w =>
            {
                w.Write(flags);
                // The count is of number pairs. An odd last number is dropped by the loop below.
                w.Write((byte)(runways.Length / 2));
                w.Write((short)0);
                w.Write((byte)0);
                for (int i = 0; i + 1 < runways.Length; i += 2)
                {
                    w.Write((byte)RunwaySurfaceTypes.Asphalt);
                    w.Write((byte)runways[i]);
                    w.Write((byte)runways[i + 1]);
                    w.Write((byte)0);
                }
            });
        }

        private static byte[] VorRecord(string ident, string name, double megahertz, double latitude, double longitude)
        {
            return Record(0x13, w =>
            {
                w.Write((byte)VorTypes.High);
                w.Write((byte)0x10);
                Position(w, latitude, longitude);
                // The frequency is in hertz: 113.9 MHz gives 113900000, which fits in an int.
                w.Write((int)Math.Round(megahertz * 1000000));
                // 1852 metres make one nautical mile, so this range is 130 nm.
                w.Write(130 * 1852f);
                w.Write(-1f);
                w.Write(Ident(ident) << 5);
                w.Write(Ident("EH"));
            }, Record(0x19, w => Name(w, name)));
        }

        private static byte[] IlsRecord(string ident, string airport, int runway, double megahertz, float heading, float pitch, double latitude, double longitude)
        {
            return Record(0x13, w =>
            {
                w.Write((byte)4);
                w.Write((byte)0x08);
                Position(w, latitude, longitude);
                w.Write((int)Math.Round(megahertz * 1000000));
                w.Write(27 * 1852f);
                w.Write(-1f);
                w.Write(Ident(ident) << 5);
                // "EH" encodes as 16 × 38 + 19 = 627. That is below 2048, so it fits in the 11
                // bits under the airport ident.
                w.Write(Ident(airport) << 11 | Ident("EH"));
            }, Record(0x14, w => { w.Write((byte)runway); w.Write((byte)0); w.Write(heading); w.Write(5f); }),
               Record(0x15, w => { w.Write((short)0); Position(w, latitude, longitude); w.Write(10 * 1852f); w.Write(pitch); }),
               Record(0x19, w => Name(w, "ILS " + runway)));
        }

        private static byte[] NdbRecord(string ident, string name, int kilohertz, double latitude, double longitude)
        {
            return Record(0x17, w =>
            {
                w.Write((short)NdbTypes.MH);
                w.Write(kilohertz * 1000);
                Position(w, latitude, longitude);
                w.Write(25 * 1852f);
                w.Write(-1f);
                w.Write(Ident(ident) << 5);
                w.Write(Ident("EH"));
            }, Record(0x19, w => Name(w, name)));
        }

        private static void Position(BinaryWriter w, double latitude, double longitude)
        {
            w.Write(LongitudeValue(longitude));
            w.Write(LatitudeValue(latitude));
            w.Write(0);
        }

        private static int LongitudeValue(double longitude)
        {
            // The range 0 to 360 maps to 0 to 0x30000000, so longitude 5 gives 413837995.
            return (int)Math.Round((longitude + 180) * 0x30000000 / 360);
        }

        private static int LatitudeValue(double latitude)
        {
            // This counts down from the north pole: latitude 52 gives 38 × 0x20000000 / 180 =
            // 113339415.
            return (int)Math.Round((90 - latitude) * 0x20000000 / 180);
        }

        private static void Name(BinaryWriter w, string name)
        {
            w.Write(Encoding.ASCII.GetBytes(name + "\0"));
        }

        // Base 38 as BglFile.IcaoChars decodes it: '0'-'9' are 2-11, 'A'-'Z' 12-37.
        private static uint Ident(string ident)
        {
            uint value = 0;
            foreach (char c in ident)
            {
                // For example, "TS" gives 31 × 38 + 30 = 1208. Five characters stay below 38^5 =
                // 79235168, which still fits above a 5-bit shift.
                value = value * 38 + (uint)Array.IndexOf(BglFile.IcaoChars, c, 2);
            }
            return value;
        }
    }
}
