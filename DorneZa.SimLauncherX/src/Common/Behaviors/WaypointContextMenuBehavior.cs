/*
 * Gives an element a context menu with one "Add to flight plan" item. Choosing that item sends an
 * AddToFlightPlanMessage, carrying this behavior and the element's Tag, through the MvvmLight
 * default Messenger.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using System.Windows;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class WaypointContextMenuBehavior : Behavior<FrameworkElement>
    {
        private static RadContextMenu contextMenu;
        private RelayCommand addToFlightPlanCommand;

        public WaypointContextMenuBehavior()
        {
            // The menu is static and is rebuilt by each new behavior, and its command belongs to
            // the instance that built it. OnAttached gives the element whichever menu is current
            // at that moment.
            contextMenu = new RadContextMenu();
            contextMenu.IconColumnWidth = 0;
            RadMenuItem menuItemAddToFlightPlan = new RadMenuItem();
            menuItemAddToFlightPlan.Header = "Add to flight plan";
            menuItemAddToFlightPlan.Command = AddToFlightPlanCommand;
            contextMenu.Items.Add(menuItemAddToFlightPlan);
        }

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

        #region Commands
        public RelayCommand AddToFlightPlanCommand
        {
            get
            {
                // The command is created on first access and reused after that, and Tag is read
                // when the command runs.
                return addToFlightPlanCommand
                    ?? (addToFlightPlanCommand = new RelayCommand(() => { Messenger.Default.Send(new AddToFlightPlanMessage(this, AssociatedObject.Tag)); }));
            }
        }
        #endregion




    }




}
