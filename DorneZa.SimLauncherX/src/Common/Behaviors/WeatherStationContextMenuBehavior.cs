/*
 * Gives an element whose Tag holds a WeatherStation a one-item Telerik context menu that copies
 * the station's METAR text to the clipboard. The constructor builds the menu, OnAttached assigns
 * it to the element and OnDetaching removes it.
 */
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common.Behaviors
{
    public class WeatherStationContextMenuBehavior : Behavior<FrameworkElement>
    {
        #region Fields

        /// <summary>
        /// Static, so each new instance replaces it and OnAttached assigns the most recently built
        /// menu.
        /// </summary>
        private static RadContextMenu contextMenu;
        private RelayCommand copyMetarToClipboardCommand;

        #endregion Fields

        #region Constructor

        public WeatherStationContextMenuBehavior()
        {
            // Reading CopyMetarToClipboardCommand here creates the command for this instance.
            RadMenuItem copyMetarToClipboard = new RadMenuItem()
            {
                Header = "Copy METAR to clipboard",
                Command = CopyMetarToClipboardCommand
            };

            contextMenu = new RadContextMenu();
            contextMenu.IconColumnWidth = 0; // If the icon column is not reduced to 0, the header of the item will start far more to the right
            contextMenu.Items.Add(copyMetarToClipboard);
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

        public RelayCommand CopyMetarToClipboardCommand
        {
            get
            {
                return copyMetarToClipboardCommand ??
                       (copyMetarToClipboardCommand = new RelayCommand(() =>
                       {
                           // The Tag is read when the command runs, not at attach time, and it
                           // must be a WeatherStation.
                           Clipboard.SetText((AssociatedObject.Tag as WeatherStation).Metar);
                       }));
            }
        }

        #endregion Command Implementations
    }
}
