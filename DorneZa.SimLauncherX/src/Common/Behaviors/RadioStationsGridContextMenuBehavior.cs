/*
 * Gives a grid of radio stations a context menu with four commands. Each one tunes Com-1, Com-1
 * standby, Com-2 or Com-2 standby to the right-clicked station's frequency by sending a
 * TuneRadioMessage. Opening the menu records that frequency, and each command is enabled only when
 * the current aircraft type has that radio. The aircraft used depends on radioStackControlsFlight.
 * When it is set, that is the aircraft of FlightService's current flight; otherwise it is the
 * user's aircraft variation, obtained by a request message. Messenger subscriptions made in the
 * constructor recompute radio availability when that flag, the sim connection status, the flight
 * or the aircraft variation changes.
 */
using System.Windows;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class RadioStationsGridContextMenuBehavior : Behavior<FrameworkElement>
    {

        /// <summary>
        /// Static, so all instances share one menu. Each constructor builds a new menu and replaces
        /// it, and OnAttached attaches whichever menu is current.
        /// </summary>
        static RadContextMenu contextMenu;
        bool radioStackControlsFlight;
        /// <summary>
        /// Frequency of the station under the latest menu opening, or NaN when the click was not on
        /// a station row. It is static and shared by all instances.
        /// </summary>
        static double frequency = double.NaN;
        private RelayCommand tuneCom1Command;
        private RelayCommand tuneCom1StandbyCommand;
        private RelayCommand tuneCom2Command;
        private RelayCommand tuneCom2StandbyCommand;
        /// <summary>
        /// These flags back the commands' can-execute checks. They stay false until
        /// SetRadioAvailability runs with a variation that has an aircraft type.
        /// </summary>
        static bool aircraftHasCom1 = false;
        static bool aircraftHasCom1Standby = false;
        static bool aircraftHasCom2 = false;
        static bool aircraftHasCom2Standby = false;

        public RadioStationsGridContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            contextMenu.IconColumnWidth = 0;
            RadMenuItem item;

            item = new RadMenuItem();
            item.Header = "Tune Com-1";
            // Reading the property creates the RelayCommand on first use, so all four commands
            // exist once the menu is built.
            item.Command = TuneCom1Command;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Tune Com-1 Standby";
            item.Command = TuneCom1StandbyCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Tune Com-2";
            item.Command = TuneCom2Command;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Tune Com-2 Standby";
            item.Command = TuneCom2StandbyCommand;
            contextMenu.Items.Add(item);

            contextMenu.Opening += RadContextMenu_Opening;

            // When the flag changes, availability comes from the flight's aircraft if the flag is
            // set. If it is not set, the user's aircraft variation is requested instead.
            Messenger.Default.Register<RadioStackControlsFlightMessage>(this, (message) =>
            {
                radioStackControlsFlight = message.RadioStackControlsFlight;

                if (radioStackControlsFlight)
                {
                    if (FlightService.CurrentAircraft != null)
                    {
                        SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                    }
                }
                else
                {
                    Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) => SetRadioAvailability(variation)));
                }
            });
            // The check below reads radioStackControlsFlight right after this request. It sees the
            // reply only if the callback runs during Send; otherwise the field still holds its
            // default false.
            Messenger.Default.Send(new RequestRadioStackControlsFlightMessage(this, delegate (bool b)
             {
                 radioStackControlsFlight = b;
             }));

            if (radioStackControlsFlight)
            {
                if (FlightService.CurrentAircraft != null)
                {
                    SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                }

            }
            else
            {
                Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) => SetRadioAvailability(variation)));
            }

            // Sim status matters only when the user's aircraft is used. Green requests the
            // variation again, and any other status clears all four flags.
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
            {
                if (!radioStackControlsFlight)
                {
                    if (message.SimStatus == SimConnectStatuses.Green)
                    {
                        Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) => SetRadioAvailability(variation)));
                    }
                    else
                    {
                        SetRadioAvailability(null);
                    }
                }
            });

            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
           {
               if (radioStackControlsFlight && FlightService.CurrentAircraft != null)
               {
                   SetRadioAvailability(FlightService.CurrentAircraft.Variation);
               }
           });

            // If the flight drives the radios, a change to the non-sim aircraft refreshes from the
            // flight. If it does not, a change to the sim aircraft requests the variation again.
            // Other combinations are ignored.
            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (message) =>
           {
               if (radioStackControlsFlight && !message.IsSimAircraft)
               {
                   SetRadioAvailability(FlightService.CurrentAircraft != null ? FlightService.CurrentAircraft.Variation : null);
               }

               if (!radioStackControlsFlight && message.IsSimAircraft)
               {
                   Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, (variation) => SetRadioAvailability(variation)));
               }
           });
        }


        protected override void OnAttached()
        {
            base.OnAttached();

            // Attaches the shared menu so right-clicks on the element open it.
            RadContextMenu.SetContextMenu(AssociatedObject, contextMenu);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            // Removes the menu from the element.
            RadContextMenu.SetContextMenu(AssociatedObject, null);
        }

        void RadContextMenu_Opening(object sender, RadRoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu)sender;

            GridViewRow row =
              contextMenu.GetClickedElement<GridViewRow>();

            if (row != null)
            {
                // Selects the right-clicked row and makes the clicked cell current, so the grid
                // highlights the station being tuned.
                row.ParentOfType<RadGridView>().SelectedItem = row.Item;

                GridViewCell cell = contextMenu.GetClickedElement<GridViewCell>();
                if (cell != null)
                {
                    cell.IsCurrent = true;
                }

                // A row that holds no RadioStation, or a click outside any row, resets the
                // frequency to NaN. Marking the event handled keeps the menu from opening.
                RadioStation radioStation = row.Item as RadioStation;
                if (radioStation != null)
                {
                    frequency = radioStation.Frequency;
                }
                else
                {
                    frequency = double.NaN;
                    e.Handled = true;
                }
            }
            else
            {
                frequency = double.NaN;
                e.Handled = true;
            }
        }

        /// <summary>
        /// A null variation or a missing aircraft type clears every flag. Example: a type with
        /// HasCom1 and HasCom1Standby true but no Com-2 radios leaves only the two Com-1 items
        /// enabled.
        /// </summary>
        void SetRadioAvailability(AircraftVariation variation)
        {
            aircraftHasCom1 = variation != null && variation.AircraftType != null && variation.AircraftType.HasCom1;
            aircraftHasCom1Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasCom1Standby;
            aircraftHasCom2 = variation != null && variation.AircraftType != null && variation.AircraftType.HasCom2;
            aircraftHasCom2Standby = variation != null && variation.AircraftType != null && variation.AircraftType.HasCom2Standby;
        }

        public RelayCommand TuneCom1Command
        {
            get
            {
                // Created once, on first read. The can-execute check reads the static flag, so
                // each re-query reflects the latest SetRadioAvailability call.
                return tuneCom1Command ?? (tuneCom1Command = new RelayCommand(
                          () =>
                          {
                              // Sends the frequency captured when the menu opened.
                              Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Com1, frequency));
                          },
                          () => aircraftHasCom1));
            }
        }

        public RelayCommand TuneCom1StandbyCommand
        {
            get
            {
                // Same pattern as TuneCom1Command, gated on aircraftHasCom1Standby.
                return tuneCom1StandbyCommand ?? (tuneCom1StandbyCommand = new RelayCommand(
                          () =>
                          {
                              Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Com1Standby, frequency));
                          },
                          () => aircraftHasCom1Standby));
            }
        }

        public RelayCommand TuneCom2Command
        {
            get
            {
                // Same pattern, for Com-2 and gated on aircraftHasCom2.
                return tuneCom2Command ?? (tuneCom2Command = new RelayCommand(
                          () =>
                          {
                              Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Com2, frequency));
                          },
                          () => aircraftHasCom2));
            }
        }

        public RelayCommand TuneCom2StandbyCommand
        {
            get
            {
                // Same pattern, for Com-2 standby and gated on aircraftHasCom2Standby.
                return tuneCom2StandbyCommand ?? (tuneCom2StandbyCommand = new RelayCommand(
                          () =>
                          {
                              Messenger.Default.Send<TuneRadioMessage>(new TuneRadioMessage(this, RadioType.Com2Standby, frequency));
                          },
                          () => aircraftHasCom2Standby));
            }
        }



    }
}
