/*
 * Shows a text alert through a Telerik RadWindow on the UI thread, sending a BusyPauseMessage with
 * true before the attempt and false afterwards on every path. The dialog is centered on the main
 * window when that window exists and is visible, and on the screen otherwise, and it is made
 * topmost when its Opened event fires. If building or showing the RadWindow throws, the error is
 * traced and a standard MessageBox shows the same text instead.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Messages;
using NLog;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Class to show alert dialogs
    /// </summary>
    public class AlertDialog
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Serializes calls into the dispatcher helper. When the caller is off the UI thread the
        /// lambda is queued, so the lock does not cover the dialog itself.
        /// </summary>
        private static object sync = new object();


        public static void Alert(string text)
        {
            // Null, empty or whitespace-only text is traced and dropped without any dialog or busy
            // message.
            if (string.IsNullOrWhiteSpace(text))
            {
                logger.Trace("Alert dialog called with empty string");
                return;
            }

            lock (sync)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    try
                    {
                        Messenger.Default.Send(new BusyPauseMessage(null, true));

                        // Set MainWindow if visible, otherwise CenterScreen
                        ContentControl owner = null;
                        WindowStartupLocation location;
                        // Owner stays null and CenterScreen is used when there is no application,
                        // no main window, or the main window is hidden.
                        if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                        {
                            owner = Application.Current.MainWindow;
                            location = WindowStartupLocation.CenterOwner;
                        }
                        else
                        {
                            location = WindowStartupLocation.CenterScreen;
                        }

                        // Set content textblock
                        var alertTextBlock = new TextBlock
                        {
                            Text = text,
                            TextWrapping = TextWrapping.Wrap,
                            Width = 250
                        };

                        RadWindow.Alert(new DialogParameters
                        {
                            Content = alertTextBlock,
                            Owner = owner,
                            DialogStartupLocation = location,
                            Opened = AlertDialogOpened
                        });
                    }
                    catch (Exception ex)
                    {
                        logger.Trace(string.Format("Error showing alert message: {0}", text), ex);
                        MessageBox.Show(text, "SimLauncherX", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    finally
                    {
                        // Runs after both the RadWindow path and the MessageBox fallback, so every
                        // pause gets its matching resume.
                        Messenger.Default.Send(new BusyPauseMessage(null, false));
                    }
                });
            }
        }


        /// <summary>
        /// Called when the AlertDialog is opened, makes the dialog topmost
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private static void AlertDialogOpened(object sender, EventArgs e)
        {
            // The handler only acts when the sender really is a RadWindow and ignores any other
            // sender.
            var alert = sender as RadWindow;
            if (alert != null)
            {
                alert.IsTopmost = true;
            }
        }
    }
}
