/*
 * Gives each runway element a right-click menu of ten actions: move the flight or the simulator
 * aircraft to the runway, use it as departure location, tune NAV radios to its ILS frequency or
 * course, and add an EZdok world camera. Most actions go out as MVVM Light messages; only the
 * aircraft move calls the SimConnect service directly. Messages handled in the constructor keep
 * three inputs current: whether radio availability follows the flight's aircraft or the
 * simulator's user aircraft, the simulator connection status, and the current profile. The radio
 * capability flags are static, so the last instance to update them decides which tune items are
 * enabled on every runway menu.
 */
#region Using statements

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using Telerik.Windows;
using Telerik.Windows.Controls;

#endregion

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class RunwayContextMenuBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Shared by all instances. Each constructor replaces it with a new menu wired to that
        /// instance's commands, and OnAttached hands its element whichever menu the field holds at
        /// that moment.
        /// </summary>
        private static RadContextMenu contextMenu;
        /// <summary>
        /// Starts as Red until a status message arrives, so at first the aircraft move is disabled
        /// and the EZdok item is enabled.
        /// </summary>
        private SimConnectStatuses status = SimConnectStatuses.Red;
        private Runway runway;
        /// <summary>
        /// The four NAV flags are static: SetRadioAvailability on any instance rewrites them, and
        /// every instance's tune commands read them in their can-execute checks.
        /// </summary>
        private static bool aircraftHasNav1;
        private static bool aircraftHasNav1Standby;
        private static bool aircraftHasNav2;
        private static bool aircraftHasNav2Standby;
        /// <summary>
        /// True means the radios follow FlightService.CurrentAircraft. False means they follow the
        /// user aircraft variation sent back through RequestUserAircraftVariationMessage.
        /// </summary>
        private bool radioStackControlsFlight = false;
        /// <summary>
        /// Stays null until a profile arrives; while it is null, opening the menu leaves the EZdok
        /// item's visibility unchanged.
        /// </summary>
        private Profile currentProfile;

        public RunwayContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            contextMenu.IconColumnWidth = 0;

            RadMenuItem menuItem1 = new RadMenuItem();
            menuItem1.Header = "Move flight to here";
            // Reading each command getter here creates and caches its RelayCommand, so the menu
            // item and every later can-execute check use the same object.
            menuItem1.Command = MoveFlightToHereCommand;
            contextMenu.Items.Add(menuItem1);

            RadMenuItem menuItem2 = new RadMenuItem();
            menuItem2.Header = "Move aircraft to here";
            menuItem2.Command = MoveAircraftToHereCommand;
            contextMenu.Items.Add(menuItem2);

            RadMenuItem menuItem3 = new RadMenuItem();
            menuItem3.Header = "Set as departure location";
            menuItem3.Command = SetAsDepartureLocationCommand;
            contextMenu.Items.Add(menuItem3);

            RadMenuItem menuItem4 = new RadMenuItem();
            menuItem4.Header = "Tune NAV-1 to ILS";
            menuItem4.Command = TuneNav1Command;
            contextMenu.Items.Add(menuItem4);

            RadMenuItem menuItem5 = new RadMenuItem();
            menuItem5.Header = "Tune NAV-1 standby to ILS";
            menuItem5.Command = TuneNav1StandbyCommand;
            contextMenu.Items.Add(menuItem5);

            RadMenuItem menuItem6 = new RadMenuItem();
            menuItem6.Header = "Tune NAV-2 to ILS";
            menuItem6.Command = TuneNav2Command;
            contextMenu.Items.Add(menuItem6);

            RadMenuItem menuItem7 = new RadMenuItem();
            menuItem7.Header = "Tune NAV-2 standby to ILS";
            menuItem7.Command = TuneNav2StandbyCommand;
            contextMenu.Items.Add(menuItem7);

            RadMenuItem menuItem8 = new RadMenuItem();
            menuItem8.Header = "Set ILS course on NAV-1";
            menuItem8.Command = TuneVor1Command;
            contextMenu.Items.Add(menuItem8);

            RadMenuItem menuItem9 = new RadMenuItem();
            menuItem9.Header = "Set ILS course on NAV-2";
            menuItem9.Command = TuneVor2Command;
            contextMenu.Items.Add(menuItem9);

            // This item must stay tenth, because ContextMenuOpening finds it at index 9.
            RadMenuItem menuItem10 = new RadMenuItem();
            menuItem10.Header = "Add EZdok world camera";
            menuItem10.Command = AddEzDokWorldCameraCommand;
            contextMenu.Items.Add(menuItem10);

            contextMenu.Opening += ContextMenuOpening;

            // On a mode change, the flags are refreshed from whichever aircraft now drives the
            // radios. In flight mode with no current flight aircraft, the flags keep their old
            // values.
            Messenger.Default.Register<RadioStackControlsFlightMessage>(this, message =>
            {
                this.radioStackControlsFlight = message.RadioStackControlsFlight;
                if (this.radioStackControlsFlight)
                {
                    if (FlightService.CurrentAircraft != null) SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                }
                else
                {
                    Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
                }
            });
            // MVVM Light delivers Send synchronously, so any answer has already set the field when
            // the check below runs. If nothing answers, the field stays false and the user
            // aircraft is requested instead.
            Messenger.Default.Send(new RequestRadioStackControlsFlightMessage(this, b => {this.radioStackControlsFlight = b;}));

            if (this.radioStackControlsFlight)
            {
                if (FlightService.CurrentAircraft != null) SetRadioAvailability(FlightService.CurrentAircraft.Variation);
            }
            else
            {
                Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, SetRadioAvailability));
            }

            // The move-aircraft and EZdok commands read the recorded status. The radio flags only
            // follow it when the radios follow the simulator: on Green the simulator aircraft is
            // requested again; any other status clears all radio flags.
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, delegate(SimConnectStatusChangedMessage message)
            {
                this.status = message.SimStatus;
                if (!this.radioStackControlsFlight)
                {                    
                    if (message.SimStatus == SimConnectStatuses.Green)
                    {
                        Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, this.SetRadioAvailability));
                    }
                    else
                    {
                        SetRadioAvailability(null);
                    }
                }
            });
            // A new flight only matters while the radios follow the flight.
            Messenger.Default.Register<FlightChangedMessage>(this, message =>
            {
                if (this.radioStackControlsFlight)
                {
                    if (FlightService.CurrentAircraft != null) this.SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                }
            });
            // Each branch reacts only to a change of the aircraft that currently drives the
            // radios: a flight aircraft in flight mode, the simulator aircraft otherwise. Unlike
            // the flight-changed handler, a missing flight aircraft here clears all flags.
            Messenger.Default.Register<AircraftVariationChangedMessage>(this, message =>
            {
                if (this.radioStackControlsFlight && !message.IsSimAircraft) this.SetRadioAvailability(FlightService.CurrentAircraft != null ? FlightService.CurrentAircraft.Variation : null);
                if (!this.radioStackControlsFlight && message.IsSimAircraft) Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, SetRadioAvailability));
            });
            // The handler is registered before the request is sent, so a profile change that
            // follows the request is still caught.
            Messenger.Default.Register<ProfileChangedMessage>(this, message => { this.currentProfile = message.NewProfile; });
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, profile => { this.currentProfile = profile; }));
            
        }

        private void ContextMenuOpening(object sender, RadRoutedEventArgs e)
        {
            RadContextMenu contextMenu = sender as RadContextMenu;
            // Index 9 is the EZdok item, which the constructor adds last.
            RadMenuItem menuItem10 = contextMenu.Items.GetItemAt(9) as RadMenuItem;
            // Both operands of & are evaluated. Visibility changes only when the item exists and a
            // profile is known; for example, EzDokInstalled false collapses the item.
            if (menuItem10 != null & this.currentProfile != null)
            {
                menuItem10.Visibility = this.currentProfile.EzDokInstalled ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            RadContextMenu.SetContextMenu(this.AssociatedObject, contextMenu);
            // The tune commands use the runway captured here at attach time, while the other
            // commands read Tag again when they run. A Tag that is not a Runway leaves this field
            // null.
            this.runway = this.AssociatedObject.Tag as Runway;
        }
        protected override void OnDetaching()
        {
            base.OnDetaching();
            RadContextMenu.SetContextMenu(this.AssociatedObject, null);
        }

        private void SetRadioAvailability(AircraftVariation variation)
        {
            // A null variation, or a variation without an aircraft type, turns every flag off.
            // This is also how a status other than Green clears them.
            aircraftHasNav1 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1;
            aircraftHasNav1Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav1Standby;
            aircraftHasNav2 = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2;
            aircraftHasNav2Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasNav2Standby;            
        }

        private RelayCommand moveFlightToHereCommand;
        public RelayCommand MoveFlightToHereCommand
        {
            get
            {
                return this.moveFlightToHereCommand ?? (this.moveFlightToHereCommand = new RelayCommand(() =>
                {
                    // The raw Tag is sent without a cast, so any object the element carries passes
                    // through.
                    Messenger.Default.Send(new SelectedLocationChangedMessage(this, this.AssociatedObject.Tag));
                }));
            }
        }

        private RelayCommand moveAircraftToHereCommand;
        public RelayCommand MoveAircraftToHereCommand
        {
            get
            {
                return this.moveAircraftToHereCommand ?? (this.moveAircraftToHereCommand = new RelayCommand(async() =>
                {
                    // Tag must be a Runway here; the command can run only while the recorded
                    // status is Green.
                    await SimConnectService.simConnectService.SetPositionAsync((Runway)this.AssociatedObject.Tag);
                }, () => status == SimConnectStatuses.Green));
            }
        }

        private RelayCommand setAsDepartureLocationCommand;
        public RelayCommand SetAsDepartureLocationCommand
        {
            get
            {
                return this.setAsDepartureLocationCommand ?? (this.setAsDepartureLocationCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new SetAsDepartureLocationMessage(this, (ILocation)this.AssociatedObject.Tag));
                }));
            }
        }

        private RelayCommand tuneNav1Command;
        public RelayCommand TuneNav1Command
        {
            get
            {
                return this.tuneNav1Command ?? (this.tuneNav1Command = new RelayCommand(() =>
                {
                    // Sends the runway's ILS frequency to the active NAV-1 radio. The command is
                    // enabled only when the aircraft type reports NAV-1.
                    Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav1, this.runway.IlsFrequency));
                }, () => aircraftHasNav1));
            }
        }

        private RelayCommand tuneNav1StandbyCommand;
        public RelayCommand TuneNav1StandbyCommand
        {
            get
            {
                return this.tuneNav1StandbyCommand ?? (this.tuneNav1StandbyCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav1Standby, this.runway.IlsFrequency));
                }, () => aircraftHasNav1Standby));
            }
        }

        private RelayCommand tuneNav2Command;
        public RelayCommand TuneNav2Command
        {
            get
            {
                return this.tuneNav2Command ?? (this.tuneNav2Command = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav2, this.runway.IlsFrequency));
                }, () => aircraftHasNav2));
            }
        }

        private RelayCommand tuneNav2StandbyCommand;
        public RelayCommand TuneNav2StandbyCommand
        {
            get
            {
                return this.tuneNav2StandbyCommand ?? (this.tuneNav2StandbyCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Nav2Standby, this.runway.IlsFrequency));
                }, () => aircraftHasNav2Standby));
            }
        }

        private RelayCommand tuneVor1Command;
        public RelayCommand TuneVor1Command
        {
            get
            {
                return this.tuneVor1Command ?? (this.tuneVor1Command = new RelayCommand(() =>
                {
                    // Sends the ILS heading as the NAV-1 course. It shares NAV-1's availability
                    // flag, since there is no separate VOR flag.
                    Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Vor1, this.runway.IlsHeading));
                }, () => aircraftHasNav1));
            }
        }

        private RelayCommand tuneVor2Command;
        public RelayCommand TuneVor2Command
        {
            get
            {
                return this.tuneVor2Command ?? (this.tuneVor2Command = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Vor2, this.runway.IlsHeading));
                }, () => aircraftHasNav2));
            }
        }

        private RelayCommand addEzDokWorldCameraCommand;
        public RelayCommand AddEzDokWorldCameraCommand
        {
            get
            {
                return this.addEzDokWorldCameraCommand ?? (this.addEzDokWorldCameraCommand = new RelayCommand(() =>
                {
                    // Enabled only while the recorded status is Red, the reverse of the aircraft
                    // move, which needs Green. Any other status disables both.
                    Messenger.Default.Send(new AddEzDokWorldCameraMessage(this, ((Runway)this.AssociatedObject.Tag).Location));
                }, () => status == SimConnectStatuses.Red));
            }
        }        
    }
}
