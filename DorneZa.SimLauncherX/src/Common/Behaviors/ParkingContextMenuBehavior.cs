/*
 * Gives parking elements a shared four-item RadContextMenu whose commands act on the element's
 * Tag. The constructor builds the menu and registers Messenger listeners that track the SimConnect
 * status and the current profile, then asks for the current profile. Moving the aircraft needs a
 * Green status, and adding an EZdok world camera needs a Red one. Each time the menu opens, the
 * EZdok item is shown only if the current profile says EZdok is installed.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using System;
using System.Windows;
using System.Windows.Interactivity;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class ParkingContextMenuBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Starts at Red until a status message arrives, so at first "Move aircraft" is disabled
        /// and the EZdok item is enabled.
        /// </summary>
        private SimConnectStatuses status = SimConnectStatuses.Red;
        /// <summary>
        /// Static and shared by all instances; each constructor replaces it, and OnAttached
        /// attaches whichever menu is current at that moment.
        /// </summary>
        private static RadContextMenu contextMenu;
        /// <summary>
        /// Null until a profile arrives; while null, opening leaves the EZdok item's visibility
        /// unchanged.
        /// </summary>
        private Profile currentProfile = null;
        #region Commands
        public ParkingContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            // A width of zero removes the icon column.
            contextMenu.IconColumnWidth = 0.0;

            RadMenuItem item = new RadMenuItem();
            item.Header = "Move flight to here";
            // The getter creates the command lazily, so this menu's commands read this instance's
            // AssociatedObject and status.
            item.Command = MoveFlightToHereCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Move aircraft to here";
            item.Command = MoveAircraftToHereCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Set as departure location";
            item.Command = SetAsDepartureLocationCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Add EZdok world camera";
            item.Command = AddEzDokWorldCameraCommand;
            contextMenu.Items.Add(item);

            contextMenu.Opening += ContextMenuOpening;

            Messenger.Default.Register< DorneZa.SimLauncherX.Messages.SimConnectStatusChangedMessage >(this, (message) =>
            {
                status = message.SimStatus;
            });
            Messenger.Default.Register<ProfileChangedMessage>(this, (ProfileChangedMessage message) =>
            {
                currentProfile = message.NewProfile;
            });

            // The request carries a callback that fills currentProfile; if nothing answers, it
            // stays null.
            Messenger.Default.Send<RequestCurrentProfileMessage>(new RequestCurrentProfileMessage(this, profile =>
            {
                currentProfile = profile;
            }));
        }

        private void ContextMenuOpening(object sender, RadRoutedEventArgs e)
        {
            // Index 3 is the EZdok item, the fourth one added; adding or reordering items changes
            // which item this finds.
            var item = (sender as RadContextMenu).Items.GetItemAt(3) as RadMenuItem;

            if (item != null && currentProfile != null)
            {
                item.Visibility = currentProfile.EzDokInstalled ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private RelayCommand moveFlightToHereCommand;

        public RelayCommand MoveFlightToHereCommand
        {
            get
            {
                return moveFlightToHereCommand
                    ?? (moveFlightToHereCommand = new RelayCommand(
                    () =>
                    {
                        // The Tag is sent as it is, without any cast.
                        Messenger.Default.Send<SelectedLocationChangedMessage>(new SelectedLocationChangedMessage(this, AssociatedObject.Tag));
                    }));
            }
        }

        private RelayCommand moveAircraftToHereCommand;

        public RelayCommand MoveAircraftToHereCommand
        {
            get
            {
                return moveAircraftToHereCommand
                    ?? (moveAircraftToHereCommand = new RelayCommand(
                    async () =>
                    {
                        // The Tag must be a Parking. The second lambda makes the command
                        // executable only while the status is Green.
                        await SimConnectService.simConnectService.SetPositionAsync((Parking)AssociatedObject.Tag);
                    },
                    () => status == SimConnectStatuses.Green));
            }
        }

        private RelayCommand setAsDepartureLocationCommand;

        public RelayCommand SetAsDepartureLocationCommand
        {
            get
            {
                return setAsDepartureLocationCommand
                    ?? (setAsDepartureLocationCommand = new RelayCommand(
                    () =>
                    {

                        // The Tag is cast to ILocation, so it must implement it.
                        Messenger.Default.Send<SetAsDepartureLocationMessage>(new SetAsDepartureLocationMessage(this, (ILocation)AssociatedObject.Tag));
                    }));
            }
        }

        private RelayCommand addEzDokWorldCameraCommand;

        public RelayCommand AddEzDokWorldCameraCommand
        {
            get
            {
                return addEzDokWorldCameraCommand
                    ?? (addEzDokWorldCameraCommand = new RelayCommand(
                    () =>
                    {
                        // Sends the parking's Location; the command can run only while the status
                        // is Red.
                        Messenger.Default.Send<AddEzDokWorldCameraMessage>(new AddEzDokWorldCameraMessage(this, ((Parking)AssociatedObject.Tag).Location));
                    },
                    () => status == SimConnectStatuses.Red));
            }
        }
        #endregion

        protected override void OnAttached()
        {
            base.OnAttached();
            // Attaches the static menu current at this moment, which is the one the most recent
            // constructor built.
            RadContextMenu.SetContextMenu(this.AssociatedObject, contextMenu);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Clearing the attached menu stops the shared menu from opening on this element.
            RadContextMenu.SetContextMenu(this.AssociatedObject,null);
        }
    }
}
