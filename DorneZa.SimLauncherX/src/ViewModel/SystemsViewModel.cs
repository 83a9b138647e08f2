/*
 * Edits the systems, engine settings and failure switches of one aircraft in one of two modes
 * chosen by SystemsControlFlight. In flight mode it binds to the current flight's aircraft from
 * the flight service and writes edits back into that aircraft. In simulator mode it shows copies
 * of the SimConnect user aircraft, refreshed on a four-second DispatcherTimer, and sends edits to
 * the simulator. Messenger handlers registered in the constructor keep the selected aircraft,
 * connection flag and timer in step with the mode. Three flags coordinate the paths: settingData
 * stops loads from being echoed back, while sendingData and settingSimConnectStatus make a timer
 * refresh skip its turn.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// Every setter wraps its field write in ViewModelBase's RaisePropertyChanging and
    /// RaisePropertyChanged, so bindings are told before and after the value changes.
    /// </summary>
    public class SystemsViewModel : ViewModelBase
    {
        /// <summary>
        /// The <see cref="SelectedAircraft" /> property's name.
        /// </summary>
        public const string SelectedAircraftPropertyName = "SelectedAircraft";

        /// <summary>
        /// Null when there is no current flight or user aircraft, or after a
        /// RecreatingDatabaseMessage.
        /// </summary>
        private Aircraft selectedAircraft;

        /// <summary>
        /// Sets and gets the SelectedAircraft property.
        /// </summary>
        public Aircraft SelectedAircraft
        {
            get
            {
                return selectedAircraft;
            }
            set
            {
                // This setter has no equality guard, so assigning the same aircraft still raises
                // both notifications and recomputes IsInDatabase.
                RaisePropertyChanging(SelectedAircraftPropertyName);
                selectedAircraft = value;
                // A null aircraft counts as in the database: null gives true, and an aircraft
                // whose IsInDatabase is false gives false.
                IsInDatabase = selectedAircraft?.IsInDatabase ?? true;
                RaisePropertyChanged(SelectedAircraftPropertyName);
            }
        }

        /// <summary>
        /// Four-second period. The timer starts stopped and runs only in simulator mode while
        /// connected; each tick calls SetSimulatorData through the handler attached at the end of
        /// the constructor.
        /// </summary>
        private DispatcherTimer systemsTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 4) };
        private bool isInDatabase = true;

        /// <summary>
        /// The <see cref="IsInDatabase" /> property's name.
        /// </summary>
        public const string IsInDatabasePropertyName = "IsInDatabase";

        /// <summary>
        /// Sets and gets the IsInDatabase property.
        /// </summary>
        public bool IsInDatabase
        {
            get
            {
                return isInDatabase;
            }
            set
            {
                // The equality guard keeps repeated assignments of the same value from raising
                // notifications.
                if (isInDatabase == value)
                    return;
                RaisePropertyChanging(IsInDatabasePropertyName);
                isInDatabase = value;
                RaisePropertyChanged(IsInDatabasePropertyName);
            }
        }

        /// <summary>
        /// In simulator mode this is true only when the SimConnect status is Green. SetFlightData
        /// forces it true in flight mode, and SetSimulatorData drops it to false while it replaces
        /// the data.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// The <see cref="IsConnected" /> property's name.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";

        /// <summary>
        /// Sets and gets the IsConnected property.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                if (isConnected == value)
                    return;
                RaisePropertyChanging(IsConnectedPropertyName);
                isConnected = value;
                RaisePropertyChanged(IsConnectedPropertyName);
            }
        }

        /// <summary>
        /// The initial true is overwritten in the constructor by the value saved in Settings.
        /// </summary>
        private bool systemsControlFlight = true;

        /// <summary>
        /// The <see cref="SystemsControlFlight" /> property's name.
        /// </summary>
        public const string SystemsControlFlightPropertyName = "SystemsControlFlight";

        /// <summary>
        /// Sets and gets the SystemsControlFlight property.
        /// </summary>
        public bool SystemsControlFlight
        {
            get
            {
                return systemsControlFlight;
            }
            set
            {
                // No equality guard: assigning the current value again reruns the whole mode
                // switch, reloads the data and saves the setting.
                RaisePropertyChanging(SystemsControlFlightPropertyName);
                systemsControlFlight = value;
                if (!systemsControlFlight)
                {
                    // Any exception while entering simulator mode is swallowed, so the setting is
                    // still saved and the change notification still fires.
                    try
                    {
                        // Only a Green status counts as connected; a null service counts as
                        // disconnected.
                        IsConnected = simConnectService != null && simConnectService.Status == SimConnectStatuses.Green;
                        SelectedAircraft = simConnectService?.UserAircraft;
                        // Loads the user aircraft at once instead of waiting up to four seconds
                        // for the first tick. It does nothing if a send or status update is in
                        // progress.
                        SetSimulatorData(this, new EventArgs());
                        if (isConnected && !systemsTimer.IsEnabled)
                        {
                            logger.Trace("Systems control simulator; starting systems timer");
                            // The timer is started only when connected. A later
                            // SimConnectStatusChangedMessage starts it if the connection comes up.
                            systemsTimer.Start();
                        }
                    }
                    catch (Exception) { }
                }
                else
                {
                    // Stopping the timer in flight mode keeps ticks from overwriting the flight
                    // aircraft's data with simulator copies.
                    if (systemsTimer.IsEnabled)
                    {
                        logger.Trace("Systems control flight; stopping systems timer");
                        systemsTimer.Stop();
                    }
                    // A null flight service or a null current flight both leave no aircraft
                    // selected.
                    SelectedAircraft = flightService != null && flightService.CurrentFlight != null ? flightService.CurrentFlight.Aircraft : null;
                    SetFlightData();
                }
                // Saved on every assignment, including the one made from the constructor.
                Settings.Default.SystemsControlFlight = systemsControlFlight;
                Settings.Default.Save();
                RaisePropertyChanged(SystemsControlFlightPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Systems" /> property's name.
        /// </summary>
        public const string SystemsPropertyName = "Systems";

        /// <summary>
        /// Lock object taken only by SetSimulatorData.
        /// </summary>
        private object sync;
        private AircraftSystemsStatus systems;

        /// <summary>
        /// Sets and gets the Systems property.
        /// </summary>
        public AircraftSystemsStatus Systems
        {
            get
            {
                return systems;
            }
            set
            {
                RaisePropertyChanging(SystemsPropertyName);
                systems = value;
                // While settingData is true the assignment is a load, not a user edit, so nothing
                // is sent or written back.
                if (!settingData)
                {
                    if (!systemsControlFlight)
                    {
                        // The Task returned by SendSimulatorData is not awaited here, so the
                        // setter returns before the send completes.
                        if (isConnected)
                            SendSimulatorData();
                    }
                    else 
                    {
                        // SetFlightData hands out the aircraft's own Systems object, so edits
                        // inside it already reach the aircraft. This line covers replacing the
                        // whole object.
                        if (selectedAircraft != null)
                            selectedAircraft.Systems = systems;
                    }
                }
                RaisePropertyChanged(SystemsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="EngineSettings" /> property's name.
        /// </summary>
        public const string EngineSettingsPropertyName = "EngineSettings";

        /// <summary>
        /// Holds the aircraft's own list in flight mode and a copy from CloneEngineSettings in
        /// simulator mode.
        /// </summary>
        private IList<EngineParameters> engineSettings;

        /// <summary>
        /// Sets and gets the EngineSettings property.
        /// </summary>
        public IList<EngineParameters> EngineSettings
        {
            get
            {
                return engineSettings;
            }
            set
            {
                RaisePropertyChanging(EngineSettingsPropertyName);
                engineSettings = value;
                // Follows the same routing as Systems: a user edit is sent to the simulator in
                // simulator mode, or stored on the aircraft in flight mode.
                if (!settingData)
                {
                    if (!systemsControlFlight)
                    {
                        if (isConnected)
                            SendSimulatorData();
                    }
                    else
                    {
                        if (selectedAircraft != null)
                            selectedAircraft.EngineSettings = engineSettings;
                    }
                }
                RaisePropertyChanged(EngineSettingsPropertyName);
            }
        }
        
        /// <summary>
        /// The <see cref="VacuumFailure" /> property's name.
        /// </summary>
        public const string VacuumFailurePropertyName = "VacuumFailure";

        private bool vacuumFailure;

        /// <summary>
        /// Sets and gets the VacuumFailure property.
        /// </summary>
        public bool VacuumFailure
        {
            get
            {
                return vacuumFailure;
            }
            set
            {
                // Each failure setter follows the same pattern: guard on change, store the flag,
                // then send one toggle event with data 0. The simulator's failure state is never
                // read back, so this flag records only how often it was toggled from here.
                if (vacuumFailure == value)
                    return;
                RaisePropertyChanging(VacuumFailurePropertyName);
                vacuumFailure = value;
                // The send is not awaited, and the simConnectService field is used as is.
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_VACUUM_FAILURE, 0);
                RaisePropertyChanged(VacuumFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="ElectricsFailure" /> property's name.
        /// </summary>
        public const string ElectricsFailurePropertyName = "ElectricsFailure";

        private bool electricsFailure;

        /// <summary>
        /// Sets and gets the ElectricsFailure property.
        /// </summary>
        public bool ElectricsFailure
        {
            get
            {
                return electricsFailure;
            }
            set
            {
                if (electricsFailure == value)
                    return;
                RaisePropertyChanging(ElectricsFailurePropertyName);
                electricsFailure = value;
                // Sending one toggle event per change keeps the flag and the event count in step.
                // A value that is set again and matches the current flag sends nothing.
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_ELECTRICAL_FAILURE, 0);
                RaisePropertyChanged(ElectricsFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PitotFailure" /> property's name.
        /// </summary>
        public const string PitotFailurePropertyName = "PitotFailure";

        private bool pitotFailure;

        /// <summary>
        /// Sets and gets the PitotFailure property.
        /// </summary>
        public bool PitotFailure
        {
            get
            {
                return pitotFailure;
            }
            set
            {
                if (pitotFailure == value)
                    return;
                RaisePropertyChanging(PitotFailurePropertyName);
                pitotFailure = value;
                // A blocked pitot is modelled as one more toggle flag, with the same guard and
                // event pattern as the other failures.
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_PITOT_BLOCKAGE, 0);
                RaisePropertyChanged(PitotFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="StaticPortFailure" /> property's name.
        /// </summary>
        public const string StaticPortFailurePropertyName = "StaticPortFailure";

        private bool staticPortFailure;

        /// <summary>
        /// Sets and gets the StaticPortFailure property.
        /// </summary>
        public bool StaticPortFailure
        {
            get
            {
                return staticPortFailure;
            }
            set
            {
                if (staticPortFailure == value)
                    return;
                RaisePropertyChanging(StaticPortFailurePropertyName);
                staticPortFailure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_STATIC_PORT_BLOCKAGE, 0);
                RaisePropertyChanged(StaticPortFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="HydraulicsFailure" /> property's name.
        /// </summary>
        public const string HydraulicsFailurePropertyName = "HydraulicsFailure";

        private bool hydraulicsFailure;

        /// <summary>
        /// Sets and gets the HydraulicsFailure property.
        /// </summary>
        public bool HydraulicsFailure
        {
            get
            {
                return hydraulicsFailure;
            }
            set
            {
                if (hydraulicsFailure == value)
                    return;
                RaisePropertyChanging(HydraulicsFailurePropertyName);
                hydraulicsFailure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_HYDRAULIC_FAILURE, 0);
                RaisePropertyChanged(HydraulicsFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="BrakesFailure" /> property's name.
        /// </summary>
        public const string BrakesFailurePropertyName = "BrakesFailure";

        private bool brakesFailure;

        /// <summary>
        /// Sets and gets the BrakesFailure property.
        /// </summary>
        public bool BrakesFailure
        {
            get
            {
                return brakesFailure;
            }
            set
            {
                if (brakesFailure == value)
                    return;
                RaisePropertyChanging(BrakesFailurePropertyName);
                brakesFailure = value;
                // A total brake failure is a separate event from the left and right brake
                // failures, and each of the three keeps its own independent flag.
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_TOTAL_BRAKE_FAILURE, 0);
                RaisePropertyChanged(BrakesFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="LeftBrakeFailure" /> property's name.
        /// </summary>
        public const string LeftBrakeFailurePropertyName = "LeftBrakeFailure";

        private bool leftBrakeFailure;

        /// <summary>
        /// Sets and gets the LeftBrakeFailure property.
        /// </summary>
        public bool LeftBrakeFailure
        {
            get
            {
                return leftBrakeFailure;
            }
            set
            {
                if (leftBrakeFailure == value)
                    return;
                RaisePropertyChanging(LeftBrakeFailurePropertyName);
                leftBrakeFailure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_LEFT_BRAKE_FAILURE, 0);
                RaisePropertyChanged(LeftBrakeFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="RightBrakeFailure" /> property's name.
        /// </summary>
        public const string RightBrakeFailurePropertyName = "RightBrakeFailure";

        private bool rightBrakeFailure;

        /// <summary>
        /// Sets and gets the RightBrakeFailure property.
        /// </summary>
        public bool RightBrakeFailure
        {
            get
            {
                return rightBrakeFailure;
            }
            set
            {
                if (rightBrakeFailure == value)
                    return;
                RaisePropertyChanging(RightBrakeFailurePropertyName);
                rightBrakeFailure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_RIGHT_BRAKE_FAILURE, 0);
                RaisePropertyChanged(RightBrakeFailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Engine1Failure" /> property's name.
        /// </summary>
        public const string Engine1FailurePropertyName = "Engine1Failure";

        private bool engine1Failure;

        /// <summary>
        /// Sets and gets the Engine1Failure property.
        /// </summary>
        public bool Engine1Failure
        {
            get
            {
                return engine1Failure;
            }
            set
            {
                if (engine1Failure == value)
                    return;
                RaisePropertyChanging(Engine1FailurePropertyName);
                engine1Failure = value;
                // Each of the four engine failures sends its own numbered event. Nothing here
                // checks how many engines the selected aircraft has.
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_ENGINE1_FAILURE, 0);
                RaisePropertyChanged(Engine1FailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Engine2Failure" /> property's name.
        /// </summary>
        public const string Engine2FailurePropertyName = "Engine2Failure";

        private bool engine2Failure;

        /// <summary>
        /// Sets and gets the Engine2Failure property.
        /// </summary>
        public bool Engine2Failure
        {
            get
            {
                return engine2Failure;
            }
            set
            {
                if (engine2Failure == value)
                    return;
                RaisePropertyChanging(Engine2FailurePropertyName);
                engine2Failure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_ENGINE2_FAILURE, 0);
                RaisePropertyChanged(Engine2FailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Engine3Failure" /> property's name.
        /// </summary>
        public const string Engine3FailurePropertyName = "Engine3Failure";

        private bool engine3Failure;

        /// <summary>
        /// Sets and gets the Engine3Failure property.
        /// </summary>
        public bool Engine3Failure
        {
            get
            {
                return engine3Failure;
            }
            set
            {
                if (engine3Failure == value)
                    return;
                RaisePropertyChanging(Engine3FailurePropertyName);
                engine3Failure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_ENGINE3_FAILURE, 0);
                RaisePropertyChanged(Engine3FailurePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Engine4Failure" /> property's name.
        /// </summary>
        public const string Engine4FailurePropertyName = "Engine4Failure";

        private bool engine4Failure;

        /// <summary>
        /// Sets and gets the Engine4Failure property.
        /// </summary>
        public bool Engine4Failure
        {
            get
            {
                return engine4Failure;
            }
            set
            {
                if (engine4Failure == value)
                    return;
                RaisePropertyChanging(Engine4FailurePropertyName);
                engine4Failure = value;
                simConnectService.TransmitEventAsync(EVENTS.TOGGLE_ENGINE4_FAILURE, 0);
                RaisePropertyChanged(Engine4FailurePropertyName);
            }
        }

        /// <summary>
        /// Both services come from the constructor. Several paths check simConnectService and
        /// flightService for null before use.
        /// </summary>
        private ISimConnectService simConnectService;
        private IFlightService flightService;
        /// <summary>
        /// True while SetFlightData or SetSimulatorData assigns Systems and EngineSettings, so the
        /// setters treat those assignments as loads.
        /// </summary>
        private bool settingData;
        /// <summary>
        /// True from the start of a simulator send until it finishes, so a timer tick in that
        /// window skips its refresh.
        /// </summary>
        private bool sendingData;
        /// <summary>
        /// True while the SimConnect status handler runs, so SetSimulatorData returns at once
        /// during that time.
        /// </summary>
        private bool settingSimConnectStatus;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the SystemsViewModel class.
        /// </summary>
        public SystemsViewModel(ISimConnectService simConnectService, IFlightService flightService)
        {
            sync = new object();
            this.simConnectService = simConnectService;
            this.flightService = flightService;
            // Assigning through the property runs the full mode setup, which may start the timer.
            // The Tick handler is attached at the end of this constructor, before control returns
            // to the dispatcher that raises ticks.
            SystemsControlFlight = Settings.Default.SystemsControlFlight;

            #region Register to messages

            // Clears the selection in both modes, without reloading Systems or EngineSettings.
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, message =>
            {
                SelectedAircraft = null;
            });

            Messenger.Default.Register<UserAircraftChangedMessage>(this, message =>
            {
                // In simulator mode the new aircraft is only selected here; its data appears on
                // the next timer tick.
                if (!systemsControlFlight)
                    SelectedAircraft = message.Aircraft;
            });

            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, message =>
            {
                if (!systemsControlFlight)
                {
                    // The flag stays set for the whole handler so that SetSimulatorData does
                    // nothing while the connection flag and timer are being changed.
                    settingSimConnectStatus = true;
                    IsConnected = this.simConnectService != null && this.simConnectService.Status == SimConnectStatuses.Green;
                    if (isConnected && !systemsTimer.IsEnabled)
                    {
                        logger.Trace("Starting systems timer");
                        systemsTimer.Start();
                    }
                    if (!isConnected && systemsTimer.IsEnabled)
                    {
                        logger.Trace("Stopping systems timer");
                        systemsTimer.Stop();
                    }
                    settingSimConnectStatus = false;
                }
            });

            // In flight mode the aircraft of the new flight is selected and its data loaded. A
            // null new flight selects no aircraft.
            Messenger.Default.Register<FlightChangedMessage>(this, message =>
            {
                if (systemsControlFlight)
                {
                    SelectedAircraft = message.NewFlight?.Aircraft;
                    SetFlightData();
                }
            });

            Messenger.Default.Register<AircraftVariationChangedMessage>(this, message =>
            {
                // Reloads from the same selected aircraft, so the view shows the data of the newly
                // chosen variation.
                if (systemsControlFlight)
                {
                    SetFlightData();
                }
            });

            #endregion

            // The timer's Tick event signature matches SetSimulatorData, so that method serves as
            // the refresh handler.
            systemsTimer.Tick += SetSimulatorData;
        }

        /// <summary>
        /// Forces IsConnected to true so the flight aircraft can be edited without a simulator
        /// connection. The aircraft's own objects are assigned without cloning, and settingData
        /// stops the setters from writing them straight back.
        /// </summary>
        private void SetFlightData()
        {
            IsConnected = true;
            settingData = true;
            Systems = selectedAircraft == null ? null : selectedAircraft.Systems;
            EngineSettings = selectedAircraft == null ? null : selectedAircraft.EngineSettings;
            settingData = false;
        }

        /// <summary>
        /// Timer tick handler, also called directly when switching into simulator mode.
        /// </summary>
        private void SetSimulatorData(object sender, EventArgs e)
        {
            // A refresh during a send would replace the values being sent; a refresh during a
            // status change would read a half-updated connection state.
            if (settingSimConnectStatus || sendingData)
                return;
            lock (sync)
            {
                // Bindings see IsConnected as false while the values are replaced, and settingData
                // stops the setters from sending the loaded values back to the simulator.
                IsConnected = false;
                settingData = true;
                // Clones, so edits in the view reach the simulator only through SendSimulatorData
                // and never change the user aircraft object directly.
                Systems = selectedAircraft == null ? null : selectedAircraft.Systems.Clone();
                EngineSettings = selectedAircraft == null ? null : selectedAircraft.CloneEngineSettings();
                settingData = false;
                // The connection flag is restored from the current status: Green gives true,
                // anything else gives false.
                IsConnected = simConnectService != null && simConnectService.Status == SimConnectStatuses.Green;
            }
        }

        /// <summary>
        /// Does nothing in flight mode or when disconnected, so calls from the setters in the other
        /// cases are harmless.
        /// </summary>
        public async Task SendSimulatorData()
        {
            if (!systemsControlFlight && isConnected)
            {
                sendingData = true;
                // Calling Start on a running DispatcherTimer restarts its interval, so the next
                // refresh comes a full four seconds after this send and does not overwrite the
                // fresh edit at once.
                if (systemsTimer.IsEnabled)
                    systemsTimer.Start(); // Restart timer
                try
                {
                    // Sends the current Systems and EngineSettings together, including any value
                    // that did not change.
                    await simConnectService.SetSystemsAsync(systems, engineSettings);
                }
                finally
                {
                    // Cleared in finally, so a failed send does not block timer refreshes for
                    // good; the exception still reaches anyone who awaits this Task.
                    sendingData = false;
                }
            }
        }

        /// <summary>
        /// Each command is created on first access and reused after that.
        /// </summary>
        private RelayCommand coldAndDarkCommand;

        public RelayCommand ColdAndDarkCommand
        {
            get
            {
                return coldAndDarkCommand
                    ?? (coldAndDarkCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The command runs only in flight mode, as its
                                              // CanExecute returns systemsControlFlight. With no
                                              // aircraft selected it does nothing, and nothing
                                              // here reloads Systems or EngineSettings after the
                                              // call.
                                              selectedAircraft?.SetColdAndDark();
                                          },
                                          () => systemsControlFlight));
            }
        }

        private RelayCommand electricsOnCommand;

        public RelayCommand ElectricsOnCommand
        {
            get
            {
                return electricsOnCommand
                    ?? (electricsOnCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The same flight-mode rule applies as for
                                              // ColdAndDarkCommand: the call goes to the selected
                                              // aircraft when there is one.
                                              selectedAircraft?.SetElectricsOn();
                                          },
                                          () => systemsControlFlight));
            }
        }

        private RelayCommand enginesRunningCommand;

        public RelayCommand EnginesRunningCommand
        {
            get
            {
                return enginesRunningCommand
                    ?? (enginesRunningCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The aircraft method runs on the selected aircraft;
                                              // with none selected the null-conditional call does
                                              // nothing.
                                              selectedAircraft?.SetEnginesRunning();
                                          },
                                          () => systemsControlFlight));
            }
        }

        private RelayCommand inTheAirCommand;

        public RelayCommand InTheAirCommand
        {
            get
            {
                return inTheAirCommand
                    ?? (inTheAirCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The command is enabled only while
                                              // SystemsControlFlight is true.
                                              selectedAircraft?.SetInTheAir();
                                          },
                                          () => systemsControlFlight));
            }
        }

        private RelayCommand syncEnginesCommand;

        public RelayCommand SyncEnginesCommand
        {
            get
            {
                return syncEnginesCommand
                    ?? (syncEnginesCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The command is gated like the other preset
                                              // commands and calls SyncEngines on the selected
                                              // aircraft.
                                              selectedAircraft?.SyncEngines();
                                          },
                                          () => systemsControlFlight));
            }
        }
    }
}
