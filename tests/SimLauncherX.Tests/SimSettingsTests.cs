using System;
using System.IO;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model.Common;
using Microsoft.Win32;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// Detection of the installed simulators through the registry keys ProfileService names, in the
    /// current user's registry of this test run (UserSettingsFolder).
    /// </summary>
    public class SimSettingsTests : IDisposable
    {
        private const string FsxKey = @"Software\Microsoft\Microsoft Games\Flight Simulator\10.0";
        private const string P3dV2Key = @"Software\Lockheed Martin\Prepar3D v2";
        private readonly string folder = Path.Combine(Path.GetTempPath(), "simsettingstests" + Guid.NewGuid().ToString("N"));

        public SimSettingsTests()
        {
            // Keys left by an earlier run would make a simulator look installed. With false, a
            // missing key throws nothing.
            Registry.CurrentUser.DeleteSubKeyTree(FsxKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(P3dV2Key, false);
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(FsxKey, false);
            Registry.CurrentUser.DeleteSubKeyTree(P3dV2Key, false);
            Directory.Delete(folder, true);
        }

        [Fact]
        public async Task ASimulatorIsInstalledWhenItsRegistryKeyNamesItsFolder()
        {
            // With no key, FSX is not installed, and that alone is no error.
            var fsx = await SimSettings.CreateAsync(Simulator.FSX);
            Assert.False(fsx.IsInstalled);
            Assert.False(fsx.HasErrors);

            using (var key = Registry.CurrentUser.CreateSubKey(FsxKey))
            {
                // The trailing backslash is dropped: SimPath equals folder.
                key.SetValue("AppPath", folder + "\\");
            }
            using (var key = Registry.CurrentUser.CreateSubKey(P3dV2Key))
            {
                // Prepar3D is found through this v2 key, so IsPrepar3Dv2 is true.
                key.SetValue("AppPath", folder);
            }
            fsx = await SimSettings.CreateAsync(Simulator.FSX);
            var p3d = await SimSettings.CreateAsync(Simulator.Prepar3D);

            Assert.True(fsx.IsInstalled);
            Assert.Equal(folder, fsx.SimPath);
            Assert.False(fsx.IsRemote);
            Assert.False(fsx.IsPrepar3Dv2);
            Assert.EndsWith("FSX", fsx.SimCfgPath);
            // The configuration folders of this test run do not exist.
            Assert.NotEmpty(fsx.GetErrors(SimSettings.SimCfgPathPropertyName));
            Assert.Empty(fsx.GetErrors(SimSettings.SimPathPropertyName));

            Assert.True(p3d.IsInstalled && p3d.IsPrepar3Dv2);
            Assert.Equal(folder, p3d.SimPath);
            Assert.EndsWith("Prepar3D v2", p3d.SimSceneryCfgPath);

            // The dialog edits a copy: its errors and changes are its own.
            var copy = fsx.Clone();
            // Only the copy becomes dirty and gets the path error; the original keeps neither.
            copy.SimPath = Path.Combine(folder, "missing");
            Assert.True(copy.IsDirty);
            Assert.NotEmpty(copy.GetErrors(SimSettings.SimPathPropertyName));
            Assert.Empty(fsx.GetErrors(SimSettings.SimPathPropertyName));
            Assert.False(fsx.IsDirty);
        }
    }
}
