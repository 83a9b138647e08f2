using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using DorneZa.SimLauncherX.Model.Common;
using Xunit;

namespace SimLauncherX.Tests
{
    public class IniTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "IniTests" + Guid.NewGuid().ToString("N"));

        public IniTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void IniWriteChangesTheKeysAndKeepsEveryOtherLine()
        {
            var cfg = Path.Combine(folder, "fsx.cfg");
            var lines = new[]
            {
                "[Main]", "User Objects=Airplane, Helicopter", "SimObjectPaths.0=SimObjects\\Airplanes", "Maximized=0",
                "[Display]", ";frame limiter", "UPPER_FRAMERATE_LIMIT=30", "TEXTURE_BANDWIDTH_MULT=40",
                "[Trusted]", "C:\\FSX\\Modules\\a.dll.ABCD=kgkgkgkg",
                "[Unknown.Section]", "Odd Key=some = value"
            };
            File.WriteAllLines(cfg, lines);

            // Only the value changes: comments, the module path key, the key with spaces and the
            // value holding '=' keep their lines.
            SimIniData.IniWrite(cfg, "Display", "UPPER_FRAMERATE_LIMIT", 25, "(;|//|^_|^-)");
            // Section and key given in lower case still find Maximized.
            SimIniData.IniWrite(cfg, "main", "maximized", "1");

            // Blank lines are ignored; every other line must match in order.
            var written = File.ReadAllLines(cfg).Where(l => l.Length > 0).ToArray();
            var expected = lines.Select(l => l.Replace("LIMIT=30", "LIMIT=25").Replace("Maximized=0", "Maximized=1")).ToArray();
            Assert.Equal(expected, written);
        }

        [Fact]
        public void ReadGivesDefaultsForMissingValuesAndParsesTheSimulatorsFormats()
        {
            var cfg = Path.Combine(folder, "aircraft.cfg");
            File.WriteAllLines(cfg, new[]
            {
                "[Weight_and_Balance]", "empty_weight=2550.5 ;pounds", "count=3",
                "[Options]", "Sound=True", "Pause=False", "HUD=1", "Panel=0",
                "[GeneralEngineData]", "engine_type=2"
            });
            var previous = Thread.CurrentThread.CurrentCulture;
            // A culture with a decimal comma checks that numbers are read and written as 2550.5,
            // not 2550,5.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var data = new SimIniData(cfg, "");
                Assert.False(data.HasErrors);
                // Section and key names match regardless of case, and the trailing ';' comment is
                // cut from the value.
                Assert.Equal(2550.5, data.Read<double>("weight_and_balance", "EMPTY_WEIGHT"));
                Assert.Equal(3, data.Read<int>("Weight_and_Balance", "count"));
                Assert.True(data.Read<bool>("Options", "Sound"));
                Assert.False(data.Read<bool>("Options", "Pause"));
                // 1 and 0 read as booleans as True and False do.
                Assert.True(data.Read<bool>("Options", "HUD"));
                Assert.False(data.Read<bool>("Options", "Panel"));
                // An enum is read from its number: 2 is Tuesday.
                Assert.Equal(DayOfWeek.Tuesday, data.Read<DayOfWeek>("generalenginedata", "engine_type"));
                // A missing key or section gives the type's default, and an empty string for text.
                Assert.Equal(0.0, data.Read<double>("Weight_and_Balance", "missing"));
                Assert.Equal(0, data.Read<int>("Missing", "count"));
                Assert.Equal(string.Empty, data.Read<string>("Missing", "Title"));

                data.Write("Weight_and_Balance", "max_gross_weight", 3000.25);
                Assert.Equal("3000.25", data.Sections["Weight_and_Balance"]["max_gross_weight"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previous;
            }

            // A file that does not exist sets HasErrors but still reads as empty.
            var missing = new SimIniData(Path.Combine(folder, "none.FLT"), "");
            Assert.True(missing.HasErrors);
            Assert.Equal(string.Empty, missing.Read<string>("Main", "Title"));
        }

        [Fact]
        public void FxmlFlightKeepsItsFormAndConvertsToFlt()
        {
            var fxml = Path.Combine(folder, "My.fxml");
            File.WriteAllText(fxml,
                "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SimBase.Document Type=\"AceXML\" version=\"1,0\"><Descr>AceXML Document</Descr>" +
                "<Flight.Sections><Section Name=\"Main\"><Property Name=\"Title\" Value=\"Old\" /><Property Name=\"AppVersion\" Value=\"2.4.11570\" /></Section>" +
                "<Section Name=\"Unknown\"><Property Name=\"Key\" Value=\"a;b\" /></Section></Flight.Sections></SimBase.Document>");

            var data = new SimIniData(fxml, "");
            Assert.Equal("2.4.11570", data.Read<string>("Main", "AppVersion"));
            data.Write("Main", "Title", "New");
            // The .fxml file is saved back as XML with its header; SaveFlt writes the same data as
            // an .FLT.
            data.Save(false, "");
            data.SaveFlt(Path.Combine(folder, "My.FLT"), false, "");

            var root = XDocument.Load(fxml).Root;
            Assert.Equal("AceXML Document", (string)root.Element("Descr"));
            var properties = root.Descendants("Property").Select(p => (string)p.Parent.Attribute("Name") + "/" + (string)p.Attribute("Name") + "=" + (string)p.Attribute("Value"));
            Assert.Equal(new[] { "Main/Title=New", "Main/AppVersion=2.4.11570", "Unknown/Key=a;b" }, properties);
            var flt = File.ReadAllLines(Path.Combine(folder, "My.FLT")).Where(l => l.Length > 0);
            // A ';' inside a value is kept, not taken as a comment.
            Assert.Equal(new[] { "[Main]", "Title=New", "AppVersion=2.4.11570", "[Unknown]", "Key=a;b" }, flt);
        }
    }
}
