/*
 * Attaches a right-click menu of airport actions to a WPF element whose Tag carries an Airport.
 * The constructor builds nine items bound to lazily created commands. It also listens on the
 * MvvmLight messenger for simulator connection status and profile changes, and asks for the
 * current profile. Before the menu shows, the Opening handler hides items the airport or profile
 * cannot use, and it enables the control panel entry only while status is Red. Most commands read
 * the Airport from the element's Tag when they run and pass it on as a message, so the Tag must
 * hold an Airport by then.
 */
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Windows;
using System.Windows.Interactivity;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class AirportContextMenuBehavior : Behavior<FrameworkElement>
    {
        #region Fields

        private static RadContextMenu contextMenu;

        /// <summary>
        /// Stays null until a profile arrives through the request callback or a
        /// ProfileChangedMessage. While it is null, the EZdok item's visibility is not touched and
        /// the control panel command cannot execute.
        /// </summary>
        private Profile currentProfile;

        private RelayCommand moveFlightToHereCommand;
        private RelayCommand moveAircraftToHereCommand;
        private RelayCommand setDepartureAirportCommand;
        private RelayCommand setDestinationAirportCommand;
        private RelayCommand openFtxUserGuideCommand;
        private RelayCommand openFtxControlPanelCommand;
        private RelayCommand openFsdtUserGuideCommand;
        private RelayCommand openAerosoftUserGuideCommand;
        private RelayCommand addEzDokWorldCameraCommand;

        /// <summary>
        /// Starts as Red, but the constructor overwrites it at once. Green allows moving the
        /// aircraft; Red allows the control panel and EZdok camera commands.
        /// </summary>
        private SimConnectStatuses status = SimConnectStatuses.Red;

        #endregion

        #region Constructors

        public AirportContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            // Zero width drops the icon column, since none of the items is given an icon.
            contextMenu.IconColumnWidth = 0;

            RadMenuItem menuItem;

            // Item positions matter: ContextMenuOpening and OnAttached look items up by number (4
            // FTX guide, 5 FTX control panel, 6 FSDT, 7 Aerosoft, 8 EZdok), so inserting or
            // reordering items here shifts those lookups.
            menuItem = new RadMenuItem();
            menuItem.Header = "Move flight to here";
            // Reading the property creates the command on first access, so every command exists
            // once construction ends.
            menuItem.Command = MoveFlightToHereCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Move aircraft to here";
            menuItem.Command = MoveAircraftToHereCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Set as departure airport";
            menuItem.Command = SetDepartureAirportCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Set as destination airport";
            menuItem.Command = SetDestinationAirportCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Open FTX user guide";
            menuItem.Command = OpenFtxUserGuideCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Open FTX control panel";
            menuItem.Command = OpenFtxControlPanelCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Open FSDT manual";
            menuItem.Command = OpenFsdtUserGuideCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Open Aerosoft manual";
            menuItem.Command = OpenAerosoftUserGuideCommand;
            contextMenu.Items.Add(menuItem);

            menuItem = new RadMenuItem();
            menuItem.Header = "Add EZdok world camera";
            menuItem.Command = AddEzDokWorldCameraCommand;
            contextMenu.Items.Add(menuItem);

            // Visibility is recomputed on each opening because the Tag's airport, the profile and
            // the status can change after the behavior is attached.
            contextMenu.Opening += ContextMenuOpening;

            // Keeps status current so that the CanExecute checks and the control panel item's
            // IsEnabled reflect the latest connection state.
            Messenger.Default.Register<SimConnectStatusChangedMessage>(
                this,
                (message) =>
                {
                    status = message.SimStatus;
                }
            );

            // Seeds status from the shared service when it exists; otherwise it is Gray, which
            // enables none of the status-gated commands.
            status = SimConnectService.simConnectService != null ? SimConnectService.simConnectService.Status : SimConnectStatuses.Gray;

            Messenger.Default.Register<ProfileChangedMessage>(
                this,
                (message) =>
                {
                    currentProfile = message.NewProfile;
                }
            );

            // Asks for the current profile. The answer arrives only if some receiver invokes the
            // callback, and until then currentProfile stays null.
            Messenger.Default.Send(new RequestCurrentProfileMessage(
                this,
                (profile) =>
                {
                    currentProfile = profile;
                }
            ));

        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets each optional item from the Tag's Airport. A null or non-Airport Tag collapses the
        /// FTX, FSDT and Aerosoft items. Example: an airport with an FTX guide but no control panel
        /// shows item 4 and collapses item 5.
        /// </summary>
        private void ContextMenuOpening(object sender, RadRoutedEventArgs e)
        {
            RadContextMenu menu = (RadContextMenu)sender;

            RadMenuItem ftxUserGuideItem = menu.Items.GetItemAt(4) as RadMenuItem;

            if (ftxUserGuideItem != null)
            {
                Airport airport = AssociatedObject.Tag as Airport;

                // Hide menu item when no FTX user guide found
                ftxUserGuideItem.Visibility = airport != null && airport.HasFtxUserGuide ? Visibility.Visible : Visibility.Collapsed;
                
                // Hide menu item when FTX is without control panel
                RadMenuItem controlPanelItem = menu.Items.GetItemAt(5) as RadMenuItem;
                controlPanelItem.Visibility = airport != null && airport.HasFtxControlPanel ? Visibility.Visible : Visibility.Collapsed;
                // Disabled unless status is Red, which matches the Red check in the command's own
                // CanExecute.
                controlPanelItem.IsEnabled = status == SimConnectStatuses.Red;
                
                // Hide menu item when FSDT manual not found
                RadMenuItem fsdtUserGuideItem = menu.Items.GetItemAt(6) as RadMenuItem;
                fsdtUserGuideItem.Visibility = airport != null && airport.HasFsdtUserGuide ? Visibility.Visible : Visibility.Collapsed;

                // Hide menu item when Aerosoft manual not found
                RadMenuItem aerosoftUserGuideItem = menu.Items.GetItemAt(7) as RadMenuItem;
                aerosoftUserGuideItem.Visibility = airport != null && airport.HasAerosoftUserGuide ? Visibility.Visible : Visibility.Collapsed;
              
                // Hide menu item when EZdok is not installed
                if (currentProfile != null)
                {
                    RadMenuItem ezDokWorldCameraItem = menu.Items.GetItemAt(8) as RadMenuItem;
                    ezDokWorldCameraItem.Visibility = currentProfile.EzDokInstalled ? Visibility.Visible : Visibility.Collapsed;
                }

            }

        }

        /// <summary>
        /// Makes a first pass over the FTX guide and control panel visibility from the Tag, then
        /// hands the menu to Telerik for this element.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            // Hide menu items when no user guide or control panel found
            RadMenuItem ftxUserGuideItem = contextMenu.Items.GetItemAt(4) as RadMenuItem;

            if (ftxUserGuideItem != null)
            {
                Airport airport = AssociatedObject.Tag as Airport;

                ftxUserGuideItem.Visibility = airport != null && airport.HasFtxUserGuide ? Visibility.Visible : Visibility.Collapsed;
              
                // Hide menu item when FTX is without control panel
                RadMenuItem controlPanelItem = contextMenu.Items.GetItemAt(5) as RadMenuItem;
                controlPanelItem.Visibility = airport != null && airport.HasFtxControlPanel ? Visibility.Visible : Visibility.Collapsed;
            }

            // Registers the menu as the element's context menu; OnDetaching removes it again by
            // setting null.
            RadContextMenu.SetContextMenu(AssociatedObject, contextMenu);           
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            RadContextMenu.SetContextMenu(AssociatedObject, null);
        }

        #endregion

        #region C# properties

        /// <summary>
        /// Gets the command that can be used to move the flight to the current airport.
        /// </summary>
        public RelayCommand MoveFlightToHereCommand
        {
            get
            {
                // Created once and then reused. The Tag is read only when the command executes, so
                // it targets whichever airport the element holds at that moment; a Tag that is not
                // an Airport makes the direct cast throw.
                return moveFlightToHereCommand ?? (moveFlightToHereCommand = new RelayCommand(
                    () =>
                    {
                        // The airport goes out as a message to whatever receivers are registered;
                        // nothing is moved here.
                        Messenger.Default.Send(new MoveToAirportMessage(this, (Airport)AssociatedObject.Tag));
                    }
                    ));
            }
        }

        /// <summary>
        /// Gets the command that can be used to set position in the simulator to the current location.
        /// </summary>
        public RelayCommand MoveAircraftToHereCommand
        {
            get
            {
                return moveAircraftToHereCommand ?? (moveAircraftToHereCommand = new RelayCommand(
                    async () =>
                    {
                        // Calls the shared service instance directly. The command can execute only
                        // while status is Green.
                        await SimConnectService.simConnectService.SetPositionAsync((Airport)AssociatedObject.Tag);
                    }
                    , () => { return status == SimConnectStatuses.Green; }
                    ));
            }
        }

        /// <summary>
        /// Gets the command that can be used to set the current airport as departure airport.
        /// </summary>
        public RelayCommand SetDepartureAirportCommand
        {
            get
            {
                return setDepartureAirportCommand ?? (setDepartureAirportCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new SetDepartureAirportMessage(this, (Airport)AssociatedObject.Tag));
                    }
                    ));
            }
        }

        /// <summary>
        /// Gets the command that can be used to set the current airport as destination airport.
        /// </summary>
        public RelayCommand SetDestinationAirportCommand
        {
            get
            {
                return setDestinationAirportCommand ?? (setDestinationAirportCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new SetDestinationAirportMessage(this, (Airport)AssociatedObject.Tag));
                    }
                    ));
            }
        }

        public RelayCommand OpenFtxUserGuideCommand
        {
            get
            {
                return openFtxUserGuideCommand ?? (openFtxUserGuideCommand = new RelayCommand(
                    () =>
                    {
                        // Asks for the airport's FTX guide to be shown as a PDF. The item is
                        // visible only when HasFtxUserGuide was true as the menu opened.
                        Messenger.Default.Send(new ShowPdfMessage(this, ((Airport)AssociatedObject.Tag).FtxUserGuide));
                    }
                    ));
            }
        }

        public RelayCommand OpenFtxControlPanelCommand
        {
            get
            {
                // Needs a known profile and a Red status before it can execute.
                return openFtxControlPanelCommand ?? (openFtxControlPanelCommand = new RelayCommand(
                    () =>
                    {
                        ((Airport)AssociatedObject.Tag).OpenControlPanel();
                    }
                    , () => { return currentProfile != null && status == SimConnectStatuses.Red; }
                    ));
            }
        }

        public RelayCommand OpenFsdtUserGuideCommand
        {
            get
            {
                return openFsdtUserGuideCommand ?? (openFsdtUserGuideCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new ShowPdfMessage(this, ((Airport)AssociatedObject.Tag).FsdtUserGuide));
                    }
                    ));
            }
        }

        public RelayCommand OpenAerosoftUserGuideCommand
        {
            get
            {
                return openAerosoftUserGuideCommand ?? (openAerosoftUserGuideCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send(new ShowPdfMessage(this, ((Airport)AssociatedObject.Tag).AerosoftUserGuide));
                    }
                    ));
            }
        }

        public RelayCommand AddEzDokWorldCameraCommand
        {
            get
            {
                return addEzDokWorldCameraCommand ?? (addEzDokWorldCameraCommand = new RelayCommand(
                    () =>
                    {
                        // Passes only the airport's Location, not the Airport itself, and can
                        // execute only while status is Red.
                        Messenger.Default.Send(new AddEzDokWorldCameraMessage(this, ((Airport)AssociatedObject.Tag).Location));
                    }
                    , () => { return status == SimConnectStatuses.Red; }
                    ));
            }
        }
        #endregion
    }
}
