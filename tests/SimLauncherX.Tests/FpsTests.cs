using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.Utilities;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace SimLauncherX.Tests
{
    /// <summary>
    /// The FPS measurement: its CSV files and buckets through FpsViewModel's own code, and SimProcess on a process
    /// of this machine. The view model's constructor cannot run under Mono (its trail of map lines is a WPF shape, whose
    /// type Mono's WindowsBase cannot load): its code runs on an instance made without it, with the fields the
    /// constructor's initialisers set.
    /// </summary>
    public class FpsTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fpstests" + Guid.NewGuid().ToString("N"));
        private readonly int interval = Settings.Default.FpsInterval;

        static FpsTests()
        {
            // Mono's Dispatcher lacks the idle BeginInvoke the Messenger's clean-up asks for.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
        }

        public FpsTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
            Settings.Default.FpsInterval = interval;
            Settings.Default.Save();
            Directory.Delete(folder, true);
        }

        private static FpsViewModel NewViewModel()
        {
            var vm = (FpsViewModel)FormatterServices.GetUninitializedObject(typeof(FpsViewModel));
            Set(vm, "fpsPoints", new ObservableCollection<FpsRecord>());
            Set(vm, "fpsBuckets", new ObservableCollection<FpsBucket>());
            Set(vm, "fpsColorRecords", new ObservableCollection<FpsColorRecord>());
            Set(vm, "redRecord", new FpsColorRecord { Color = "Red" });
            Set(vm, "orangeRecord", new FpsColorRecord { Color = "Orange" });
            Set(vm, "greenRecord", new FpsColorRecord { Color = "Green" });
            Set(vm, "meterRed", 12.0);
            Set(vm, "meterGreen", 27.0);
            Set(vm, "target", 30.0);
            return vm;
        }

        private static void Set(object target, string field, object value)
        {
            typeof(FpsViewModel).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        private static void Call(object target, string method, params object[] args)
        {
            typeof(FpsViewModel).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(x => x.GetType()).ToArray(), null)
                .Invoke(target, args);
        }

        // A measurement saved as CSV (one row a sample, the annotation only where there is one, no location as zeros) is
        // what loading that file gives, and the interval is taken from the last two samples.
        [Fact]
        public void MeasurementSavedToCsvIsLoadedBack()
        {
            var vm = NewViewModel();
            vm.FpsPoints.Add(new FpsRecord { Time = 0.5, Fps = 31.2, VirtualMemory = 2048.25, CpuUsage = 40.5, GpuLoad = 75, GpuMemoryLoad = 20,
                Location = new GeoLocation(52.308601, 4.763889, 1000), Heading = 270, GroundSpeed = 140, Annotation = "Take-off" });
            vm.FpsPoints.Add(new FpsRecord { Time = 1.0, Fps = 18.7, VirtualMemory = 2050.5, CpuUsage = 60, Heading = 90, GroundSpeed = 0 });
            string file = Path.Combine(folder, "fps.csv");
            Call(vm, "SaveToCsv", file);

            var lines = File.ReadAllLines(file);
            Assert.Equal(2, lines.Length);
            Assert.Equal(12, lines[0].Split(',').Length);
            Assert.Equal("1.0,18.7,2050.50,60.0,0.0,0.0,0,0,0,90,0", lines[1]);

            var loaded = NewViewModel();
            Call(loaded, "LoadFromCsv", file);
            Assert.Equal(2, loaded.FpsPoints.Count);
            var first = loaded.FpsPoints[0];
            Assert.Equal(new[] { 0.5, 31.2, 2048.25, 40.5, 75, 20, 270, 140 },
                new[] { first.Time, first.Fps, first.VirtualMemory, first.CpuUsage, first.GpuLoad, first.GpuMemoryLoad, first.Heading, first.GroundSpeed });
            Assert.Equal(52.308601, first.Location.Latitude, 6);
            Assert.Equal(4.763889, first.Location.Longitude, 6);
            Assert.Equal(1000, first.Location.Altitude, 1);
            Assert.Equal("Take-off", first.Annotation);
            Assert.Null(loaded.FpsPoints[1].Annotation);
            Assert.True(loaded.FpsPoints[1].Location.IsZero());
            Assert.Equal(500, loaded.Interval);
            Assert.Equal(31.2, loaded.Maximum);
        }

        // The short form: time and FPS, and an annotation as a third field. Rows without a positive time and FPS are
        // dropped (a header or a non-numeric row reads as 0); a file of only such rows loads nothing and tells the user so.
        [Fact]
        public void TwoColumnCsvGivesTimeFpsAndAnnotation()
        {
            string file = Path.Combine(folder, "short.csv");
            File.WriteAllLines(file, new[] { "Time,FPS", "1.0,30", "2.0,25.5,Clouds", "0,40", "3.0,0", "x,y" });
            var vm = NewViewModel();
            Call(vm, "LoadFromCsv", file);
            Assert.Equal(new[] { 1.0, 2.0 }, vm.FpsPoints.Select(x => x.Time));
            Assert.Equal(new[] { 30, 25.5 }, vm.FpsPoints.Select(x => x.Fps));
            Assert.Equal(new[] { null, "Clouds" }, vm.FpsPoints.Select(x => x.Annotation));
            Assert.Equal(1000, vm.Interval);

            string alert = null;
            Messenger.Default.Register<AlertMessage>(this, m => alert = m.Message);
            File.WriteAllLines(file, new[] { "0,30", "1.0" });
            vm = NewViewModel();
            Call(vm, "LoadFromCsv", file);
            Assert.Empty(vm.FpsPoints);
            Assert.Equal("No FPS measurement points found in " + file, alert);
        }

        // Buckets of a whole measurement run from 0 to 5 above the larger of the peak and the target; a new sample adds
        // buckets up to 5 above its own rate. The colour bands share the samples by the red and green limits.
        [Fact]
        public void BucketsAreCountedFromTheRecords()
        {
            var vm = NewViewModel();
            foreach (double fps in new[] { 29.6, 30.2, 12.0, 45.4 })
            {
                vm.FpsPoints.Add(new FpsRecord { Fps = fps });
            }
            Call(vm, "UpdateFpsBuckets", vm.FpsPoints);

            Assert.Equal(Enumerable.Range(0, 51), vm.FpsBuckets.Select(x => x.Fps));
            Assert.Equal(2, vm.FpsBuckets[30].Count);
            Assert.Equal(1, vm.FpsBuckets[12].Count);
            Assert.Equal(1, vm.FpsBuckets[45].Count);
            Assert.Equal(50, vm.FpsBuckets[30].Percentage);
            Assert.Equal(new[] { "Red", "Orange", "Green" }, vm.FpsColorRecords.Select(x => x.Color));
            Assert.Equal(new[] { 25.0, 0, 75 }, vm.FpsColorRecords.Select(x => x.Percentage));
            Assert.Equal(12, vm.Fps80);

            var sample = new FpsRecord { Fps = 60.4 };
            vm.FpsPoints.Add(sample);
            Call(vm, "UpdateFpsBuckets", sample);
            Assert.Equal(66, vm.FpsBuckets.Count);
            Assert.Equal(1, vm.FpsBuckets[60].Count);
            Assert.Equal(20, vm.FpsBuckets[60].Percentage);
            Assert.Equal(80, vm.FpsColorRecords[2].Percentage);
        }

        // An interval chosen before a measurement is the one its samples are taken at.
        [Fact]
        public void AnIntervalChosenBeforeTheStartIsTheMeasurementsTimer()
        {
            var vm = NewViewModel();
            var timer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(interval) };
            Set(vm, "fpsTimer", timer);
            Set(vm, "simConnectService", FormatterServices.GetUninitializedObject(typeof(DorneZa.SimLauncherX.Model.Services.SimConnectService)));
            Set(vm, "isConnected", true);
            vm.Interval = interval * 2;
            vm.StartCommand.Execute(null);
            timer.Stop();
            Assert.Equal(TimeSpan.FromMilliseconds(interval * 2), timer.Interval);
        }

        // The local metrics of a process of this machine (the tests' own, kept busy): memory, CPU use from the second
        // sample on, no GPU (the hardware monitor finds none); Stop clears the memory figures.
        [Fact]
        public async Task SimProcessMeasuresAProcessOfThisMachine()
        {
            var simProcess = new SimProcess(Process.GetCurrentProcess());
            await simProcess.Update();
            Assert.True(simProcess.WorkingSet > 0);
            Assert.True(simProcess.VirtualMemory >= simProcess.WorkingSet);
            Assert.Equal(0, simProcess.CpuUsage);
            Assert.Matches(@"^\(\d+\) [01]{12}$", simProcess.AffinityMask);

            var busy = DateTime.Now;
            while ((DateTime.Now - busy).TotalMilliseconds < 500)
            {
            }
            await simProcess.Update();
            Assert.InRange(simProcess.CpuUsage, 100.0 / Environment.ProcessorCount / 2, 100);
            Assert.False(simProcess.IsNvidiaGpu);
            Assert.Equal(0, simProcess.GpuLoad);

            simProcess.Stop();
            Assert.Equal(0, simProcess.VirtualMemory);
            Assert.Equal("(0) 00000000", simProcess.AffinityMask);
        }
    }
}
