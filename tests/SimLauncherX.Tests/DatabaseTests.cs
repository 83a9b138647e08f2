using System;
using System.IO;
using System.Linq;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Mef;
using Telerik.OpenAccess;
using Xunit;

namespace SimLauncherX.Tests
{
    public class DatabaseTests
    {
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "slx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        // The context is set up as DatabaseService sets up its own: connection string, schema handler, then a new
        // context that reads the file after the old one's database was closed (what a restart does).
        [Fact]
        public void EntriesSavedThroughTheMefContextAreReadBackFromItsFile()
        {
            MefDatabase.SetConnectionString(@"Data Source=" + Path.Combine(NewFolder(), "SimLauncherX.Mef.sdf"));
            using (MefDatabase db = new MefDatabase())
            {
                ISchemaHandler schema = db.GetSchemaHandler();
                Assert.False(schema.DatabaseExists());
                schema.CreateDatabase();
                db.Add(new MefEntry { Latitude = 47.5, Longitude = -122.3, Altitude = 4300 });
                db.Add(new MefEntry { Latitude = 46.0, Longitude = 7.7, Altitude = 15000 });
                db.SaveChanges();
                db.GetObjectScope().Database.Dispose();
            }
            using (MefDatabase db = new MefDatabase())
            {
                var entries = db.MefEntries.OrderBy(e => e.Id).ToList();
                Assert.Equal(new[] { 1, 2 }, entries.Select(e => e.Id));
                Assert.Equal(15000, entries[1].Altitude);
                Assert.Equal(-122.3, entries[0].Longitude);
            }
        }
    }
}
