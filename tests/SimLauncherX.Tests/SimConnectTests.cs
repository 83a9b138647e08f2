using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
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

        /// <summary>
        /// A profile on the local FSX. The service takes it in InitializeAsync, which awaits Dispatcher.InvokeAsync:
        /// Mono's Dispatcher has no awaitable InvokeAsync, so the test hands it over the way that method does.
        /// </summary>
        private static SimConnectService NewService()
        {
            var service = new SimConnectService();
            var profile = new Profile { Sim = Simulator.FSX, SimSettings = new SimSettings(Simulator.FSX) };
            typeof(SimConnectService).GetField("profile", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(service, profile);
            return service;
        }

        // J25: connect, restart and disconnect, each told by a status message.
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
                Assert.Equal(new List<SimConnectStatuses> { SimConnectStatuses.Green, SimConnectStatuses.Red, SimConnectStatuses.Green, SimConnectStatuses.Red }, statuses);
                service.Dispose();
            });
        }

        /// <summary>Runs what is posted to the "UI thread" while the test waits for a state.</summary>
        private sealed class PumpContext : SynchronizationContext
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

                    try
                    {
                        item.Item1(item.Item2);
                    }
                    catch (MissingMethodException)
                    {
                        // Mono's DispatcherOperation cannot be awaited: the welcome text OnRecvOpen shows after the status.
                    }
                }
            }
        }
    }
}
