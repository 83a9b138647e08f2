/*
 * Backs the flight-management view. It mirrors the flight list and current flight held by
 * IFlightService, and offers commands to save, rename, duplicate, delete and reload flights, make
 * or reset the default flight, and launch the simulator with the selected flight. State arrives
 * through messenger handlers registered in the constructor. FlightsLoadedMessage, for example,
 * copies the service's list and current flight into Flights and SelectedFlight, and the
 * changingFlight flag keeps that copy from being written back. FlyNowCommand and StartSimCommand
 * start the simulator or send the flight. A 2-second DispatcherTimer then waits for a Green
 * SimConnect status before loading the flight, running post-start programs and scheduling a
 * weather load. The waitingForSimStart, scenarioWindow and fileName fields carry the launch state
 * from the commands to those timer ticks.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Threading;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

using NLog;

using Telerik.Windows.Controls;
using Telerik.Windows.Data;

using DorneZa.Utilities;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// </summary>
    public class FlightsViewModel : ViewModelBase, IDisposable
    {
        #region Fields

        /// <summary>
        /// Client for a remote setup, replaced each time a SocketClientChangedMessage arrives. When
        /// simSettings.IsRemote is true, FlyNowCommand and StartSimCommand can execute only while
        /// this is non-null and Connected.
        /// </summary>
        AsynchronousSocketClient socketClient;

        /// <summary>
        /// Guards Dispose(bool) so that the SimConnect service is disposed at most once, even if
        /// Dispose is called repeatedly.
        /// </summary>
        private bool disposed = false;
        private readonly IFlightService flightService;
        private readonly IProfileService profileService;
        private readonly ISimConnectService simConnectService;

        /// <summary>
        /// Passed as the comment-delimiter argument to every SimIniData.IniWrite call here. The
        /// write that switches SHOW_SCENARIO_WINDOW off and both writes that restore it therefore
        /// use the same value.
        /// </summary>
        private string commentDelimiter = "(;|//|^_|^-)";

        /// <summary>
        /// True only while the FlightsLoadedMessage handler copies the service's list and current
        /// flight in. The SelectedFlight setter checks it to skip writing LastUsedFlight and
        /// flightService.CurrentFlight, which would otherwise echo the loaded selection straight
        /// back into the profile and the service.
        /// </summary>
        private bool changingFlight;
        /// <summary>
        /// Path of the file to launch: the flight's own FileName, or its TempFileName when
        /// FlyNowCommand had to write a temporary copy. FlyNowTimerTick reads it again when it
        /// sends the flight after the simulator becomes ready.
        /// </summary>
        private string fileName = string.Empty;
        /// <summary>
        /// Set when the scenario window setting was found on and switched off before launch. The
        /// timer writes 1 back once the simulator is up or the wait times out, then clears this
        /// flag in either case.
        /// </summary>
        private bool scenarioWindow;
        /// <summary>
        /// True when the simulator was started without the flight file, so FlyNowTimerTick must
        /// send the flight itself once SimConnect turns Green. False when the simulator was given
        /// the file or was already running.
        /// </summary>
        private bool waitingForSimStart;

        /// <summary>
        /// Ticks every FlyNowTimerInterval seconds (2) during a launch. It is created stopped and
        /// runs only between a Start in FlyNowCommand, StartSimCommand or the tick handler and a
        /// later Stop.
        /// </summary>
        private DispatcherTimer flyNowTimer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(FlightsViewModel.FlyNowTimerInterval)};
        private const int FlyNowTimerInterval = 2;
        /// <summary>
        /// Seconds since the last FlyNow or StartSim launch, advanced by 2 per tick. Only those two
        /// commands reset it, so it keeps counting across the send-flight and post-start phases.
        /// </summary>
        private int flyNowTimerElapsedSeconds;
        /// <summary>
        /// Upper bound on the whole launch wait: 5 × 60 = 300 seconds, which is 150 ticks of 2
        /// seconds. After that the timer stops and the user is told to try again.
        /// </summary>
        private const int FlyNowTimerMaxWaitTimeInMinutes = 5;

        /// <summary>
        /// Delay between the post-start SimConnect restart and the weather load.
        /// </summary>
        private const int WeatherThemeTimerInterval = 5;
        /// <summary>
        /// Behaves as a one-shot timer, because its tick handler stops it before loading the
        /// weather.
        /// </summary>
        private DispatcherTimer weatherThemeTimer = new DispatcherTimer {Interval = TimeSpan.FromSeconds(WeatherThemeTimerInterval)};

        /// <summary>
        /// Settings of the current profile, assigned only by the ProfileChangedMessage handler.
        /// Until the first profile change it is null, so FlyNowCommand, StartSimCommand and
        /// ResetDefaultFlightCommand all report that they cannot execute.
        /// </summary>
        SimSettings simSettings;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the FlightsViewModel class.
        /// </summary>
        public FlightsViewModel(IFlightService flightService, IProfileService profileService,
            ISimConnectService simConnectService)
        {
            this.flightService = flightService;
            this.profileService = profileService;
            this.simConnectService = simConnectService;

            // A profile change drops the current list and selection and caches the new profile's
            // simulator settings. Because changingFlight is false here, clearing SelectedFlight
            // also writes an empty LastUsedFlight to the profile that is current at that moment.
            MessengerInstance.Register<ProfileChangedMessage>(this, (ProfileChangedMessage message) =>
                {
                    this.SelectedFlight = null;
                    this.Flights = null;
                    simSettings = this.profileService.CurrentProfile.SimSettings;
                }
            );
            // While the database is being recreated, the list, selection and count are all
            // cleared, so the view holds no flights from the old data.
            MessengerInstance.Register<RecreatingDatabaseMessage>(this, (RecreatingDatabaseMessage message) =>
                {
                    this.SelectedFlight = null;
                    this.Flights = null;
                    this.NrFlights = 0;
                }
            );
            MessengerInstance.Register<FlightsLoadedMessage>(this, (FlightsLoadedMessage message) =>
                {
                    // Raised for the whole copy so the SelectedFlight setter does not treat the
                    // service's CurrentFlight as a user choice. It is lowered after both
                    // assignments, so later user selections are recorded again.
                    changingFlight = true;

                    // A null list from the service is shown as a count of 0 instead of
                    // dereferencing Count.
                    if (this.flightService.Flights != null)
                    {
                        this.NrFlights = this.flightService.Flights.Count;
                    }
                    else
                    {
                        this.NrFlights = 0;
                    }
                    this.Flights = this.flightService.Flights;
                    this.SelectedFlight = this.flightService.CurrentFlight;

                    changingFlight = false;
                }
            );
            // Save and reload requests from elsewhere in the application go through the same
            // commands as the buttons. The default-flight check in SaveFlightCommand therefore
            // applies to them too.
            this.MessengerInstance.Register<SaveFlightMessage>(this, (SaveFlightMessage _) => this.SaveFlightCommand.Execute(null));
            this.MessengerInstance.Register<ReloadFlightMessage>(this, (ReloadFlightMessage _) => this.ReloadFlightCommand.Execute(null));
            MessengerInstance.Register<SimConnectStatusChangedMessage>(this, SetSimConnectStatus);
            // Undo in the flight plans, position, fuel/payload, airports and time panes is handled
            // by those panes. Undo from any other pane discards all unsaved changes by reloading
            // the current flight.
            MessengerInstance.Register<UndoMessage>(this, (UndoMessage message) =>
                {
                    switch (message.Pane)
                    {
                        case PaneTypes.FlightPlans:
                        case PaneTypes.Position:
                        case PaneTypes.FuelPayload:
                        case PaneTypes.Airports:
                        case PaneTypes.Time:
                            break;
                        default:
                            this.ReloadFlightCommand.Execute(null);
                            break;
                    }

                }
            );

            // Keeps the latest client so the remote-launch CanExecute checks see its current
            // Connected state.
            MessengerInstance.Register<SocketClientChangedMessage>(this, (SocketClientChangedMessage message) =>
                {
                    socketClient = message.Client;
                }
            );

            // Wiring both Tick handlers here lets the launch commands drive the rest of the
            // sequence simply by starting flyNowTimer.
            flyNowTimer.Tick += FlyNowTimerTick;
            weatherThemeTimer.Tick += WeatherThemeTimerTick;

            // Sent last, once every handler and timer event is wired, so a recipient that answers
            // with messages finds this instance ready to receive them.
            MessengerInstance.Send(new ViewModelCreatedMessage(this));
        }

        /// <summary>
        /// Maps the SimConnect status to the Fly Now tooltip. Red means the simulator is not
        /// running and will be started. Orange means it is in a dialog, and FlyNowCommand cannot
        /// execute then. Any other status means the flight is sent to the running simulator.
        /// </summary>
        private void SetSimConnectStatus(SimConnectStatusChangedMessage message)
        {
            switch (message.SimStatus)
            {
                case SimConnectStatuses.Red:
                    this.FlyNowScreenTip = string.Format("Start {0} and load selected flight", profileService.CurrentProfile.Sim.ToDescription());
                    break;
                case SimConnectStatuses.Orange:
                    this.FlyNowScreenTip = string.Format("Cannot launch flight, {0} is in dialog mode", profileService.CurrentProfile.Sim.ToString());
                    break;
                default:
                    this.FlyNowScreenTip = "Load selected flight";
                    break;
            }
        }

        #endregion

        #region Properties

        #region Cameras

        /// <summary>
        /// Gets the Cameras property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public const string CamerasPropertyName = "Cameras";

        ObservableCollection<Camera> cameras;
        /// <summary>
        /// Cameras available for the selected flight, rebuilt by the SelectedFlight setter. The
        /// equality test is by reference, so assigning a new collection raises the change events
        /// even when its contents are the same.
        /// </summary>
        public ObservableCollection<Camera> Cameras
        {
            get
            {
                return cameras;
            }
            set
            {
                if (cameras == value)
                    return;

                // PropertyChanging is raised before the field changes and PropertyChanged after,
                // so listeners to the first still see the old value. The other properties here
                // follow the same order.
                RaisePropertyChanging(CamerasPropertyName);
                cameras = value;
                RaisePropertyChanged(CamerasPropertyName);
            }
        }
        #endregion

        public const string FlyNowScreenTipPropertyName = "FlyNowScreenTip";
        string flyNowScreenTip = string.Empty;
        /// <summary>
        /// Tooltip text, kept in step with the SimConnect status by SetSimConnectStatus.
        /// </summary>
        public string FlyNowScreenTip
        {
            get
            {
                return flyNowScreenTip;
            }
            set
            {
                if (flyNowScreenTip == value)
                    return;

                RaisePropertyChanging(FlyNowScreenTipPropertyName);
                flyNowScreenTip = value;
                RaisePropertyChanged(FlyNowScreenTipPropertyName);
            }
        }

        #region commands

        #region SaveFlightCommand
        RelayCommand saveFlightCommand;
        /// <summary>
        /// Saves the selected flight. A default or original default flight is not overwritten; the
        /// user is asked whether to duplicate the current flight instead.
        /// </summary>
        public RelayCommand SaveFlightCommand
        {
            get
            {
                return this.saveFlightCommand
                    ?? (this.saveFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              if (selectedFlight.IsDefaultFlight || selectedFlight.IsOriginalDefaultFlight)
                                              {
                                                  // The prompt reads "the default flight" when
                                                  // IsDefaultFlight is true, and "the original default
                                                  // flight" when only IsOriginalDefaultFlight is true.
                                                  ConfirmDialog.Confirm(
                                                    string.Format("Cannot save changes to the {0}default flight.\nDo you want te create a duplicate?",
                                                                    selectedFlight.IsDefaultFlight ? string.Empty : "original "),
                                                            delegate(object s, WindowClosedEventArgs e)
                                                            {
                                                                // Only an explicit true result duplicates the
                                                                // flight; any other dialog result leaves everything
                                                                // as it was.
                                                                if (e.DialogResult == true)
                                                                {
                                                                    flightService.DuplicateFlight(profileService.CurrentProfile);
                                                                }
                                                            }
                                                        );
                                              }
                                              else
                                              {
                                                  this.selectedFlight.Save(true);
                                              }
                                          },
                                          () =>
                                          {
                                              // Enabled only for a selected flight with unsaved
                                              // changes.
                                              return this.selectedFlight != null && this.selectedFlight.IsDirty;
                                          }
                                          ));
            }
        }
        #endregion

        #region RenameFlightCommand
        RelayCommand renameFlightCommand;
        /// <summary>
        /// Renaming is handed to whoever handles RenameFlightMessage. The original default flight
        /// cannot be renamed, but a flight made default by the user can.
        /// </summary>
        public RelayCommand RenameFlightCommand
        {
            get
            {
                return this.renameFlightCommand
                    ?? (this.renameFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              MessengerInstance.Send<RenameFlightMessage>(new RenameFlightMessage(this, this.selectedFlight));
                                          },
                                          () =>
                                          {
                                              return this.selectedFlight != null && !this.selectedFlight.IsOriginalDefaultFlight;
                                          }));
            }
        }
        #endregion

        #region NewFlightCommand
        RelayCommand newFlightCommand;
        /// <summary>
        /// Creates a new flight by duplicating the current one for the current profile. It is
        /// disabled while the selection has unsaved changes, which must first be saved or reloaded.
        /// </summary>
        public RelayCommand NewFlightCommand
        {
            get
            {
                return this.newFlightCommand
                    ?? (this.newFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              flightService.DuplicateFlight(profileService.CurrentProfile);
                                          },
                                          () =>
                                          {
                                              return this.selectedFlight != null && !this.selectedFlight.IsDirty;
                                          }));
            }
        }

        #endregion

        #region DeleteFlightCommand
        RelayCommand deleteFlightCommand;
        /// <summary>
        /// Asks for confirmation first; the delete itself happens in OnConfirmDeleteFlight.
        /// </summary>
        public RelayCommand DeleteFlightCommand
        {
            get
            {
                return this.deleteFlightCommand
                    ?? (this.deleteFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              ConfirmDialog.Confirm(string.Format("Are you sure you want to delete flight '{0}' ?", this.selectedFlight.Title),
                                                                    this.OnConfirmDeleteFlight);
                                          },
                                          () =>
                                          {
                                              // Enabled only when at least two flights exist and
                                              // the selection is neither the default nor the
                                              // original default flight. With Count == 1 the
                                              // command is disabled, so it can never empty the
                                              // list.
                                              return this.selectedFlight != null
                                                          && !this.selectedFlight.IsDefaultFlight
                                                          && !this.selectedFlight.IsOriginalDefaultFlight
                                                          && this.flightService.Flights != null
                                                          && this.flightService.Flights.Count > 1;
                                          }));
            }
        }

        /// <summary>
        /// Deletes the service's current flight, not selectedFlight directly. They are the same
        /// flight because the SelectedFlight setter pushes user selections into
        /// flightService.CurrentFlight.
        /// </summary>
        void OnConfirmDeleteFlight(object sender, WindowClosedEventArgs e)
        {
	        if (e.DialogResult == true)
	        {
                flightService.DeleteCurrentFlight();
	        }
        }
        #endregion

        #region ReloadFlightCommand
        RelayCommand reloadFlightCommand;
        /// <summary>
        /// Discards unsaved changes by reloading the service's current flight, which the
        /// SelectedFlight setter keeps equal to the selection. Enabled only while the selection is
        /// dirty.
        /// </summary>
        public RelayCommand ReloadFlightCommand
        {
            get
            {
                return this.reloadFlightCommand
                    ?? (this.reloadFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              this.flightService.CurrentFlight.Reload();
                                          },
                                          () =>
                                          {
                                              return this.selectedFlight != null && this.selectedFlight.IsDirty;
                                          }));
            }
        }
	    #endregion

        #region MakeDefaultFlightCommand
        RelayCommand makeDefaultFlightCommand;
        /// <summary>
        /// Makes the current flight the profile's default.
        /// </summary>
        public RelayCommand MakeDefaultFlightCommand
        {
            get
            {
                return this.makeDefaultFlightCommand
                    ?? (this.makeDefaultFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              this.flightService.MakeDefault(profileService.CurrentProfile);
                                          },
                                          () =>
                                          {
                                              // Enabled for a non-default selection unless its
                                              // aircraft variation has IsPmdg true and a non-blank
                                              // PmdgSaveFolder. A variation with IsPmdg true and
                                              // PmdgSaveFolder "   " still passes, because
                                              // whitespace counts as blank. A null Aircraft or
                                              // Variation also lets the command through.
                                              return this.selectedFlight != null
                                                       && !this.selectedFlight.IsDefaultFlight
                                                       && (this.selectedFlight.Aircraft == null
                                                            || this.selectedFlight.Aircraft.Variation == null
                                                            || !this.selectedFlight.Aircraft.Variation.IsPmdg
                                                            || string.IsNullOrWhiteSpace(this.selectedFlight.Aircraft.Variation.PmdgSaveFolder)
                                                          );
                                          }));
            }
        }
        #endregion

        #region ResetDefaultFlightCommand
        RelayCommand resetDefaultFlightCommand;
        /// <summary>
        /// Resets the profile's default flight through the flight service.
        /// </summary>
        public RelayCommand ResetDefaultFlightCommand
        {
            get
            {
                return this.resetDefaultFlightCommand
                    ?? (this.resetDefaultFlightCommand = new RelayCommand(
                                          () =>
                                          {
                                              this.flightService.ResetDefault(profileService.CurrentProfile);
                                          },
                                          () =>
                                          {
                                              // Enabled only when the original default flight is
                                              // known (non-blank in simSettings), the profile's
                                              // DefaultFlight differs from it, and the selection
                                              // has no unsaved changes.
                                              return this.profileService != null
                                                      && this.profileService.CurrentProfile != null
                                                      && this.simSettings != null
                                                      && !string.IsNullOrWhiteSpace(this.simSettings.OriginalDefaultFlight)
                                                      && this.profileService.CurrentProfile.DefaultFlight != this.simSettings.OriginalDefaultFlight
                                                      && this.selectedFlight != null
                                                      && !this.selectedFlight.IsDirty;
                                          }));
            }
        }
        #endregion

        #region DeleteActiveFlightplanCommand
        RelayCommand deleteActiveFlightplanCommand;
        public RelayCommand DeleteActiveFlightplanCommand
        {
            get
            {
                return this.deleteActiveFlightplanCommand
                    ?? (this.deleteActiveFlightplanCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The flight is marked dirty explicitly so that Save
                                              // and Reload become available for this change.
                                              this.selectedFlight.HasActiveFlightPlan = false;
                                              this.selectedFlight.IsDirty = true;
                                          },
                                          () =>
                                          {
                                              return this.selectedFlight != null;
                                          }));
            }
        }
        #endregion

        #region DeleteRequestedFlightplanCommand
        RelayCommand deleteRequestedFlightplanCommand;
        public RelayCommand DeleteRequestedFlightplanCommand
        {
            get
            {
                return this.deleteRequestedFlightplanCommand
                    ?? (this.deleteRequestedFlightplanCommand = new RelayCommand(
                                          () =>
                                          {
                                              // As with the active plan, IsDirty is set so the
                                              // removal can be saved or undone by reloading.
                                              this.selectedFlight.HasRequestedFlightPlan = false;
                                              this.selectedFlight.IsDirty = true;
                                          },
                                          () =>
                                          {
                                              return this.selectedFlight != null;
                                          }));
            }
        }
        #endregion

        #region FlyNowCommand
        RelayCommand<string> flyNowCommand;
        /// <summary>
        /// Launches the selected flight. The string parameter is not used by either delegate.
        /// </summary>
        public RelayCommand<string> FlyNowCommand
        {
            get
            {
                return this.flyNowCommand
                    ?? (this.flyNowCommand = new RelayCommand<string>(
                                          async (string p) =>
                                          {
                                              // Reset first so the launch state starts from a
                                              // known value. Only the branch that starts the
                                              // simulator without the flight file sets it to true.
                                              waitingForSimStart = false;

                                              this.fileName = this.selectedFlight.FileName;
                                              // A temporary copy is needed when there are unsaved
                                              // edits or the pause state differs from the
                                              // PauseAfterLaunch setting. For example, a clean
                                              // flight with IsPaused false and PauseAfterLaunch
                                              // true is still written to a temp file, with
                                              // IsPaused true.
                                              if (this.selectedFlight.IsDirty || this.selectedFlight.IsPaused != Properties.Settings.Default.PauseAfterLaunch)
                                              {
                                                  // The pause state is switched only for the temp save
                                                  // and restored afterwards, so the in-memory flight
                                                  // keeps the user's value.
                                                  bool tempIsPaused = this.selectedFlight.IsPaused;
                                                  this.selectedFlight.IsPaused = Properties.Settings.Default.PauseAfterLaunch;
                                                  // If the temp file cannot be written, the launch is
                                                  // abandoned before any timer or simulator state
                                                  // changes.
                                                  if (!this.selectedFlight.SaveToTemp())
                                                  {
                                                      logger.Trace("Unable to create tempory flight file: {0}", this.selectedFlight.TempFileName);
                                                        MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("Unable to create tempory flight file: {0}", this.selectedFlight.TempFileName), 5));
                                                      return;
                                                  }
                                                  else
                                                  {
                                                      this.selectedFlight.IsPaused = tempIsPaused;
                                                      this.fileName = this.selectedFlight.TempFileName;
                                                  }
                                              }

                                              // Stopping the timer and zeroing the count makes the
                                              // 5-minute limit count from this launch, not an
                                              // earlier one.
                                              flyNowTimer.Stop();
                                              flyNowTimerElapsedSeconds = 0;

                                              Profile profile = this.profileService.CurrentProfile;

                                              // Red means the simulator is not running, so it is
                                              // started here. Orange is excluded by CanExecute, so
                                              // the else branch handles a running simulator.
                                              if (this.simConnectService.Status == SimConnectStatuses.Red)
                                              {
                                                  // The profile is applied before SimCfgFile is read
                                                  // or the simulator is started.
                                                  profile.Apply();
                                                
                                                  string flightFile = string.Empty;
                                                  if (profile.IsPrepar3Dv2)
                                                  {
                                                      // On Prepar3Dv2 profiles the scenario window setting
                                                      // is read from the simulator config. If it is on, it
                                                      // is written as 0 for the launch, and scenarioWindow
                                                      // records that the timer must put it back.
                                                      scenarioWindow = SimIniData.IniRead<bool>(profile.SimCfgFile, "USERINTERFACE", "SHOW_SCENARIO_WINDOW", string.Empty);
                                                      if (scenarioWindow)
                                                      {
                                                          SimIniData.IniWrite(profile.SimCfgFile, "USERINTERFACE", "SHOW_SCENARIO_WINDOW", 0, this.commentDelimiter);
                                                      }
                                                  }
                                                  // When the startup program accepts a flight file,
                                                  // the file is handed over at start and
                                                  // waitingForSimStart stays false, so the timer does
                                                  // only the post-start work. Otherwise the timer
                                                  // itself sends the flight once SimConnect is Green.
                                                  if (profile.StartupProgramAcceptsFlt)
                                                  {
                                                      // The path is wrapped in double quotes, so C:\My
                                                      // Flights\a.FLT is passed to profile.Start as "C:\My
                                                      // Flights\a.FLT".
                                                      flightFile = string.Format("\"{0}\"", this.fileName);

                                                      logger.Trace(string.Format("{0} launched with {1}",
                                                                                  profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D",
                                                                                  this.selectedFlight.FileName));
                                                    MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("{0} launched with {1}",
                                                                                                profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D",
                                                                                                this.selectedFlight.FileName), 5));

                                                      waitingForSimStart = false;
                                                  }
                                                  else
                                                  {
                                                      logger.Trace(string.Format("{0} launched; waiting until {0} is ready ... (max. {1} minutes).",
                                                                                  profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D",
                                                                                  FlyNowTimerMaxWaitTimeInMinutes));
                                                    MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("{0} launched; waiting until {0} is ready ... (max. {1} minutes).",
                                                                                                    profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D",
                                                                                                    FlyNowTimerMaxWaitTimeInMinutes), 5));

                                                      waitingForSimStart = true;
                                                  }

                                                  // Launch entries come back through a callback.
                                                  // launchEntries is set only if a recipient invokes
                                                  // the callback during Send; if none does, it stays
                                                  // null and the loop is skipped.
                                                  LaunchEntries launchEntries = null;
                                                  MessengerInstance.Send<RequestLaunchEntriesMessage>(new RequestLaunchEntriesMessage(this, (entries) =>
                                                                                                                                                {
                                                                                                                                                    launchEntries = entries;
                                                                                                                                                }));
                                                  if (launchEntries != null)
                                                  {
                                                      // Only program entries marked BeforeSimulatorStart
                                                      // are run here, and only when they are connected and
                                                      // not already running. A program still open from an
                                                      // earlier launch is therefore not started twice.
                                                      foreach (LaunchEntry entry in launchEntries.Entries.Where((LaunchEntry x) => x.Type == LaunchEntryTypes.Program && x.RunAfterLaunch == RunAfterLaunchTypes.BeforeSimulatorStart))
                                                      {
                                                          if (!entry.IsRunning && entry.IsConnected)
                                                          {
                                                              entry.StartCommand.Execute(null);
                                                          }
                                                      }
                                                  }

                                                  // The timer starts before profile.Start, so polling
                                                  // for the Green status is already running while the
                                                  // simulator boots.
                                                  flyNowTimer.Start();

                                                  profile.Start(flightFile);
                                              }
                                              else
                                              {
                                                  // With the simulator already running, the flight
                                                  // goes straight through SimConnect. The timer is
                                                  // then started with waitingForSimStart false, so a
                                                  // tick after 5 seconds performs the post-start work.
                                                  await this.simConnectService.FlightLoadAsync(this.fileName);

                                                  logger.Trace(string.Format("Flight {0} sent to {1}.", this.fileName, profileService.CurrentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"));
                                                  MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("Flight {0} sent to {1}.", this.fileName, profileService.CurrentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));
                                                  waitingForSimStart = false;
                                                  flyNowTimer.Start();
                                              }

                                              // Sent on both paths once the launch has been set in
                                              // motion.
                                              MessengerInstance.Send<FlyNowMessage>(new FlyNowMessage(this));

                                              if (Settings.Default.CloseAfterLaunch)
                                              {
                                                  // Offers to save pending changes before the
                                                  // application shuts down.
                                                  this.ConfirmUnsavedFlightChanges();

                                                  Environment.ExitCode = 0;
                                                  Application.Current.Shutdown();
                                              }
                                              else if (Settings.Default.MinimizeAfterLaunch)
                                              {
                                                  // Minimizing is considered only when
                                                  // CloseAfterLaunch is off.
                                                  Application.Current.MainWindow.WindowState = WindowState.Minimized;
                                              }
                                          },
                                          (string p) =>
                                          {
                                              // Requires a selection, a status other than Orange,
                                              // known simSettings and, for remote setups, a
                                              // connected socket client. For example, IsRemote
                                              // true with socketClient null gives false.
                                              return this.selectedFlight != null           //There is a selected flight
                                                        && this.simConnectService.Status != SimConnectStatuses.Orange         // SimConnect is not in dialog mode
                                                        && this.simSettings != null
                                                        && (!this.simSettings.IsRemote
                                                            || (this.socketClient != null && this.socketClient.Connected)
                                                           );
                                          }
                                          ));
            }
        }

        /// <summary>
        /// Each tick adds 2 seconds, then does one of three things: gives up after 300 seconds,
        /// sends the flight while waiting for the simulator, or performs the post-start work and
        /// stops. Ticks arrive at 2, 4 and 6 seconds, so the 5-second guards first pass on the
        /// third tick.
        /// </summary>
        async void FlyNowTimerTick(object sender, EventArgs e)
        {
            flyNowTimerElapsedSeconds = flyNowTimerElapsedSeconds + FlightsViewModel.FlyNowTimerInterval;

            // Timeout path. The count is not reset after the flight is sent, so this limit covers
            // the send and post-start phases together.
            if (flyNowTimerElapsedSeconds >= FlightsViewModel.FlyNowTimerMaxWaitTimeInMinutes * 60)
            {
                flyNowTimer.Stop();
                // CheckBeginInvokeOnUI runs the action directly when already on the UI thread,
                // which is where DispatcherTimer ticks run, and otherwise queues it there.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                        {
                                                            MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX",
                                                                                                                    string.Format("No connection to {0} within {1} minutes.\nClick on Fly Now! again once {0} is ready.",
                                                                                                                                    this.profileService.CurrentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D",
                                                                                                                                    FlightsViewModel.FlyNowTimerMaxWaitTimeInMinutes), 5));
                                                        }
                                                      );
                        // The scenario window setting is restored on timeout as well, so a launch
                        // that never connected does not leave it switched off in the config.
                        if (profileService.CurrentProfile.IsPrepar3Dv2)
                        {
                            if (scenarioWindow)
                            {
                                SimIniData.IniWrite(profileService.CurrentProfile.SimCfgFile, "USERINTERFACE", "SHOW_SCENARIO_WINDOW", 1, this.commentDelimiter);
                            }
                        }
                        scenarioWindow = false;
            }
            else
            {
                // Waiting phase: the flight is sent only once the status is Green and at least 5
                // seconds have passed.
                if (waitingForSimStart)
                {
                    if (this.simConnectService.Status == SimConnectStatuses.Green && flyNowTimerElapsedSeconds >= 5)
                    {
                        logger.Trace(string.Format("Flight {0} sent to {1}.", this.fileName, profileService.CurrentProfile.Sim.ToDescription()));
                        MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("Flight {0} sent to {1}.", this.fileName, profileService.CurrentProfile.Sim.ToDescription()), 3));

                        // The timer is stopped around the await so no tick runs while the load is
                        // in progress. It is restarted with waitingForSimStart false, so a later
                        // tick does the post-start work.
                        flyNowTimer.Stop();
                        await this.simConnectService.FlightLoadAsync(this.fileName);

                        waitingForSimStart = false;
                        flyNowTimer.Start();
                    }
                }
                else
                {
                    // Post-start phase. It is reached after the timer sent the flight, or when the
                    // simulator was given the file or was already running.
                    if (flyNowTimerElapsedSeconds >= 5)
                    {
                        if (this.simConnectService.Status == SimConnectStatuses.Green)
                        {
                            LaunchEntries launchEntries = null;

                            // When the simulator has loaded, restore the scenario window setting
                            if (profileService.CurrentProfile.IsPrepar3Dv2)
                            {
                                if (scenarioWindow)
                                {
                                    SimIniData.IniWrite(profileService.CurrentProfile.SimCfgFile, "USERINTERFACE", "SHOW_SCENARIO_WINDOW", 1, this.commentDelimiter);
                                }
                            }
                            scenarioWindow = false;

                            // SimConnect is restarted before the weather timer starts, so any
                            // weather load comes WeatherThemeTimerInterval seconds after the
                            // restart.
                            this.simConnectService.Restart(true);

                            // if there is a user defined weather then use updated weather
                            if (this.selectedFlight.Weather.WeatherType == WeatherTypes.Theme || this.selectedFlight.Weather.WeatherType == WeatherTypes.UserDefined)
                            {
                                // Only theme and user-defined weather get this separate delayed
                                // load; other weather types get none.
                                this.weatherThemeTimer.Start();
                            }


                            MessengerInstance.Send<RequestLaunchEntriesMessage>(new RequestLaunchEntriesMessage(this, (entries) =>
                                                                                                                            {
                                                                                                                                launchEntries = entries;
                                                                                                                            }
                                                                                                                ));
                            if (launchEntries != null)
                            {
                                // AfterSimulatorStart program entries are started with
                                // entry.Start(), without the IsRunning and IsConnected checks that
                                // FlyNowCommand applies to BeforeSimulatorStart entries.
                                foreach (LaunchEntry entry in launchEntries.Entries.Where((LaunchEntry x) => x.Type == LaunchEntryTypes.Program && x.RunAfterLaunch == RunAfterLaunchTypes.AfterSimulatorStart))
                                {
                                    entry.Start();
                                }
                            }

                            // Ends the launch sequence; the timer stays stopped until the next
                            // FlyNow or StartSim.
                            flyNowTimer.Stop();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs WeatherThemeTimerInterval seconds after the post-start phase starts the timer. It
        /// shows a notification naming the theme, then loads the selected flight's weather through
        /// SimConnect.
        /// </summary>
        async void WeatherThemeTimerTick(object sender, EventArgs e)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                                {
                                                    MessengerInstance.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("Loading weather theme {0}",
                                                                                                            this.selectedFlight.Weather.WeatherTheme.Title), 5
                                                                                         ));
                                                }
                                                );

            // Stopped before the await so another tick cannot start a second load while the first
            // is still running.
            this.weatherThemeTimer.Stop();

            await this.simConnectService.WeatherLoadAsync(this.selectedFlight.Weather);
        }
        #endregion

        #region ApplyProfileCommand
        RelayCommand applyProfileCommand;
        /// <summary>
        /// Applies the current profile without launching anything; enabled only while the simulator
        /// is not running (Red).
        /// </summary>
        public RelayCommand ApplyProfileCommand
        {
            get
            {
                return this.applyProfileCommand
                    ?? (this.applyProfileCommand = new RelayCommand(
                                          () =>
                                          {
                                              this.profileService.CurrentProfile.Apply();
                                          },
                                          () =>
                                          {
                                              return this.profileService.CurrentProfile != null
                                                      && this.simConnectService.Status == SimConnectStatuses.Red;
                                          }));
            }
        }
        #endregion

        #region StartSimCommand
        RelayCommand startSimCommand;
        /// <summary>
        /// Starts the simulator without a flight file. Unlike FlyNowCommand, it starts
        /// BeforeSimulatorStart programs without checking IsRunning or IsConnected.
        /// </summary>
        public RelayCommand StartSimCommand
        {
            get
            {
                return this.startSimCommand
                    ?? (this.startSimCommand = new RelayCommand(
                                          () =>
                                          {
                                              waitingForSimStart = false;

                                              flyNowTimer.Stop();
                                              flyNowTimerElapsedSeconds = 0;

                                              Profile profile = this.profileService.CurrentProfile;
                                              profile.Apply();

                                              logger.Trace(string.Format("{0} launched",
                                                                          profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"));

                                              waitingForSimStart = false;

                                              LaunchEntries launchEntries = null;
                                              MessengerInstance.Send<RequestLaunchEntriesMessage>(new RequestLaunchEntriesMessage(this, (entries) =>
                                                                                                                                            {
                                                                                                                                                launchEntries = entries;
                                                                                                                                            }));
                                              if (launchEntries != null)
                                              {
                                                  foreach (LaunchEntry entry in launchEntries.Entries.Where((LaunchEntry x) => x.Type == LaunchEntryTypes.Program && x.RunAfterLaunch == RunAfterLaunchTypes.BeforeSimulatorStart))
                                                  {
                                                      entry.Start();
                                                  }
                                              }

                                              // With waitingForSimStart false, the timer goes
                                              // straight to the post-start phase once the status
                                              // is Green and 5 seconds have passed, and that phase
                                              // reads the selected flight's weather.
                                              flyNowTimer.Start();

                                              profile.Start(string.Empty);

                                              MessengerInstance.Send<FlyNowMessage>(new FlyNowMessage(this));
                                          },
                                          () =>
                                          {
                                              // Same gating as FlyNowCommand, except that the
                                              // simulator must not be running (Red) and no
                                              // selected flight is required.
                                              return this.simConnectService != null
                                                        && this.simConnectService.Status == SimConnectStatuses.Red
                                                        && this.simSettings != null
                                                        && (!this.simSettings.IsRemote
                                                            || (this.socketClient != null && this.socketClient.Connected)
                                                           );
                                          }));
            }
        }
        #endregion

        #region OpenFltFileCommand
        RelayCommand openFltFileCommand;
        /// <summary>
        /// Opens the selected flight's own file, never the temp copy, through
        /// ShowTxtFileInEditorMessage. Enabled only when FileName is non-blank.
        /// </summary>
        public RelayCommand OpenFltFileCommand
        {
            get
            {
                return this.openFltFileCommand
                    ?? (this.openFltFileCommand = new RelayCommand(
                                          () =>
                                          {
                                              MessengerInstance.Send<ShowTxtFileInEditorMessage>(new ShowTxtFileInEditorMessage(this, this.selectedFlight.FileName));
                                          },
                                          () =>
                                          {
                                              return this.selectedFlight != null && !string.IsNullOrWhiteSpace(this.selectedFlight.FileName);
                                          }));
            }
        }
        #endregion

        #region ReloadFlightsCommand
        RelayCommand reloadFlightsCommand;
        /// <summary>
        /// Offers to save pending changes, then reloads all flights for the current profile;
        /// disabled while the profile HasErrors. The list shown here is replaced only by the
        /// FlightsLoadedMessage handler, not by this call directly.
        /// </summary>
        public RelayCommand ReloadFlightsCommand
        {
            get
            {
                return this.reloadFlightsCommand
                    ?? (this.reloadFlightsCommand = new RelayCommand(
                                          async () =>
                                          {
                                              this.ConfirmUnsavedFlightChanges();

                                              await this.flightService.LoadFlightsAsync(this.profileService.CurrentProfile, false);
                                          },
                                          () =>
                                          {
                                              return this.profileService != null
                                                      && this.profileService.CurrentProfile != null
                                                      && !this.profileService.CurrentProfile.HasErrors;
                                          }));
            }
        }

        #endregion

        #endregion commands

        /// <summary>
        /// Returns at once when there is no flight service or no selection, and does nothing for a
        /// clean selection. For a dirty one it opens a prompt whose answer is handled by
        /// OnConfirmFlightSaveChanges.
        /// </summary>
        public void ConfirmUnsavedFlightChanges()
        {
            if (this.flightService == null || this.selectedFlight == null)
            {
                return;
            }

            if (this.selectedFlight.IsDirty)
            {
                ConfirmDialog.Confirm(string.Format("Flight '{0}' has unsaved changes. Do you want to save these changes?", this.selectedFlight.Title),
                                    this.OnConfirmFlightSaveChanges);
            }
        }

        /// <summary>
        /// The SimConnect service given to the constructor is disposed only on an explicit Dispose
        /// (disposing true). From the finalizer only the flag is set, because other managed objects
        /// may already have been finalized by then.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.simConnectService.Dispose();
                }
                
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Suppressing finalization is correct because the finalizer would only repeat work
            // that Dispose(true) has already done.
            GC.SuppressFinalize(this);
        }

        ~FlightsViewModel()
        {
            this.Dispose(false);
        }
        
        /// <summary>
        /// A true result saves with the pause state forced to the PauseAfterLaunch setting. Any
        /// other result reloads the flight, discarding the edits.
        /// </summary>
        void OnConfirmFlightSaveChanges(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                this.selectedFlight.IsPaused = Settings.Default.PauseAfterLaunch;
                this.selectedFlight.Save(true);
            }
            else
            {
                this.selectedFlight.Reload();
            }
        }
        /// <summary>
        /// One logger shared by all instances and named after this class.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		#region SelectedFlight

		/// <summary>
		/// Gets the SelectedFlight property.
		/// Changes to that property's value raise the PropertyChanged event.
		/// </summary>
		public const string SelectedFlightPropertyName = "SelectedFlight";

		Flight selectedFlight;
		/// <summary>
		/// Besides storing the flight, the setter records it as the profile's last used flight,
		/// rebuilds Cameras and syncs flightService.CurrentFlight, skipping the recording and
		/// syncing steps while changingFlight is set.
		/// </summary>
		public Flight SelectedFlight
		{
			get
			{
				return selectedFlight;
			}
			set
			{
				if (selectedFlight == value)
					return;

				RaisePropertyChanging(SelectedFlightPropertyName);
				selectedFlight = value;
				
				// Records only user selections. Choosing a flight with FileName X writes X, and
				// clearing the selection writes an empty string.
				if (!changingFlight && profileService != null)
				{
					profileService.CurrentProfile.LastUsedFlight = selectedFlight == null ? string.Empty : selectedFlight.FileName;
				}
				if (selectedFlight != null)
				{
                    // Cameras are the aircraft type's own cameras followed by every default camera
                    // from the database. For example, 3 type cameras and 2 defaults give 5
                    // entries.
                    ObservableCollection<Camera> cameras = new ObservableCollection<Camera>(selectedFlight.Aircraft.Variation.AircraftType.Cameras);
                    foreach (Camera camera in DatabaseService.GetContext().Cameras.Where( x => x.IsDefault))
					{
						cameras.Add(camera);
					}
					this.Cameras = cameras;

					// User selections become the service's current flight. This is skipped during
					// a load, because there the value came from CurrentFlight in the first place.
					if (!changingFlight)
					{
						flightService.CurrentFlight = selectedFlight;
					}
					// A newly selected flight starts as not dirty, which disables Save and Reload
					// until it is edited.
					selectedFlight.IsDirty = false;
				}
				else
				{
					this.Cameras = null;
				}

				// PropertyChanged is raised only after Cameras and the service are updated, so
				// listeners see a consistent state.
				RaisePropertyChanged(SelectedFlightPropertyName);
			}
		}
        #endregion

		#region Flights
        public const string FlightsPropertyName = "Flights";

        ObservableCollection<Flight> flights;
        /// <summary>
        /// Replaced wholesale by the message handlers, and null after a profile change or database
        /// recreation until the next FlightsLoadedMessage.
        /// </summary>
        public ObservableCollection<Flight> Flights
        {
            get
            {
                return flights;
            }
            set
            {
                if (flights == value)
                    return;

                RaisePropertyChanging(FlightsPropertyName);
                flights = value;
                RaisePropertyChanged(FlightsPropertyName);
            }
        }
        #endregion

        #region NrFlights
        public const string NrFlightsPropertyName = "NrFlights";

        int nrFlight = 0;
        /// <summary>
        /// Count mirrored from the service's list by the FlightsLoadedMessage handler; 0 when that
        /// list is null or the database is being recreated.
        /// </summary>
        public int NrFlights
        {
            get
            {
                return nrFlight;
            }
            set
            {
                if (nrFlight == value)
                    return;

                RaisePropertyChanging(NrFlightsPropertyName);
                nrFlight = value;
                RaisePropertyChanged(NrFlightsPropertyName);
            }
        }
        #endregion

        #region HasCustomFilter
        public const string HasCustomFilterPropertyName = "HasCustomFilter";

        bool hasCustomFilter = false;
        /// <summary>
        /// Stored and notified here for binding; nothing in this class reads it.
        /// </summary>
        public bool HasCustomFilter
        {
            get
            {
                return hasCustomFilter;
            }
            set
            {
                if (hasCustomFilter == value)
                    return;

                RaisePropertyChanging(HasCustomFilterPropertyName);
                hasCustomFilter = value;
                RaisePropertyChanged(HasCustomFilterPropertyName);
            }
        }

        #endregion HasCustomFilter
        #endregion
    }
}
