/*
 * Adds waypoint editing through a context menu on a RadGridView whose ItemsSource is an
 * ObservableCollection<Waypoint>. Setting the ContextMenu attached property on a grid creates an
 * instance that subscribes to the menu's Opened and ItemClick events, and those subscriptions keep
 * the instance reachable for as long as the menu is. On opening, the clicked row is selected and
 * the first three items are hidden for airport-type waypoints. On a click, the item header chooses
 * move up, move down, delete or zoom, with the first row treated as the departure airport and the
 * last as the destination. Notices and map moves go out through the messenger.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Convert = System.Convert;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class WaypointsGridContextMenuBehavior
    {
        #region Fields

        /// <summary>
        /// Items are moved and removed in this grid's ItemsSource, cast to
        /// ObservableCollection&lt;Waypoint&gt;.
        /// </summary>
        private readonly RadGridView gridView;
        private readonly FrameworkElement contextMenu;

        #endregion Fields

        /// <summary>
        /// Registered under the name ContextMenu; its change callback is what creates the behaviour
        /// instance.
        /// </summary>
        public static readonly DependencyProperty ContextmenuPropery =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(FrameworkElement), typeof(WaypointsGridContextMenuBehavior),
            new PropertyMetadata(OnContextMenuPropertyChanged));

        public static void SetContextMenu(DependencyObject dependencyObject, FrameworkElement contextmenu)
        {
            dependencyObject.SetValue(ContextmenuPropery, contextmenu);
        }

        public static FrameworkElement GetContextMenu(DependencyObject dependencyObject)
        {
            return (FrameworkElement) dependencyObject.GetValue(ContextmenuPropery);
        }

        /// <summary>
        /// Creates a new instance each time a FrameworkElement is set on a RadGridView; other
        /// targets or a null value do nothing, and earlier instances stay subscribed to the menu
        /// they were given.
        /// </summary>
        public static void OnContextMenuPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            RadGridView gridView = dependencyObject as RadGridView;
            FrameworkElement contextMenu = e.NewValue as FrameworkElement;

            if (gridView != null && contextMenu != null)
            {
                new WaypointsGridContextMenuBehavior(gridView, contextMenu);
            }
        }

        /// <summary>
        /// The menu must be a RadContextMenu, since both events are subscribed through that cast.
        /// </summary>
        public WaypointsGridContextMenuBehavior(RadGridView grid, FrameworkElement contextMenu)
        {
            this.gridView = grid;
            this.contextMenu = contextMenu;
            (contextMenu as RadContextMenu).Opened += RadContextMenu_Opened;
            (contextMenu as RadContextMenu).ItemClick += RadContextMenu_ItemClick;
        }

        private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu) sender;
            RadMenuItem menuItem = e.OriginalSource as RadMenuItem;

            // This is the row the menu was opened on, which need not be the selected row.
            GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();
            if (menuItem != null && row != null)
            {
                Waypoint waypoint = row.DataContext as Waypoint;
                if (waypoint != null)
                {
                    ObservableCollection<Waypoint> collection = gridView.ItemsSource as ObservableCollection<Waypoint>;
                    // Position drives every rule below: index 0 is the departure airport and the
                    // last index is the destination.
                    int index = collection.IndexOf(waypoint);

                    switch (Convert.ToString(menuItem.Header))
                    {
                        case "Move up":
                            // Example with five rows: index 2 moves to 1, index 1 is refused
                            // because it would pass the departure row, and indexes 0 and 4 are the
                            // airports themselves.
                            if (index == 0)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot move departure airport"));
                            }
                            else if (index == gridView.Items.Count - 1)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot move destination airport"));
                            }
                            else if (index == 1)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot move before departure airport"));
                            }
                            else
                            {
                                // Reselecting and focusing keeps the moved waypoint highlighted at
                                // its new position.
                                collection.Move(index, index - 1);
                                gridView.SelectedItem = waypoint;
                                gridView.Focus();
                            }
                            break;
                        case "Move down":
                            // Mirror of Move up: with five rows, index 2 moves to 3, while index 3
                            // (Count - 2) is refused because it would pass the destination row.
                            if (index == 0)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot move departure airport"));
                            }
                            else if (index == gridView.Items.Count - 1)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot move destination airport"));
                            }
                            else if (index == gridView.Items.Count - 2)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot move after departure airport"));
                            }
                            else
                            {
                                collection.Move(index, index + 1);
                                gridView.SelectedItem = waypoint;
                                gridView.Focus();
                            }
                            break;
                        case "Delete":
                            if (index == 0)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot delete departure airport"));
                            }
                            else if (index == gridView.Items.Count - 1)
                            {
                                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Cannot delete destination airport"));
                            }
                            else
                            {
                                // Example: with five rows, deleting index 2 leaves four, and
                                // Items[2] is the waypoint that followed it; index is at most
                                // Count - 2 before removal, so it is still valid afterwards.
                                collection.Remove(waypoint);
                                gridView.SelectedItem = gridView.Items[index];
                                gridView.Focus();
                            }
                            break;
                        case "Zoom in":
                            // Zoom is allowed on any row, airports included.
                            Messenger.Default.Send(new MapCenterChangedMessage(this, waypoint.Location));
                            break;
                    }
                    // Runs after every header, including headers with no matching case.
                    gridView.Rebind();
                }
            }
         }

        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu) sender;
            if (contextMenu != null)
            {
                GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();
                if (row != null)
                {
                    Waypoint waypoint = row.Item as Waypoint;
                    // If the row item is not a Waypoint, the menu stays open with the item
                    // visibility it had before.
                    if (waypoint != null)
                    {
                        // The first three menu items by position are hidden for waypoints of type
                        // A, Adep or Ades and shown for any other type; later items keep their
                        // visibility.
                        for (int i = 0; i < 3; i++)
                        {
                            RadMenuItem menuItem = contextMenu.Items.GetItemAt(i) as RadMenuItem;
                            if (menuItem != null)
                            {
                                menuItem.Visibility = waypoint.Type == WaypointTypes.A || 
                                                      waypoint.Type == WaypointTypes.Adep ||
                                                      waypoint.Type == WaypointTypes.Ades ? Visibility.Collapsed : Visibility.Visible;
                            }
                        }

                        // Programaticly set the SelectedItem so that the correct menu items are shown and the correct menu item actions are performed
                        RadGridView parentGrid = row.ParentOfType<RadGridView>();
                        if (parentGrid != null)
                        {
                            parentGrid.SelectedItem = row.Item;
                            // The clicked cell, if any, becomes the current cell as well as its
                            // row being selected.
                            GridViewCell cell = contextMenu.GetClickedElement<GridViewCell>();
                            if (cell != null)
                            {
                                cell.IsCurrent = true;
                            }
                        }
                    }
                }
                else
                {
                    // If no clicked element is known, don't open the context menu
                    contextMenu.IsOpen = false;
                }
            }
        }
    }
}
