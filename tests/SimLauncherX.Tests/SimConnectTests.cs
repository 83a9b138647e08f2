using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.Utilities;
using Xunit;

namespace SimLauncherX.Tests
{
    // DispatcherHelper and the messenger are static: these tests run apart from the others.
    [CollectionDefinition("SimConnect", DisableParallelization = true)]
    public class SimConnectCollection
    {
    }

    /// <summary>
    /// SimConnectService on the SimConnect stand-in. A thread of the test plays the UI thread: DispatcherHelper's
    /// dispatcher and the synchronization context the stand-in hands its messages to.
    /// </summary>
    [Collection("SimConnect")]
    public class SimConnectTests : IDisposable
    {
        private readonly List<SimConnectStatuses> statuses = new List<SimConnectStatuses>();

        public SimConnectTests()
        {
            // MVVM Light schedules its messenger clean-up through a Dispatcher call Mono lacks.
            typeof(Messenger).GetField("_isCleanupRegistered", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Messenger.Default, true);
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, m => statuses.Add(m.SimStatus));
        }

        public void Dispose()
        {
            Messenger.Default.Unregister(this);
        }

        private static void OnUiThread(Action<PumpContext> test)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                var ui = new PumpContext();
                SynchronizationContext.SetSynchronizationContext(ui);
                DispatcherHelper.Reset();
                DispatcherHelper.Initialize();
                try
                {
                    test(ui);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    DispatcherHelper.Reset();
                }
            });
            thread.Start();
            thread.Join();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>A service initialised, as the program does, with a profile on the local FSX.</summary>
        private static SimConnectService NewService()
        {
            var service = new SimConnectService();
            service.InitializeAsync(new Profile { Sim = Simulator.FSX, SimSettings = new SimSettings(Simulator.FSX) }).Wait();
            return service;
        }

        /// <summary>A connected service whose user aircraft the simulator has reported (an empty database: no variation).</summary>
        internal static void Connected(Action<PumpContext, SimConnectService> test)
        {
            SimLauncherDatabase.SetConnectionString("Data Source=" + Path.Combine(DatabaseTests.NewFolder(), "SimLauncherX.FSX.sdf"));
            OnUiThread(ui =>
            {
                DatabaseService.GetContext().GetSchemaHandler().CreateDatabase();
                SimConnectService service = NewService();
                service.Start();
                ui.PumpUntil(() => service.UserAircraft != null);
                test(ui, service);
                service.Dispose();
            });
        }

        // Connect, restart and disconnect, each told by a status message.
        [Fact]
        public void StartConnectsRestartReconnectsStopDisconnects()
        {
            OnUiThread(ui =>
            {
                SimConnectService service = NewService();
                service.Start();
                ui.PumpUntil(() => service.Status == SimConnectStatuses.Green);
                Assert.True(service.IsConnected);

                service.Restart(false);
                Assert.Equal(SimConnectStatuses.Red, service.Status);
                ui.PumpUntil(() => service.Status == SimConnectStatuses.Green);

                service.Stop();
                Assert.False(service.IsConnected);
                Assert.Equal(new List<SimConnectStatuses> { SimConnectStatuses.Red, SimConnectStatuses.Green, SimConnectStatuses.Red, SimConnectStatuses.Green, SimConnectStatuses.Red }, statuses);
                service.Dispose();
            });
        }

        // COM1 goes out as the BCD the simulator reads (0x1830 for 118.30); the aircraft's radio stack reads it back.
        [Fact]
        public void TuningCom1IsReadBackFromTheSimulator()
        {
            Connected((ui, service) =>
            {
                service.TuneRadioAsync(RadioType.Com1, 118.30).Wait();
                ui.PumpUntil(() => Math.Abs(service.UserAircraft.Systems.Com1 - 118.30) < 0.001);
            });
        }

        // Moving the aircraft to a placemark: the simulator then reports that position, altitude and heading.
        [Fact]
        public void SettingAPositionIsWhatTheSimulatorReports()
        {
            Connected((ui, service) =>
            {
                service.SetPositionAsync(new Placemark(new GeoLocation(52.3, 4.76, 150), "EHAM", "Schiphol") { Heading = 240 }).Wait();
                ui.PumpUntil(() => Math.Abs(service.UserAircraft.FlightData.DateTimeLocation.Location.Latitude - 52.3) < 1e-6);
                Assert.Equal(4.76, service.UserAircraft.FlightData.DateTimeLocation.Location.Longitude, 6);
                Assert.Equal(150, service.UserAircraft.FlightData.DateTimeLocation.Location.Altitude, 3);
                Assert.Equal(240, service.UserAircraft.FlightData.Heading, 3);
            });
        }

        // With the simulator time frozen, each tick of the freeze sends the simulator's minute of that moment back.
        [Fact]
        public void FrozenSimulatorTimeGetsItsMinuteBackAtEachTick()
        {
            Connected((ui, service) =>
            {
                // The simulator's time is not the clock of this machine.
                int frozen = (DateTime.UtcNow.Minute + 20) % 60;
                service.TransmitEventAsync(EVENTS.ZULU_MINUTES_SET, (uint)frozen).Wait();
                ui.PumpUntil(() => service.UserAircraft.FlightData.SimTime.Minute == frozen);
                var time = new TimeViewModel(service, null) { FreezeSimulatorTime = true };
                try
                {
                    service.TransmitEventAsync(EVENTS.ZULU_MINUTES_SET, (uint)(frozen + 10) % 60).Wait();
                    ui.PumpUntil(() => service.UserAircraft.FlightData.SimTime.Minute != frozen);
                    typeof(TimeViewModel).GetMethod("FreezeTimerTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(time, new object[] { null, EventArgs.Empty });
                    ui.PumpUntil(() => service.UserAircraft.FlightData.SimTime.Minute == frozen);
                }
                finally
                {
                    time.FreezeSimulatorTime = false;
                    Messenger.Default.Unregister(time);
                }
            });
        }

        /// <summary>Runs what is posted to the "UI thread" while the test waits for a state.</summary>
        internal sealed class PumpContext : SynchronizationContext
        {
            private readonly BlockingCollection<Tuple<SendOrPostCallback, object>> queue = new BlockingCollection<Tuple<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add(Tuple.Create(d, state));
            }

            public void PumpUntil(Func<bool> done)
            {
                DateTime until = DateTime.Now.AddSeconds(5);
                Tuple<SendOrPostCallback, object> item;
                while (!done())
                {
                    Assert.True(DateTime.Now < until, "timed out");
                    if (!queue.TryTake(out item, 50))
                    {
                        continue;
                    }

                    item.Item1(item.Item2);
                }
            }
        }
    }
}
