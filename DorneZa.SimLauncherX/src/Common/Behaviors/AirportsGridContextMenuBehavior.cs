/*
 * Adds a row-aware context menu to a RadGridView of airports: setting the attached ContextMenu
 * property on a grid creates a behavior instance that subscribes to the menu's Opening and
 * ItemClick events. The instance also tracks the current SimConnect status and profile through
 * MvvmLight messages, and it asks once for the current profile when it is created. On opening, it
 * selects the clicked row and shows, hides or enables menu items at fixed positions based on the
 * row's airport, the profile and the status. On click, it maps the item's header text to a message
 * or action for that airport and then rebinds the grid.
 */
namespace DorneZa.SimLauncherX.Common.Behaviors
{
    using System;
    using System.Windows;

    using GalaSoft.MvvmLight.Messaging;

    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.Model.Common;

    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.GridView;

    public class AirportsGridContextMenuBehavior
    {
        /// <summary>
        /// Backing dependency property.
        /// </summary>
        public static readonly DependencyProperty ContextmenuPropery = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(FrameworkElement), typeof(AirportsGridContextMenuBehavior), new PropertyMetadata(OnContextMenuPropertyChanged));

        private readonly RadGridView gridView;
        private readonly FrameworkElement contextMenu;

        /// <summary>
        /// Null until a profile arrives by message or through the request callback; while it is
        /// null, the EZdok item is left as it was on opening.
        /// </summary>
        private Profile profile;

        public static void SetContextMenu(DependencyObject dependencyObject, FrameworkElement contextmenu)
        {
            dependencyObject.SetValue(ContextmenuPropery, contextmenu);
        }

        public static FrameworkElement GetContextMenu(DependencyObject dependencyObject)
        {
            return (FrameworkElement)dependencyObject.GetValue(ContextmenuPropery);
        }

        public static void OnContextMenuPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            RadGridView gridView = dependencyObject as RadGridView;
            FrameworkElement contextMenu = e.NewValue as FrameworkElement;
            // Nothing is built unless the target is a RadGridView and the new value is a
            // FrameworkElement, so a null new value creates nothing.
            if (gridView != null && contextMenu != null)
            {
                // The instance is not stored anywhere; the menu's event subscriptions made in the
                // constructor hold delegates to it.
                new AirportsGridContextMenuBehavior(gridView, contextMenu);
            }
        }

        /// <summary>
        /// Starts as Red until a status message arrives; Red is the only status under which the
        /// control panel and EZdok items are enabled.
        /// </summary>
        private SimConnectStatuses status = SimConnectStatuses.Red;

        public AirportsGridContextMenuBehavior(
            RadGridView grid,
            FrameworkElement contextMenu)
        {
            this.gridView = grid;
            // The menu must be a RadContextMenu, because the casts that follow throw otherwise.
            this.contextMenu = contextMenu;

            ((RadContextMenu)this.contextMenu).Opening += this.RadContextMenu_Opening;
            ((RadContextMenu)this.contextMenu).ItemClick += this.RadContextMenu_ItemClick;

            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) => { status = message.SimStatus; });
            Messenger.Default.Register<ProfileChangedMessage>(this, (message) => { profile = message.NewProfile; });
            // Sends a request whose callback stores the profile it is given, so profile can be set
            // before any ProfileChangedMessage arrives.
            Messenger.Default.Send(new RequestCurrentProfileMessage(this, (profile) => { this.profile = profile; }));
        }

        private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu)sender;
            RadMenuItem item = e.OriginalSource as RadMenuItem;
            // Both a menu item as the click source and a data row under the click are needed;
            // otherwise the click is ignored.
            GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();

            if (item != null && row != null)
            {
                Airport airport = row.DataContext as Airport;
                if (airport != null)
                {
                    // Dispatch is by header text, so these strings must match the menu's headers
                    // exactly; a header not listed does nothing, but the grid is still rebound.
                    switch (Convert.ToString(item.Header))
                    {
                        case "Set as departure airport":
                            Messenger.Default.Send(new SetDepartureAirportMessage(this, airport));
                            break;
                        case "Set as destination airport":
                            Messenger.Default.Send(new SetDestinationAirportMessage(this, airport));
                            break;
                        case "Open FTX user guide":
                            Messenger.Default.Send(new ShowPdfMessage(this, airport.FtxUserGuide));
                            break;
                        case "Open FTX control panel":
                            // This is the only entry that acts on the airport directly instead of
                            // sending a message.
                            airport.OpenControlPanel();
                            break;
                        case "Open FSDT manual":
                            Messenger.Default.Send(new ShowPdfMessage(this, airport.FsdtUserGuide));
                            break;
                        case "Open Aerosoft manual":
                            Messenger.Default.Send(new ShowPdfMessage(this, airport.AerosoftUserGuide));
                            break;
                        case "Add EZdok world camera":
                            Messenger.Default.Send(new AddEzDokWorldCameraMessage(this, airport.Location));
                            break;
                    }

                    this.gridView.Rebind();
                }
            }
        }

        private void RadContextMenu_Opening(object sender, RoutedEventArgs e)
        {
            RadContextMenu contextMenu = (RadContextMenu)sender;
            GridViewRow row = contextMenu.GetClickedElement<GridViewRow>();

            if (row != null)
            {
                // Opening the menu on a row selects that row and makes the clicked cell current.
                row.ParentOfType<RadGridView>().SelectedItem = row.Item;
                GridViewCell cell = contextMenu.GetClickedElement<GridViewCell>();
                if (cell != null)
                {
                    cell.IsCurrent = true;
                }

                // Items are found by position: index 2 is the FTX guide, 3 the FTX control panel,
                // 4 the FSDT manual, 5 the Aerosoft manual and 6 the EZdok camera, while items 0
                // and 1 are not changed here; only index 2 is checked for being a RadMenuItem, and
                // reordering the menu breaks this mapping.
                RadMenuItem item = contextMenu.Items.GetItemAt(2) as RadMenuItem;
                if (item != null)
                {
                    Airport airport = row.DataContext as Airport;
                    // Each item shows only when the row holds an airport with the matching
                    // resource; for example, an airport whose HasFsdtUserGuide is false hides item
                    // 4.
                    item.Visibility = airport != null && airport.HasFtxUserGuide ? Visibility.Visible : Visibility.Collapsed;

                    item = contextMenu.Items.GetItemAt(3) as RadMenuItem;
                    item.Visibility = airport != null && airport.HasFtxControlPanel ? Visibility.Visible : Visibility.Collapsed;
                    // A visible control panel item is still disabled under any status other than
                    // Red.
                    item.IsEnabled = this.status == SimConnectStatuses.Red;

                    item = contextMenu.Items.GetItemAt(4) as RadMenuItem;
                    item.Visibility = airport != null && airport.HasFsdtUserGuide ? Visibility.Visible : Visibility.Collapsed;

                    item = contextMenu.Items.GetItemAt(5) as RadMenuItem;
                    item.Visibility = airport != null && airport.HasAerosoftUserGuide ? Visibility.Visible : Visibility.Collapsed;

                    if (this.profile != null)
                    {
                        item = contextMenu.Items.GetItemAt(6) as RadMenuItem;
                        item.Visibility = this.profile.EzDokInstalled ? Visibility.Visible : Visibility.Collapsed;
                        item.IsEnabled = this.status == SimConnectStatuses.Red;
                    }
                }
            }
            else
            {
                // When no data row is under the click, marking Opening handled stops the menu from
                // opening.
                e.Handled = true;
            }
        }
    }
}
