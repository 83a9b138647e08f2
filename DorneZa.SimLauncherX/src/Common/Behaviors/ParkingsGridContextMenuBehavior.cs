/*
 * Wires a RadContextMenu to a parkings grid and turns its item clicks into messenger messages
 * about the clicked parking. Setting the ContextMenu attached property on a grid constructs a
 * behavior object, which subscribes to the menu's Opening, Opened and ItemClick events. The object
 * also keeps the current profile: it asks for it once at construction and updates it on each
 * profile-change message. Opening uses that profile to show or hide the menu's second item. Opened
 * selects the right-clicked row, or closes the menu when the click was not on a row.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class ParkingsGridContextMenuBehavior
    {

        private readonly RadGridView gridView;
        private readonly FrameworkElement contextMenu;
        /// <summary>
        /// Null until a profile arrives. While it is null, Opening leaves the item's visibility as
        /// it is.
        /// </summary>
        private Profile profile;

        /// <summary>
        /// Identifies the ParkingsGridContextMenuBehavior.ContextmenuPropery attached Dependency Property.
        /// </summary>
        public static readonly DependencyProperty ContextmenuPropery =
            DependencyProperty.RegisterAttached(
                "ContextMenu",
                typeof(FrameworkElement),
                typeof(ParkingsGridContextMenuBehavior),
                new PropertyMetadata(OnContextMenuPropertyChanged)
                );

        /// <summary>
        /// Sets the Attached property for the ContextMenu.
        /// </summary>
        /// <param name="dependencyObject">The dependancyobject to set the property on.</param>
        /// <param name="contextmenu">The contextmenu to attach.</param>
        public static void SetContextMenu(DependencyObject dependencyObject, FrameworkElement contextmenu)
        {
            dependencyObject.SetValue(ContextmenuPropery, contextmenu);
        }

        /// <summary>
        /// Gets the Attached property for the ContextMenu.
        /// </summary>
        /// <param name="dependencyObject">The dependancyobject to read the property from.</param>
        public static FrameworkElement GetContextMenu(DependencyObject dependencyObject)
        {
            return (FrameworkElement)dependencyObject.GetValue(ContextmenuPropery);
        }

        public static void OnContextMenuPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            RadGridView grid = dependencyObject as RadGridView;
            FrameworkElement contextmenu = e.NewValue as FrameworkElement;

            // Any other target or value is ignored. The new instance is not stored here; its
            // constructor does all the wiring.
            if (grid != null && contextmenu != null)
            {
                new ParkingsGridContextMenuBehavior(grid, contextmenu);
            }
        }

        /// <summary>
        /// contextMenu must be a RadContextMenu, since it is cast to one for each event
        /// subscription.
        /// </summary>
        public ParkingsGridContextMenuBehavior(RadGridView grid, FrameworkElement contextMenu)
        {
            gridView = grid;
            this.contextMenu = contextMenu;

            (contextMenu as RadContextMenu).Opened += RadContextMenu_Opened;
            (contextMenu as RadContextMenu).Opening += RadContextMenu_Opening;
            (contextMenu as RadContextMenu).ItemClick += RadContextMenu_ItemClick;

            Messenger.Default.Register<ProfileChangedMessage>(this, (message) =>
            {
                profile = message.NewProfile;
            });
            // Asks for the current profile so the menu is right before any change message arrives.
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, (profile) =>
            {
                this.profile = profile;
            }));
        }

        void RadContextMenu_Opening(object sender, RadRoutedEventArgs e)
        {
            // The menu must keep this item at index 1. It is visible only when the profile reports
            // EzDok as installed.
            RadMenuItem menuItem = ((RadContextMenu)sender).Items.GetItemAt(1) as RadMenuItem;

            if (menuItem != null && profile != null)
            {
                menuItem.Visibility = profile.EzDokInstalled ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu)sender;
            RadMenuItem item = e.OriginalSource as RadMenuItem;

            GridViewRow row =
              contextMenu.GetClickedElement<GridViewRow>();

            if (item != null && row != null)
            {
                Parking parking = row.DataContext as Parking;

                if (parking != null)
                {
                    // Dispatch is by header text, so these strings must match the menu headers
                    // exactly; any other header does nothing. Example: clicking "Center on map" on
                    // a row sends that parking's Location as the new map center.
                    switch (Convert.ToString(item.Header))
                    {
                        case "Set as departure location":
                            Messenger.Default.Send<SetAsDepartureLocationMessage>(new SetAsDepartureLocationMessage(this, parking));
                            break;

                        case "Center on map":
                            Messenger.Default.Send<MapCenterChangedMessage>(new MapCenterChangedMessage(this, parking.Location));
                            break;

                        case "Add EZdok world camera":
                            Messenger.Default.Send<AddEzDokWorldCameraMessage>(new AddEzDokWorldCameraMessage(this, parking.Location));
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu)sender;

            GridViewRow row =
              contextMenu.GetClickedElement<GridViewRow>();

            // A right-click outside any row closes the menu at once.
            if (row != null)
            {
                // Makes the right-clicked parking the grid's selection, and the clicked cell
                // becomes current.
                row.ParentOfType<RadGridView>().SelectedItem = row.Item;

                GridViewCell cell = contextMenu.GetClickedElement<GridViewCell>();

                if (cell != null)
                {
                    cell.IsCurrent = true;
                }
            }
            else
            {
                contextMenu.IsOpen = false;
            }
        }
    }
}
