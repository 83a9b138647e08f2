/*
 * Keeps a simulated glass-cockpit panel's heading bug, NAV1 course, GPS/NAV source and altimeter
 * setting in step with either a planned flight or a live simulator connection. The constructor's
 * Messenger registrations bring changes in. Flight and variation messages reload values at once
 * through SetFlightData, while simulator data messages only fill a cache that a 3-second
 * DispatcherTimer later copies onto the bound properties. User edits flow back out through the
 * property setters; settingData stops a load from being echoed back to its source, and sendingData
 * keeps a refresh from landing while an event is still being sent. A tree of 12-slot soft-key
 * menus for the PFD and MFD is built once, navigated by a command and returned to its root by a
 * 30-second timer. The airspeed and vertical-speed scales are sized from the aircraft variation's
 * V-speeds through a fixed order of setter calls.
 */
namespace DorneZa.SimLauncherX.ViewModel
{
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using DorneZa.SimLauncherX.Common;
    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.Model.Common;
    using DorneZa.SimLauncherX.Model.Services;
    using DorneZa.SimLauncherX.Properties;
    using DorneZa.SimLauncherX.Views;
    using DorneZa.Utilities;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Drives the simulated glass-cockpit screen. It keeps heading bug, course, GPS/NAV mode and
    /// altimeter setting in step with one of two sources, chosen by G1000ControlsFlight: the
    /// planned flight (true) or the live simulator (false). Changes made on the screen go back to
    /// whichever source is active.
    /// </summary>
    public class G1000ViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of the planned flight. It may be null, so every read of CurrentFlight in this
        /// class first checks it.
        /// </summary>
        private IFlightService flightService;
        /// <summary>
        /// Simulator connection. Status and UserAircraft are read behind a null check. The send
        /// calls in TransmitEventAsync, KollsmanSetting and GpsDrivesNav1 are reached only in
        /// simulator mode with isConnected true, and simulator mode sets isConnected true only when
        /// this field is not null.
        /// </summary>
        public ISimConnectService simConnectService;
        /// <summary>
        /// Starts in flight mode. The initialiser bypasses the property setter, so no reload or
        /// timer change runs at construction; the constructor loads the planned aircraft itself.
        /// </summary>
        private bool g1000ControlsFlight = true;
        /// <summary>
        /// Raised only inside the SimConnectStatusChangedMessage handler, around the reset of
        /// connection and aircraft. SetSimulatorData returns early while it is set.
        /// </summary>
        private bool settingSimConnectStatus;
        /// <summary>
        /// Set while an event is being sent to the simulator. The timer tick then skips its
        /// refresh, so cached values that are now stale cannot overwrite the value just entered.
        /// </summary>
        private bool sendingData;
        /// <summary>
        /// While true, the heading, course, GPS mode and altimeter setters only update the display.
        /// Without it, loading values from a source would immediately send them back to that same
        /// source.
        /// </summary>
        private bool settingData;
        /// <summary>
        /// Returns the display to its root PFD or MFD menu 30 seconds after the last soft-key
        /// press.
        /// </summary>
        private DispatcherTimer G1000MenuTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(30) };
        /// <summary>
        /// Every 3 seconds, copies the cached simulator values (the x fields) onto the display. It
        /// runs only while in simulator mode and connected.
        /// </summary>
        private DispatcherTimer instrumentsTimer = new DispatcherTimer() { Interval = new TimeSpan(0, 0, 3) };

        /// <summary>
        /// Cache of the last simulator values, filled by UserAircraftDataChangedMessage. The values
        /// reach the bound properties only on the next instrumentsTimer tick.
        /// </summary>
        private int xHeadingBug;
        /// <summary>
        /// Starts at 29.92, the same default as kollsmanSetting. A tick before any simulator data
        /// arrives therefore leaves the altimeter setting unchanged, while the other cached values
        /// still hold zero or false.
        /// </summary>
        private double xKollsmanSetting = 29.92;
        /// <summary>
        /// Raw simulator course. It is wrapped to 0–359 only when the tick copies it through the
        /// Nav1Obs setter.
        /// </summary>
        private int xNav1Obs;
        /// <summary>
        /// Copied through the GpsDrivesNav1 setter on each tick, which also switches the course
        /// selector cursor when the value changes.
        /// </summary>
        private bool xGpsDrivesNav1;
        /// <summary>
        /// Comes from the variation's aircraft type rather than from live aircraft state.
        /// </summary>
        private bool xHasFlightDirector;
        /// <summary>
        /// Comes from the simulator aircraft's Systems and feeds FlightDirectorOn on the next tick.
        /// </summary>
        private bool xFlightDerectorOn;

        /// <summary>
        /// Root menus of the two displays, built once in the constructor and reused afterwards.
        /// Menu always points at one of these or at a submenu reachable from them.
        /// </summary>
        private G1000Menu pfdMenu;
        /// <summary>
        /// The MFD root, selected whenever ShowPfd is false and restored by the menu timer.
        /// </summary>
        private G1000Menu mfdMenu;

        public bool G1000ControlsFlight
        {
            get
            {
                return this.g1000ControlsFlight;
            }
            set
            {
                // Switching source reloads the aircraft and instruments from the new source. It
                // also starts or stops the simulator refresh timer.
                this.RaisePropertyChanging(G1000ViewModel.G1000ControlsFlightPropertyName);
                // There is no equality guard, so assigning the current mode again still reloads
                // from the source and raises both notifications. The field is stored first, so any
                // mode check reached below already sees the new source.
                this.g1000ControlsFlight = value;

                // Filled from the chosen source in either branch. It stays null when that source
                // has nothing, and SelectedAircraft is then cleared.
                Aircraft aircraft;

                // Simulator branch: the connection state is decided first, because both the
                // aircraft lookup and the timer start depend on it.
                if (!this.g1000ControlsFlight)
                {
                    // In simulator mode, only a Green status counts as connected here.
                    this.IsConnected = this.simConnectService != null && this.simConnectService.Status == SimConnectStatuses.Green;
                    // A status other than Green leaves the aircraft null even when the service
                    // holds a UserAircraft.
                    aircraft = (this.simConnectService != null) && this.isConnected ? this.simConnectService.UserAircraft : null;

                    if (aircraft != null)
                    {
                        // A null Variation reaches ConfigureInstruments and returns there without
                        // touching the scales.
                        this.ConfigureInstruments(aircraft.Variation);
                    }

                    // The IsEnabled check avoids calling Start on a running timer, which would
                    // restart its 3-second interval.
                    if (this.isConnected && !this.instrumentsTimer.IsEnabled)
                    {
                        this.instrumentsTimer.Start();
                    }

                    // Cached simulator values are not copied here. The heading, course and
                    // altimeter catch up on the next tick, up to 3 seconds later.
                    this.SelectedAircraft = aircraft;
                }
                else
                {
                    // Flight branch: the aircraft comes from the current planned flight, with no
                    // connection check.
                    aircraft = (this.flightService != null) && (this.flightService.CurrentFlight != null) ? this.flightService.CurrentFlight.Aircraft : null;

                    if (aircraft != null)
                    {
                        this.ConfigureInstruments(aircraft.Variation);
                    }

                    // Stopping the timer keeps cached simulator values from overwriting the
                    // planned values every 3 seconds.
                    if (this.instrumentsTimer.IsEnabled)
                    {
                        this.instrumentsTimer.Stop();
                    }

                    // Set before SetFlightData, which reads selectedAircraft and returns without
                    // changes when it is null.
                    this.SelectedAircraft = aircraft;
                    // Loads the heading, course and other values from the planned flight straight
                    // away, instead of waiting for a tick.
                    this.SetFlightData();
                    // Raises a change for IndicatedAirspeedFlight by name, so its bindings refresh
                    // after the switch to flight mode.
                    this.RaisePropertyChanged("IndicatedAirspeedFlight");
                }

                // Raised last, after the aircraft, scales and values have been reloaded, so
                // listeners to G1000ControlsFlight see the new state already complete.
                this.RaisePropertyChanged(G1000ViewModel.G1000ControlsFlightPropertyName);
            }
        }

        public const string G1000ControlsFlightPropertyName = "G1000ControlsFlight";

        public const string IsConnectedPropertyName = "IsConnected";

        /// <summary>
        /// Starts false. In flight mode SetFlightData sets it to true; in simulator mode it follows
        /// the connection status.
        /// </summary>
        private bool isConnected = false;

        public bool IsConnected
        {
            get
            {
                return this.isConnected;
            }
            set
            {
                // The equality guard matters because every timer tick assigns this property: a
                // notification is raised only when the state actually flips.
                if (this.isConnected == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.IsConnectedPropertyName);
                this.isConnected = value;
                this.RaisePropertyChanged(G1000ViewModel.IsConnectedPropertyName);
            }
        }

        public const string SelectedAircraftPropertyName = "SelectedAircraft";

        private Aircraft selectedAircraft;

        public Aircraft SelectedAircraft
        {
            get
            {
                return this.selectedAircraft;
            }
            set
            {
                // No equality guard, so reassigning the same aircraft, as the message handlers and
                // the mode switch can, still raises both notifications.
                this.RaisePropertyChanging(G1000ViewModel.SelectedAircraftPropertyName);
                this.selectedAircraft = value;
                this.RaisePropertyChanged(G1000ViewModel.SelectedAircraftPropertyName);
            }
        }

        public const string MenuPropertyName = "Menu";

        private G1000Menu menu;

        public G1000Menu Menu
        {
            get
            {
                return this.menu;
            }

            set
            {
                // Reference equality: choosing the menu already shown raises nothing.
                if (this.menu == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.MenuPropertyName);
                this.menu = value;
                this.RaisePropertyChanged(G1000ViewModel.MenuPropertyName);
            }
        }

        /// <summary>
        /// Created on first read and cached, so every binding receives the same command instance.
        /// </summary>
        private RelayCommand<string> selectMenuItemCommand;

        public RelayCommand<string> SelectMenuItemCommand
        {
            get
            {
                // Built with no CanExecute delegate, so every soft key stays clickable; each press
                // instead checks the item's own IsEnabled flag.
                return this.selectMenuItemCommand ?? (this.selectMenuItemCommand = new RelayCommand<string>(
                    p =>
                    {
                        // The command parameter is the soft-key position as a string, from "0" to
                        // "11", and indexes the current 12-slot menu.
                        G1000MenuItem item = this.menu[p.ToInt()];

                        // The return comes before the timer restart, so pressing a disabled key
                        // does not extend the 30-second revert.
                        if (!item.IsEnabled)
                        {
                            return;
                        }

                        // A key with a submenu navigates into it. BACK returns to the parent menu
                        // when there is one. Any other key runs the item's own action.
                        if (item.SubMenu != null)
                        {
                            // Only the Menu reference moves. The root menus and their submenus are
                            // shared objects and keep their state between visits.
                            this.Menu = item.SubMenu;
                        }
                        else if (item.Text == "BACK" && item.Menu.ParentMenu != null)
                        {
                            this.Menu = item.Menu.ParentMenu;
                        }
                        else
                        {
                            // Reached by plain keys and also by a BACK key whose menu has no
                            // ParentMenu. The command passes null as the argument to the item's
                            // Execute.
                            item.Execute(null);
                        }

                        // Restarting the timer makes the 30-second revert count from the last key
                        // press, not the first.
                        this.G1000MenuTimer.Stop();
                        // Each press starts the timer, so the first press after a revert arms it
                        // again. The tick handler stops it, so it fires once per idle period.
                        this.G1000MenuTimer.Start();
                    }));
            }
        }

        public const string AlertTextPropertyName = "AlertText";

        /// <summary>
        /// Initial soft-key caption, matching the ALERTS text the PFD menus are built with.
        /// </summary>
        private string alertText = "ALERTS";

        public string AlertText
        {
            get
            {
                return this.alertText;
            }
            set
            {
                // The comparison uses the raw value. Assigning null while the text is already
                // ALERTS still passes the guard, turns into ALERTS again and raises both
                // notifications.
                if (this.alertText == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.AlertTextPropertyName);
                // Null or blank input falls back to "ALERTS", so the soft key never goes blank.
                this.alertText = string.IsNullOrWhiteSpace(value) ? "ALERTS" : value;
                // Slot 11 is the ALERTS soft key on every PFD menu; the MFD menus hold a blank
                // key, CHKLIST or EMERGENCY there.
                if (this.showPfd)
                {
                    // Updates slot 11 of the current Menu only, which may be the PFD root or a PFD
                    // submenu. Each of those menus holds its own ALERTS item object.
                    this.menu[11].Text = this.alertText;
                }
                this.RaisePropertyChanged(G1000ViewModel.AlertTextPropertyName);
            }
        }

        public const string PitchBiasPropertyName = "PitchBias";

        /// <summary>
        /// Not read or written anywhere else in this class, and no other value is derived from it.
        /// </summary>
        private double pitchBias = 0.0;

        public double PitchBias
        {
            get
            {
                return this.pitchBias;
            }
            set
            {
                if (this.pitchBias == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.PitchBiasPropertyName);
                this.pitchBias = value;
                this.RaisePropertyChanged(G1000ViewModel.PitchBiasPropertyName);
            }
        }

        public const string MaxFlapSpeedPropertyName = "MaxFlapSpeed";

        /// <summary>
        /// Holds this default until ConfigureInstruments copies Vfe from a variation.
        /// </summary>
        private double maxFlapSpeed = 90.0;

        public double MaxFlapSpeed
        {
            get
            {
                return this.maxFlapSpeed;
            }
            set
            {
                // No equality guard, so each run of ConfigureInstruments raises both notifications
                // even when the V-speed is unchanged.
                this.RaisePropertyChanging(G1000ViewModel.MaxFlapSpeedPropertyName);
                this.maxFlapSpeed = value;
                this.RaisePropertyChanged(G1000ViewModel.MaxFlapSpeedPropertyName);
            }
        }

        public const string FullFlapsStallSpeedPropertyName = "FullFlapsStallSpeed";

        /// <summary>
        /// The initialiser bypasses the setter. MinScale therefore keeps its own default of 0 until
        /// a variation is configured, rather than the 40 this value would give.
        /// </summary>
        private double fullFlapsStallSpeed = 40.0;

        public double FullFlapsStallSpeed
        {
            get
            {
                return this.fullFlapsStallSpeed;
            }
            set
            {
                this.RaisePropertyChanging(G1000ViewModel.FullFlapsStallSpeedPropertyName);
                // No equality guard, so a new Vs0 always recomputes MinScale, ScaleZero and
                // MajorTickStep, even when the rounded result stays the same.
                this.fullFlapsStallSpeed = value;
                // Rounds the lowest airspeed on the tape down to a multiple of 20 kt. For example,
                // Vs0 = 47 gives floor(2.35) × 20 = 40. Setting MinScale also recomputes ScaleZero
                // and MajorTickStep.
                this.MinScale = Math.Floor(this.fullFlapsStallSpeed / 20.0) * 20.0;
                this.RaisePropertyChanged(G1000ViewModel.FullFlapsStallSpeedPropertyName);
            }
        }

        public const string FlapsUpStallSpeedPropertyName = "FlapsUpStallSpeed";

        private double flapsUpStallSpeed = 60.0;

        public double FlapsUpStallSpeed
        {
            get
            {
                return this.flapsUpStallSpeed;
            }
            set
            {
                this.RaisePropertyChanging(G1000ViewModel.FlapsUpStallSpeedPropertyName);
                this.flapsUpStallSpeed = value;
                this.RaisePropertyChanged(G1000ViewModel.FlapsUpStallSpeedPropertyName);
            }
        }

        public const string MaxGreenSpeedPropertyName = "MaxGreenSpeed";

        /// <summary>
        /// Vno default. The setter derives nothing from it.
        /// </summary>
        private double maxGreenSpeed = 130.0;

        public double MaxGreenSpeed
        {
            get
            {
                return this.maxGreenSpeed;
            }
            set
            {
                this.RaisePropertyChanging(G1000ViewModel.MaxGreenSpeedPropertyName);
                this.maxGreenSpeed = value;
                this.RaisePropertyChanged(G1000ViewModel.MaxGreenSpeedPropertyName);
            }
        }

        public const string MaxIndicatedSpeedPropertyName = "MaxIndicatedSpeed";

        /// <summary>
        /// The initialiser does not run the MaxScale derivation, but MaxScale's own default of 200
        /// equals what 165 would give: ceil(8.25 + 1) × 20 = 200.
        /// </summary>
        private double maxIndicatedSpeed = 165.0;

        public double MaxIndicatedSpeed
        {
            get
            {
                return this.maxIndicatedSpeed;
            }
            set
            {
                this.RaisePropertyChanging(G1000ViewModel.MaxIndicatedSpeedPropertyName);
                // Stored before MaxScale is derived, because the derivation below reads the field,
                // not the incoming value.
                this.maxIndicatedSpeed = value;
                // Rounds Vne up, with one extra 20 kt step of headroom. For example, 165 gives
                // ceil(8.25 + 1) × 20 = 200, and exactly 160 gives ceil(9) × 20 = 180.
                this.MaxScale = Math.Ceiling((this.maxIndicatedSpeed / 20.0) + 1) * 20.0;
                this.RaisePropertyChanged(G1000ViewModel.MaxIndicatedSpeedPropertyName);
            }
        }

        public const string MinScalePropertyName = "MinScale";

        /// <summary>
        /// Starts at 0, not the 40 that the default Vs0 would produce, until FullFlapsStallSpeed is
        /// first set.
        /// </summary>
        private double minScale = 0.0;

        public double MinScale
        {
            get
            {
                return this.minScale;
            }
            set
            {
                this.RaisePropertyChanging(G1000ViewModel.MinScalePropertyName);
                // During ConfigureInstruments, maxScale still holds the previous aircraft's value
                // at this point. The ScaleZero and MajorTickStep computed below are provisional
                // until MaxIndicatedSpeed sets MaxScale.
                this.minScale = value;
                // Places the tape origin below MinScale by 20 units per 320 kt of span. For
                // example, min 40 and max 200 give 40 − 20 × (160 / 320) = 30.
                this.ScaleZero = this.minScale - 20 * ((this.maxScale - this.minScale) / 320);
                // Major ticks are the span divided by 140, rounded, in steps of 20 kt, never below
                // 20. For example, a span of 160 gives round(1.14) × 20 = 20.
                this.MajorTickStep = Math.Max(Math.Round((maxScale - minScale) / 140) * 20, 20);
                // ScaleZero and MajorTickStep raise their own notifications before this one, so
                // bindings to MinScale see derived values that are already updated.
                this.RaisePropertyChanged(G1000ViewModel.MinScalePropertyName);
            }
        }

        public const string ScaleZeroPropertyName = "ScaleZero";

        /// <summary>
        /// Tape origin. It is set only as a result of the MinScale and MaxScale setters.
        /// </summary>
        private double scaleZero = 0.0;

        public double ScaleZero
        {
            get
            {
                return this.scaleZero;
            }
            set
            {
                // Exact double comparison. Recomputing with an unchanged span yields the same
                // value and raises nothing.
                if (this.scaleZero == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.ScaleZeroPropertyName);
                this.scaleZero = value;
                this.RaisePropertyChanged(G1000ViewModel.ScaleZeroPropertyName);
            }
        }

        public const string MaxScalePropertyName = "MaxScale";

        /// <summary>
        /// With the default minScale of 0, this default would give a ScaleZero of 0 − 20 × (200 /
        /// 320) = −12.5 if recomputed. The initialiser leaves scaleZero at 0 instead.
        /// </summary>
        private double maxScale = 200.0;

        public double MaxScale
        {
            get
            {
                return this.maxScale;
            }
            set
            {
                this.RaisePropertyChanging(G1000ViewModel.MaxScalePropertyName);
                // Stored before the derivations below, which read the fields rather than the
                // incoming value.
                this.maxScale = value;
                // The same origin formula as in MinScale. It uses the MinScale value already set,
                // so ConfigureInstruments must set FullFlapsStallSpeed before MaxIndicatedSpeed.
                this.ScaleZero = this.minScale - 20 * ((this.maxScale - this.minScale) / 320);
                // Here the span is divided by 160, not 140. For example, a span of 320 gives
                // round(2) × 20 = 40. Whichever of MinScale or MaxScale is set last decides the
                // final step.
                this.MajorTickStep = Math.Max(Math.Round((maxScale - minScale) / 160) * 20, 20);
                // Full example: Vs0 47 and Vne 165 give MinScale 40, then MaxScale 200, ScaleZero
                // 40 − 20 × (160 / 320) = 30 and MajorTickStep round(160 / 160) × 20 = 20.
                this.RaisePropertyChanged(G1000ViewModel.MaxScalePropertyName);
            }
        }

        public const string MajorTickStepPropertyName = "MajorTickStep";

        /// <summary>
        /// The default of 20 equals the lower limit that both derivations enforce.
        /// </summary>
        private double majorTickStep = 20.0;

        public double MajorTickStep
        {
            get
            {
                return this.majorTickStep;
            }
            set
            {
                // Both derivations produce whole multiples of 20, so the exact comparison reliably
                // skips recomputations that give the same step.
                if (this.majorTickStep == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.MajorTickStepPropertyName);
                this.majorTickStep = value;
                this.RaisePropertyChanged(G1000ViewModel.MajorTickStepPropertyName);
            }
        }

        public const string MaxVerticalSpeedScalePropertyName = "MaxVerticalSpeedScale";

        /// <summary>
        /// The default of 20 is what a Vmaxvsi of 2000 produces in ConfigureInstruments.
        /// </summary>
        private double maxVerticalSpeedScale = 20.0;

        public double MaxVerticalSpeedScale
        {
            get
            {
                return this.maxVerticalSpeedScale;
            }
            set
            {
                // No equality guard, so the notification is raised on every configuration.
                this.RaisePropertyChanging(G1000ViewModel.MaxVerticalSpeedScalePropertyName);
                this.maxVerticalSpeedScale = value;
                this.RaisePropertyChanged(G1000ViewModel.MaxVerticalSpeedScalePropertyName);
            }
        }

        public const string HeadingBugPropertyName = "HeadingBug";

        /// <summary>
        /// Whole degrees, kept within 0–359 by the setter for any input of −360 or more.
        /// </summary>
        private int headingBug = 0;

        public int HeadingBug
        {
            get
            {
                return this.headingBug;
            }
            set
            {
                // Wraps the heading into 0–359. For example, −10 gives 350 and 370 gives 10.
                // Inputs below −360 stay negative, because C# % keeps the sign of the dividend.
                int newValue = (value + 360) % 360;

                // Skips an unchanged heading, so no event is sent and no change is raised.
                if (Math.Abs(this.headingBug - newValue) < 0.1)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.HeadingBugPropertyName);
                // Stored before any source is written, so the wrapped value is the one sent. For
                // example, entering 370 sends and stores 10.
                this.headingBug = newValue;

                // Sends the change to the simulator in simulator mode, or writes it into the
                // planned aircraft's autopilot in flight mode. Either way, the write happens only
                // when a user edit caused it.
                if (!this.settingData)
                {
                    // In simulator mode without a connection, the new value is only displayed and
                    // reaches no source.
                    if (!this.g1000ControlsFlight)
                    {
                        if (this.isConnected)
                        {
                            // Not awaited. TransmitEventAsync raises sendingData itself to hold
                            // back the refresh timer.
                            this.TransmitEventAsync(EVENTS.HEADING_BUG_SET, this.headingBug);
                        }
                    }
                    else
                    {
                        // With no planned aircraft, the edit stays on screen and is neither stored
                        // nor announced.
                        if (this.selectedAircraft != null)
                        {
                            this.selectedAircraft.Autopilot.HeadingValue = this.headingBug;
                            // Tells other views that the planned flight changed. Source = this
                            // lets this view model ignore its own message.
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }
                    }
                }

                // PropertyChanged comes after the source write, so bindings update once the change
                // message above has gone out.
                this.RaisePropertyChanged(G1000ViewModel.HeadingBugPropertyName);
            }
        }

        public const string KollsmanSettingPropertyName = "KollsmanSetting";

        /// <summary>
        /// Default setting, shown until a source provides one.
        /// </summary>
        private double kollsmanSetting = 29.92;

        public double KollsmanSetting
        {
            get
            {
                return this.kollsmanSetting;
            }
            set
            {
                // Exact double comparison: any difference counts as a change and, outside a load,
                // is sent to the active source.
                if (this.kollsmanSetting == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.KollsmanSettingPropertyName);
                this.kollsmanSetting = value;

                if (!this.settingData)
                {
                    if (!this.g1000ControlsFlight)
                    {
                        if (this.isConnected)
                        {
                            // The altimeter setting goes to the simulator through a dedicated
                            // service call, not a generic event.
                            this.simConnectService.SetKollsmanSettingAsync(this.kollsmanSetting);
                        }
                    }
                    else
                    {
                        // As with the heading, a missing planned aircraft leaves the edit on
                        // screen only.
                        if (this.selectedAircraft != null)
                        {
                            // In flight mode, only the aircraft is updated. No
                            // FlightDataChangedMessage is sent for the altimeter setting.
                            this.selectedAircraft.KollsmanSetting = this.kollsmanSetting;
                        }
                    }
                }

                this.RaisePropertyChanged(G1000ViewModel.KollsmanSettingPropertyName);
            }
        }

        public const string Nav1ObsPropertyName = "Nav1Obs";

        /// <summary>
        /// Whole degrees, wrapped by the setter in the same way as the heading bug.
        /// </summary>
        private int nav1Obs = 0;

        public int Nav1Obs
        {
            get
            {
                return this.nav1Obs;
            }
            set
            {
                // Same 0–359 wrap as the heading bug. For example, −1 gives 359.
                int newValue = (value + 360) % 360;

                // Compared after wrapping, so entering 360 while the course is 0 counts as no
                // change and nothing is sent.
                if (Math.Abs(this.nav1Obs - newValue) < 0.1)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.Nav1ObsPropertyName);
                // The wrapped value is stored before sending, so the simulator or the aircraft
                // receives it and never the raw input.
                this.nav1Obs = newValue;

                if (!this.settingData)
                {
                    if (!this.g1000ControlsFlight)
                    {
                        if (this.isConnected)
                        {
                            // Sent through the same helper as the heading, so it also holds back
                            // the refresh timer until the simulator has taken it.
                            this.TransmitEventAsync(EVENTS.VOR1_SET, this.nav1Obs);
                        }
                    }
                    else
                    {
                        if (this.selectedAircraft != null)
                        {
                            // Written to the planned aircraft's Systems, not its Autopilot, which
                            // is where SetFlightData reads the course back from.
                            this.selectedAircraft.Systems.Nav1Obs = this.nav1Obs;
                            // The same message type as the heading change. Other listeners reload,
                            // and this instance skips its own copy by Source.
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }
                    }
                }

                this.RaisePropertyChanged(G1000ViewModel.Nav1ObsPropertyName);
            }
        }

        public const string CourseSelectorCursorPropertyName = "CourseSelectorCursor";

        /// <summary>
        /// Starts as a hand because gpsDrivesNav1 starts false, so the course can be set by hand.
        /// </summary>
        private Cursor courseSelectorCursor = Cursors.Hand;

        public Cursor CourseSelectorCursor
        {
            get
            {
                return this.courseSelectorCursor;
            }
            set
            {
                if (this.courseSelectorCursor == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.CourseSelectorCursorPropertyName);
                this.courseSelectorCursor = value;
                this.RaisePropertyChanged(G1000ViewModel.CourseSelectorCursorPropertyName);
            }
        }

        public const string GpsDrivesNav1PropertyName = "GpsDrivesNav1";

        private bool gpsDrivesNav1 = false;

        public bool GpsDrivesNav1
        {
            get
            {
                return this.gpsDrivesNav1;
            }
            set
            {
                // Unchanged values return before the cursor is touched, so the cursor only follows
                // real changes.
                if (this.gpsDrivesNav1 == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.GpsDrivesNav1PropertyName);
                this.gpsDrivesNav1 = value;

                if (!this.settingData)
                {
                    if (!this.g1000ControlsFlight)
                    {
                        if (this.isConnected)
                        {
                            // Uses a dedicated service call rather than TransmitEventAsync, so
                            // sendingData is not raised and the refresh timer keeps its current
                            // interval.
                            this.simConnectService.SetGpsDrivesNav1Async(this.gpsDrivesNav1);
                        }
                    }
                    else
                    {
                        if (this.selectedAircraft != null)
                        {
                            // Stored on the planned aircraft's Autopilot, next to HeadingValue,
                            // which is where SetFlightData reads it back from.
                            this.selectedAircraft.Autopilot.GpsDrivesNav1 = this.gpsDrivesNav1;
                            // GPS mode changes send their own message type, not
                            // FlightDataChangedMessage.
                            Messenger.Default.Send(new GpsDrivesNav1ChangedMessage(this));
                        }
                    }
                }

                // When GPS drives NAV1, the course is not set by hand, so the course selector
                // shows an arrow cursor instead of a hand.
                this.CourseSelectorCursor = this.gpsDrivesNav1 ? Cursors.Arrow : Cursors.Hand;
                this.RaisePropertyChanged(G1000ViewModel.GpsDrivesNav1PropertyName);
            }
        }

        public const string HasFlightDirectorPropertyName = "HasFlightDirector";

        /// <summary>
        /// Set only by the loads in SetSimulatorData and SetFlightData. It is never written back to
        /// either source.
        /// </summary>
        private bool hasFlightDirector = false;

        public bool HasFlightDirector
        {
            get
            {
                return this.hasFlightDirector;
            }
            set
            {
                if (this.hasFlightDirector == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.HasFlightDirectorPropertyName);
                this.hasFlightDirector = value;
                this.RaisePropertyChanged(G1000ViewModel.HasFlightDirectorPropertyName);
            }
        }

        public const string FlightDirectorOnPropertyName = "FlightDirectorOn";

        /// <summary>
        /// Like HasFlightDirector, it is loaded from the active source and never written back.
        /// </summary>
        private bool flightDirectorOn = false;

        public bool FlightDirectorOn
        {
            get
            {
                return this.flightDirectorOn;
            }
            set
            {
                if (this.flightDirectorOn == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.FlightDirectorOnPropertyName);
                this.flightDirectorOn = value;
                this.RaisePropertyChanged(G1000ViewModel.FlightDirectorOnPropertyName);
            }
        }

        public const string ShowPfdPropertyName = "ShowPfd";

        /// <summary>
        /// Set from user settings in the constructor by assigning the field directly, which
        /// bypasses this setter and its settings save.
        /// </summary>
        private bool showPfd = true;

        public bool ShowPfd
        {
            get
            {
                return this.showPfd;
            }
            set
            {
                if (this.showPfd == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.ShowPfdPropertyName);
                this.showPfd = value;
                // Switching PFD/MFD shows that display's root menu and saves the choice in user
                // settings.
                this.Menu = this.showPfd ? this.pfdMenu : this.mfdMenu;
                // Saved only on a real change, because the equality guard above filters repeated
                // assignments.
                Settings.Default.ShowPfd = this.showPfd;
                Settings.Default.Save();
                this.RaisePropertyChanged(G1000ViewModel.ShowPfdPropertyName);
            }
        }

        public const string ShowG1000PropertyName = "ShowG1000";

        /// <summary>
        /// Not read or set anywhere else in this class.
        /// </summary>
        private bool showG1000;

        public bool ShowG1000
        {
            get
            {
                return this.showG1000;
            }
            set
            {
                if (this.showG1000 == value)
                {
                    return;
                }

                this.RaisePropertyChanging(G1000ViewModel.ShowG1000PropertyName);
                this.showG1000 = value;
                this.RaisePropertyChanged(G1000ViewModel.ShowG1000PropertyName);
            }
        }

        /// <summary>
        /// The callers do not await the returned Task, so the property setter returns straight
        /// away. sendingData stays raised for the whole await, including the time the simulator
        /// takes.
        /// </summary>
        private async Task TransmitEventAsync(EVENTS e, int data)
        {
            // Blocks the timer refresh until the simulator has taken the event.
            this.sendingData = true;
            try
            {
                // The data is cast to uint for the service. Both callers pass the value their
                // setter has just wrapped and stored.
                await this.simConnectService.TransmitEventAsync(e, (uint)data, "", false);

                // Calling Start on a running DispatcherTimer restarts its interval. This gives the
                // simulator a full 3 seconds before the next refresh reads its values back.
                if (this.instrumentsTimer.IsEnabled)
                {
                    this.instrumentsTimer.Start();
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. The displayed value stays as entered.
                logger.Error("Sending event to simulator failed: " + ex);
            }
            finally
            {
                // Cleared in finally, so a failed send does not leave the refresh timer blocked.
                this.sendingData = false;
            }
        }

        /// <summary>
        /// Holds a dialog only while the command is running.
        /// </summary>
        private VSpeedsDialog vSpeedsDialog;

        private RelayCommand editVSpeedsCommand;

        public RelayCommand EditVSpeedsCommand
        {
            get
            {
                return this.editVSpeedsCommand ?? (this.editVSpeedsCommand = new RelayCommand(
                    () =>
                    {
                        // The dialog is created per use and cleared after ShowDialog returns, so
                        // each edit gets a fresh window.
                        if (this.vSpeedsDialog == null)
                        {
                            // A new window is created each time, because the field is cleared
                            // after every ShowDialog.
                            this.vSpeedsDialog = new VSpeedsDialog();
                            Window owner = null;
                            WindowStartupLocation sl;

                            // The dialog is owned by and centred on the main window only when that
                            // window is visible. Otherwise it is centred on the screen.
                            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                            {
                                owner = Application.Current.MainWindow;
                                sl = WindowStartupLocation.CenterOwner;
                            }
                            else
                            {
                                sl = WindowStartupLocation.CenterScreen;
                            }

                            // Owner stays null when the main window is missing or hidden, so the
                            // dialog is then shown without an owner.
                            this.vSpeedsDialog.Owner = owner;
                            this.vSpeedsDialog.WindowStartupLocation = sl;
                        }

                        // The command's CanExecute ensures selectedAircraft and its Variation are
                        // set when this runs.
                        this.vSpeedsDialog.Vm.SelectedVariation = this.selectedAircraft.Variation;
                        // Gives the dialog's view model a reference to its own window, set before
                        // the dialog is shown.
                        this.vSpeedsDialog.Vm.vSpeedsDialog = this.vSpeedsDialog;
                        // ShowDialog blocks this command until the window closes. Its result is
                        // not used here.
                        this.vSpeedsDialog.ShowDialog();
                        // A closed WPF window cannot be shown again, so the reference is dropped.
                        this.vSpeedsDialog = null;
                    },
                    () => this.selectedAircraft != null && this.selectedAircraft.Variation != null));
            }
        }

        /// <summary>
        /// One static logger for the class, used only by TransmitEventAsync.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public G1000ViewModel(IFlightService flightService, ISimConnectService simConnectService)
        {
            // Either service may be null. Each read of their properties in this class is guarded
            // by a null check or by the connection state.
            this.flightService = flightService;
            this.simConnectService = simConnectService;

            // The timer tick pushes cached simulator values onto the bound properties.
            this.instrumentsTimer.Tick += new EventHandler(this.SetSimulatorData);
            // The menu timer stays stopped until the first soft-key press starts it.
            this.G1000MenuTimer.Tick += this.G1000MenuTimerTick;

            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (RecreatingDatabaseMessage message) =>
            {
                // A database rebuild drops the aircraft, whose entities would otherwise be stale.
                this.SelectedAircraft = null;
            });

            Messenger.Default.Register<UserAircraftChangedMessage>(this, (UserAircraftChangedMessage message) =>
            {
                // Simulator aircraft changes are used only in simulator mode.
                if (!this.g1000ControlsFlight)
                {
                    // The aircraft in the message may be null. That clears the selection and
                    // leaves the scales as they were.
                    this.SelectedAircraft = message.Aircraft;

                    if (this.selectedAircraft != null)
                    {
                        this.ConfigureInstruments(this.selectedAircraft.Variation);
                    }
                }

            });

            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (SimConnectStatusChangedMessage message) =>
            {
                if (!this.g1000ControlsFlight)
                {
                    // Suppresses the timer refresh while connection status and aircraft are being
                    // reset.
                    this.settingSimConnectStatus = true;

                    // Green only. This is stricter than the test in SetSimulatorData, which
                    // accepts any status other than Red or Orange.
                    this.IsConnected = this.simConnectService != null && this.simConnectService.Status == SimConnectStatuses.Green;

                    if (this.isConnected)
                    {
                        // Replaced only on connect. After a disconnect the last simulator aircraft
                        // stays selected.
                        this.SelectedAircraft = this.simConnectService.UserAircraft;

                        if (this.selectedAircraft != null)
                        {
                            this.ConfigureInstruments(this.selectedAircraft.Variation);
                        }
                    }

                    // Starts the refresh timer on connect and stops it on disconnect.
                    if (this.isConnected && !this.instrumentsTimer.IsEnabled)
                    {
                        this.instrumentsTimer.Start();
                    }
                    else if (!this.isConnected && this.instrumentsTimer.IsEnabled)
                    {
                        this.instrumentsTimer.Stop();
                    }

                    // Cleared when the handler ends, so the next tick can refresh again.
                    this.settingSimConnectStatus = false;
                }
            });

            Messenger.Default.Register<FlightChangedMessage>(this, (FlightChangedMessage message) =>
            {
                // Planned flight changes are used only in flight mode.
                if (this.g1000ControlsFlight)
                {
                    // A null NewFlight clears the aircraft. SetFlightData is then skipped and the
                    // display keeps its last values.
                    this.SelectedAircraft = message.NewFlight != null ? message.NewFlight.Aircraft : null;

                    if (this.selectedAircraft != null)
                    {
                        this.ConfigureInstruments(this.selectedAircraft.Variation);
                        this.SetFlightData();
                    }
                }
            });

            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (AircraftVariationChangedMessage message) =>
            {
                // Reconfigures the scales only when the changed variation belongs to the active
                // source: a planned aircraft in flight mode, or the simulator aircraft in
                // simulator mode.
                if (this.g1000ControlsFlight && !message.IsSimAircraft || !this.g1000ControlsFlight && message.IsSimAircraft)
                {
                    // For example, a changed simulator variation arriving in flight mode does not
                    // resize the scales.
                    this.ConfigureInstruments(message.NewVariation);
                }

                // Runs whether or not the variation matched, so in flight mode any variation
                // change reloads the planned values.
                if (this.g1000ControlsFlight)
                {
                    this.SetFlightData();
                }
            });

            Messenger.Default.Register<UserAircraftDataChangedMessage>(this, message =>
            {
                // Ignores partial simulator data, so the cache never holds values from a
                // half-filled aircraft.
                if (message.Aircraft == null || message.Aircraft.FlightData == null || message.Aircraft.Systems == null || message.Aircraft.Variation == null || message.Aircraft.Variation.AircraftType == null || message.Aircraft.Autopilot == null)
                {
                    return;
                }

                // Only caches the values here. They reach the display on the next timer tick, and
                // only while in simulator mode.
                this.xHeadingBug = message.Aircraft.Autopilot.HeadingValue;
                // Stored raw. Wrapping and change checks happen only when the tick passes these
                // values through the setters.
                this.xNav1Obs = message.Aircraft.Systems.Nav1Obs;
                this.xGpsDrivesNav1 = message.Aircraft.Autopilot.GpsDrivesNav1;
                this.xKollsmanSetting = message.Aircraft.KollsmanSetting;
                this.xHasFlightDirector = message.Aircraft.Variation.AircraftType.HasFlightDirector;
                // The two flight director values come from different places: availability from the
                // variation's aircraft type, and on/off state from Systems.
                this.xFlightDerectorOn = message.Aircraft.Systems.FlightDirector;
            });

            Messenger.Default.Register<FlightDataChangedMessage>(this, (FlightDataChangedMessage message) =>
            {
                // Skips echoes of changes this view model sent itself.
                if (message.Source == this)
                {
                    return;
                }

                // Messages from other senders reload the planned values in flight mode and are
                // ignored in simulator mode.
                if (this.g1000ControlsFlight)
                {
                    this.SetFlightData();
                }
            });

            Messenger.Default.Register<VSpeedsChangedMessage>(this, (VSpeedsChangedMessage message) =>
            {
                // Rebuilds the scales only when the edited V-speeds belong to the displayed
                // aircraft's variation, matched by title, and only when an aircraft with a variation
                // is selected.
                if (this.selectedAircraft != null && this.selectedAircraft.Variation != null &&
                    message.Variation.Title == this.selectedAircraft.Variation.Title)
                {
                    // Uses the selected aircraft's own Variation object, not the one in the
                    // message; the two are matched only by Title.
                    this.ConfigureInstruments(this.selectedAircraft.Variation);
                }
            });

            // Loads the planned aircraft at construction without calling SetFlightData. Heading,
            // course and altimeter stay at their defaults and IsConnected stays false until a
            // flight message or a mode switch arrives.
            if (this.flightService != null && this.flightService.CurrentFlight != null)
            {
                this.SelectedAircraft = this.flightService.CurrentFlight.Aircraft;

                if (this.selectedAircraft != null)
                {
                    this.ConfigureInstruments(this.selectedAircraft.Variation);
                }
            }

            // Assigns the fields directly, so no settings save or change notification runs during
            // construction. Both menus must exist before the initial one is picked.
            this.showPfd = Settings.Default.ShowPfd;
            // Both trees are built eagerly, so later display switches and menu resets only swap
            // references.
            this.SetPfdMenu();
            this.SetMfdMenu();
            // Assigned to the field, so no Menu change notification is raised during construction.
            this.menu = this.showPfd ? this.pfdMenu : this.mfdMenu;
        }

        #region G1000 Menu

        /// <summary>
        /// Tick handler for the 30-second menu revert.
        /// </summary>
        private void G1000MenuTimerTick(object sender, EventArgs e)
        {
            // Stopping first makes the timer fire once; a later key press arms it again.
            this.G1000MenuTimer.Stop();
            // Restores the root menu of the display currently shown.
            this.Menu = this.showPfd ? this.pfdMenu : this.mfdMenu;
        }

        /// <summary>
        /// Builds the PFD soft-key tree. Every PFD submenu holds BACK in slot 10, and every PFD
        /// menu, the root included, holds ALERTS in slot 11, which is the slot AlertText updates.
        /// Keys with a SubMenu navigate instead of executing, so INSET, PFD, XPDR and their nested
        /// menus only open other menus.
        /// </summary>
        private void SetPfdMenu()
        {
            // Each menu has exactly 12 slots, one per soft key. A null slot is a blank key, and
            // positions must stay fixed because keys are addressed by index.
            this.pfdMenu = new G1000Menu(new List<G1000MenuItem>(12)
            {
                null,
                new G1000MenuItem()
                {
                    Text = "INSET",
                    SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                    {
                        new G1000MenuItem()
                        {
                            Text = "OFF"
                        },
                        new G1000MenuItem()
                        {
                            IsCycleButton = true,
                            CycleValues = new List<string>() { "DCLTR", "DCLTR-1", "DCLTR-2", "DCLTR-3" }
                        },
                        new G1000MenuItem()
                        {
                            Text = "WX LGND",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "TRAFFIC"
                        },
                        new G1000MenuItem()
                        {
                            Text = "TOPO"
                        },
                        new G1000MenuItem()
                        {
                            Text = "TERRAIN"
                        },
                        new G1000MenuItem()
                        {
                            Text = "STRMSCP"
                        },
                        new G1000MenuItem()
                        {
                            Text = "PRECIP"
                        },
                        new G1000MenuItem()
                        {
                            Text = "XM LING",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "METAR"
                        },
                        new G1000MenuItem()
                        {
                            Text = "BACK"
                        },
                        new G1000MenuItem()
                        {
                            Text = "ALERTS",
                            IsToggle = false
                        }
                    })
                },
                null,
                new G1000MenuItem()
                {
                    Text = "PFD",
                    SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                    {
                        new G1000MenuItem()
                        {
                            // Items left with their defaults keep whatever IsEnabled/IsToggle
                            // values G1000MenuItem sets.
                            Text = "SYN VIS",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "DFLTS",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "WIND",
                            SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                            {
                                null,
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "OPTN 1",
                                    MenuItemGroup = "WindGroup",
                                    IsChecked = true
                                },
                                new G1000MenuItem()
                                {
                                    Text = "OPTN 2",
                                    MenuItemGroup = "WindGroup"
                                },
                                new G1000MenuItem()
                                {
                                    Text = "OPTN 3",
                                    MenuItemGroup = "WindGroup"
                                },
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "OFF",
                                    MenuItemGroup = "WindGroup"
                                },
                                null,
                                null,
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "BACK"
                                },
                                new G1000MenuItem()
                                {
                                    Text = "ALERTS",
                                    IsToggle = false
                                }
                            })
                        },
                        new G1000MenuItem()
                        {
                            Text = "DME"
                        },
                        new G1000MenuItem()
                        {
                            Text = "BRG1"
                        },
                        new G1000MenuItem()
                        {
                            Text = "HSI FRMT",
                            SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                            {
                                null,
                                null,
                                null,
                                null,
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "360 HSI",
                                    MenuItemGroup = "HsiFrmtGroup",
                                    IsChecked = true
                                },
                                new G1000MenuItem()
                                {
                                    Text = "ARC HSI",
                                    MenuItemGroup = "HsiFrmtGroup"
                                },
                                null,
                                null,
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "BACK"
                                },
                                new G1000MenuItem()
                                {
                                    Text = "ALERTS",
                                    IsToggle = false
                                }
                            })
                        },
                        new G1000MenuItem()
                        {
                            Text = "BRG2"
                        },
                        null,
                        new G1000MenuItem()
                        {
                            Text = "ALT UNIT",
                            SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                            {
                                null,
                                null,
                                null,
                                null,
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "METERS"
                                },
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "IN"
                                },
                                new G1000MenuItem()
                                {
                                    Text = "HPA"
                                },
                                null,
                                new G1000MenuItem()
                                {
                                    Text = "BACK"
                                },
                                new G1000MenuItem()
                                {
                                    Text = "ALERTS",
                                    IsToggle = false
                                }
                            })
                        },
                        new G1000MenuItem()
                        {
                            Text = "STD BARO"
                        },
                        new G1000MenuItem()
                        {
                            Text = "BACK"
                        },
                        new G1000MenuItem()
                        {
                            Text = "ALERTS",
                            IsToggle = false
                        }
                    })
                },
                new G1000MenuItem()
                {
                    Text = "OBS",
                    IsEnabled = false
                },
                new G1000MenuItem()
                {
                    Text = "CDI",
                    IsToggle = false
                },
                new G1000MenuItem()
                {
                    Text = "DME",
                    IsToggle = false
                },
                new G1000MenuItem()
                {
                    Text = "XPDR",
                    SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                    {
                        null,
                        null,
                        new G1000MenuItem()
                        {
                            Text = "STBY",
                            MenuItemGroup = "XpndrGroup"
                        },
                        new G1000MenuItem()
                        {
                            Text = "ON",
                            MenuItemGroup = "XpndrGroup"
                        },
                        new G1000MenuItem()
                        {
                            Text = "ALT",
                            MenuItemGroup = "XpndrGroup",
                            IsChecked = true
                        },
                        new G1000MenuItem()
                        {
                            Text = "GND",
                            MenuItemGroup = "XpndrGroup"
                        },
                        new G1000MenuItem()
                        {
                            Text = "VFR"
                        },
                        new G1000MenuItem()
                        {
                            Text = "CODE",
                            SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                            {
                                new G1000MenuItem()
                                {
                                    // The code keypad offers only digits 0–7.
                                    Text = "0",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "1",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "2",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "3",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "4",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "5",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "6",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "7",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "IDENT",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "BKSP",
                                    IsToggle = false
                                },
                                new G1000MenuItem()
                                {
                                    Text = "BACK"
                                },
                                new G1000MenuItem()
                                {
                                    Text = "ALERTS",
                                    IsToggle = false
                                }
                            })
                        },
                        new G1000MenuItem()
                        {
                            Text = "IDENT",
                            IsToggle = false
                        },
                        null,
                        new G1000MenuItem()
                        {
                            Text = "BACK",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "ALERTS",
                            IsToggle = false
                        }
                    })
                },
                new G1000MenuItem()
                {
                    Text = "IDENT",
                    IsToggle = false
                },
                new G1000MenuItem()
                {
                    Text = "TMR/REF",
                    IsToggle = false
                },
                new G1000MenuItem()
                {
                    Text = "NRST",
                    IsToggle = false
                },
                new G1000MenuItem()
                {
                    Text = "ALERTS",
                    IsToggle = false
                }
            });
        }

        /// <summary>
        /// Builds the MFD soft-key tree. Slot 10 holds BACK in each submenu except the checklist,
        /// which has EXIT there; in the root it is blank.
        /// </summary>
        private void SetMfdMenu()
        {
            // Engine, lean and system menus refer to each other, so they are created first and
            // cross-linked afterwards.
            G1000Menu engineMenu = new G1000Menu(new List<G1000MenuItem>(12)
            {
                new G1000MenuItem()
                {
                    // Each page marks its own key with IsChecked: ENGINE here, LEAN and SYSTEM in
                    // their own menus.
                    Text = "ENGINE",
                    IsChecked = true
                },
                new G1000MenuItem()
                {
                    Text = "LEAN"
                },
                new G1000MenuItem()
                {
                    Text = "SYSTEM"
                },
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                new G1000MenuItem()
                {
                    Text = "BACK",
                    IsToggle = false
                },
                null
            });

            G1000Menu leanMenu = new G1000Menu(new List<G1000MenuItem>(12)
            {
                new G1000MenuItem()
                {
                    // Every ENGINE key points at this one engineMenu instance, so all the pages
                    // share one menu object instead of copies.
                    Text = "ENGINE",
                    SubMenu = engineMenu
                },
                new G1000MenuItem()
                {
                    Text = "LEAN",
                    IsChecked = true
                },
                new G1000MenuItem()
                {
                    Text = "SYSTEM"
                },
                null,
                new G1000MenuItem()
                {
                    Text = "CYL SLCT",
                    IsChecked = true
                },
                new G1000MenuItem()
                {
                    Text = "ASSIST"
                },
                null,
                null,
                null,
                null,
                new G1000MenuItem()
                {
                    Text = "BACK",
                    IsToggle = false
                },
                null
            });

            G1000Menu systemMenu = new G1000Menu(new List<G1000MenuItem>(12)
            {
                new G1000MenuItem()
                {
                    Text = "ENGINE",
                    SubMenu = engineMenu
                },
                new G1000MenuItem()
                {
                    Text = "LEAN",
                    SubMenu = leanMenu
                },
                new G1000MenuItem()
                {
                    Text = "SYSTEM",
                    IsChecked = true
                },
                null,
                null,
                null,
                new G1000MenuItem()
                {
                    Text = "RST FUEL"
                },
                new G1000MenuItem()
                {
                    Text = "GAL REM",
                    SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                    {
                        new G1000MenuItem()
                        {
                            // In the GAL REM submenu, ENGINE is disabled and SYSTEM has no
                            // SubMenu, so LEAN and BACK are the only keys that leave it.
                            Text = "ENGINE",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "LEAN",
                            SubMenu = leanMenu
                        },
                        new G1000MenuItem()
                        {
                            Text = "SYSTEM",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "-10 GAL",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "-1 GAL",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "+1 GAL",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "+10 GAL",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "+64 GAL",
                            IsToggle = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "+87 GAL",
                            IsToggle = false
                        },
                        null,
                        new G1000MenuItem()
                        {
                            Text = "BACK",
                            IsToggle = false
                        },
                        null
                    })
                },
                null,
                null,
                new G1000MenuItem()
                {
                    Text = "BACK",
                    IsToggle = false
                },
                null
            });

            // Completes the cycle between the three pages, which could not be linked while still
            // being created.
            engineMenu.MenuItems[1].SubMenu = leanMenu;
            // Indices 1 and 2 are the LEAN and SYSTEM keys of engineMenu. Moving those items in
            // the list above would break these links.
            engineMenu.MenuItems[2].SubMenu = systemMenu;
            // systemMenu already links to engineMenu and leanMenu through its initialiser, so
            // these three links were the only ones missing.
            leanMenu.MenuItems[2].SubMenu = systemMenu;

            // The checklist page's sixth key takes its caption from UiStrings rather than from a
            // literal.
            G1000Menu checklistMenu = new G1000Menu(new List<G1000MenuItem>(12)
            {
                new G1000MenuItem()
                {
                    Text = "ENGINE",
                    SubMenu = engineMenu
                },
                null,
                null,
                null,
                null,
                new G1000MenuItem()
                {
                    Text = UiStrings.Msg_G1000LdgLogbook
                },
                null,
                null,
                null,
                null,
                new G1000MenuItem()
                {
                    Text = "EXIT"
                },
                new G1000MenuItem()
                {
                    Text = "EMERGENCY"
                }
            });

            // The root shares engineMenu with the page cycle, so ENGINE from the root and ENGINE
            // from any page open the same menu object.
            this.mfdMenu = new G1000Menu(new List<G1000MenuItem>(12)
            {
                new G1000MenuItem()
                {
                    Text = "ENGINE",
                    SubMenu = engineMenu
                },
                null,
                new G1000MenuItem()
                {
                    Text = "MAP",
                    SubMenu = new G1000Menu(new List<G1000MenuItem>(12)
                    {
                        new G1000MenuItem()
                        {
                            Text = "TRAFFIC"
                        },
                        new G1000MenuItem()
                        {
                            Text = "PROFILE"
                        },
                        new G1000MenuItem()
                        {
                            Text = "TOPO",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "TERRAIN"
                        },
                        new G1000MenuItem()
                        {
                            IsCycleButton = true,
                            CycleValues = new List<string>() { "AIRWAYS", "AIRWY ON", "AIRWY LO", "AIRWY HI" }
                        },
                        new G1000MenuItem()
                        {
                            Text = "STRMSCP"
                        },
                        new G1000MenuItem()
                        {
                            Text = "PRECIP"
                        },
                        new G1000MenuItem()
                        {
                            Text = "XM LING",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "METAR"
                        },
                        new G1000MenuItem()
                        {
                            Text = "LEGEND",
                            IsEnabled = false
                        },
                        new G1000MenuItem()
                        {
                            Text = "BACK",
                        },
                        null
                    })
                },
                null,
                null,
                null,
                null,
                null,
                null,
                new G1000MenuItem()
                {
                    IsCycleButton = true,
                    CycleValues = new List<string>() { "DCLTR", "DCLTR-1", "DCLTR-2", "DCLTR-3" }
                },
                null,
                new G1000MenuItem()
                {
                    Text = "CHKLIST",
                    SubMenu = checklistMenu
                }
            });
        }

        /// <summary>
        /// Timer tick handler. It copies the six cached values through the public setters, so each
        /// value that changed raises its own notification.
        /// </summary>
        private void SetSimulatorData(object sender, EventArgs e)
        {
            // Skips a tick while status is being reset or an event is still being sent, so old
            // cached values do not overwrite the new state.
            if (this.settingSimConnectStatus || this.sendingData)
            {
                return;
            }

            // Loads the cached values without sending them back to the simulator.
            this.settingData = true;
            // With settingData raised, HeadingBug and Nav1Obs still wrap and compare their values
            // but send nothing.
            this.HeadingBug = this.xHeadingBug;
            this.Nav1Obs = this.xNav1Obs;
            this.GpsDrivesNav1 = this.xGpsDrivesNav1;
            this.KollsmanSetting = this.xKollsmanSetting;
            // The two flight director values are display-only and load the same way in either
            // mode.
            this.HasFlightDirector = this.xHasFlightDirector;
            this.FlightDirectorOn = this.xFlightDerectorOn;
            // Cleared before the connection check, so the next user edit writes back to the
            // simulator again.
            this.settingData = false;
            // Unlike the status handler, any status other than Red or Orange counts as connected
            // here.
            this.IsConnected = this.simConnectService != null && this.simConnectService.Status != SimConnectStatuses.Red && this.simConnectService.Status != SimConnectStatuses.Orange;
        }

        /// <summary>
        /// Called on the switch to flight mode and, while in flight mode, on flight, variation and
        /// flight-data messages.
        /// </summary>
        private void SetFlightData()
        {
            // No planned aircraft means nothing to load. The display keeps its previous values.
            if (this.selectedAircraft == null)
            {
                return;
            }

            // In flight mode the controls are always live, because edits go to the planned
            // aircraft.
            this.IsConnected = true;
            // Loads the planned values without writing them back or sending change messages.
            this.settingData = true;
            // Only the aircraft itself is null-checked. Autopilot, Systems and
            // Variation.AircraftType must be present on a planned aircraft.
            this.HeadingBug = this.selectedAircraft.Autopilot.HeadingValue;
            this.Nav1Obs = this.selectedAircraft.Systems.Nav1Obs;
            this.GpsDrivesNav1 = this.selectedAircraft.Autopilot.GpsDrivesNav1;
            this.KollsmanSetting = this.selectedAircraft.KollsmanSetting;
            this.HasFlightDirector = this.selectedAircraft.Variation.AircraftType.HasFlightDirector;
            this.FlightDirectorOn = this.selectedAircraft.Systems.FlightDirector;
            // Cleared after all six loads, so later edits write back to the planned aircraft
            // again.
            this.settingData = false;
        }

        #endregion

        #region Configure instruments

        /// <summary>
        /// Sizes the airspeed and vertical-speed scales from the variation's V-speeds. A null
        /// variation leaves the scales as they were.
        /// </summary>
        private void ConfigureInstruments(AircraftVariation variation)
        {
            // Returns before SetVSpeeds, so the current scales stay as they are.
            if (variation == null)
            {
                return;
            }

            // Makes sure VSpeeds is filled before it is read.
            variation.SetVSpeeds();
            // Must come before MaxIndicatedSpeed, because MaxScale reads the updated minScale.
            this.FullFlapsStallSpeed = variation.VSpeeds.Vs0;
            // Vs, Vfe and Vno only set their own values. Only Vs0 and Vne move the airspeed tape.
            this.FlapsUpStallSpeed = variation.VSpeeds.Vs;
            this.MaxFlapSpeed = variation.VSpeeds.Vfe;
            this.MaxGreenSpeed = variation.VSpeeds.Vno;
            // The last of the scale inputs, so the ScaleZero and MajorTickStep derived in MaxScale
            // are the final values.
            this.MaxIndicatedSpeed = variation.VSpeeds.Vne;
            // The vertical-speed scale is in hundreds. For example, Vmaxvsi = 2000 gives 20, the
            // default.
            this.MaxVerticalSpeedScale = variation.VSpeeds.Vmaxvsi / 100d;
        }

        #endregion
    }
}
