using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml;
using DorneZa.SimLauncherX.Model.Common;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// Profiles (J02) and applying a profile (J04), on a simulator folder and profile files made
    /// in a temporary folder. ProfileService (its dialog fields) and SceneryCfgFile (its lists of
    /// map elements) hold WPF types Mono cannot load, so they are left to the program.
    /// </summary>
    public class ProfileTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "profiletests" + Guid.NewGuid().ToString("N"));
        private readonly SimSettings settings = new SimSettings(Simulator.FSX);

        static ProfileTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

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
            var xml = $"<Profile><Name>{name}</Name><Sim>FSX</Sim><IsCurrent>False</IsCurrent><SimCfgFile>{simCfgFile}</SimCfgFile>"
                + $"<SceneryCfgFile>{sceneryCfgFile}</SceneryCfgFile><StartupProgram>{Sim}/fsx.exe</StartupProgram><FlightsPath>{folder}/flights</FlightsPath><FlightPlansPath>{folder}/flights</FlightPlansPath>{extra}</Profile>";
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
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
            copy.SimCfgFile = Path.Combine(folder, "missing.cfg");
            copy.Validate();
            Assert.True(copy.HasErrors);
            Assert.False(all[0].HasErrors, all[0].GetAllErrors());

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
            File.WriteAllText(simCfg, "[Main]\r\nMaximized=0\r\n");
            var simScenery = Write("programdata/scenery.cfg", "[General]", "Title=FS9 World Scenery");
            var profile = NewProfile("Profile", profileCfg, profileScenery,
                "<ResetLodRadius>6.5</ResetLodRadius><ResetWindowedMode>Windowed</ResetWindowedMode><TargetFrameRate>29.6</TargetFrameRate><Joysticks>Disabled</Joysticks>");

            profile.Apply();

            Assert.Equal(File.ReadAllLines(profileScenery), File.ReadAllLines(simScenery));
            Assert.Equal(File.ReadAllLines(profileCfg), File.ReadAllLines(simCfg));
            Assert.Equal("6.5", SimIniData.IniRead<string>(simCfg, "TERRAIN", "LOD_RADIUS", ""));
            Assert.Equal(0, SimIniData.IniRead<int>(simCfg, "Main", "Maximized", ""));
            Assert.Equal("30", SimIniData.IniRead<string>(simCfg, "Display", "UPPER_FRAMERATE_LIMIT", ""));
            Assert.Equal("0", SimIniData.IniRead<string>(simCfg, "CONTROLS", "JOYSTICKS", ""));
            var backup = simCfg + ".SimLauncherX_Backup.CFG";
            Assert.Equal(new[] { "[Main]", "Maximized=0" }, File.ReadAllLines(backup));
            Assert.True(File.Exists(simScenery + ".SimLauncherX_Backup.cfg"));

            // The simulator changed its file; the next apply copies again but keeps the first backup.
            File.WriteAllText(simCfg, "[Main]\r\nMaximized=2\r\n");
            profile.Apply();
            Assert.Equal(File.ReadAllLines(profileCfg), File.ReadAllLines(simCfg));
            Assert.Equal(new[] { "[Main]", "Maximized=0" }, File.ReadAllLines(backup));
            Assert.Equal(2, Directory.GetFiles(folder, "*SimLauncherX_Backup*", SearchOption.AllDirectories).Length);
        }
    }
}
