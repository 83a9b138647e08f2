using System;
using System.IO;
using System.Linq;
using System.Reflection;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// EzDok cameras: the universal camera section of an aircraft.cfg made in a temporary simulator folder.
    /// </summary>
    public class EzDokTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets its own folder, so tests running side by side never share an
        /// aircraft.cfg.
        /// </summary>
        private readonly string sim = Path.Combine(Path.GetTempPath(), "ezdoktests" + Guid.NewGuid().ToString("N"));
        private readonly object recipient = new object();

        static EzDokTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public EzDokTests()
        {
            Directory.CreateDirectory(sim);
            var profile = new Profile(Simulator.FSX) { SimSettings = new SimSettings(Simulator.FSX) { SimPath = sim } };
            // The profile service answers this request in the program: the aircraft's file lies in its simulator.
            Messenger.Default.Register<RequestCurrentProfileMessage>(recipient, m => m.Action(profile), true);
        }

        public void Dispose()
        {
            // Unregister before deleting the folder, so no later request is answered with a
            // profile pointing at a removed folder.
            Messenger.Default.Unregister(recipient);
            Directory.Delete(sim, true);
        }

        [Fact]
        public void UniversalCameraSectionIsAddedOnceAndDeleted()
        {
            string cfg = Path.Combine(sim, "aircraft.cfg");
            File.WriteAllLines(cfg, new[] { "[General]", "category=Airplane", "", "[CameraDefinition.201]", "Title=Virtual Cockpit", "",
                "[CameraDefinition.202]", "Title=Tower" });
            var aircraft = new AircraftType { CfgFile = "aircraft.cfg" };

            aircraft.AddEzDokCameraSection();
            // A second add must not give a second section; the one added takes 203, the number
            // after the highest existing camera, 202.
            aircraft.AddEzDokCameraSection();
            var added = new SimIniData(cfg, "");
            Assert.Equal("EZdok Aircraft Universal camera", added.Sections["CameraDefinition.203"]["Title"]);
            Assert.Equal("{D8D67955-2E9B-4e75-9D8B-8EFFBBFAC65B}", added.Sections["CameraDefinition.203"]["Guid"]);
            // General, 201, 202 and the single added section.
            Assert.Equal(4, added.Sections.Count);
            Assert.True(aircraft.HasEzDokCameraSection);

            aircraft.DeleteEzDokCameraSection();
            var deleted = new SimIniData(cfg, "");
            // Deleting leaves the other sections in their order.
            Assert.Equal(new[] { "General", "CameraDefinition.201", "CameraDefinition.202" }, deleted.Sections.Select(x => x.SectionName));
            Assert.False(aircraft.HasEzDokCameraSection);
        }
    }
}
