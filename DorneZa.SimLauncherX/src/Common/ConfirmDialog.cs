/*
 * Asks the user a Yes/No question with a Telerik RadWindow confirm dialog. The dialog is centred
 * on the main window when that window is visible, otherwise on the screen. If showing it throws, a
 * standard MessageBox asks instead, and in both paths the answer reaches the caller's
 * closedAction.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using NLog;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common
{
    public class ConfirmDialog
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// closedAction is bound as a method group inside the try. With a null closedAction,
        /// building the Closed handler throws, and the catch then shows nothing because of its null
        /// check.
        /// </summary>
        public static void Confirm(string text, Action<object, WindowClosedEventArgs> closedAction)
        {
            try
            {
                ContentControl owner = null;
                WindowStartupLocation startupLocation;
                if (Application.Current != null && Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                {
                    owner = Application.Current.MainWindow;
                    startupLocation = WindowStartupLocation.CenterOwner;
                }
                else
                {
                    startupLocation = WindowStartupLocation.CenterScreen;
                }
                RadWindow.Confirm(new DialogParameters
                {
                    Content = new TextBlock { Text = text, TextWrapping = TextWrapping.Wrap, Width = 250 },
                    OkButtonContent = "Yes",
                    CancelButtonContent = "No",
                    Owner = owner,
                    DialogStartupLocation = startupLocation,
                    WindowStyle = Application.Current.Resources["ConfirmWindowStyle"] as Style,
                    Opened = ConfirmDialogOpened,
                    Closed = closedAction.Invoke
                });
            }
            catch (Exception ex)
            {
                // The fallback passes a null sender. Its DialogResult is true only when Yes is
                // clicked.
                logger.Trace(string.Format("Error showing confirm dialog with text: {0}", text), ex); 
                if (closedAction != null)
                {
                    closedAction.Invoke(null, new WindowClosedEventArgs
                    {
                        DialogResult = MessageBox.Show(text, "SimLauncherX", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes
                    });
                }
            }
        }

        /// <summary>
        /// Setting IsTopmost keeps the dialog above other windows, which matters when it has no
        /// owner.
        /// </summary>
        private static void ConfirmDialogOpened(object sender, EventArgs e)
        {
            var radWindow = sender as RadWindow;
            if (radWindow != null)
            {
                radWindow.IsTopmost = true;
            }
        }
    }
}
