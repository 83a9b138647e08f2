using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Reflection;
using System.Runtime.Serialization;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    public class LaunchEntryTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "LaunchEntryTests" + Guid.NewGuid().ToString("N"));

        public LaunchEntryTests()
        {
            Directory.CreateDirectory(folder);
            // MVVM Light schedules its messenger clean-up through a Dispatcher call Mono lacks.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private static object Call(object target, string method, params object[] args)
        {
            // Finds only non-public instance methods by name.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // LaunchViewModel's constructor needs the running program (theme, dialogs), so its file code is called on an
        // instance made without it, for the current profile's simulator (FSX).
        [Fact]
        public void TheLaunchViewSavesLoadsAndBacksUpItsEntries()
        {
            // GetUninitializedObject skips the constructors; only the fields the file code reads
            // are set.
            var profileService = FormatterServices.GetUninitializedObject(typeof(ProfileService));
            typeof(ProfileService).GetField("currentProfile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(profileService, new Profile { Sim = Simulator.FSX });
            var vm = (LaunchViewModel)FormatterServices.GetUninitializedObject(typeof(LaunchViewModel));
            typeof(LaunchViewModel).GetField("profileService", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(vm, profileService);

            // The real per-user file for FSX; on Linux the backslash is part of the file name, not
            // a folder.
            var file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.FSX.Launchentries.xml");
            // null marks a file that did not exist, so the finally block deletes it instead of
            // restoring it.
            var saved = new[] { file, file + ".bak" }.ToDictionary(x => x, x => File.Exists(x) ? File.ReadAllBytes(x) : null);
            try
            {
                var entries = new LaunchEntries();
                entries.Entries.Add(new LaunchEntry { Name = "c", Process = "/opt/c.exe", DisplayIndex = 7, RunAfterLaunch = RunAfterLaunchTypes.AfterSimulatorStart });
                entries.Entries.Add(new LaunchEntry { Name = "a", Process = "/opt/a.exe", DisplayIndex = 0 });
                entries.Entries.Add(new LaunchEntry { Name = "pc", Type = LaunchEntryTypes.Machine, MacAddress = "00-11-22-33-44-55", DisplayIndex = 4 });
                vm.LaunchEntries = entries;
                Call(vm, "SaveLaunchEntries", true);

                var loaded = (LaunchEntries)Call(vm, "LoadLaunchEntries");
                // Loading orders entries by DisplayIndex and renumbers them from 0: 0, 4 and 7
                // become 0, 1 and 2.
                Assert.Equal(new[] { "a", "pc", "c" }, loaded.Entries.Select(x => x.Name));
                Assert.Equal(new[] { 0, 1, 2 }, loaded.Entries.Select(x => x.DisplayIndex));
                Assert.Equal(entries.Entries.Single(x => x.Name == "c").Guid, loaded.Entries[2].Guid);
                Assert.Equal(RunAfterLaunchTypes.AfterSimulatorStart, loaded.Entries[2].RunAfterLaunch);
                Assert.Equal("00-11-22-33-44-55", loaded.Entries[1].MacAddress);

                // The backup is a copy of the saved file. (Restore checks the backup with XmlTextReader, which reads
                // the path's backslash as a folder, so it runs on Windows only.)
                Call(vm, "BackupLaunchEntries");
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(file + ".bak"));

                // A file that is no launch entries file gives an empty list.
                File.WriteAllText(file, "<LaunchEntries><LaunchEntry>");
                Assert.Empty(((LaunchEntries)Call(vm, "LoadLaunchEntries")).Entries);
            }
            finally
            {
                foreach (var pair in saved)
                {
                    if (pair.Value != null)
                    {
                        File.WriteAllBytes(pair.Key, pair.Value);
                    }
                    else
                    {
                        File.Delete(pair.Key);
                    }
                }
            }
        }

        [Fact]
        public void StartRunsTheProgramOfAProgramEntry()
        {
            var marker = Path.Combine(folder, "started");
            var script = Path.Combine(folder, "addon.sh");
            // The script writes a marker file, so the start shows without holding on to the
            // process.
            File.WriteAllText(script, "#!/bin/sh\necho started > \"" + marker + "\"\n");
            // The script must be executable before it can be started.
            Process.Start("chmod", "+x \"" + script + "\"").WaitForExit();
            var entry = new LaunchEntry { Name = "addon", Process = script };

            Assert.True(entry.IsValid());
            Assert.True(entry.IsConnected);
            entry.Start();

            // Polls for the marker up to 100 × 50 ms, 5 seconds in all.
            for (int i = 0; i < 100 && !File.Exists(marker); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(File.Exists(marker));
        }

        [Fact]
        public void AnEditedCloneUpdatesTheEntryAndATypeChangeResizesTheTile()
        {
            var entry = new LaunchEntry { Name = "tool", Process = "/opt/tool.exe", DisplayIndex = 3 };
            TileTypeChangedMessage message = null;
            Messenger.Default.Register<TileTypeChangedMessage>(this, m => message = m);
            var clone = entry.Clone();
            clone.Name = "tool 2";
            // Editing the clone leaves the entry as it was until UpdateFrom.
            Assert.Equal("tool", entry.Name);

            // A machine needs a valid MAC address before the dialog can save it.
            clone.Type = LaunchEntryTypes.Machine;
            // Five groups are too few; six groups pass whether joined by dashes or colons.
            clone.MacAddress = "00-11-22-33-44";
            Assert.False(clone.IsValid());
            clone.MacAddress = "00:11:22:33:44:55";
            Assert.True(clone.IsValid());

            entry.UpdateFrom(clone);
            // Unregistered right after the update, so only the message it sent is kept.
            Messenger.Default.Unregister<TileTypeChangedMessage>(this);
            Assert.Equal("tool 2", entry.Name);
            Assert.Same(entry, message.Entry);
            // A machine entry takes a double tile, announced by the TileTypeChangedMessage.
            Assert.Equal(Telerik.Windows.Controls.TileType.Double, entry.TileType);
            // After the update the entry and the clone share one Guid.
            Assert.Equal(clone.Guid, entry.Guid);
        }
    }
}
