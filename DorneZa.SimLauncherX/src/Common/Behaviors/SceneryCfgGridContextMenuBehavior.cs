/*
 * Adds a right-click menu to a grid of scenery layers that moves, deletes or opens the folder of
 * the clicked layer in the current scenery config. Each constructed behavior rebuilds one static
 * RadContextMenu wired to its own lazily created RelayCommands. It keeps its config reference
 * current through messenger registrations for config and profile changes, plus a request sent at
 * once. Attaching sets the menu on the element and detaching clears it. When the menu opens, the
 * clicked row is selected and its SceneryLayer stored, and every command's CanExecute checks that
 * layer, its CanDrag flag and the priority bounds, with 1 as the top and BasePriority - 1 as the
 * lowest reachable slot.
 */
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Utilities;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows.Interactivity;
using System.Diagnostics;
using System.IO;
using Telerik.Windows;
using Telerik.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class SceneryCfgGridContextMenuBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Static, so all instances share it; each constructor replaces it with a new menu whose
        /// items point at that instance's commands.
        /// </summary>
        private static RadContextMenu contextMenu;
        /// <summary>
        /// The layer right-clicked at the last opening. It is null when the menu opened outside a
        /// row, which disables every command.
        /// </summary>
        private SceneryLayer layer;
        /// <summary>
        /// Config the commands act on; it is filled only by the messenger handlers and the request
        /// callbacks below.
        /// </summary>
        private SceneryCfgFile sceneryCfgFile;
        private RelayCommand moveToTopCommand;
        private RelayCommand moveUpCommand;
        private RelayCommand moveDownCommand;
        private RelayCommand moveToBottomCommand;
        private RelayCommand deleteCommand;
        private RelayCommand openInExplorerCommand;

        public SceneryCfgGridContextMenuBehavior()
        {
            contextMenu = new RadContextMenu();
            // A zero-width icon column removes the empty icon gutter, since no item sets an icon.
            contextMenu.IconColumnWidth = 0;
            RadMenuItem item;

            //Define the menu items
            item = new RadMenuItem();
            item.Header = "Move up";
            // Each command getter creates its RelayCommand on first access and returns the same
            // object afterwards.
            item.Command = this.MoveUpCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Move down";
            item.Command = this.MoveDownCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Move to top";
            item.Command = this.MoveToTopCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Move to bottom";
            item.Command = this.MoveToBottomCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Delete";
            item.Command = this.DeleteCommand;
            contextMenu.Items.Add(item);

            item = new RadMenuItem();
            item.Header = "Open folder in explorer";
            item.Command = this.OpenInExplorerCommand;
            contextMenu.Items.Add(item);

            //Register to opening event so we know what was right-clicked.
            contextMenu.Opening += RadContextMenu_Opening;

            //Make sure the context menu does not inherit blur-down text mode from window
            contextMenu.SetValue(TextOptions.TextRenderingModeProperty, TextRenderingMode.Auto);
            contextMenu.SetValue(TextOptions.TextFormattingModeProperty, TextFormattingMode.Display);

            Messenger.Default.Register<SceneryCfgChangedMessage>(this, message =>
            {
                // A source that is not a SceneryCfgFile makes this null, which disables every
                // command.
                sceneryCfgFile = message.Source as SceneryCfgFile; //Cast is just to retrieve correct type
            });

            Messenger.Default.Register<ProfileChangedMessage>(this, message =>
            {
                // A profile change with no new profile keeps the previous config.
                if (message.NewProfile != null)
                {
                    sceneryCfgFile = message.NewProfile.SceneryCfg;
                }
            });
            // The message carries a callback; a responder that holds the file can hand it back
            // through it, so the behavior has a config before any change message arrives.
            Messenger.Default.Send<RequestSceneryCfgFileMessage>(new RequestSceneryCfgFileMessage(this, f => sceneryCfgFile = f));
        }

        /// <summary>
        /// Attach the context menu to the associated object when the behavior is attached to it.
        /// Note that behaviours are reusable, hence we're both attaching and detaching.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            // Only the element is recorded on attach; the static menu is the one built by the most
            // recently constructed instance.
            RadContextMenu.SetContextMenu(this.AssociatedObject, contextMenu);
        }

        /// <summary>
        /// Detach the context menu from the associated object.
        /// Note that behaviours are reusable, hence we're both attaching and detaching.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            RadContextMenu.SetContextMenu(this.AssociatedObject, null);
        }

        /// <summary>
        /// A context menu is opening. We need to determine what was right-clicked.
        /// </summary>
        private void RadContextMenu_Opening(object sender, RadRoutedEventArgs e)
        {
            // Asking again on every opening lets the commands act on the config that is current
            // when the user right-clicks.
            Messenger.Default.Send<RequestSceneryCfgFileMessage>(new RequestSceneryCfgFileMessage(this, f => sceneryCfgFile = f));

            RadContextMenu menu = (RadContextMenu)sender;
            GridViewRow row = menu.GetClickedElement<GridViewRow>(); //Get the element being clicked that generated the menu
            if (row != null)
            {
                RadGridView view = row.ParentOfType<RadGridView>();
                // Selecting the row makes the grid's highlight match the layer that the commands
                // will act on.
                view.SelectedItem = row.Item;
                GridViewCell cell = menu.GetClickedElement<GridViewCell>();
                if (cell != null)
                {
                    cell.IsCurrent = true;
                }
                // A row whose item is not a SceneryLayer leaves the layer null, so the commands
                // stay disabled.
                this.layer = row.Item as SceneryLayer;
            }
            else
            {
                this.layer = null;
            }
        }

        #region Commands

        public RelayCommand MoveToTopCommand
        {
            get
            {
                return this.moveToTopCommand
                        ?? (this.moveToTopCommand = new RelayCommand(
                                              () =>
                                              {
                                                  // Moves the layer to priority 1, the top; the guard
                                                  // below disables this for a layer already at 1.
                                                  this.sceneryCfgFile.MoveLayer(this.layer, 1);
                                              },
                                              () => sceneryCfgFile != null && layer != null && layer.CanDrag && layer.Priority > 1));
                                             
            }
        }

        public RelayCommand MoveUpCommand
        {
            get
            {
                return this.moveUpCommand
                        ?? (this.moveUpCommand = new RelayCommand(
                                              () =>
                                              {
                                                  // Swaps with the slot above: priority 3 trades
                                                  // places with 2. The guard excludes priority 1, the
                                                  // top.
                                                  this.sceneryCfgFile.SwapLayers(this.layer.Priority, this.layer.Priority - 1);
                                              },
                                              () => sceneryCfgFile != null && layer != null && layer.Priority > 1 && layer.CanDrag));

            }
        }

        public RelayCommand MoveDownCommand
        {
            get
            {
                return this.moveDownCommand
                        ?? (this.moveDownCommand = new RelayCommand(
                                              () =>
                                              {
                                                  // Swaps with the slot below. With BasePriority 10,
                                                  // priority 8 trades with 9, while priority 9 is
                                                  // disabled because 9 < 9 is false.
                                                  this.sceneryCfgFile.SwapLayers(this.layer.Priority, this.layer.Priority + 1);
                                              },
                                              () => sceneryCfgFile != null && layer != null && layer.CanDrag && layer.Priority < sceneryCfgFile.BasePriority - 1));
                                              

            }
        }

        public RelayCommand MoveToBottomCommand
        {
            get
            {
                return this.moveToBottomCommand
                        ?? (this.moveToBottomCommand = new RelayCommand(
                                              () =>
                                              {
                                                  // Moves the layer to BasePriority - 1, which with
                                                  // BasePriority 10 is slot 9, the lowest one the move
                                                  // commands reach.
                                                  this.sceneryCfgFile.MoveLayer(this.layer, this.sceneryCfgFile.BasePriority - 1);
                                              },
                                              () => sceneryCfgFile != null && layer != null && layer.CanDrag && layer.Priority < sceneryCfgFile.BasePriority - 1));
                                              
            }
        }

        public RelayCommand DeleteCommand
        {
            get
            {
                return this.deleteCommand
                        ?? (this.deleteCommand = new RelayCommand(
                                              () =>
                                              {
                                                  // Delete needs the same draggable layer as the move
                                                  // commands but has no priority bound.
                                                  this.sceneryCfgFile.DeleteLayer(this.layer);
                                              },
                                              () => sceneryCfgFile != null && layer != null && layer.CanDrag));

            }
        }

        public RelayCommand OpenInExplorerCommand
        {
            get
            {
                return this.openInExplorerCommand
                    ?? (this.openInExplorerCommand = new RelayCommand(
                        () =>
                        {
                            // A missing folder shows an alert and returns before Process.Start is
                            // reached.
                            if (!Directory.Exists(layer.Folder))
                            {
                                AlertDialog.Alert(string.Format("Cannot find folder {0}", layer.Folder));
                                return;
                            }
                            // Passing a directory path to Process.Start opens it with the shell's
                            // default handler for folders.
                            Process.Start(layer.Folder);
                        },
                        ()=> sceneryCfgFile != null && layer != null));
            }
        }

        #endregion
    }
}
