/*
 * Lets the user set the time stored in the selected flight, push that time into a running
 * simulator, and hold the simulator clock on one minute. The constructor's Messenger registrations
 * keep SelectedFlight and IsConnected in step with the rest of the program, and a FlyNow message
 * ends the freeze. Sending the time takes two steps: the command removes any old temporary flight
 * file and asks the simulator to save a new one, then a polling timer waits for that file, writes
 * the selected flight's local time into it, saves it and asks the simulator to load it. Freezing
 * captures the simulator time once, and a 60-second timer keeps sending its minute back. Losing
 * the connection stops that timer and clears the freeze flag.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using System.IO;
using System.Windows.Threading;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class TimeViewModel : ViewModelBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly ISimConnectService simConnectService;
        private readonly IProfileService profileService;

        /// <summary>
        /// Polls every SimTimeTimerInterval seconds for the temporary flight; a const may be used
        /// before its declaration, so the initializer already sees the value 2.
        /// </summary>
        private DispatcherTimer simTimeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(SimTimeTimerInterval) };
        private const int SimTimeTimerInterval = 2;
        /// <summary>
        /// Seconds since polling began, counted in steps of SimTimeTimerInterval; it is reset to 0
        /// when polling starts and each time it stops.
        /// </summary>
        private int simTimeTimerElapsedSeconds = 0;
        /// <summary>
        /// With a 2-second interval, ticks at 2, 4, 6, 8 and 10 seconds look for the file, and the
        /// tick that reaches 12 (&gt; 10) stops polling, so the wait is five checks.
        /// </summary>
        private const int SimTimeTimerMaxWaitTimeInSeconds = 10;

        public const string SelectedFlightPropertyName = "SelectedFlight";
        private Flight selectedFlight = null;

        public const string IsConnectedPropertyName = "IsConnected";
        private bool isConnected;

        /// <summary>
        /// Runs only while FreezeSimulatorTime is true, once a minute.
        /// </summary>
        private DispatcherTimer freezeTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(60) };
        /// <summary>
        /// Captured once when the freeze is switched on; only its Minute field is ever sent.
        /// </summary>
        private DateTime freezeTime;
        public const string FreezeSimulatorTimePropertyName = "FreezeSimulatorTime";
        private bool freezeSimulatorTime;

        private RelayCommand resetPositionCommand;
        private RelayCommand resetTimeToLocalTimeCommand;
        private RelayCommand resetTimeToSystemTimeCommand;
        private RelayCommand setTimeToSimulatorTimeCommand;
        private RelayCommand sendTimeToSimulatorCommand;

        public TimeViewModel(ISimConnectService simConnectService, IProfileService profileService)
        {
            // Services
            this.simConnectService = simConnectService;
            this.profileService = profileService;
            
            // Register messages
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                // A recreated database drops the selection, which also disables every command
                // below through its can-execute check.
                SelectedFlight = null;
            });
            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                SelectedFlight = message.NewFlight;
            });
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
            {
                // Goes through the IsConnected setter, so a disconnect stops the freeze and raises
                // a change notification.
                IsConnected = message.SimStatus != SimConnectStatuses.Red;
            });
            Messenger.Default.Register<FlyNowMessage>(this, (message) =>
            {
                // Goes through the setter, so nothing happens if the freeze is already off or the
                // service status is Red.
                FreezeSimulatorTime = false;
            });

            // Subscribe to timer events
            simTimeTimer.Tick += SimTimeTimerTick;
            // Both timers are only wired up here; they start from SendTimeToSimulatorCommand and
            // FreezeSimulatorTime.
            freezeTimer.Tick += FreezeTimerTick;
        }

        public Flight SelectedFlight
        {
            get
            {
                return selectedFlight;
            }
            set
            {
                // There is no equality check, so notifications fire even when the same flight is
                // assigned again, as happens after ResetPositionCommand.
                RaisePropertyChanging(SelectedFlightPropertyName);
                selectedFlight = value;
                RaisePropertyChanged(SelectedFlightPropertyName);
            }
        }

        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                // An unchanged value returns early, so repeated status messages with the same
                // colour cause no notifications.
                if (isConnected == value)
                {
                    return;
                }
                RaisePropertyChanging(IsConnectedPropertyName);
                isConnected = value;
                // The freeze flag is written through the field, not the setter, so it is cleared
                // even when the setter's Red-status guard would reject the change; both
                // notifications are still raised.
                if (!isConnected)
                {
                    freezeTimer.Stop();
                    if (freezeSimulatorTime)
                    {
                        RaisePropertyChanging(FreezeSimulatorTimePropertyName);
                        freezeSimulatorTime = false;
                        RaisePropertyChanged(FreezeSimulatorTimePropertyName);
                    }
                }
                RaisePropertyChanged(IsConnectedPropertyName);
            }
        }

        public bool FreezeSimulatorTime
        {
            get
            {
                return freezeSimulatorTime;
            }
            set
            {
                // An unchanged value, a missing service or a Red status leaves the flag and the
                // timer untouched and raises no notifications; the guard reads the service status,
                // not IsConnected.
                if (freezeSimulatorTime == value || simConnectService == null || simConnectService.Status == SimConnectStatuses.Red)
                {
                    return;
                }
                RaisePropertyChanging(FreezeSimulatorTimePropertyName);
                freezeSimulatorTime = value;
                if (freezeSimulatorTime)
                {
                    // The time is read once here; each later tick resends this same minute instead
                    // of reading the simulator again.
                    freezeTime = simConnectService.UserAircraft.FlightData.SimTime;
                    freezeTimer.Start();
                }
                else
                {
                    freezeTimer.Stop();
                }
                RaisePropertyChanged(FreezeSimulatorTimePropertyName);
            }
        }

        public RelayCommand ResetPositionCommand
        {
            get
            {
                return resetPositionCommand
                    ?? (resetPositionCommand = new RelayCommand(() =>
                    {
                        // Clears the aircraft's flight data, then broadcasts the same flight as
                        // both old and new, so listeners reload it; this class's own handler
                        // assigns it back to SelectedFlight.
                        selectedFlight.Aircraft.ResetFlightData();

                        Messenger.Default.Send<FlightChangedMessage>(new FlightChangedMessage(selectedFlight, selectedFlight));
                    },
                    () =>
                    {
                        return (selectedFlight != null);
                    }));
            }
        }

        public RelayCommand ResetTimeToLocalTimeCommand
        {
            get
            {
                return resetTimeToLocalTimeCommand
                    ?? (resetTimeToLocalTimeCommand = new RelayCommand(() =>
                    {
                        // Writes the current UTC clock reading into UtcDateTime with its kind
                        // changed to Unspecified.
                        selectedFlight.Aircraft.FlightData.DateTimeLocation.UtcDateTime = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Unspecified);
                    },
                    () =>
                    {
                        return (selectedFlight != null);
                    }));
            }
        }

        public RelayCommand ResetTimeToSystemTimeCommand
        {
            get
            {
                return resetTimeToSystemTimeCommand
                    ?? (resetTimeToSystemTimeCommand = new RelayCommand(() =>
                    {
                        // Writes the current local clock reading into LocalDateTime with its kind
                        // changed to Unspecified.
                        selectedFlight.Aircraft.FlightData.DateTimeLocation.LocalDateTime = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);
                    },
                    () =>
                    {
                        return (selectedFlight != null);
                    }));
            }
        }

        public RelayCommand SetTimeToSimulatorTimeCommand
        {
            get
            {
                return setTimeToSimulatorTimeCommand
                    ?? (setTimeToSimulatorTimeCommand = new RelayCommand(() =>
                    {
                        // Copies the time the simulator reports for the user aircraft into the
                        // flight's UtcDateTime.
                        selectedFlight.Aircraft.FlightData.DateTimeLocation.UtcDateTime = DateTime.SpecifyKind(simConnectService.UserAircraft.FlightData.SimTime, DateTimeKind.Unspecified);
                    },
                    () =>
                    {
                        // Requires a Green status, which is stricter than the non-Red check that
                        // IsConnected uses.
                        return (selectedFlight != null && simConnectService.Status == SimConnectStatuses.Green);
                    }));
            }
        }

        public RelayCommand SendTimeToSimulatorCommand
        {
            get
            {
                return sendTimeToSimulatorCommand
                    ?? (sendTimeToSimulatorCommand = new RelayCommand(async () =>
                    {
                        // Save a temporary flight
                        string temporaryFlightFilePath = Path.Combine(profileService.CurrentProfile.FlightsPath, "SimLauncherX_Temp_4.fxml");
                        // Deleting first means a file found later by the tick comes from this
                        // save; a failed delete is only logged at Trace level, and the save still
                        // goes ahead.
                        if (File.Exists(temporaryFlightFilePath))
                        {
                            try
                            {
                                File.Delete(temporaryFlightFilePath);
                            }
                            catch (Exception ex)
                            {
                                logger.Trace(string.Format("Unable to delete file: {0}", temporaryFlightFilePath), ex);
                            }
                        }
                        // The file may appear only after the await finishes, so its arrival is
                        // detected by polling rather than assumed here.
                        await simConnectService.FlightSaveAsync(temporaryFlightFilePath);

                        simTimeTimerElapsedSeconds = 0;
                        simTimeTimer.Start();
                    },
                    () =>
                    {
                        return (selectedFlight != null && simConnectService.Status == SimConnectStatuses.Green);
                    }));
            }
        }

        /// <summary>
        /// Each tick checks for the saved file until the wait limit is passed; async void lets it
        /// await the load as a timer event handler.
        /// </summary>
        private async void SimTimeTimerTick(object sender, EventArgs e)
        {
            // Count time
            simTimeTimerElapsedSeconds += SimTimeTimerInterval;
            
            // We couldn't find the saved flight in time, so stop waiting and exit this function
            if(simTimeTimerElapsedSeconds > SimTimeTimerMaxWaitTimeInSeconds)
            {
                // Resetting here leaves the counter at 0 for the next SendTimeToSimulatorCommand.
                simTimeTimerElapsedSeconds = 0;
                simTimeTimer.Stop();
                return;
            }

            // Wait for the simulator to save the temporary flight
            string temporaryFlightFilePath = Path.Combine(profileService.CurrentProfile.FlightsPath, "SimLauncherX_Temp_4.fxml");
            // If the file is not there yet, this tick does nothing and the next one checks again.
            if (File.Exists(temporaryFlightFilePath))
            {
                Flight temporaryFlight = new Flight(profileService.CurrentProfile, temporaryFlightFilePath);
                // If the file does not parse, has no aircraft, or nothing is selected, polling
                // goes on and the file is read again on every tick until the limit.
                if(temporaryFlight.Loaded && temporaryFlight.Aircraft != null && selectedFlight != null)
                {
                    // Set time to selected flight time
                    temporaryFlight.Aircraft.FlightData.DateTimeLocation.LocalDateTime = selectedFlight.Aircraft.FlightData.DateTimeLocation.LocalDateTime;
                    // The edited temporary flight is written back to the same path before it is
                    // loaded.
                    temporaryFlight.Save(true);

                    // Stop the timer before the load, so later ticks do not repeat it while the
                    // simulator loads the flight.
                    simTimeTimerElapsedSeconds = 0;
                    simTimeTimer.Stop();

                    // Load the temporary flight
                    await simConnectService.FlightLoadAsync(temporaryFlight);
                }
            };
        }

        private void FreezeTimerTick(object sender, EventArgs e)
        {
            // Prevent the simulator from changing the time by repeatedly sending the minutes of the frozen time
            if (simConnectService != null)
            {
                // Sends the frozen minute as an unsigned value without awaiting the call; hours
                // and seconds are not sent.
                simConnectService.TransmitEventAsync(EVENTS.ZULU_MINUTES_SET, (uint)freezeTime.Minute, "", false);
            }
        }
    }
}
