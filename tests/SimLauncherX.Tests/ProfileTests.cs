using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// Profiles, applying a profile, editing scenery.cfg and merging it, on a
    /// simulator folder and profile files made in a temporary folder.
    /// </summary>
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// Each instance gets its own folder under a new Guid, so tests never share files. Dispose
        /// deletes the folder recursively.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "profiletests" + Guid.NewGuid().ToString("N"));
        private readonly SimSettings settings = new SimSettings(Simulator.FSX);

        /// <summary>
        /// This runs once for the type, before any test. The field is private, so if it is renamed
        /// GetField returns null and this line throws.
        /// </summary>
        static ProfileTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        /// <summary>
        /// xUnit makes a new instance for every test, so each test starts with empty folders.
        /// fsx.exe only has to exist, so an empty file is enough.
        /// </summary>
        public ProfileTests()
        {
            settings.SimPath = Sim;
            settings.SimCfgPath = Path.Combine(folder, "appdata");
            settings.SimSceneryCfgPath = Path.Combine(folder, "programdata");
            Directory.CreateDirectory(Sim);
            Directory.CreateDirectory(settings.SimCfgPath);
            Directory.CreateDirectory(settings.SimSceneryCfgPath);
            Directory.CreateDirectory(Path.Combine(folder, "flights"));
            File.WriteAllText(Path.Combine(Sim, "fsx.exe"), string.Empty);
        }

        public void Dispose()
        {
            // This undoes any DispatcherHelper.Initialize a test made, so the next test starts
            // without it.
            DispatcherHelper.Reset();
            Directory.Delete(folder, true);
        }

        private string Sim => Path.Combine(folder, "sim");

        private string Write(string name, params string[] lines)
        {
            var file = Path.Combine(folder, name);
            File.WriteAllLines(file, lines);
            return file;
        }

        /// <summary>
        /// A profile read from its Profiles.xml element, with the simulator settings the program
        /// gives it after loading.
        /// </summary>
        private Profile NewProfile(string name, string simCfgFile, string sceneryCfgFile, string extra = "")
        {
            // The values go into the XML unescaped, so names and paths must hold no '<' or '&'.
            var xml = $"<Profile><Name>{name}</Name><Sim>FSX</Sim><IsCurrent>False</IsCurrent><SimCfgFile>{simCfgFile}</SimCfgFile>"
                + $"<SceneryCfgFile>{sceneryCfgFile}</SceneryCfgFile><StartupProgram>{Sim}/fsx.exe</StartupProgram><FlightsPath>{folder}/flights</FlightsPath><FlightPlansPath>{folder}/flights</FlightPlansPath>{extra}</Profile>";
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                // This moves onto the Profile element, which the constructor reads from.
                reader.Read();
                var profile = new Profile(reader);
                profile.SimSettings = settings;
                profile.Validate();
                return profile;
            }
        }

        [Fact]
        public async Task ProfilesAreSavedLoadedDuplicatedAndDeleted()
        {
            var cfg = Write("fsx.cfg", "[Main]", "Maximized=1");
            var scenery = Write("scenery.cfg", "[General]", "Title=FS9 World Scenery");
            var first = NewProfile("First", cfg, scenery, "<Joysticks>Disabled</Joysticks>");
            first.IsCurrent = true;
            var second = NewProfile("Second", cfg, scenery);

            // Saved and loaded as ProfileService.SaveProfiles and LoadProfiles do
            var file = Path.Combine(folder, "SimLauncherX.Profiles.xml");
            Action<IEnumerable<Profile>> save = profiles =>
            {
                // Every profile becomes a child of a single Profiles root, written indented.
                using (var writer = XmlWriter.Create(file, new XmlWriterSettings { Indent = true }))
                {
                    writer.WriteStartElement("Profiles");
                    profiles.ToList().ForEach(x => x.Save(writer));
                    writer.WriteEndElement();
                }
            };
            Func<List<Profile>> load = () =>
            {
                var loaded = new List<Profile>();
                // IgnoreWhitespace is needed because save indents, and the whitespace nodes would
                // otherwise sit between the elements the reader reads.
                using (var reader = XmlReader.Create(file, new XmlReaderSettings { IgnoreWhitespace = true }))
                {
                    reader.ReadToFollowing("Profiles");
                    while (reader.ReadToFollowing("Profile"))
                    {
                        var profile = new Profile(reader.ReadSubtree());
                        profile.SimSettings = settings;
                        loaded.Add(profile);
                    }
                }
                return loaded;
            };
            save(new[] { first, second });
            var all = load();
            Assert.Equal(new[] { "First", "Second" }, all.Select(x => x.Name));
            Assert.Equal(new[] { true, false }, all.Select(x => x.IsCurrent));
            Assert.Equal(JoystickModes.Disabled, all[0].JoystickMode);
            Assert.Equal(scenery, all[1].SceneryCfgFile);

            // The copy has its own errors. (Its scenery.cfg is not loaded: SceneryCfgFile's lists
            // of map elements, whose tool tips are WPF elements, cannot be made under Mono.)
            var copy = await all[0].CloneAsync("First - Copy", null, false);
            Assert.Equal("First - Copy", copy.Name);
            all[0].Validate();
            // This file never exists, so only the copy gets an error. The original passing
            // afterwards shows the two do not share error state.
            copy.SimCfgFile = Path.Combine(folder, "missing.cfg");
            copy.Validate();
            Assert.True(copy.HasErrors);
            Assert.False(all[0].HasErrors, all[0].GetAllErrors());

            // Saving rewrites the whole file. The flag of the remaining current profile must
            // survive this.
            all.RemoveAt(1);
            save(all);
            all = load();
            Assert.Equal("First", all.Single().Name);
            Assert.True(all.Single().IsCurrent);
        }

        [Fact]
        public void ApplyWritesTheKeysThenCopiesTheFilesKeepingOneBackup()
        {
            var profileCfg = Write("profile.cfg", "[Main]", "Maximized=1", "[TERRAIN]", "LOD_RADIUS=3.500000");
            var profileScenery = Write("profile.scenery.cfg", "[General]", "Title=FS9 World Scenery", "[Area.001]", "Title=Default Terrain", "Layer=1");
            // On Windows fsx.cfg; Apply names it fsx.CFG, which differs on this file system.
            var simCfg = Path.Combine(settings.SimCfgPath, "fsx.CFG");
            // The file uses Windows line ends. ReadAllLines splits on "\r\n" as well, so the
            // backup reads back as two lines.
            File.WriteAllText(simCfg, "[Main]\r\nMaximized=0\r\n");
            var simScenery = Write("programdata/scenery.cfg", "[General]", "Title=FS9 World Scenery");
            var profile = NewProfile("Profile", profileCfg, profileScenery,
                "<ResetLodRadius>6.5</ResetLodRadius><ResetWindowedMode>Windowed</ResetWindowedMode><TargetFrameRate>29.6</TargetFrameRate><Joysticks>Disabled</Joysticks>");

            profile.Apply();

            Assert.Equal(File.ReadAllLines(profileScenery), File.ReadAllLines(simScenery));
            // The reset keys are written into the profile's own file before it is copied, so both
            // files are identical and both carry the new values.
            Assert.Equal(File.ReadAllLines(profileCfg), File.ReadAllLines(simCfg));
            // The profile's 3.5 is replaced by ResetLodRadius. Windowed mode gives Maximized=0.
            Assert.Equal("6.5", SimIniData.IniRead<string>(simCfg, "TERRAIN", "LOD_RADIUS", ""));
            Assert.Equal(0, SimIniData.IniRead<int>(simCfg, "Main", "Maximized", ""));
            // TargetFrameRate 29.6 is written as the whole number 30.
            Assert.Equal("30", SimIniData.IniRead<string>(simCfg, "Display", "UPPER_FRAMERATE_LIMIT", ""));
            Assert.Equal("0", SimIniData.IniRead<string>(simCfg, "CONTROLS", "JOYSTICKS", ""));
            // The suffix is added to the full file name: fsx.CFG gives ".SimLauncherX_Backup.CFG",
            // and scenery.cfg gives ".SimLauncherX_Backup.cfg".
            var backup = simCfg + ".SimLauncherX_Backup.CFG";
            Assert.Equal(new[] { "[Main]", "Maximized=0" }, File.ReadAllLines(backup));
            Assert.True(File.Exists(simScenery + ".SimLauncherX_Backup.cfg"));

            // The simulator changed its file; the next apply copies again but keeps the first backup.
            File.WriteAllText(simCfg, "[Main]\r\nMaximized=2\r\n");
            profile.Apply();
            Assert.Equal(File.ReadAllLines(profileCfg), File.ReadAllLines(simCfg));
            Assert.Equal(new[] { "[Main]", "Maximized=0" }, File.ReadAllLines(backup));
            // There is one backup per file in the whole tree, so the second apply added none.
            Assert.Equal(2, Directory.GetFiles(folder, "*SimLauncherX_Backup*", SearchOption.AllDirectories).Length);
        }

        /// <summary>
        /// A scenery.cfg whose layer folders exist where the code looks for them: the paths are
        /// Windows paths, whose backslashes are plain characters on this file system.
        /// </summary>
        private string WriteSceneryCfg(string name, params string[] layers)
        {
            // Clean_on_Exit=TRUE is what ClearCacheOnExit reports after the reload.
            var lines = new List<string> { "[General]", "Title=FS9 World Scenery", "Description=FS9 Scenery Data", "Clean_on_Exit=TRUE" };
            // Each layer is given as "section|title|local folder|layer number".
            foreach (var layer in layers.Select(x => x.Split('|')))
            {
                lines.AddRange(new[] { $"[{layer[0]}]", "Title=" + layer[1], "Local=" + layer[2], "Layer=" + layer[3], "Active=TRUE", "Required=FALSE" });
                // The folder is lower-cased because lookups on this case-sensitive file system
                // find it only that way.
                Directory.CreateDirectory(Path.Combine(Sim, layer[2].ToLower(), "scenery"));
            }
            return Write(name, lines.ToArray());
        }

        // As the scenery.cfg view's commands do it: reload, fix duplicates (no layer keeps an error), add a folder, move up,
        // save, reload.
        [Fact]
        public async Task SceneryLayersAreAddedMovedSavedAndReloaded()
        {
            // Reset before Initialize ties the dispatcher to this test's thread, not to one left
            // by another test.
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            var file = WriteSceneryCfg("scenery.cfg", @"Area.001|Default Terrain|Scenery\World|1", @"Area.01|Addon A|Addon Scenery\A|2");
            var profile = NewProfile("Profile", Write("fsx.cfg", "[Main]"), string.Empty);
            profile.SceneryCfgFile = file;
            var scenery = profile.SceneryCfg;
            await scenery.Reload();
            Assert.True(scenery.HasDuplicates);

            scenery.FixDuplicates();
            Assert.False(scenery.HasDuplicates);
            Assert.False(scenery.HasErrors, scenery.GetAllErrors());
            var added = Path.Combine(folder, @"sim\Addon Scenery\New\scenery");
            Directory.CreateDirectory(added.ToLower());
            // The new layer takes priority 1, the top. Its title comes from the lower-cased
            // folder, hence the case-insensitive comparison.
            await scenery.AddNewLayer(added);
            Assert.Equal("New", scenery.SceneryLayers.Single(x => x.Priority == 1).Title, true);
            // This puts Addon A back on top. The order after the reload is Addon A, new, Default
            // Terrain.
            scenery.SwapLayers(2, 1);
            Assert.False(scenery.HasErrors, scenery.GetAllErrors());
            scenery.Save();

            await profile.ReloadSceneryCfg();
            Assert.Equal(new[] { "Addon A", "new", "Default Terrain" }, scenery.SceneryLayers.OrderBy(x => x.Priority).Select(x => x.Title));
            // Saving renumbers the sections from the top: priority 1 with 3 layers becomes
            // Area.003 and Layer 3.
            Assert.Equal(new[] { "Area.003", "Area.002", "Area.001" }, scenery.SceneryLayers.OrderBy(x => x.Priority).Select(x => x.SectionName));
            Assert.Equal(new[] { 3, 2, 1 }, scenery.SceneryLayers.OrderBy(x => x.Priority).Select(x => x.Layer));
            Assert.True(scenery.ClearCacheOnExit);
            Assert.Equal("FS9 Scenery Data", SimIniData.IniRead<string>(file, "General", "Description", ""));
            Assert.Equal("FS9 World Scenery", SimIniData.IniRead<string>(file, "General", "Title", ""));
            // The backup holds the file as it was before the save, with the old section name
            // Area.01.
            Assert.Contains("Area.01", File.ReadAllText(file + ".SimLauncherX_Backup.cfg"));
        }

        // ProfileService.UpdateProfiles(Simulator) asks before merging; its answer's action is called here.
        [Fact]
        public async Task TheStartUpMergeAddsTheLayersAddedOnTheSimulatorSide()
        {
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            WriteSceneryCfg("programdata/scenery.cfg", @"Area.001|Default Terrain|Scenery\World|1", @"Area.002|Addon A|Addon Scenery\A|2", @"Area.003|Added|Addon Scenery\Added|3");
            var file = WriteSceneryCfg("profile.scenery.cfg", @"Area.001|Default Terrain|scenery\world|1", @"Area.002|Own|Addon Scenery\Own|2");
            var profile = NewProfile("Profile", Write("fsx.cfg", "[Main]"), file);
            // The static settings are replaced only for this call and restored in finally, so
            // other tests see their old value.
            var field = typeof(ProfileService).GetField("fsxSettings", BindingFlags.NonPublic | BindingFlags.Static);
            var old = field.GetValue(null);
            ProfileService.FsxSettings = settings;
            try
            {
                // No constructor runs, so no instance field of ProfileService is set. The merge
                // works from static settings and its arguments.
                var profileService = FormatterServices.GetUninitializedObject(typeof(ProfileService));
                // The private overload is picked by its exact parameter types.
                await (Task)typeof(ProfileService).GetMethod("UpdateProfiles", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(SceneryCfgFile), typeof(IEnumerable<Profile>) }, null)
                    .Invoke(profileService, new object[] { new SceneryCfgFile(new Profile(Simulator.FSX)), new[] { profile } });
            }
            finally
            {
                field.SetValue(null, old);
            }

            var merged = new SceneryCfgFile(profile);
            // The profile's Default Terrain (scenery\world) matches the simulator's Scenery\World
            // despite the case, so it is not added twice. Added is merged in under the profile's
            // own top layer, making four layers renumbered Area.001 to Area.004.
            Assert.Equal(new[] { "Own", "Added", "Addon A", "Default Terrain" }, merged.SceneryLayers.OrderBy(x => x.Priority).Select(x => x.Title));
            Assert.Equal(new[] { "Area.004", "Area.003", "Area.002", "Area.001" }, merged.SceneryLayers.OrderBy(x => x.Priority).Select(x => x.SectionName));
            Assert.True(merged.ClearCacheOnExit);
        }
    }
}
