using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    public class DllExeFileTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own folder, which
        /// Dispose deletes.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "DllExeFileTests" + Guid.NewGuid().ToString("N"));
        private readonly SimSettings settings = new SimSettings(Simulator.FSX);

        public DllExeFileTests()
        {
            Directory.CreateDirectory(folder);
            settings.SimPath = folder;
            // MVVM Light schedules its messenger clean-up through a Dispatcher call Mono lacks.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private Profile WriteDllXml(string name, params string[] paths)
        {
            var file = Path.Combine(folder, name);
            // The file matches the simulator's layout: a CRLF-separated SimBase.Document of type
            // Launch.
            File.WriteAllText(file, "<?xml version=\"1.0\" encoding=\"Windows-1252\"?>\r\n<SimBase.Document Type=\"Launch\" version=\"1,0\">\r\n  <Descr>Launch</Descr>\r\n"
                + string.Concat(paths.Select(p => $"  <Launch.Addon>\r\n    <Name>{Path.GetFileName(p)}</Name>\r\n    <Path>{p}</Path>\r\n    <DLLStartName>module_init</DLLStartName>\r\n  </Launch.Addon>\r\n"))
                + "</SimBase.Document>\r\n");
            return NewProfile(file);
        }

        private Profile NewProfile(string dllXml, string exeXml = "")
        {
            return new Profile { SimSettings = settings, DllXml = dllXml, ExeXml = exeXml };
        }

        [Fact]
        public void AnEditedDllXmlIsSavedAndLoadedBack()
        {
            // The third path differs from the first only in case, so paths are compared without
            // regard to case.
            var profile = WriteDllXml("dll.xml", @"Modules\a.dll", @"Modules\b.dll", @"modules\A.DLL");
            var dll = new DllExeFile(profile, true);
            Assert.True(dll.IsValid);
            Assert.True(dll.HasDuplicates);

            dll.FixDuplicates();
            Assert.NotNull(dll.AddNewEntry(@"Addons\new.dll"));
            // This differs from the entry just added only in case, so it is refused with null.
            Assert.Null(dll.AddNewEntry(@"ADDONS\NEW.DLL"));
            dll.EditPath(dll.Entries[1], @"Modules\b2.dll");
            Assert.True(dll.IsDirty);
            Assert.False(dll.HasErrors);
            dll.Save();

            var reloaded = new DllExeFile(profile, true);
            // FixDuplicates kept the first of the two case-variant entries and dropped the later
            // one.
            Assert.Equal(new[] { @"Modules\a.dll", @"Modules\b2.dll", @"Addons\new.dll" }, reloaded.Entries.Select(x => x.Path));
            Assert.False(reloaded.IsDirty);
            // Elements the editor does not name stay in the file.
            Assert.Contains("<DLLStartName>module_init</DLLStartName>", File.ReadAllText(profile.DllXml));

            // An entry without a path is an error; Save as writes another file.
            reloaded.EditPath(reloaded.Entries[0], " ");
            Assert.True(reloaded.HasErrors);
            var copy = Path.Combine(folder, "dll_1.xml");
            // This saves the first editor, which still holds three entries, to a new file; the
            // original stays as it was.
            dll.Save(copy);
            Assert.Equal(3, new DllExeFile(NewProfile(copy), true).Entries.Count);
        }

        [Fact]
        public void AMissingFileIsAnEmptyListAndAFileOfAnotherKindIsNeverWritten()
        {
            // The exe list's file does not exist yet: it loads as an empty, valid list, and Save
            // creates the file.
            var missing = NewProfile(string.Empty, Path.Combine(folder, "exe.xml"));
            var exe = new DllExeFile(missing, false);
            Assert.True(exe.IsValid);
            exe.AddNewEntry(@"C:\Addons\tool.exe");
            exe.Save();
            Assert.Equal(@"C:\Addons\tool.exe", new DllExeFile(missing, false).Entries.Single().Path);

            var other = Path.Combine(folder, "other.xml");
            File.WriteAllText(other, "<Settings />");
            var invalid = new DllExeFile(NewProfile(other), true);
            // The root is not SimBase.Document, so the file is not valid, accepts no entries, and
            // Save leaves it untouched.
            Assert.False(invalid.IsValid);
            Assert.Null(invalid.AddNewEntry(@"Modules\a.dll"));
            invalid.Save();
            Assert.Equal("<Settings />", File.ReadAllText(other));
        }

        [Fact]
        public void TheStartUpMergeAddsTheEntriesAddedOnTheSimulatorSide()
        {
            var sim = new DllExeFile(WriteDllXml("sim.dll.xml", @"Modules\a.dll", @"Modules\added.dll"), true);
            var profile = WriteDllXml("profile.dll.xml", @"modules\A.dll", @"Modules\own.dll");

            // ProfileService's constructor needs the running program; its merge is called on an instance made without it.
            var profileService = FormatterServices.GetUninitializedObject(typeof(ProfileService));
            typeof(ProfileService).GetMethod("UpdateProfiles", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(DllExeFile), typeof(IEnumerable<Profile>) }, null)
                .Invoke(profileService, new object[] { sim, new[] { profile } });

            // The profile keeps its own entries in order. "modules\A.dll" matches the simulator's
            // "Modules\a.dll" without regard to case, so only added.dll is appended.
            Assert.Equal(new[] { @"modules\A.dll", @"Modules\own.dll", @"Modules\added.dll" }, new DllExeFile(profile, true).Entries.Select(x => x.Path));
        }
    }
}
