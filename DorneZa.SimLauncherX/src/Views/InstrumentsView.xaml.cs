/*
 * Shakes the instrument panel and plays an engine start or stop sound when an EngineStartedMessage
 * arrives, and sends an InstrumentsOnlyMessage on a double-click. The message handler is
 * registered once in the constructor and reads the InstrumentsViewModel from DataContext each
 * time. It checks the source EngineParameters' flight and aircraft before acting.
 */
using System;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.ViewModel;


namespace DorneZa.SimLauncherX.Views
{
    public partial class InstrumentsView : UserControl
    {
        private InstrumentsViewModel Vm
        {
            get { return (InstrumentsViewModel)DataContext; }
        }

        public InstrumentsView()
        {
            InitializeComponent();

            Messenger.Default.Register<EngineStartedMessage>(this, message =>
            {
                var pe = (Model.EngineParameters)message.Source;

                if (Vm != null && pe != null && pe.ParentFlight != null && pe.ParentFlight.Aircraft != null)
                {
                    // Shakes only when InstrumentsControlFlight differs from IsUserAircraft; the
                    // sound below also needs InstrumentsControlFlight, so it plays only for
                    // aircraft that are not the user's.
                    if ((Vm.InstrumentsControlFlight && !pe.ParentFlight.Aircraft.IsUserAircraft) ||
                        (!Vm.InstrumentsControlFlight && pe.ParentFlight.Aircraft.IsUserAircraft))
                    {
                        // Five repeats of a 50 ms sweep that auto-reverses give about 500 ms of
                        // movement between -5 and 5 on Y.
                        var shake = new DoubleAnimation
                        {
                            From = -5,
                            To = 5,
                            Duration = TimeSpan.FromMilliseconds(50),
                            RepeatBehavior = new RepeatBehavior(5),
                            AutoReverse = true
                        };
                        xShakeTransform.BeginAnimation(System.Windows.Media.TranslateTransform.YProperty, shake);

                        // Play start/stop sound
                        if (Vm.InstrumentsControlFlight)
                        {
                            // Start selects the startup wave name, otherwise the shutdown one,
                            // under the simulator path from ProfileService.
                            var soundFile = Path.Combine(ProfileService.SimPath, Path.Combine(@"SimObjects\Airplanes\beech_baron_58\sound", message.Start ? "xbaron_startup_left.wav" : "xbaron_shutdown_left.wav"));

                            if (File.Exists(soundFile))
                            {
                                var player = new System.Media.SoundPlayer();
                                player.SoundLocation = soundFile;
                                // Any exception from loading or playing is ignored.
                                try
                                {
                                    player.Load();
                                    player.Play();
                                }
                                catch { }
                            }
                        }
                    }
                }
            });
        }

        private void InstrumentsMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                Messenger.Default.Send(new InstrumentsOnlyMessage(this));
                // Marking the event handled keeps the double-click from bubbling to parent
                // elements.
                e.Handled = true;
            }
        }
    }
}
