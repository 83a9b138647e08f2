/*
 * Shakes the G1000 panel and plays an engine start or stop sound when an EngineStartedMessage
 * arrives, and sends a G1000OnlyMessage on a double-click. The handler registered in the
 * constructor reads the G1000ViewModel from DataContext on each message, so it acts on whatever
 * view model is bound at that moment. It casts the message source to EngineParameters and needs
 * its ParentFlight.Aircraft before it does anything.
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
    public partial class G1000View : UserControl
    {
        /// <summary>
        /// Null while no DataContext is set, and a DataContext of another type throws on the cast.
        /// </summary>
        private G1000ViewModel Vm
        {
            get { return (G1000ViewModel)DataContext; }
        }

        public G1000View()
        {
            InitializeComponent();

            Messenger.Default.Register<EngineStartedMessage>(this, message =>
                {
                    var pe = (Model.EngineParameters)message.Source;

                    if (Vm != null && pe != null && pe.ParentFlight != null && pe.ParentFlight.Aircraft != null)
                    {
                        // True exactly when G1000ControlsFlight differs from IsUserAircraft, e.g.
                        // the G1000 controls the flight and the aircraft is not the user's, or it
                        // doesn't and the aircraft is the user's.
                        if ((Vm.G1000ControlsFlight && !pe.ParentFlight.Aircraft.IsUserAircraft) ||
                            (!Vm.G1000ControlsFlight && pe.ParentFlight.Aircraft.IsUserAircraft))
                        {
                            // Each 50 ms sweep from -5 to 5 auto-reverses, so one repeat takes 100
                            // ms and five repeats shake for about 500 ms.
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
                            if (Vm.G1000ControlsFlight)
                            {
                                // The wave file is looked up under the simulator path; Start picks
                                // the startup name, otherwise the shutdown name.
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
                                    catch {}
                                }
                            }
                        }
                    }
                });
        }

        private void G1000MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                Messenger.Default.Send(new G1000OnlyMessage(this));
                // Marking the event handled keeps the double-click from bubbling to parent
                // elements.
                e.Handled = true;
            }
        }
    }
}
