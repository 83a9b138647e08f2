using System;
using System.IO;
using System.Reflection;
using System.Text;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Mef;
using Telerik.OpenAccess.ServiceHost;
using Xunit;

namespace SimLauncherX.Tests
{
    public class ProfilerServiceTests
    {
        /// <summary>
        /// The database is saved and disposed before its path is returned, so the service opens it
        /// on its own.
        /// </summary>
        private static string Profile(Action<MefDatabase> work)
        {
            string file = Path.Combine(DatabaseTests.NewFolder(), "profiled.sdf");
            using (MefDatabase db = new MefDatabase("Data Source=" + file))
            {
                work(db);
                db.SaveChanges();
            }
            return file;
        }

        private static int Lines(byte[] reply)
        {
            // A reply that ends with '\n' counts one line more than its records.
            return Encoding.UTF8.GetString(reply).Split('\n').Length;
        }

        [Fact]
        public void RepliesOfAMegabyteOrMoreAreFetchedAgainWithTheSmallerCount()
        {
            // 1100 rows of 1100 characters is about 1.2 million characters, over a megabyte, so
            // the reply is fetched again with 200 rows. Small rows give the full 1000.
            string big = Profile(db =>
            {
                for (int i = 0; i < 1100; i++)
                {
                    db.Add(new DorneZa.SimLauncherX.Model.Version { Id = i + 1, Date = new string('d', 1100) });
                }
            });
            string small = Profile(db =>
            {
                for (int i = 0; i < 1100; i++)
                {
                    db.Add(new MefEntry { Altitude = i });
                }
            });
            ProfilerService service = new ProfilerService();

            Assert.Contains(big, service.GetDatabaseNames());
            Assert.Equal(200, Lines(service.GetEventsById(big, 0)));
            Assert.Equal(200, Lines(service.GetEventsByDate(big, DateTime.UtcNow.AddHours(-1))));
            Assert.Equal(1000, Lines(service.GetEventsById(small, 0)));
            // An unknown database gives null, not an exception.
            Assert.Null(service.GetEventsById("no such database", 0));
        }

        [Fact]
        public void StartingByAMissingAppSettingStartsNothing()
        {
            Assert.Null(ServiceHostManager.StartProfilerService("NoSuchProfilerPortSetting"));
            Assert.Null(typeof(ServiceHostManager).GetField("hostInstance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }
    }
}
