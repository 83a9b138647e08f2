using System;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Properties;
using DorneZa.Utilities;
using Xunit;

namespace SimLauncherX.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SavedSettingsAreReadBackAfterAReload()
        {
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
                settings.Reset();
            }
        }

        [Fact]
        public void DefaultsLetTheStartRun()
        {
            var settings = new Settings();
            settings.Reset();

            // The start upgrades once, parses the view modes and switches on the theme name.
            Assert.True(settings.UpdateSettings);
            Enum.Parse(typeof(MapViewModes), settings.MapViewMode);
            Enum.Parse(typeof(FpsViewModes), settings.FpsViewMode);
            Assert.Contains(settings.Theme, new[] { ThemeTypes.Windows8.ToDescription(), ThemeTypes.ExpressionDark.ToDescription() });
        }
    }
}
