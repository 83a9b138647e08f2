using System;
using System.IO;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Properties;
using DorneZa.Utilities;
using Xunit;

namespace SimLauncherX.Tests
{
    public class SettingsTests
    {
        // What Settings.Reset does, without the empty user.config that Mono then fails to read: the saved user
        // settings of this test run (UserSettingsFolder) go. The test assembly is the entry assembly, as the program is
        // (FlightTests makes it so in any case), so Mono keeps them in a folder named after it.
        private static void ForgetSavedSettings()
        {
            EntryAssembly.Ensure();
            string folder = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void SavedSettingsAreReadBackAfterAReload()
        {
            ForgetSavedSettings();
            var settings = new Settings();
            try
            {
                settings.FpsInterval = 750;
                settings.MapViewMode = MapViewModes.Satellite.ToString();
                settings.MinZoomLevelAirports = 11;
                settings.G1000Only = true;
                settings.Save();

                var reloaded = new Settings();
                Assert.Equal(750, reloaded.FpsInterval);
                Assert.Equal(MapViewModes.Satellite, (MapViewModes)Enum.Parse(typeof(MapViewModes), reloaded.MapViewMode));
                Assert.Equal(11u, reloaded.MinZoomLevelAirports);
                Assert.True(reloaded.G1000Only);
            }
            finally
            {
                ForgetSavedSettings();
            }
        }

        [Fact]
        public void DefaultsLetTheStartRun()
        {
            ForgetSavedSettings();
            var settings = new Settings();

            // The start upgrades once, parses the view modes and switches on the theme name.
            Assert.True(settings.UpdateSettings);
            Enum.Parse(typeof(MapViewModes), settings.MapViewMode);
            Enum.Parse(typeof(FpsViewModes), settings.FpsViewMode);
            Assert.Contains(settings.Theme, new[] { ThemeTypes.Windows8.ToDescription(), ThemeTypes.ExpressionDark.ToDescription() });
        }
    }
}
