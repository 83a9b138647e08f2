/*
 * Exposes a socket listener to a WPF view and wraps its operations in commands. The listener is
 * created with the view model and started in the constructor outside design mode. Commands copy or
 * clear the listener's message text, and they save or restore its IP address and port.
 * RunOnStartup adds or removes a per-user Windows Run registry value. The exit and restart
 * commands close the listener and shut the application down, and the restart path starts a new
 * process of the executable first. Disposal releases the listener once.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Win32;
using NLog;
using SlxServer.Model;
using SlxServer.Properties;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;

namespace SlxServer.ViewModel
{
    public class MainViewModel : ViewModelBase, IDisposable
    {
        private bool disposed;
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Assigning the same instance again returns early, so no change notifications are raised.
        /// </summary>
        public AsynchronousSocketListener Listener {
            get { return listener; }
            set {
                if (listener == value) {
                    return;
                }
                RaisePropertyChanging(ListenerPropertyName);
                listener = value;
                RaisePropertyChanged(ListenerPropertyName);
            }
        }

        public const string ListenerPropertyName = "Listener";

        /// <summary>
        /// Created with the view model so the constructor can start it. Dispose and the commands
        /// use this field directly rather than the property.
        /// </summary>
        private AsynchronousSocketListener listener = new AsynchronousSocketListener();

        public bool Running {
            get { return running; }
            set {
                if (running == value) {
                    return;
                }
                RaisePropertyChanging(RunningPropertyName);
                running = value;
                RaisePropertyChanged(RunningPropertyName);
            }
        }

        public const string RunningPropertyName = "Running";

        private bool running;

        /// <summary>
        /// Unlike the other properties, this setter has a side effect. True writes the quoted path
        /// of SlxServer.exe, next to the entry assembly, into the Run key, and false deletes that
        /// value.
        /// </summary>
        public bool RunOnStartup {
            get { return runOnStartup; }
            set {
                if (runOnStartup == value) {
                    return;
                }
                RaisePropertyChanging(RunOnStartupPropertyName);
                runOnStartup = value;

                if (runOnStartup) {
                    // CodeBase is a URI, so LocalPath turns it into a file path. The quotes keep a
                    // path containing spaces as a single command.
                    startupKey.SetValue("SlxServer", "\"" + Path.Combine(Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath), "SlxServer.exe") + "\"");
                } else {
                    startupKey.DeleteValue("SlxServer");
                }
                RaisePropertyChanged(RunOnStartupPropertyName);
            }
        }

        public const string RunOnStartupPropertyName = "RunOnStartup";

        /// <summary>
        /// Opened writable (second argument true) because the RunOnStartup setter writes and
        /// deletes values under this key.
        /// </summary>
        private RegistryKey startupKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

        private bool runOnStartup;

        /// <summary>
        /// Each command is created the first time its property is read, and that same instance is
        /// returned afterwards.
        /// </summary>
        private RelayCommand messagesToClipboardCommand;
        private RelayCommand exitCommand;
        private RelayCommand restartCommand;
        private RelayCommand resetCommand;
        private RelayCommand changeIpAddressCommand;
        private RelayCommand cancelIpAddressCommand;
        private RelayCommand clearMessagesCommand;

        public MainViewModel()
        {
            if (!IsInDesignMode && listener != null) {
                listener.StartListening(); // start the AsynchronousSocketListener here
            }
            // Sets the field directly rather than through the setter, so reading the current state
            // neither rewrites the registry nor raises notifications.
            runOnStartup = startupKey.GetValue("SlxServer") != null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this); // prevent the object from being placed on the finalization queue.
        }

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. The listener is disposed only when
        /// disposing is true, meaning an explicit Dispose call.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed) {
                if (disposing) {
                    listener.Dispose();
                    Cleanup(); // free any other managed objects here.
                }
                disposed = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, because Dispose suppresses finalization. It
        /// passes false, so the listener is not touched.
        /// </summary>
        ~MainViewModel()
        {
            Dispose(false);
        }
        #region Commands


        /// <summary>
        /// Copies sent and received text under headings. It is enabled only while at least one of
        /// the two has non-whitespace content.
        /// </summary>
        public RelayCommand MessagesToClipboardCommand {
            get {
                return messagesToClipboardCommand
                    ?? (messagesToClipboardCommand = new RelayCommand(
                    () => {
                        Clipboard.SetText("Sent: \n" + listener.TextSent + "\n\nReceived: \n" + listener.TextReceived);
                    },
                    () => !string.IsNullOrWhiteSpace(listener.TextReceived) || !string.IsNullOrWhiteSpace(listener.TextSent)
                    ));
            }
        }

        /// <summary>
        /// Closes the listener, then shuts the application down with exit code 0.
        /// </summary>
        public RelayCommand ExitCommand {
            get {
                return exitCommand
                    ?? (exitCommand = new RelayCommand(
                    () => {
                        listener.Close();
                        Environment.ExitCode = 0;
                        Application.Current.Shutdown();
                    }
                    ));
            }
        }

        public RelayCommand RestartCommand {
            get {
                return restartCommand
                    ?? (restartCommand = new RelayCommand(
                    () => {
                        Restart();
                    }
                    ));
            }
        }

        public RelayCommand ResetCommand {
            get {
                return resetCommand
                    ?? (resetCommand = new RelayCommand(
                    () => {
                        // Restores the default settings, forces UpdateSettings to false, saves
                        // them, and then restarts.
                        Settings.Default.Reset();
                        Settings.Default.UpdateSettings = false;
                        Settings.Default.Save();

                        Restart();
                    }
                    ));
            }
        }

        /// <summary>
        /// Closes the listener, starts a new process from the resource assembly's location, and
        /// then shuts this instance down with exit code 0.
        /// </summary>
        private void Restart()
        {
            listener.Close();
            logger.Trace("Restarting");
            Process.Start(Application.ResourceAssembly.Location);
            Environment.ExitCode = 0;
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Enabled only when the listener has unsaved changes and no validation errors. It saves
        /// the address and then restarts the application.
        /// </summary>
        public RelayCommand ChangeIpAddressCommand {
            get {
                return changeIpAddressCommand
                    ?? (changeIpAddressCommand = new RelayCommand(
                    () => {
                        listener.SaveIpAddress();
                        Restart();
                    },
                    () => listener.IsDirty && !listener.HasErrors
                    ));
            }
        }

        public RelayCommand CancelIpAddressCommand {
            get {
                return cancelIpAddressCommand
                    ?? (cancelIpAddressCommand = new RelayCommand(
                    () => {

                        // Reloads the saved address and port. An empty address falls back to the
                        // listener's own detected address, and a port of zero or less falls back
                        // to 11000. Clearing IsDirty afterwards disables both this command and
                        // ChangeIpAddressCommand.
                        listener.IpAddress = Settings.Default.IpAddress;
                        if (string.IsNullOrEmpty(listener.IpAddress)) {
                            listener.IpAddress = listener.GetIpAddress();
                        }

                        listener.Port = Settings.Default.Port;
                        if (listener.Port <= 0) {
                            listener.Port = 11000;
                        }

                        listener.IsDirty = false;
                    },
                    () => listener.IsDirty
                    ));
            }
        }

        /// <summary>
        /// Empties both texts. It uses the same enable condition as the clipboard command.
        /// </summary>
        public RelayCommand ClearMessagesCommand {
            get {
                return clearMessagesCommand
                    ?? (clearMessagesCommand = new RelayCommand(
                    () => {
                        listener.TextReceived = string.Empty;
                        listener.TextSent = string.Empty;
                    },
                    () => !string.IsNullOrWhiteSpace(listener.TextReceived) || !string.IsNullOrWhiteSpace(listener.TextSent)
                    ));
            }
        }

        /// <summary>
        /// Only calls the base cleanup. Dispose calls it after disposing the listener.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
        }
        #endregion Commands
    }
}
