/*
 * Drives a set of instrument displays from one of two sources chosen by InstrumentsControlFlight:
 * the current flight log aircraft when true, or the simulator's user aircraft when false. The
 * displays are the heading bug, NAV1 course, barometric setting, GPS/NAV1 switch, flight director
 * flags, and the airspeed and vertical speed scales. Messenger messages select the aircraft and
 * rebuild the scales through ConfigureInstruments. Simulator values are cached in the x-prefixed
 * fields and copied into the bound properties on each 3-second timer tick, while SetFlightData
 * copies flight log values. The settingData flag marks those copies, so the setters push only user
 * edits outward, either as simulator events or into the aircraft object followed by a
 * FlightDataChangedMessage.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;
using NLog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class InstrumentsViewModel : ViewModelBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private IFlightService flightService;
        public ISimConnectService simConnectService;

        /// <summary>
        /// Set while the SimConnect status handler updates the connection, aircraft and timer.
        /// SetSimulatorData returns early while it is true.
        /// </summary>
        private bool settingSimConnectStatus;
        /// <summary>
        /// Latest barometric setting reported by the simulator. It starts equal to kollsmanSetting,
        /// so a tick before any report leaves KollsmanSetting unchanged.
        /// </summary>
        private double xKollsmanSetting = 29.92;
        /// <summary>
        /// Runs SetSimulatorData every 3 seconds. It is started only in simulator mode while
        /// connected, and is stopped on leaving that mode or on disconnect.
        /// </summary>
        private DispatcherTimer instrumentsTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 3) };

        /// <summary>
        /// True while TransmitEventAsync awaits the simulator. Ticks are skipped during that time,
        /// so the cached values, which may predate the send, do not overwrite the value just sent.
        /// </summary>
        private bool sendingData;
        /// <summary>
        /// True while SetSimulatorData or SetFlightData copy source values into the properties.
        /// While it is set, the setters skip pushing the value back to the simulator or the
        /// aircraft.
        /// </summary>
        private bool settingData;

        /// <summary>
        /// Simulator values cached from UserAircraftDataChangedMessage. They reach the matching
        /// properties only on the next timer tick.
        /// </summary>
        private int xHeadingBug;
        private int xNav1Obs;
        private bool xGpsDrivesNav1;
        private bool xHasFlightDirector;
        private bool xFlightDerectorOn;

        /// <summary>
        /// The <see cref="InstrumentsControlFlight" /> property's name.
        /// </summary>
        public const string InstrumentsControlFlightPropertyName = "InstrumentsControlFlight";

        /// <summary>
        /// True selects the flight log aircraft as the source; false selects the simulator.
        /// </summary>
        private bool instrumentsControlFlight = true;

        public bool InstrumentsControlFlight
        {
            get { return instrumentsControlFlight; }
            set
            {
                // There is no equality check, so assigning the current value still reruns the
                // whole mode setup and raises both notifications.
                RaisePropertyChanging(InstrumentsControlFlightPropertyName);
                instrumentsControlFlight = value;

                Aircraft aircraft;
                if (!instrumentsControlFlight) // Simulator
                {
                    // In simulator mode the instruments count as connected only on a Green status.
                    // The aircraft is read from the service only when connected; otherwise the
                    // selection becomes null.
                    IsConnected = simConnectService != null && simConnectService.Status == SimConnectStatuses.Green;
                    aircraft = simConnectService != null && isConnected ? simConnectService.UserAircraft : null;
                    if (aircraft != null) ConfigureInstruments(aircraft.Variation);
                    if (isConnected && !instrumentsTimer.IsEnabled) instrumentsTimer.Start();
                    SelectedAircraft = aircraft;
                }
                else // Flightlog
                {
                    aircraft = flightService != null && flightService.CurrentFlight != null ?
                        flightService.CurrentFlight.Aircraft : null;

                    if (aircraft != null) ConfigureInstruments(aircraft.Variation);
                    // In flight log mode the simulator timer is stopped. SetFlightData then loads
                    // the flight's values and marks the instruments connected, but only if an
                    // aircraft exists.
                    if (instrumentsTimer.IsEnabled) instrumentsTimer.Stop();
                    SelectedAircraft = aircraft;
                    SetFlightData();
                    RaisePropertyChanged("IndicatedAirspeedFlight");
                }
                RaisePropertyChanged(InstrumentsControlFlightPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="IsConnected" /> property's name.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";

        private bool isConnected = false;

        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                if (isConnected == value) return;
                RaisePropertyChanging(IsConnectedPropertyName);
                isConnected = value;
                RaisePropertyChanged(IsConnectedPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="SelectedAircraft" /> property's name.
        /// </summary>
        public const string SelectedAircraftPropertyName = "SelectedAircraft";

        private Aircraft selectedAircraft = null;

        /// <summary>
        /// Property to hold the current aircraft data
        /// </summary>
        public Aircraft SelectedAircraft
        {
            get { return selectedAircraft; }

            set
            {
                // There is no equality check, so every assignment notifies, even with the same
                // aircraft.
                RaisePropertyChanging(SelectedAircraftPropertyName);
                selectedAircraft = value;
                RaisePropertyChanged(SelectedAircraftPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="PitchBias" /> property's name.
        /// </summary>
        public const string PitchBiasPropertyName = "PitchBias";

        private double pitchBias = 0.0;

        public double PitchBias
        {
            get { return pitchBias; }
            set
            {
                if (pitchBias == value) return;
                RaisePropertyChanging(PitchBiasPropertyName);
                pitchBias = value;
                RaisePropertyChanged(PitchBiasPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MaxFlapSpeed" /> property's name.
        /// </summary>
        public const string MaxFlapSpeedPropertyName = "MaxFlapSpeed";

        private double maxFlapSpeed = 90.0;

        public double MaxFlapSpeed
        {
            get { return maxFlapSpeed; }

            set
            {
                RaisePropertyChanging(MaxFlapSpeedPropertyName);
                maxFlapSpeed = value;
                RaisePropertyChanged(MaxFlapSpeedPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="FullFlapsStallSpeed" /> property's name.
        /// </summary>
        public const string FullFlapsStallSpeedPropertyName = "FullFlapsStallSpeed";

        private double fullFlapsStallSpeed = 40.0;

        public double FullFlapsStallSpeed
        {
            get { return fullFlapsStallSpeed; }

            set
            {
                RaisePropertyChanging(FullFlapsStallSpeedPropertyName);
                fullFlapsStallSpeed = value;

                // Rounds the lowest scale mark down to a multiple of 20; for example, Vs0 47 gives
                // floor(2.35)*20 = 40.
                MinScale = Math.Floor(fullFlapsStallSpeed / 20) * 20;

                RaisePropertyChanged(FullFlapsStallSpeedPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="FlapsUpStallSpeed" /> property's name.
        /// </summary>
        public const string FlapsUpStallSpeedPropertyName = "FlapsUpStallSpeed";

        private double flapsUpStallSpeed = 60.0;

        public double FlapsUpStallSpeed
        {
            get { return flapsUpStallSpeed; }

            set
            {
                RaisePropertyChanging(FlapsUpStallSpeedPropertyName);
                flapsUpStallSpeed = value;
                RaisePropertyChanged(FlapsUpStallSpeedPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MaxGreenSpeed" /> property's name.
        /// </summary>
        public const string MaxGreenSpeedPropertyName = "MaxGreenSpeed";

        private double maxGreenSpeed = 130.0;

        public double MaxGreenSpeed
        {
            get { return maxGreenSpeed; }

            set
            {
                RaisePropertyChanging(MaxGreenSpeedPropertyName);
                maxGreenSpeed = value;
                RaisePropertyChanged(MaxGreenSpeedPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MaxIndicatedSpeed" /> property's name.
        /// </summary>
        public const string MaxIndicatedSpeedPropertyName = "MaxIndicatedSpeed";

        private double maxIndicatedSpeed = 165.0;

        public double MaxIndicatedSpeed
        {
            get { return maxIndicatedSpeed; }

            set
            {
                RaisePropertyChanging(MaxIndicatedSpeedPropertyName);
                maxIndicatedSpeed = value;

                // Rounds up to a multiple of 20 and always leaves at least 20 above the limit. For
                // example, 165 gives ceiling(8.25 + 1)*20 = 200, and 160 gives 180.
                MaxScale = Math.Ceiling(maxIndicatedSpeed / 20 + 1) * 20;

                RaisePropertyChanged(MaxIndicatedSpeedPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MinScale" /> property's name.
        /// </summary>
        public const string MinScalePropertyName = "MinScale";

        private double minScale = 0.0; // default

        public double MinScale
        {
            get { return minScale; }

            set
            {
                RaisePropertyChanging(MinScalePropertyName);
                minScale = value;

                // ScaleZero is the minimum less one sixteenth of the range, so a 40..200 scale
                // gives 40 - 10 = 30. The tick step is range/140 rounded, times 20, and never
                // below 20; a range of 160 gives round(1.14)*20 = 20.
                ScaleZero = minScale - ((20 * (maxScale - minScale)) / 320);
                MajorTickStep = Math.Max(Math.Round((maxScale - minScale) / 140) * 20, 20);

                RaisePropertyChanged(MinScalePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="ScaleZero" /> property's name.
        /// </summary>
        public const string ScaleZeroPropertyName = "ScaleZero";

        private double scaleZero = 0.0; // default

        public double ScaleZero
        {
            get { return scaleZero; }
            set
            {
                if (scaleZero == value) return;
                RaisePropertyChanging(ScaleZeroPropertyName);
                scaleZero = value;
                RaisePropertyChanged(ScaleZeroPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MaxScale" /> property's name.
        /// </summary>
        public const string MaxScalePropertyName = "MaxScale";

        private double maxScale = 200.0; // default

        public double MaxScale
        {
            get { return maxScale; }

            set
            {
                RaisePropertyChanging(MaxScalePropertyName);
                maxScale = value;

                ScaleZero = minScale - ((20 * (maxScale - minScale)) / 320);
                // Uses the same ScaleZero formula as MinScale, but this tick step divides by 160
                // rather than 140, so the step comes from whichever setter ran last.
                // ConfigureInstruments sets the minimum first, so the final step is decided here.
                // For example, a range of 300 gives round(1.875)*20 = 40.
                MajorTickStep = Math.Max(Math.Round((maxScale - minScale) / 160) * 20, 20);

                RaisePropertyChanged(MaxScalePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MajorTickStep" /> property's name.
        /// </summary>
        public const string MajorTickStepPropertyName = "MajorTickStep";

        private double majorTickStep = 20.0; // default

        public double MajorTickStep
        {
            get { return majorTickStep; }

            set
            {
                if (majorTickStep == value) return;
                RaisePropertyChanging(MajorTickStepPropertyName);
                majorTickStep = value;
                RaisePropertyChanged(MajorTickStepPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="MaxVerticalSpeedScale" /> property's name.
        /// </summary>
        public const string MaxVerticalSpeedScalePropertyName = "MaxVerticalSpeedScale";

        /// <summary>
        /// Vertical speed limit in hundreds. ConfigureInstruments sets it to Vmaxvsi / 100, so 2000
        /// gives 20, the same as this default.
        /// </summary>
        private double maxVerticalSpeedScale = 20.0; // default

        public double MaxVerticalSpeedScale
        {
            get { return maxVerticalSpeedScale; }

            set
            {
                RaisePropertyChanging(MaxVerticalSpeedScalePropertyName);
                maxVerticalSpeedScale = value;
                RaisePropertyChanged(MaxVerticalSpeedScalePropertyName);
            }
        }

        /// <summary>
        /// The <see cref="HeadingBug" /> property's name.
        /// </summary>
        public const string HeadingBugPropertyName = "HeadingBug";

        private int headingBug = 0;

        public int HeadingBug
        {
            get { return headingBug; }
            set
            {
                // Wraps the value into 0..359, so -10 becomes 350 and 370 becomes 10. Inputs below
                // -360 stay negative because % keeps the sign of the dividend.
                int newValue = (value + 360) % 360;
                // For ints this is a plain equality test, so an unchanged value returns without
                // notifications.
                if (Math.Abs(headingBug - newValue) < 0.1) return;

                RaisePropertyChanging(HeadingBugPropertyName);
                headingBug = newValue;

                // A user edit goes out by mode. In simulator mode it is sent as HEADING_BUG_SET
                // when connected. In flight log mode it goes into the aircraft's autopilot,
                // followed by a FlightDataChangedMessage that this instance ignores as its own.
                if (!settingData)
                {
                    if (!instrumentsControlFlight)
                    {
                        // Started without awaiting, so the setter finishes before the event has
                        // reached the simulator.
                        if (isConnected)
                            TransmitEventAsync(EVENTS.HEADING_BUG_SET, headingBug);
                    }
                    else
                    {
                        if (selectedAircraft != null)
                        {
                            selectedAircraft.Autopilot.HeadingValue = headingBug;
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }
                    }
                }
                RaisePropertyChanged(HeadingBugPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="KollsmanSetting" /> property's name.
        /// </summary>
        public const string KollsmanSettingPropertyName = "KollsmanSetting";

        private double kollsmanSetting = 29.92;

        public double KollsmanSetting
        {
            get { return kollsmanSetting; }
            set
            {
                if (kollsmanSetting == value) return;

                RaisePropertyChanging(KollsmanSettingPropertyName);
                kollsmanSetting = value;

                if (!settingData)
                {
                    if (!instrumentsControlFlight)
                    {
                        // Calls the service directly, without awaiting and without
                        // TransmitEventAsync, so sendingData is not raised for this edit. In
                        // flight log mode the value is stored on the aircraft, but no
                        // FlightDataChangedMessage is sent.
                        if (isConnected)
                            simConnectService.SetKollsmanSettingAsync(kollsmanSetting);
                    }
                    else
                    {
                        if (selectedAircraft != null)
                            selectedAircraft.KollsmanSetting = kollsmanSetting;
                    }
                }
                RaisePropertyChanged(KollsmanSettingPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="Nav1Obs" /> property's name.
        /// </summary>
        public const string Nav1ObsPropertyName = "Nav1Obs";

        private int nav1Obs = 0;

        public int Nav1Obs
        {
            get { return nav1Obs; }
            set
            {
                // Same 0..359 wrap and unchanged-value return as HeadingBug.
                int newValue = (value + 360) % 360;
                if (Math.Abs(nav1Obs - newValue) < 0.1) return;

                RaisePropertyChanging(Nav1ObsPropertyName);
                nav1Obs = newValue;

                if (!settingData)
                {
                    if (!instrumentsControlFlight)
                    {
                        // VOR1_SET carries the course, cast to an unsigned value inside
                        // TransmitEventAsync.
                        if (isConnected)
                            TransmitEventAsync(EVENTS.VOR1_SET, nav1Obs);
                    }
                    else
                    {
                        if (selectedAircraft != null)
                        {
                            selectedAircraft.Systems.Nav1Obs = nav1Obs;
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }
                    }
                }
                RaisePropertyChanged(Nav1ObsPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="CourseSelectorCursor" /> property's name.
        /// </summary>
        public const string CourseSelectorCursorPropertyName = "CourseSelectorCursor";

        private Cursor courseSelectorCursor = Cursors.Hand;

        public Cursor CourseSelectorCursor
        {
            get { return courseSelectorCursor; }
            set
            {
                if (courseSelectorCursor == value) return;

                RaisePropertyChanging(CourseSelectorCursorPropertyName);
                courseSelectorCursor = value;
                RaisePropertyChanged(CourseSelectorCursorPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="GpsDrivesNav1" /> property's name.
        /// </summary>
        public const string GpsDrivesNav1PropertyName = "GpsDrivesNav1";

        private bool gpsDrivesNav1 = false;

        public bool GpsDrivesNav1
        {
            get { return gpsDrivesNav1; }
            set
            {
                if (gpsDrivesNav1 == value) return;

                RaisePropertyChanging(GpsDrivesNav1PropertyName);
                gpsDrivesNav1 = value;

                if (!settingData)
                {
                    if (!instrumentsControlFlight)
                    {
                        if (isConnected)
                            simConnectService.SetGpsDrivesNav1Async(gpsDrivesNav1);
                    }
                    else
                    {
                        if (selectedAircraft != null)
                        {
                            selectedAircraft.Autopilot.GpsDrivesNav1 = gpsDrivesNav1;
                            // Flight log edits of this switch send GpsDrivesNav1ChangedMessage
                            // rather than FlightDataChangedMessage.
                            Messenger.Default.Send(new GpsDrivesNav1ChangedMessage(this));
                        }
                    }
                }
                // The cursor follows the switch even during settingData copies: Arrow when the GPS
                // drives NAV1, Hand otherwise.
                CourseSelectorCursor = gpsDrivesNav1 ? Cursors.Arrow : Cursors.Hand;
                RaisePropertyChanged(GpsDrivesNav1PropertyName);
            }
        }

        /// <summary>
        /// The <see cref="HasFlightDirector" /> property's name.
        /// </summary>
        public const string HasFlightDirectorPropertyName = "HasFlightDirector";

        private bool hasFlightDirector = false;

        public bool HasFlightDirector
        {
            get { return hasFlightDirector; }
            set
            {
                if (hasFlightDirector == value) return;
                RaisePropertyChanging(HasFlightDirectorPropertyName);
                hasFlightDirector = value;
                RaisePropertyChanged(HasFlightDirectorPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="FlightDirectorOn" /> property's name.
        /// </summary>
        public const string FlightDirectorOnPropertyName = "FlightDirectorOn";

        private bool flightDirectorOn = false;

        public bool FlightDirectorOn
        {
            get { return flightDirectorOn; }
            set
            {
                if (flightDirectorOn == value) return;
                RaisePropertyChanging(FlightDirectorOnPropertyName);
                flightDirectorOn = value;
                RaisePropertyChanged(FlightDirectorOnPropertyName);
            }
        }

        /// <summary>
        /// Initializes a new instance of the InstrumentsViewModel class.     
        /// </summary>
        public InstrumentsViewModel(IFlightService flightService, ISimConnectService simConnectService)
        {
            this.flightService = flightService;
            this.simConnectService = simConnectService;

            // Register Events
            instrumentsTimer.Tick += new EventHandler(SetSimulatorData);
            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                // Clears the aircraft in either mode; the displayed values keep their last state.
                SelectedAircraft = null;
            });
            Messenger.Default.Register<UserAircraftChangedMessage>(this, (message) =>
            {
                // Applies only in simulator mode; in flight log mode a user aircraft change is
                // ignored.
                if (!instrumentsControlFlight)
                {
                    SelectedAircraft = message.Aircraft;
                    if (selectedAircraft != null) ConfigureInstruments(selectedAircraft.Variation);
                }
            });
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
            {
                if (!instrumentsControlFlight)
                {
                    // The flag keeps ticks out while the connection, aircraft and timer are
                    // updated. The timer starts on connect and stops on disconnect.
                    settingSimConnectStatus = true;
                    IsConnected = this.simConnectService != null && this.simConnectService.Status == SimConnectStatuses.Green;
                    if (isConnected)
                    {
                        SelectedAircraft = this.simConnectService.UserAircraft;
                        if (selectedAircraft != null) ConfigureInstruments(selectedAircraft.Variation);
                    }
                    if (isConnected && !instrumentsTimer.IsEnabled) instrumentsTimer.Start();
                    else if (!isConnected && instrumentsTimer.IsEnabled) instrumentsTimer.Stop();
                    settingSimConnectStatus = false;
                }
            });
            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                if (instrumentsControlFlight)
                {
                    // Applies only in flight log mode. A null new flight clears the aircraft, and
                    // values reload only when an aircraft exists.
                    SelectedAircraft = message.NewFlight != null ? message.NewFlight.Aircraft : null;
                    if (selectedAircraft != null)
                    {
                        ConfigureInstruments(selectedAircraft.Variation);
                        SetFlightData();
                    }
                }
            });
            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (message) =>
            {
                // Reconfigures only when the changed variation belongs to the active source:
                // non-simulator variations in flight log mode, simulator variations in simulator
                // mode. Flight log values are reloaded in flight log mode either way.
                if (instrumentsControlFlight && !message.IsSimAircraft || !instrumentsControlFlight && message.IsSimAircraft)
                {
                    ConfigureInstruments(message.NewVariation);
                }

                if (instrumentsControlFlight)
                {
                    SetFlightData();
                }
            });
            Messenger.Default.Register<UserAircraftDataChangedMessage>(this, (message) =>
            {
                // Drops the message if any part read below is missing. Values are only cached here
                // and reach the properties on the next tick.
                if (message.Aircraft == null || message.Aircraft.FlightData == null ||
                    message.Aircraft.Systems == null || message.Aircraft.Variation == null ||
                    message.Aircraft.Variation.AircraftType == null || message.Aircraft.Autopilot == null) return;

                xHeadingBug = message.Aircraft.Autopilot.HeadingValue;
                xNav1Obs = message.Aircraft.Systems.Nav1Obs;
                xGpsDrivesNav1 = message.Aircraft.Autopilot.GpsDrivesNav1;
                xKollsmanSetting = message.Aircraft.KollsmanSetting;

                xHasFlightDirector = message.Aircraft.Variation.AircraftType.HasFlightDirector;
                xFlightDerectorOn = message.Aircraft.Systems.FlightDirector;
            });
            Messenger.Default.Register<FlightDataChangedMessage>(this, (message) =>
            {
                // Skips messages this instance sent from its own setters, so a user edit is not
                // reloaded over itself.
                if (message.Source == this) return;

                if (instrumentsControlFlight)
                {
                    SetFlightData();
                }
            });
            Messenger.Default.Register<VSpeedsChangedMessage>(this, (message) =>
            {
                // Compares by Title only, and only when an aircraft with a variation is selected.
                if (selectedAircraft != null && selectedAircraft.Variation != null &&
                    message.Variation.Title == selectedAircraft.Variation.Title)
                {
                    // Rebuilds the scales from the selected aircraft's variation object, not from
                    // message.Variation.
                    ConfigureInstruments(selectedAircraft.Variation);
                }
            });

            // Configure starting values
            if (this.flightService != null && this.flightService.CurrentFlight != null)
            {
                // Starts from the current flight's aircraft, matching the default flight log mode.
                // Only the scales are configured; heading, course and the other values keep their
                // defaults until SetFlightData runs.
                SelectedAircraft = this.flightService.CurrentFlight.Aircraft;
                if (selectedAircraft != null) ConfigureInstruments(selectedAircraft.Variation);
            }
        }

        private void SetSimulatorData(object sender, EventArgs e)
        {
            // Skipped while the status handler runs or a transmit is pending.
            if (settingSimConnectStatus || sendingData) return;
            // Because settingData is set, these assignments are not sent back to the simulator.
            settingData = true;
            HeadingBug = xHeadingBug;
            Nav1Obs = xNav1Obs;
            GpsDrivesNav1 = xGpsDrivesNav1;
            KollsmanSetting = xKollsmanSetting;

            HasFlightDirector = xHasFlightDirector;
            FlightDirectorOn = xFlightDerectorOn;
            settingData = false;

            // Connected unless the status is Red or Orange. This is looser than the Green-only
            // test used on mode and status changes, and the timer is not stopped here.
            IsConnected = simConnectService != null && simConnectService.Status != SimConnectStatuses.Red && simConnectService.Status != SimConnectStatuses.Orange;
        }


        private async Task TransmitEventAsync(EVENTS e, int data)
        {
            sendingData = true;
            try
            {
                await simConnectService.TransmitEventAsync(e, (uint)data);
                // Start is called only while the timer is already enabled, so a stopped timer
                // stays stopped.
                if (instrumentsTimer.IsEnabled) instrumentsTimer.Start();
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown; because callers do not await this task,
                // errors end here.
                logger.Error("Sending event to simulator failed: " + ex);
            }
            finally
            {
                // Cleared in finally, so ticks resume even after a failed send.
                sendingData = false;
            }
        }

        private void SetFlightData()
        {
            if (selectedAircraft == null) return;

            // Flight log data counts as connected whenever an aircraft is selected.
            IsConnected = true;

            settingData = true;
            // Reads Autopilot, Systems and Variation.AircraftType without null checks, so callers
            // rely on those being set.
            HeadingBug = selectedAircraft.Autopilot.HeadingValue;
            Nav1Obs = selectedAircraft.Systems.Nav1Obs;
            GpsDrivesNav1 = selectedAircraft.Autopilot.GpsDrivesNav1;
            KollsmanSetting = selectedAircraft.KollsmanSetting;

            HasFlightDirector = selectedAircraft.Variation.AircraftType.HasFlightDirector;
            FlightDirectorOn = selectedAircraft.Systems.FlightDirector;
            settingData = false;
        }

        private void ConfigureInstruments(AircraftVariation variation)
        {
            if (variation == null) return;
            // SetVSpeeds runs before VSpeeds is read.
            variation.SetVSpeeds();

            // Airspeed indicators
            FullFlapsStallSpeed = variation.VSpeeds.Vs0;
            FlapsUpStallSpeed = variation.VSpeeds.Vs;
            MaxFlapSpeed = variation.VSpeeds.Vfe;
            MaxGreenSpeed = variation.VSpeeds.Vno;
            // Set after Vs0, so this MaxScale update recomputes ScaleZero and MajorTickStep with
            // the new minimum. For example, Vs0 47 and Vne 165 give a 40..200 scale, ScaleZero 30
            // and a step of 20.
            MaxIndicatedSpeed = variation.VSpeeds.Vne;

            // Vertical speed indivator
            MaxVerticalSpeedScale = variation.VSpeeds.Vmaxvsi / 100.0;
        }

        #region Commands
        private RelayCommand editVSpeedsCommand;
        /// <summary>
        /// Holds the dialog only while it is open. It is reset to null after ShowDialog returns, so
        /// each run builds a new window.
        /// </summary>
        private VSpeedsDialog vSpeedsDialog = null;

        /// <summary>
        /// Command to edit the V-Speeds of the selected aircraft variation.
        /// </summary>
        public RelayCommand EditVSpeedsCommand
        {
            get
            {
                return editVSpeedsCommand
                    ?? (editVSpeedsCommand = new RelayCommand(() =>
                    {
                        if (vSpeedsDialog == null)
                        {
                            vSpeedsDialog = new VSpeedsDialog();

                            // Get the active Window
                            Window parent = null;
                            WindowStartupLocation startupLocation;
                            // The dialog is owned by the main window and centred on it when that
                            // window is visible; otherwise it has no owner and is centred on the
                            // screen.
                            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                            {
                                parent = Application.Current.MainWindow;
                                startupLocation = WindowStartupLocation.CenterOwner;
                            }
                            else
                            {
                                startupLocation = WindowStartupLocation.CenterScreen;
                            }
                            
                            vSpeedsDialog.Owner = parent;
                            vSpeedsDialog.WindowStartupLocation = startupLocation;
                        }

                        // Hands the variation and the dialog itself to the dialog's view model
                        // before the modal ShowDialog call blocks.
                        vSpeedsDialog.Vm.SelectedVariation = selectedAircraft.Variation;
                        vSpeedsDialog.Vm.vSpeedsDialog = vSpeedsDialog;
                        vSpeedsDialog.ShowDialog();
                        vSpeedsDialog = null;
                    },
                    () =>
                    {
                        // The command is enabled only for a selected aircraft with a variation,
                        // which the execute body relies on when it reads
                        // selectedAircraft.Variation.
                        return selectedAircraft != null && selectedAircraft.Variation != null;
                    }));
            }
        }
        #endregion
    }
}
