/*
 * Attaches a shared Telerik context menu to an element whose Tag holds an Ndb, offering to add the
 * beacon to the flight plan or to tune it on ADF-1 or ADF-2. The constructor builds the menu and
 * subscribes to messenger messages that decide which aircraft sets radio availability. When the
 * radio stack controls the flight, the aircraft variation is read from
 * FlightService.CurrentAircraft; otherwise it is requested by message as the sim's user aircraft.
 * Every path ends in SetRadioAvailability, which sets the static flags that the tune commands'
 * CanExecute checks read, and OnAttached stores the Ndb the command actions use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class AdfRadioContextMenuBehavior : Behavior<FrameworkElement>
    {
        #region Fields

        /// <summary>
        /// Static, so every constructor call replaces it, and OnAttached hands the element
        /// whichever menu was built last.
        /// </summary>
        private static RadContextMenu contextMenu;
        /// <summary>
        /// Static flags shared by all instances, written only by SetRadioAvailability and read by
        /// the tune commands' CanExecute.
        /// </summary>
        private static bool aircraftHasAdf1 = false;
        private static bool aircraftHasAdf2 = false;
        /// <summary>
        /// Set from AssociatedObject.Tag in OnAttached; null when the Tag is not an Ndb.
        /// </summary>
        private Ndb ndb;
        /// <summary>
        /// True when the flight's own aircraft drives availability, false when the simulator's user
        /// aircraft does.
        /// </summary>
        private bool radioStackControlsFlight;
        private RelayCommand tuneAdf1Command;
        private RelayCommand tuneAdf2Command;
        private RelayCommand addToFlightPlanCommand;

        #endregion Fields

        #region Constructor

        public AdfRadioContextMenuBehavior()
        {
            // ContextMenu
            contextMenu = new RadContextMenu();
            contextMenu.IconColumnWidth = 0; // If the icon column is not reduced to 0, the header of the item will start far more to the right

            // ContextMenu items
            RadMenuItem addToFlightPlan = new RadMenuItem()
            {
                Header = "Add to flight plan",
                Command = AddToFlightPlanCommand
            };
            // Item order is add, tune ADF-1, tune ADF-2; each Command getter call creates that
            // command on first use, bound to this instance and its ndb field.
            contextMenu.Items.Add(addToFlightPlan);

            RadMenuItem tuneAdf1 = new RadMenuItem()
            {
                Header = "Tune ADF-1",
                Command = TuneAdf1Command
            };
            contextMenu.Items.Add(tuneAdf1);

            RadMenuItem tuneAdf2 = new RadMenuItem()
            {
                Header = "Tune ADF-2",
                Command = TuneAdf2Command
            };
            contextMenu.Items.Add(tuneAdf2);

            // Re-evaluates availability whenever the controlling source changes: the flight
            // aircraft if the flag is true, otherwise a request for the sim user aircraft whose
            // answer is passed to SetRadioAvailability.
            Messenger.Default.Register<RadioStackControlsFlightMessage>(this, (message) => {
                radioStackControlsFlight = message.RadioStackControlsFlight;

                if (radioStackControlsFlight)
                {
                    // With no current aircraft the flags keep their previous values.
                    if (FlightService.CurrentAircraft != null)
                    {
                        SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                    }
                }
                else
                {
                    Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, SetRadioAvailability));
                }
            });

            // Asks for the current flag, and the callback stores any answer; the check below uses
            // whatever value the field holds once the send returns, which is false if nobody has
            // answered.
            Messenger.Default.Send(new RequestRadioStackControlsFlightMessage(this, (b) => radioStackControlsFlight = b));

            if (radioStackControlsFlight)
            {
                if (FlightService.CurrentAircraft != null)
                {
                    SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                }
            }
            else
            {
                Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, SetRadioAvailability));
            }

            // Only matters while the sim aircraft drives availability: a Green status asks for the
            // user aircraft, and any other status clears both flags.
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) => {
                if (!radioStackControlsFlight)
                {
                    if (message.SimStatus == SimConnectStatuses.Green)
                    {
                        Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, SetRadioAvailability));
                    }
                    else
                    {
                        SetRadioAvailability(null);
                    }
                }
            });

            // A new flight may carry a different aircraft, so the flags are refreshed from it
            // while the flight is in control.
            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                if (radioStackControlsFlight && FlightService.CurrentAircraft != null)
                {
                    SetRadioAvailability(FlightService.CurrentAircraft.Variation);
                }
            });

            // Reacts only to changes from the source currently in control: flight aircraft changes
            // when the flag is true, sim aircraft changes when it is false.
            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (message) =>
            {
                if (radioStackControlsFlight && !message.IsSimAircraft)
                {
                    // With no current aircraft, null is passed and both flags become false.
                    SetRadioAvailability(FlightService.CurrentAircraft != null ? FlightService.CurrentAircraft.Variation : null);
                }
                if (!radioStackControlsFlight && message.IsSimAircraft)
                {
                    Messenger.Default.Send(new RequestUserAircraftVariationMessage(this, SetRadioAvailability));
                }
            });
        }

        private void SetRadioAvailability(AircraftVariation variation)
        {
            // Example: an AircraftType with HasAdf1 true and HasAdf2 false enables only Tune
            // ADF-1, while a null variation or a null type disables both.
            aircraftHasAdf1 = variation != null && variation.AircraftType != null && variation.AircraftType.HasAdf1;
            aircraftHasAdf2 = variation != null && variation.AircraftType != null && variation.AircraftType.HasAdf2;
        }

        #endregion Constructor

        #region Public Methods

        protected override void OnAttached()
        {
            base.OnAttached();
            RadContextMenu.SetContextMenu(this.AssociatedObject, contextMenu);

            ndb = AssociatedObject.Tag as Ndb;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            RadContextMenu.SetContextMenu(this.AssociatedObject, null);
        }

        #endregion Public Methods

        #region Command Implementations

        public RelayCommand TuneAdf1Command
        {
            get
            {
                return tuneAdf1Command ??
                       (tuneAdf1Command = new RelayCommand(() =>
                       {
                           // ndb is read when the command runs, so the frequency comes from the
                           // Ndb this instance took from its Tag in OnAttached.
                           Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Adf1, ndb.Frequency));
                       },
                       () => { return aircraftHasAdf1; }));
            }
        }

        public RelayCommand TuneAdf2Command
        {
            get
            {
                return tuneAdf2Command ??
                       (tuneAdf2Command = new RelayCommand(() =>
                       {
                           Messenger.Default.Send(new TuneRadioMessage(this, RadioType.Adf2, ndb.Frequency));
                       },
                       () => { return aircraftHasAdf2; }));
            }
        }

        public RelayCommand AddToFlightPlanCommand
        {
            get
            {
                return addToFlightPlanCommand ??
                       (addToFlightPlanCommand = new RelayCommand(() =>
                       {
                           // No CanExecute, so adding to the flight plan is offered whatever the
                           // radio availability.
                           Messenger.Default.Send(new AddToFlightPlanMessage(this, ndb));
                       }));
            }
        }

        #endregion Command Implementations
    }
}
