/*
 * Gives an element whose Tag holds a WorldCamera a Telerik context menu with four actions: move
 * the flight there, move the simulator aircraft there, edit, and delete. The constructor builds
 * the menu and tracks the SimConnect status from SimConnectStatusChangedMessage. That status gates
 * the commands: moving the aircraft needs a Green connection, while editing and deleting need Red.
 * Each action reads the camera from AssociatedObject.Tag when it runs, then either sends a
 * messenger message or calls SimConnectService.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class WorldCameraContextMenuBehavior : Behavior<FrameworkElement>
    {
        #region Fields

        /// <summary>
        /// Static, so each new instance replaces it and OnAttached assigns the most recently built
        /// menu.
        /// </summary>
        private static RadContextMenu contextMenu;
        private RelayCommand moveFlightToHereCommand;
        private RelayCommand moveAircraftToHereCommand;
        private RelayCommand editWorldCameraCommand;
        private RelayCommand deleteWorldCameraCommand;
        /// <summary>
        /// Starts as Red, so until a status message arrives editing and deleting are enabled and
        /// moving the aircraft is not.
        /// </summary>
        private SimConnectStatuses status = SimConnectStatuses.Red;

        #endregion Fields

        #region Constructor

        public WorldCameraContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            contextMenu.IconColumnWidth = 0; // If the icon column is not reduced to 0, the header of the item will start far more to the right

            RadMenuItem moveFlightToHere = new RadMenuItem()
            {
                Header = "Move flight to here",
                Command = MoveFlightToHereCommand
            };
            contextMenu.Items.Add(moveFlightToHere);

            RadMenuItem moveAircraftToHere = new RadMenuItem()
            {
                Header = "Move aircraft to here",
                Command = MoveAircraftToHereCommand
            };
            contextMenu.Items.Add(moveAircraftToHere);

            RadMenuItem editWorldCamera = new RadMenuItem()
            {
                Header = "Edit",
                Command = EditWorldCameraCommand
            };
            contextMenu.Items.Add(editWorldCamera);

            RadMenuItem deleteWorldCamera = new RadMenuItem()
            {
                Header = "Delete",
                Command = DeleteWorldCameraCommand
            };
            contextMenu.Items.Add(deleteWorldCamera);

            // Only stores the status; the commands' CanExecute checks read it.
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) => { status = message.SimStatus; });
        }

        #endregion Constructor

        #region Public Methods

        protected override void OnAttached()
        {
            base.OnAttached();
            RadContextMenu.SetContextMenu(this.AssociatedObject, contextMenu);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            RadContextMenu.SetContextMenu(this.AssociatedObject, null);
        }

        #endregion Public Methods

        #region Command Implementations

        public RelayCommand MoveFlightToHereCommand
        {
            get
            {
                return moveFlightToHereCommand ??
                       (moveFlightToHereCommand = new RelayCommand(() =>
                       {
                           // No CanExecute, so moving the flight is offered in any status; the Tag
                           // must be a WorldCamera for the cast.
                           Messenger.Default.Send(new MoveFlightToHereMessage(this, ((WorldCamera)AssociatedObject.Tag).Location));
                       }));
            }
        }

        public RelayCommand MoveAircraftToHereCommand
        {
            get
            {
                return moveAircraftToHereCommand ??
                       (moveAircraftToHereCommand = new RelayCommand(async () =>
                       {
                           await SimConnectService.simConnectService.SetPositionAsync((WorldCamera)AssociatedObject.Tag);
                       },
                       () => { return status == SimConnectStatuses.Green; }));
            }
        }

        public RelayCommand EditWorldCameraCommand
        {
            get
            {
                return editWorldCameraCommand ??
                       (editWorldCameraCommand = new RelayCommand(() =>
                       {
                           // Edit and Delete are enabled only while the status is Red; Green or
                           // any other status disables them.
                           Messenger.Default.Send(new EditWorldCameraMessage(this, AssociatedObject.Tag as WorldCamera));
                       },
                       () => { return status == SimConnectStatuses.Red; }));
            }
        }

        public RelayCommand DeleteWorldCameraCommand
        {
            get
            {
                return deleteWorldCameraCommand ??
                       (deleteWorldCameraCommand = new RelayCommand(() =>
                       {
                           // as yields null for a Tag that is not a WorldCamera, and that null is
                           // sent in the message.
                           WorldCamera worldCamera = AssociatedObject.Tag as WorldCamera;
                           Messenger.Default.Send(new DeleteWorldCameraMessage(this, worldCamera));
                       },
                       () => { return status == SimConnectStatuses.Red; }));
            }
        }

        #endregion Command Implementations
    }
}
