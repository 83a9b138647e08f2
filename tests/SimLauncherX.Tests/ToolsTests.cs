using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// The Tools menu of the main window on a simulator folder made in a temporary folder. Its jobs are private
    /// methods of MainViewModel behind ToolsCommand; the view model's constructor builds windows and asks for WPF's
    /// design mode, which Mono cannot, so the command runs on a view model made without it, given the current profile
    /// and connection status the constructor's messages would give it.
    /// </summary>
    public class ToolsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "toolstests" + Guid.NewGuid().ToString("N"));
        private readonly MainViewModel vm = (MainViewModel)FormatterServices.GetUninitializedObject(typeof(MainViewModel));
        private readonly Profile profile = new Profile(Simulator.FSX);

        static ToolsTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public ToolsTests()
        {
            Directory.CreateDirectory(folder);
            profile.SimSettings = new SimSettings(Simulator.FSX) { SimPath = folder, SimCfgPath = folder, SimSceneryCfgPath = folder };
            profile.SimCfgFile = Path.Combine(folder, "fsx.cfg");
            Set("currentProfile", profile);
            Set("simConnectStatus", SimConnectStatuses.Red);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private void Set(string field, object value)
        {
            typeof(MainViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, value);
        }

        [Fact]
        public void TrustedSectionIsBackedUpAndRestored()
        {
            File.WriteAllLines(profile.SimCfgFile, new[] { "[Main]", "User Objects=Airplane", "", "[Trusted]", @"C:\addon\a.dll.abcdef=1", @"C:\addon\b.dll.ghijkl=2" });

            vm.ToolsCommand.Execute("4");
            File.WriteAllLines(profile.SimCfgFile, new[] { "[Main]", "User Objects=Airplane, Helicopter" });
            vm.ToolsCommand.Execute("5");

            var backup = new SimIniData(profile.SimCfgFile + ".trustedsectionbackup", "");
            Assert.Equal(new[] { "Trusted" }, backup.Sections.Select(x => x.SectionName));
            var restored = new SimIniData(profile.SimCfgFile, "");
            Assert.Equal("Airplane, Helicopter", restored.Sections["Main"]["User Objects"]);
            Assert.Equal("1", restored.Sections["Trusted"][@"C:\addon\a.dll.abcdef"]);
            Assert.Equal("2", restored.Sections["Trusted"][@"C:\addon\b.dll.ghijkl"]);

            // While the simulator is connected nothing is restored.
            File.WriteAllLines(profile.SimCfgFile, new[] { "[Main]", "User Objects=Airplane" });
            Set("simConnectStatus", SimConnectStatuses.Green);
            vm.ToolsCommand.Execute("5");
            Assert.False(new SimIniData(profile.SimCfgFile, "").Sections.ContainsSection("Trusted"));
        }

        [Fact]
        public void SceneryIndexFlushDeletesOnlyTheIndexFiles()
        {
            string indexes = Path.Combine(folder, "SceneryIndexes");
            Directory.CreateDirectory(Path.Combine(indexes, "keep"));
            File.WriteAllText(Path.Combine(indexes, "Area.001.idx"), "");
            File.WriteAllText(Path.Combine(indexes, "Area.002.idx"), "");
            File.WriteAllText(Path.Combine(indexes, "keep", "note.txt"), "");
            File.WriteAllText(Path.Combine(folder, "scenery.cfg"), "");

            Set("simConnectStatus", SimConnectStatuses.Green);
            vm.ToolsCommand.Execute("1");
            Assert.Equal(2, Directory.GetFiles(indexes).Length);

            Set("simConnectStatus", SimConnectStatuses.Red);
            vm.ToolsCommand.Execute("1");
            Assert.Empty(Directory.GetFiles(indexes));
            Assert.True(File.Exists(Path.Combine(indexes, "keep", "note.txt")));
            Assert.True(File.Exists(Path.Combine(folder, "scenery.cfg")));
        }
    }
}
