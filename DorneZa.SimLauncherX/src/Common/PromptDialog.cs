using NLog;
using System;
using System.Windows;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Common
{
  class PromptDialog
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// The result lives in a static field that OnClosed sets, so overlapping prompts overwrite each
    /// other's answer.
    /// </summary>
    private static string result = string.Empty;

    /// <summary>
    /// Show prompt dialog asking for a text value
    /// </summary>
    /// <param name="question">Question of the message dialog</param>
    /// <param name="header">Header of the dialog</param>
    /// <param name="defaultResult">Default value of the prompt</param>
    /// <param name="owner">Owner of this messagebox</param>
    public static string Prompt(string question, string header = "SimLauncherX", string defaultResult = "", System.Windows.Controls.ContentControl owner = null)
    {
      result = string.Empty;
      try
      {
        WindowStartupLocation startupLocation;
        // The main window becomes owner only when visible; otherwise the dialog centres on screen
        // with the given owner.
        if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
        {
          owner = owner ?? Application.Current.MainWindow;
          startupLocation = WindowStartupLocation.CenterOwner;
        }
        else
        {
          startupLocation = WindowStartupLocation.CenterScreen;
        }

        DialogParameters parameters = new DialogParameters();
        parameters.Content = question;
        parameters.Closed = new EventHandler<WindowClosedEventArgs>(OnClosed);
        parameters.DefaultPromptResultValue = defaultResult;
        parameters.Owner = owner;
        parameters.DialogStartupLocation = startupLocation;
        parameters.Header = header;

        // The value read afterwards is whatever OnClosed stored by then, so this call must be
        // modal for it to hold the answer.
        RadWindow.Prompt(parameters);
      }
      catch (Exception exception)
      {
        logger.Trace(string.Format("Error showing prompt message: {0}", question), exception);
        // Null marks both a failure to show the dialog and a cancel.
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Result of the MessageBox/MessageDialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private static void OnClosed(object sender, WindowClosedEventArgs e)
    {
      // Only a confirmed close gives text, with a null prompt turned into an empty string; cancel
      // or close gives null.
      result = e.DialogResult == true ? e.PromptResult ?? string.Empty : null;
    }
  }
}
