/*
 * Acts as the main window's view model. It exposes bindable settings, status and busy-indicator
 * state plus relay commands, and coordinates the database, flight, flight plan, profile and
 * SimConnect services passed to the constructor. Most traffic with other components goes through
 * the MvvmLight default Messenger, whose handlers the constructor registers. Commands either call
 * services directly or send messages to other view models. Start loads profiles after
 * construction, and ChangeProfile loads the database for the first profile, which in turn
 * initialises SimConnect. Several paths end the process through Application.Shutdown; the exit
 * command first runs Cleanup, which deletes temp files, disposes SimConnect and saves profiles.
 */
namespace DorneZa.SimLauncherX.ViewModel {
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.IO;
  using System.Linq;
  using System.Media;
  using System.Net;
  using System.Net.Http;
  using System.Reflection;
  using System.Runtime.InteropServices;
  using System.Security.Cryptography;
  using System.Text;
  using System.Threading;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Interop;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;
  using System.Windows.Shell;
  using GalaSoft.MvvmLight;
  using GalaSoft.MvvmLight.Command;
  using GalaSoft.MvvmLight.Messaging;
  using GalaSoft.MvvmLight.Threading;
  using Microsoft.WindowsAPICodePack.Dialogs;
  using NLog;
  using Telerik.Windows.Controls;
  using Telerik.Windows.Controls.GridView;
  using Telerik.Windows.Documents.Model;
  using Telerik.Windows.Persistence;
  using Telerik.Windows.Persistence.Services;
  using Telerik.Windows.Persistence.Storage;
  using Telerik.Windows.Zip;
  using Telerik.Windows.Zip.Extensions;
  using Common;
  using DorneZa.SimLauncherX.Messages;
  using DorneZa.SimLauncherX.Model;
  using DorneZa.SimLauncherX.Model.Common;
  using Version = System.Version;
  using DorneZa.SimLauncherX.Model.Services;
  using DorneZa.SimLauncherX.Properties;
  using DorneZa.SimLauncherX.Views;
  using DorneZa.Utilities;
  using DorneZa.Utilities.IniParser;
  using IniParser.Model;

  using Telerik.Windows.Data;
  using System.Diagnostics;
  using Telerik.Windows.Controls.Docking;
  using Theme = DorneZa.SimLauncherX.Common.Theme;

  [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Properties need to remain instance members so they can be data bound")]
  public class MainViewModel : ViewModelBase, IDisposable {
    /// <summary>
    /// Service references are assigned once in the constructor and never replaced. Many members
    /// check them for null before use, because the constructor stores whatever it is given.
    /// </summary>
    private readonly IDatabaseService databaseService;
    private readonly IFlightService flightService;
    private readonly IFlightPlanService flightPlanService;
    private readonly IProfileService profileService;
    private readonly ISimConnectService simConnectService;

    /// <summary>
    /// While true, SetBusy adjusts the counter saved in busyState instead of the visible IsBusy
    /// counter. Busy on/off pairs that arrive during a pause therefore stay balanced when
    /// RestoreBusyState copies the saved count back.
    /// </summary>
    private bool busyPaused;

    /// <summary>
    /// Taskbar overlay images, one per SimConnect status colour. SetSimConnectStatus picks one and
    /// sends it in a BusyOverlayMessage.
    /// </summary>
    private readonly BitmapImage redImage
      = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/red.png", UriKind.RelativeOrAbsolute));

    private readonly BitmapImage orangeImage
      = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/orange.png", UriKind.RelativeOrAbsolute));

    private readonly BitmapImage yellowImage
      = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/yellow.png", UriKind.RelativeOrAbsolute));

    private readonly BitmapImage greenImage
      = new BitmapImage(new Uri("pack://application:,,,/SimLauncherX;component/Resources/Images/Large/green.png", UriKind.RelativeOrAbsolute));

    /// <summary>
    /// Version of the entry executable. UpdateCheck.IsNewer compares it with the downloaded latest
    /// version, and the update dialog shows both.
    /// </summary>
    private Version currentVersion           = Assembly.GetEntryAssembly().GetName().Version;
    /// <summary>
    /// Filled by CheckForUpdateAsync and reused in the download progress, completion and error
    /// texts. It holds null when the check returned nothing.
    /// </summary>
    private Version latestVersion;
    /// <summary>
    /// Full path the update archive is downloaded to. OnConfirmDownloadNewVersion chooses it and
    /// the completion handler reads it again to extract the installer, so nothing may change it in
    /// between.
    /// </summary>
    private string  newVersionFile           = String.Empty;

    /// <summary>
    /// Pane last reported by PaneActivatedMessage; it decides what Undo and Save act on and what
    /// their tooltips say. It starts as Map, which falls into the whole-flight branch of CanUndo
    /// and CanSave.
    /// </summary>
    private PaneTypes activePaneType = PaneTypes.Map;

    /// <summary>
    /// Single shared editor window. OpenTextEditor creates it lazily and replaces it once it is no
    /// longer visible.
    /// </summary>
    private TextEditorWindow textEditorWindow;

    /// <summary>
    /// Docking pane from the last PaneActivatedMessage, used by FloatCommand. It stays null until
    /// the first activation, which keeps FloatCommand disabled until then.
    /// </summary>
    private RadPane activePane;

    /// <summary>
    /// Overwritten from the saved settings at the end of the constructor, so this initial value
    /// only holds until construction finishes.
    /// </summary>
    private bool checkForUpdate = true;

    /// <summary>
    /// Kept in step with the applied theme by the Theme setter. The IsWindows8Theme setter never
    /// writes it directly; it only asks the user to confirm a restart.
    /// </summary>
    private bool isWindows8Theme = true;

    private Theme theme;

    private bool isColorPickerDropDownOpen;

    /// <summary>
    /// Both start from the palette's current accent colour. CurrentAccentColor pushes changes back
    /// into the palette, while CurrentlyEditedColor holds the colour being edited in the dialog
    /// until OK or Cancel decides whether the picker gets it.
    /// </summary>
    private Color currentAccentColor       = Windows8Palette.Palette.AccentColor;
    private Color currentlyEditedColor     = Windows8Palette.Palette.AccentColor;

    /// <summary>
    /// The <see cref="SocketClient" /> property's name.
    /// </summary>
    public const string SocketClientPropertyName = "SocketClient";

    /// <summary>
    /// Client for the remote server. ChangeProfile creates it for remote profiles, and the
    /// SendStringToServerMessage handler uses it. It stays null for local profiles, and sends are
    /// then skipped.
    /// </summary>
    private AsynchronousSocketClient socketClient;

    /// <summary>
    /// Sets and gets the SocketClient property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public AsynchronousSocketClient SocketClient {
      get {
        return socketClient;
      }

      // The reference comparison makes assigning the same client a no-op, with no change events.
      set {
        if (socketClient == value) {
          return;
        }

        RaisePropertyChanging(SocketClientPropertyName);
        socketClient = value;
        RaisePropertyChanged(SocketClientPropertyName);
      }
    }

    private RelayCommand openTestDialogCommand;

    /// <summary>
    /// Gets the OpenTestDialogCommand.
    /// </summary>
    public RelayCommand OpenTestDialogCommand {
      // Created lazily on first access and cached, like every other command in this class. The
      // dialog opens modally.
      get {
        return openTestDialogCommand
          ?? (openTestDialogCommand = new RelayCommand(
                                    () => {
                                      TestDialog testDialog = new TestDialog();
                                      testDialog.ShowDialog();
                                    }));
      }
    }
    /// <summary>
    /// Standard dispose pattern. The public call runs Cleanup through Dispose(true) and suppresses
    /// finalisation. The finalizer passes false, so Cleanup, which touches services and files, is
    /// skipped on that path.
    /// </summary>
    public void Dispose() {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing) {
      // The disposed flag turns every Dispose call after the first into a no-op, so Cleanup runs
      // at most once through this path.
      if (!this.disposed) {
        if (disposing) {
          Cleanup();
        }

        this.disposed = true;
      }
    }

    ~MainViewModel() {
      Dispose(false);
    }

    bool disposed = false;

    /// <summary>
    /// ExitCommand sets this before the save prompts. Declining to save then no longer reloads the
    /// flight or flight plan from disk during shutdown.
    /// </summary>
    private bool exiting;

    private RelayCommand exitCommand;

    public RelayCommand ExitCommand {
      get {
        return exitCommand
          ?? (exitCommand = new RelayCommand(
                                () => {
                                  // This must be set before ConfirmUnsavedChanges, because its
                                  // flight and flight plan callbacks read it when the user answers
                                  // No.
                                  exiting = true;

                                  ConfirmUnsavedChanges();

                                  // Sim files are saved only when a profile is loaded. Cleanup
                                  // then deletes temp files, disposes SimConnect and saves
                                  // profiles, and the process shuts down with exit code 0.
                                  if (this.profileService != null && this.profileService.CurrentProfile != null) {
                                    this.profileService.SaveCurrentSimFiles(this.profileService.CurrentProfile.Sim);
                                  }

                                  Cleanup();

                                  System.Environment.ExitCode = 0;
                                  System.Windows.Application.Current.Shutdown();
                                }));
      }
    }

    /// <summary>
    /// Asks up to three separate questions: one for a dirty selected flight, one for a dirty
    /// selected flight plan and one for a dirty scenery.cfg of the current profile. Clean or
    /// missing items get no prompt. Callbacks handle the answers: Yes saves, and No reloads from
    /// disk.
    /// </summary>
    public void ConfirmUnsavedChanges() {
      if (this.flightService != null && this.selectedFlight != null && this.selectedFlight.IsDirty) {
        ConfirmDialog.Confirm(String.Format("Flight '{0}' has unsaved changes. Do you want to save these changes?", this.selectedFlight.Title),
                              OnConfirmFlightSaveChanges);
      }

      if (this.flightPlanService != null && this.selectedFlightPlan != null && this.selectedFlightPlan.IsDirty) {
        ConfirmDialog.Confirm(String.Format("Flight plan '{0}' has unsaved changes. Do you want to save these changes?", this.selectedFlightPlan.Title),
                              OnConfirmFlightPlanSaveChanges);
      }

      // This callback does not check the exiting flag, so No reloads scenery.cfg during shutdown
      // as well, unlike the flight and flight plan answers.
      if (this.currentProfile != null && this.currentProfile.SceneryCfg != null && this.currentProfile.SceneryCfg.IsDirty) {
        ConfirmDialog.Confirm(
          String.Format("Current profile has unsaved changes in the scenery.cfg file '{0}'. Do you want to save changes?",
                        this.currentProfile.SceneryCfgFile),
          async (s, e) => {
            if (e.DialogResult == true) {
              this.currentProfile.SceneryCfg.Save();
            } else {
              await this.currentProfile.SceneryCfg.Reload();
            }
          });
      }
    }

    /// <summary>
    /// The <see cref="CloseAfterLaunch" /> property's name.
    /// </summary>
    public const string CloseAfterLaunchPropertyName = "CloseAfterLaunch";

    /// <summary>
    /// Mirrors the saved setting. The constructor assigns the field directly from the settings,
    /// bypassing the setter.
    /// </summary>
    private bool closeAfterLaunch = false;

    /// <summary>
    /// Sets and gets the CloseAfterLaunch property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool CloseAfterLaunch {
      get {
        return closeAfterLaunch;
      }

      // Has no equality guard, so every assignment raises both events and writes and saves the
      // user settings. Turning it on sets MinimizeAfterLaunch to false, and that setter only
      // reacts when its value is true, so the pair cannot recurse. Example: Minimize is true and
      // Close is set true, so Minimize becomes false, Close stays true, and both are saved.
      set {
        RaisePropertyChanging(CloseAfterLaunchPropertyName);
        closeAfterLaunch = value;
        Settings.Default.CloseAfterLaunch = value;
        Settings.Default.Save();

        if (value) {
          MinimizeAfterLaunch = false;
        }

        RaisePropertyChanged(CloseAfterLaunchPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="MinimizeAfterLaunch" /> property's name.
    /// </summary>
    public const string MinimizeAfterLaunchPropertyName = "MinimizeAfterLaunch";

    private bool minimizeAfterLaunch = false;

    /// <summary>
    /// Sets and gets the MinimizeAfterLaunch property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool MinimizeAfterLaunch {
      get {
        return minimizeAfterLaunch;
      }

      // Mirror of CloseAfterLaunch. Enabling either option saves the other as false, so at most
      // one of them is on after any assignment.
      set {
        RaisePropertyChanging(MinimizeAfterLaunchPropertyName);
        minimizeAfterLaunch = value;
        Settings.Default.MinimizeAfterLaunch = value;
        Settings.Default.Save();

        if (value) {
          CloseAfterLaunch = false;
        }

        RaisePropertyChanged(MinimizeAfterLaunchPropertyName);
      }
    }


    /// <summary>
    /// The <see cref="PauseAfterLaunch" /> property's name.
    /// </summary>
    public const string PauseAfterLaunchPropertyName = "PauseAfterLaunch";

    private bool pauseAfterLaunch;

    /// <summary>
    /// Sets and gets the PauseAfterStart property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool PauseAfterLaunch {
      get {
        return pauseAfterLaunch;
      }

      // Saved immediately. OnConfirmFlightSaveChanges copies this value into the flight's IsPaused
      // before saving, so it affects flights saved through that prompt.
      set {
        RaisePropertyChanging(PauseAfterLaunchPropertyName);
        pauseAfterLaunch = value;
        Settings.Default.PauseAfterLaunch = value;
        Settings.Default.Save();
        RaisePropertyChanged(PauseAfterLaunchPropertyName);
      }
    }


    public const string CheckForUpdatePropertyName = "CheckForUpdate";
    public bool CheckForUpdate {
      get {
        return checkForUpdate;
      }

      // Start reads only the saved setting, so this toggle changes the automatic check on the next
      // launch. The manual CheckForUpdateCommand runs regardless of it.
      set {
        RaisePropertyChanging(CheckForUpdatePropertyName);
        checkForUpdate = value;
        Settings.Default.CheckForUpdate = value;
        Settings.Default.Save();

        RaisePropertyChanged(CheckForUpdatePropertyName);
      }
    }

    #region Set SimSettings command

    private RelayCommand setSimSettingsCommand;

    /// <summary>
    /// Open dialog to change simulator settings
    /// </summary>
    public RelayCommand SetSimSettingsCommand {
      get {
        return setSimSettingsCommand
          ?? (setSimSettingsCommand = new RelayCommand(
                                                       () => {
                                                         this.profileService.EditSimSettings(false);
                                                       }));
      }
    }
    #endregion
    #region PayPal donation command

    private RelayCommand payPaylDonationCommand;
    public RelayCommand PayPalDonationCommand {
      get {
        return payPaylDonationCommand
          ?? (payPaylDonationCommand = new RelayCommand(
                                                        () => {
                                                          // Hands the donation URL to Process.Start and relies
                                                          // on the shell to open it in a browser.
                                                          Process.Start(new ProcessStartInfo(@"https://www.paypal.com/cgi-bin/webscr?cmd=_donations&business=support%40launcher%2eexample&lc=US&item_name=Pat%20Example&item_number=SimLauncherX&currency_code=EUR&bn=PP%2dDonationsBF%3abtn_donateCC_LG%2egif%3aNonHosted"));
                                                        }));
      }
    }

    #endregion

    #region Update Aircraft command

    private RelayCommand updateAircraftCommand;

    public RelayCommand UpdateAircraftCommand {
      get {
        return updateAircraftCommand
          ?? (updateAircraftCommand = new RelayCommand(
                                                       async () => {
                                                         // Refused with an alert when CanProcessAircraft
                                                         // reports false for the current profile; with no
                                                         // profile the check is skipped. The command can only
                                                         // run while the status is Red, meaning no simulator
                                                         // connection.
                                                         if (this.currentProfile != null && !this.currentProfile.CanProcessAircraft()) {
                                                           AlertDialog.Alert(
                                                             String.Format(
                                                                           "Cannot update aircraft.\n\nOne or more SimObjectPath.x entries in the [Main] section of the {0}.cfg file\nrefer to absolute paths on the server.",
                                                                           this.currentProfile.Sim == Simulator.FSX ? "fsx" : "Prepar3D"));
                                                           return;
                                                         }


                                                         // Pending edits are offered for saving first,
                                                         // because LoadDatabaseAsync clears the selected
                                                         // flight, flight plan and aircraft, and a rebuild
                                                         // ends in a restart.
                                                         ConfirmUnsavedChanges();
                                                         await LoadDatabaseAsync(this.currentProfile, DatabaseRebuild.AircraftOnly);
                                                       },
                                                       () => this.simConnectStatus == SimConnectStatuses.Red));
      }
    }
    #endregion
    #region Update all SimObjectPaths command

    private RelayCommand updateAllCommand;

    /// <summary>
    /// Update all SimObject paths
    /// </summary>
    public RelayCommand UpdateAllCommand {
      get {
        // Enabled only for a local profile whose scenery.cfg is loaded without errors, and only
        // while no simulator is connected. The rebuild itself waits for the user's confirmation.
        return updateAllCommand
          ?? (updateAllCommand = new RelayCommand(
                                                  () => {
                                                    ConfirmDialog.Confirm("Are you sure?\nRebuilding the database can take several minutes.", OnConfirmDatabaseRebuild);
                                                  },
                                                  () => this.simConnectStatus == SimConnectStatuses.Red &&
                                                        this.currentProfile != null &&
                                                        !this.currentProfile.IsRemote &&
                                                        this.currentProfile.SceneryCfg != null &&
                                                        !this.currentProfile.SceneryCfg.HasErrors));
      }
    }

    /// <summary>
    /// Matches the dialog's closed-callback signature, so it is async void.
    /// RecreatingDatabaseMessage goes out before the rebuild starts. Inside LoadDatabaseAsync a
    /// rebuild ends in Restart, or in shutdown with code 1 if the database is not ready afterwards.
    /// </summary>
    private async void OnConfirmDatabaseRebuild(object sender, WindowClosedEventArgs e) {
      if (e.DialogResult == true) {
        ConfirmUnsavedChanges();
        Messenger.Default.Send(new RecreatingDatabaseMessage(this));
        await LoadDatabaseAsync(this.currentProfile, DatabaseRebuild.All);
      }
    }
    #endregion

    #region Windows 8 theme

    /// <summary>
    /// The <see cref="IsWindows8Theme" /> property's name.
    /// </summary>
    public const string IsWindows8ThemePropertyName = "IsWindows8Theme";

    public bool IsWindows8Theme {
      get {
        return isWindows8Theme;
      }

      // Does not change the field directly. The new value applies only if the user confirms the
      // restart; it is then written to settings as the theme type's description and the
      // application restarts. Declining leaves the field and the settings unchanged and raises no
      // change event.
      set {
        if (isWindows8Theme == value) {
          return;
        }

        ConfirmDialog.Confirm(
                              "SimLauncherX needs to restart.\nAre you sure?",
                              (s, e) => {
                                if (e.DialogResult == true) {
                                  this.isWindows8Theme = value;
                                  Settings.Default.Theme = (this.isWindows8Theme
                                                              ? ThemeTypes.Windows8.ToDescription()
                                                              : ThemeTypes.ExpressionDark.ToDescription());

                                  Settings.Default.Save();
                                  Restart();
                                }
                              });
      }
    }

    public Theme Theme {
      get {
        return this.theme;
      }

      // Keeps isWindows8Theme in step with the theme type: ExpressionDark maps to false, while
      // Windows8 and any other type map to true. Writing the field directly avoids the
      // IsWindows8Theme setter and its restart prompt, and the events carry the IsWindows8Theme
      // name so bindings to that flag refresh.
      set {
        if (this.theme != value) {
          this.RaisePropertyChanging(IsWindows8ThemePropertyName);
          this.theme = value;

          switch (this.theme.ThemeType) {
            case ThemeTypes.Windows8:
              this.isWindows8Theme = true;

              break;
            case ThemeTypes.ExpressionDark:
              this.isWindows8Theme = false;

              break;
            default:
              this.isWindows8Theme = true;

              break;
          }

          this.RaisePropertyChanged(IsWindows8ThemePropertyName);
        }
      }
    }

    /// <summary>
    /// Replaces the application's resources for a theme. All merged dictionaries are cleared, the
    /// control library dictionaries for theme.Title are added, and the application's own
    /// customisation and design dictionaries follow. WPF resolves a key from the last merged
    /// dictionary that defines it, so dictionaries added later override earlier ones. Equal themes
    /// return at once without any busy state.
    /// </summary>
    private void ChangeTheme(Theme theme) {
      if (this.theme == theme) {
        return;
      }

      // Busy on with indeterminate progress. The busy-off at the end keeps the IsBusy counter
      // balanced.
      Messenger.Default.Send(new BusyChangedMessage(this, true, "Changing theme, please wait ...", true, 0));

      // Theme is set before listeners hear about the change, so ThemeChangingMessage handlers
      // already get the new theme through RequestThemeMessage.
      Theme = theme;
      Messenger.Default.Send(new ThemeChangingMessage(this));
      // Clearing removes every merged dictionary, including ones added elsewhere. Anything that
      // must survive a theme change has to be in the list below.
      Application.Current.Resources.MergedDictionaries.Clear();

      // The palette dictionary is added first and only for the Windows8 type, so every dictionary
      // added after it wins on shared keys.
      if (theme.ThemeType == ThemeTypes.Windows8) {
        Application.Current.Resources.MergedDictionaries.Add(new Windows8ResourceDictionary());
      }

      // Example: a theme titled T resolves to
      // /Telerik.Windows.Themes.T;component/Themes/Telerik.Windows.Controls.xaml. Each title must
      // therefore match the name of a referenced theme assembly, or loading the dictionary throws.
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/System.Windows.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.Input.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.Navigation.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.Chart.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.Data.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.DataVisualization.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.Docking.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.FixedDocumentViewers.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.FixedDocumentViewersUI.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.GridView.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.ImageEditor.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.RibbonView.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Controls.RichTextBoxUI.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Telerik.Windows.Themes." + theme.Title + ";component/Themes/Telerik.Windows.Documents.xaml", UriKind.RelativeOrAbsolute) });
      // Application overrides come from /Themes/<title>/Customizations.xaml, so each supported
      // title needs that file too. The design dictionaries after it are added regardless of theme.
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Themes/" + theme.Title + "/Customizations.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/indicator.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/VorRing.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/Vor.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/VorDme.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/VorTac.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/NDB.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/NDB1.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/NDB2.xaml", UriKind.RelativeOrAbsolute) });
      Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri("/Resources/Designs/Swap.xaml", UriKind.RelativeOrAbsolute) });
      // The title is saved so the constructor can rebuild the same theme from
      // Settings.Default.Theme on the next start.
      Settings.Default.Theme = theme.Title;
      Settings.Default.Save();

      Messenger.Default.Send(new ThemeChangedMessage(this, theme));

      // If any step above throws, this busy-off is never sent and the IsBusy counter stays raised.
      Messenger.Default.Send(new BusyChangedMessage(this, false, "", true, 0));
    }
    #endregion

    #region Accent colors

    /// <summary>
    /// The <see cref="IsColorPickerDropDownOpen" /> property's name.
    /// </summary>
    public const string IsColorPickerDropDownOpenPropertyName = "IsColorPickerDropDownOpen";
    public bool IsColorPickerDropDownOpen {
      get {
        return this.isColorPickerDropDownOpen;
      }

      set {
        if (this.isColorPickerDropDownOpen == value) {
          return;
        }

        RaisePropertyChanging(IsColorPickerDropDownOpenPropertyName);
        this.isColorPickerDropDownOpen = value;
        RaisePropertyChanged(IsColorPickerDropDownOpenPropertyName);
      }
    }


    /// <summary>
    /// The <see cref="CurrentAccentColor" /> property's name.
    /// </summary>
    public const string CurrentAccentColorPropertyName = "CurrentAccentColor";

    public Color CurrentAccentColor {
      get {
        return this.currentAccentColor;
      }

      // Applies the colour to the global Windows 8 palette, resets the edited colour to match and
      // saves the colour's string form. Setting CurrentlyEditedColor through its property raises
      // that property's events between this property's Changing and Changed events.
      set {
        if (this.currentAccentColor == value) {
          return;
        }

        RaisePropertyChanging(CurrentAccentColorPropertyName);
        this.currentAccentColor = value;
        Windows8Palette.Palette.AccentColor = this.currentAccentColor;
        this.CurrentlyEditedColor = this.currentAccentColor;
        Settings.Default.Windows8AccentColor = this.currentAccentColor.ToString();
        Settings.Default.Save();
        RaisePropertyChanged(CurrentAccentColorPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="CurrentlyEditedColor" /> property's name.
    /// </summary>
    public const string CurrentlyEditedColorPropertyName = "CurrentlyEditedColor";

    public Color CurrentlyEditedColor {
      get {
        return this.currentlyEditedColor;
      }

      set {
        if (this.currentlyEditedColor == value) {
          return;
        }

        RaisePropertyChanging(CurrentlyEditedColorPropertyName);
        this.currentlyEditedColor = value;
        RaisePropertyChanged(CurrentlyEditedColorPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="EditColorsStartColor" /> property's name.
    /// </summary>
    public const string EditColorsStartColorPropertyName = "EditColorsStartColor";

    public Color EditColorsStartColor {
      get {
        return this.editColorsStartColor;
      }

      set {
        if (this.editColorsStartColor == value) {
          return;
        }

        RaisePropertyChanging(EditColorsStartColorPropertyName);
        this.editColorsStartColor = value;
        RaisePropertyChanged(EditColorsStartColorPropertyName);
      }
    }

    /// <summary>
    /// Colour the picker had when the edit dialog opened; Cancel writes it back. The open command
    /// assigns this field directly, so the property's change event is not raised then.
    /// </summary>
    private Color editColorsStartColor;
    /// <summary>
    /// The picker passed to the last edit command. OpenEditColorsDialogCommand must have set it
    /// before OK or Cancel runs CloseEditColorsDialog.
    /// </summary>
    private RadColorPicker colorPicker;

    private RelayCommand<RadColorPicker> openEditColorsDialogCommand;

    /// <summary>
    /// Gets the OpenEditColorsDialogCommand.
    /// </summary>
    public RelayCommand<RadColorPicker> OpenEditColorsDialogCommand {
      get {
        return openEditColorsDialogCommand
          ?? (openEditColorsDialogCommand = new RelayCommand<RadColorPicker>(
                                                                             p => {
                                                                               // The dialog is bound to this view model, so its OK
                                                                               // and Cancel buttons reach the commands below. The
                                                                               // dropdown is closed, and the picker and its current
                                                                               // colour are captured before the dialog is shown.
                                                                               EditColorsDialog editColorsDialog = new EditColorsDialog();
                                                                               editColorsDialog.Owner = Application.Current.MainWindow;
                                                                               editColorsDialog.DataContext = this;
                                                                               this.IsColorPickerDropDownOpen = false;
                                                                               this.colorPicker = p;
                                                                               this.editColorsStartColor = p.SelectedColor;
                                                                               editColorsDialog.ShowDialog();
                                                                             }));
      }
    }

    private RelayCommand colorEditorOkCommand;

    /// <summary>
    /// Gets the ColorEditorOkCommand.
    /// </summary>
    public RelayCommand ColorEditorOkCommand {
      get {
        return colorEditorOkCommand
          ?? (colorEditorOkCommand = new RelayCommand(
                                                      () => { CloseEditColorsDialog(true); }));
      }
    }

    private RelayCommand colorEditorCancelCommand;

    /// <summary>
    /// Gets the CancelColorEditorCommand.
    /// </summary>
    public RelayCommand ColorEditorCancelCommand {
      get {
        return colorEditorCancelCommand
          ?? (colorEditorCancelCommand = new RelayCommand(
                                                          () => { CloseEditColorsDialog(false); }));
      }
    }

    /// <summary>
    /// OK keeps the colour edited in the dialog and Cancel restores the colour captured when the
    /// dialog opened; either way the result is written into the picker. The dialog is found among
    /// the open RadWindows by exact type and closed if present.
    /// </summary>
    private void CloseEditColorsDialog(bool acceptNewColor) {
      this.colorPicker.SelectedColor = acceptNewColor ? this.currentlyEditedColor : this.editColorsStartColor;

      EditColorsDialog dialog = RadWindowManager.Current.GetWindows().FirstOrDefault(x => x.GetType() == typeof(EditColorsDialog)) as EditColorsDialog;

      if (dialog != null) {
        dialog.Close();
      }
    }

    #endregion

    #region BusyIndicator

    /// <summary>
    /// The <see cref="StartupBusyIndicatorVisible" /> property's name.
    /// </summary>
    public const string StartupBusyIndicatorVisiblePropertyName = "StartupBusyIndicatorVisible";

    private bool startupBusyIndicatorVisible = true;

    /// <summary>
    /// Sets and gets the BusyFirstRun property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool StartupBusyIndicatorVisible {
      get {
        return startupBusyIndicatorVisible;
      }

      set {
        if (startupBusyIndicatorVisible == value) {
          return;
        }

        RaisePropertyChanging(StartupBusyIndicatorVisiblePropertyName);
        startupBusyIndicatorVisible = value;
        RaisePropertyChanged(StartupBusyIndicatorVisiblePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="BusyContent" /> property's name.
    /// </summary>
    public const string BusyContentPropertyName = "BusyContent";

    /// <summary>
    /// Text shown while the busy indicator first appears. SetBusy replaces it only on busy-on
    /// messages.
    /// </summary>
    private string busyContent = "Initialising, please wait ...";

    /// <summary>
    /// Sets and gets the BusyContent property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public string BusyContent {
      get {
        return busyContent;
      }

      set {
        if (busyContent == value) {
          return;
        }

        RaisePropertyChanging(BusyContentPropertyName);
        busyContent = value;
        RaisePropertyChanged(BusyContentPropertyName);
      }
    }
    /// <summary>
    /// The <see cref="IsBusy" /> property's name.
    /// </summary>
    public const string IsBusyPropertyName = "IsBusy";

    /// <summary>
    /// A counter, not a flag. Each busy-on message adds one, each busy-off subtracts one, and the
    /// UI counts as busy while the count is above zero. Example: two overlapping operations give 1,
    /// 2, 1, 0, and the wait cursor clears only at 0.
    /// </summary>
    private int isBusy;

    /// <summary>
    /// Sets and gets the IsBusy property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public int IsBusy {
      get {
        return isBusy;
      }

      set {
        if (isBusy == value) {
          return;
        }

        RaisePropertyChanging(IsBusyPropertyName);
        isBusy = value;
        RaisePropertyChanged(IsBusyPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="IsIndeterminate" /> property's name.
    /// </summary>
    public const string IsIndeterminedPropertyName = "IsIndeterminate";

    private bool isIndeterminate;

    /// <summary>
    /// Sets and gets the IsIndeterminate property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsIndeterminate {
      get {
        return isIndeterminate;
      }

      set {
        if (isIndeterminate == value) {
          return;
        }

        RaisePropertyChanging(IsIndeterminedPropertyName);
        isIndeterminate = value;
        RaisePropertyChanged(IsIndeterminedPropertyName);
      }
    }


    /// <summary>
    /// The <see cref="Progress" /> property's name.
    /// </summary>
    public const string ProgressPropertyName = "Progress";

    private int progress;

    /// <summary>
    /// Snapshot of the busy indicator taken when a pause starts. While paused, its IsBusy keeps
    /// counting busy messages, and RestoreBusyState copies all four values back.
    /// </summary>
    private class BusySate {
      public int IsBusy {
        get;
        set;
      }

      public string BusyContent {
        get;
        set;
      }

      public bool IsIndeterminate {
        get;
        set;
      }

      public int Progress {
        get;
        set;
      }
    }

    /// <summary>
    /// Sets and gets the Progress property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public int Progress {
      get {
        return progress;
      }

      set {
        if (progress == value) {
          return;
        }

        RaisePropertyChanging(ProgressPropertyName);
        progress = value;
        RaisePropertyChanged(ProgressPropertyName);
      }
    }

    /// <summary>
    /// Busy text is updated only by busy-on messages, so a busy-off leaves the last text in place;
    /// indeterminate mode and progress come from every message. The counter is then adjusted, live
    /// or in the snapshot depending on busyPaused. Finally the cursor and taskbar state are
    /// refreshed and a BusyStatusMessage carries the taskbar fields to listeners.
    /// </summary>
    public void SetBusy(BusyChangedMessage message) {
      if (message.IsBusy) {
        BusyContent = message.BusyContent;
      }

      IsIndeterminate = message.IsIndeterminate;
      Progress        = message.Progress;

      if (!this.busyPaused) {
        if (message.IsBusy) {
          IsBusy++;
        } else {
          IsBusy--;
        }
      } else {
        if (message.IsBusy) {
          this.busyState.IsBusy++;
        } else {
          this.busyState.IsBusy--;
        }
      }

      // SetMouseAndTaskBarState queues its work when called off the UI thread. In that case the
      // taskbar fields sent on the next line still hold their earlier values.
      SetMouseAndTaskBarState();
      Messenger.Default.Send(new BusyStatusMessage(this, this.taskbarItemProgressState, this.taskbarItemProgressValue));
    }

    private readonly BusySate busyState = new BusySate();

    /// <summary>
    /// Called by the pause handler before it sends its own busy-off, so the snapshot holds the
    /// count from just before the pause.
    /// </summary>
    private void SaveBusyState() {
      this.busyState.IsBusy        = this.isBusy;
      this.busyState.BusyContent   = this.busyContent;
      this.busyState.IsIndeterminate = this.isIndeterminate;
      this.busyState.Progress        = this.progress;
    }
    /// <summary>
    /// Goes through the properties so bindings are notified. The cursor and taskbar are not
    /// refreshed here.
    /// </summary>
    private void RestoreBusyState() {
      IsBusy = this.busyState.IsBusy;
      BusyContent = this.busyState.BusyContent;
      IsIndeterminate = this.busyState.IsIndeterminate;
      Progress = this.busyState.Progress;
    }

    /// <summary>
    /// Runs on the UI thread because it changes the WPF cursor; the taskbar fields it sets are read
    /// by SetBusy. Example: busy, not indeterminate and progress 40 give state Normal with value
    /// 40. With the count at zero the cursor override is cleared and the state resets to None with
    /// value 0.
    /// </summary>
    private void SetMouseAndTaskBarState() {
      DispatcherHelper.CheckBeginInvokeOnUI(() => {
                                              if (this.isBusy > 0) {
                                                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;

                                                if (this.isIndeterminate) {
                                                  this.taskbarItemProgressState = TaskbarItemProgressState.Indeterminate;
                                                  this.taskbarItemProgressValue = 0;
                                                } else {
                                                  this.taskbarItemProgressState = TaskbarItemProgressState.Normal;
                                                  this.taskbarItemProgressValue  = this.progress;
                                                }
                                              } else {
                                                System.Windows.Input.Mouse.OverrideCursor = null;
                                                this.taskbarItemProgressState      = TaskbarItemProgressState.None;
                                                this.taskbarItemProgressValue      = 0;
                                              }
                                            });
    }

    private TaskbarItemProgressState taskbarItemProgressState = TaskbarItemProgressState.None;
    private double taskbarItemProgressValue     = 0;

    /// <summary>
    /// Last overlay image chosen by SetSimConnectStatus.
    /// </summary>
    private ImageSource taskbarItemOverlay;

    #endregion

    #region SimConnect info

    /// <summary>
    /// The <see cref="SimConnectStatusBrush" /> property's name.
    /// </summary>
    public const string SimConnectStatusBrushPropertyName = "SimConnectStatusBrush";

    /// <summary>
    /// Light grey until the first status message picks a colour.
    /// </summary>
    private SolidColorBrush simConnectStatusBrush = Brushes.LightGray;

    /// <summary>
    /// Sets and gets the SimStatusBrush property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public SolidColorBrush SimConnectStatusBrush {
      get {
        return this.simConnectStatusBrush;
      }

      set {
        if (this.simConnectStatusBrush == value) {
          return;
        }

        RaisePropertyChanging(SimConnectStatusBrushPropertyName);
        this.simConnectStatusBrush = value;
        RaisePropertyChanged(SimConnectStatusBrushPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="SimConnectStatus" /> property's name.
    /// </summary>
    public const string SimConnectStatusPropertyName = "SimConnectStatus";

    /// <summary>
    /// Starts as Red, meaning no simulator connection. Many commands below are enabled only while
    /// it is Red, and several tools refuse to run in any other state.
    /// </summary>
    private SimConnectStatuses simConnectStatus = SimConnectStatuses.Red;

    /// <summary>
    /// Sets and gets the SimConnectStatus property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public SimConnectStatuses SimConnectStatus {
      get {
        return this.simConnectStatus;
      }

      set {
        if (this.simConnectStatus == value) {
          return;
        }

        RaisePropertyChanging(SimConnectStatusPropertyName);
        this.simConnectStatus = value;
        RaisePropertyChanged(SimConnectStatusPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="SimConnectStatusScreenTip" /> property's name.
    /// </summary>
    public const string SimConnectStatusScreenTipPropertyName = "SimConnectStatusScreenTip";

    private string simConnectStatusScreenTip = "Not connected to simulator";

    /// <summary>
    /// Sets and gets the SimConnectStatusToolTip property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public string SimConnectStatusScreenTip {
      get {
        return this.simConnectStatusScreenTip;
      }

      set {
        if (this.simConnectStatusScreenTip == value) {
          return;
        }

        RaisePropertyChanging(SimConnectStatusScreenTipPropertyName);
        this.simConnectStatusScreenTip = value;
        RaisePropertyChanged(SimConnectStatusScreenTipPropertyName);
      }
    }

    /// <summary>
    /// The <see cref="SimConnected" /> property's name.
    /// </summary>
    public const string SimConntectedPropertyName = "SimConnected";

    private bool simConnected;

    /// <summary>
    /// Sets and gets the SimConnected property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool SimConnected {
      get {
        return this.simConnected;
      }

      // Plays the Windows logon sound when the connection comes up and the logoff sound when it
      // drops, from the Windows Media folder. A missing file skips playback and playback errors
      // are ignored, so the change always completes. The equality guard keeps successive connected
      // statuses, such as green then paused, silent.
      set {
        if (this.simConnected == value) {
          return;
        }

        RaisePropertyChanging(SimConntectedPropertyName);
        this.simConnected = value;

        SoundPlayer player = new SoundPlayer();
        player.SoundLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                                            (value ? @"Media\Windows Logon Sound.wav" : @"Media\Windows Logoff Sound.wav"));

        if (File.Exists(player.SoundLocation)) {
          try {
            player.Load();
            player.Play();
          } catch {
            // Not interested
          }
        }

        RaisePropertyChanged(SimConntectedPropertyName);
      }
    }

    /// <summary>
    /// Maps each status to the connection flag, brush, taskbar overlay and tooltip: Red is
    /// disconnected, Orange is dialog mode, Yellow is paused, and any other value counts as
    /// connected and shows green. The tooltip names the current profile's simulator, or uses a
    /// generic word when there is no profile. The overlay is sent on the UI thread.
    /// </summary>
    private void SetSimConnectStatus(SimConnectStatusChangedMessage message) {
      SimConnectStatus = message.SimStatus;

      if (this.simConnectStatus == SimConnectStatuses.Red) {
        SimConnected           = false;
        SimConnectStatusBrush  = Brushes.Red;
        this.taskbarItemOverlay = this.redImage;
        SimConnectStatusScreenTip = "Not connected to " + (this.currentProfile != null ? this.currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D" : "simulator");
      } else if (this.simConnectStatus == SimConnectStatuses.Orange) {
        SimConnected             = true;
        SimConnectStatusBrush    = Brushes.Orange;
        this.taskbarItemOverlay   = this.orangeImage;
        SimConnectStatusScreenTip = (this.currentProfile != null ? this.currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D" : "Simulator") + " is in dialog mode";
      } else if (this.simConnectStatus == SimConnectStatuses.Yellow) {
        SimConnected             = true;
        SimConnectStatusBrush    = Brushes.Yellow;
        this.taskbarItemOverlay   = this.yellowImage;
        SimConnectStatusScreenTip = (this.currentProfile != null ? this.currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D" : "Simulator") + " is paused";
      } else {
        SimConnected             = true;
        SimConnectStatusBrush    = Brushes.LightGreen;
        this.taskbarItemOverlay   = this.greenImage;
        SimConnectStatusScreenTip = "Connected to " + (this.currentProfile != null ? this.currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D" : "simulator");
      }

      DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new BusyOverlayMessage(this, this.taskbarItemOverlay)));
    }

    /// <summary>
    /// The <see cref="AutoConnect" /> property's name.
    /// </summary>
    public const string AutoConnectPropertyName = "AutoConnect";

    private bool autoConnect = true;

    /// <summary>
    /// Sets and gets the AutoConnect property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool AutoConnect {
      get {
        return this.autoConnect;
      }

      // Has no equality guard, so each assignment updates the static
      // SimConnectService.AutoConnect, saves the setting and sends AutoConnectChangedMessage. If
      // no simulator is connected and the service is initialised, the service is started whichever
      // value was assigned. The constructor also calls this setter, so the start branch then
      // depends on the injected service's state.
      set {
        RaisePropertyChanging(AutoConnectPropertyName);
        this.autoConnect = value;
        SimConnectService.AutoConnect = value;

        if (!this.simConnected && this.simConnectService != null && this.simConnectService.Initialized) {
          this.simConnectService.Start();
        }

        Settings.Default.AutoConnect = value;
        Settings.Default.Save();

        Messenger.Default.Send(new AutoConnectChangedMessage(this));
        RaisePropertyChanged(AutoConnectPropertyName);
      }
    }

    private RelayCommand restartSimConnectCommand;

    /// <summary>
    /// Gets the RestartSimConnect.
    /// </summary>
    public RelayCommand RestartSimConnectCommand {
      get {
        // Enabled only with auto-connect on and a live connection.
        return this.restartSimConnectCommand
               ?? (this.restartSimConnectCommand = new RelayCommand(
                                                                    () => { this.simConnectService.Restart(true); },
                                                                    () => this.simConnectService != null &&
                                                                          this.autoConnect &&
                                                                          this.simConnected));
      }
    }

    private RelayCommand connectCommand;

    /// <summary>
    /// Gets the ConnectCommand.
    /// </summary>
    public RelayCommand ConnectCommand {
      get {
        // Manual connect and disconnect are available only with auto-connect off. Connect needs no
        // connection and Disconnect needs one, so at most one of the two is enabled.
        return this.connectCommand
               ?? (this.connectCommand = new RelayCommand(
                                                          () => { this.simConnectService.Start(); },
                                                          () => this.simConnectService != null &&
                                                                !this.autoConnect && !this.simConnected));
      }
    }

    private RelayCommand disonnectCommand;

    /// <summary>
    /// Gets the DisconnectCommand.
    /// </summary>
    public RelayCommand DisconnectCommand {
      get {
        return this.disonnectCommand
               ?? (this.disonnectCommand = new RelayCommand(
                                                            () => { this.simConnectService.Stop(); },
                                                            () => this.simConnectService != null &&
                                                                  !this.autoConnect && this.simConnected));
      }
    }
    #endregion

    #region Profile, Flight and Window Title

    /// <summary>
    /// The <see cref="WindowTitle" /> property's name.
    /// </summary>
    public const string WindowTitlePropertyName = "WindowTitle";

    /// <summary>
    /// Replaced in ChangeProfile with the application name, the simulator and the profile name.
    /// </summary>
    private string windowTitle = "SimLauncherX";

    /// <summary>
    /// Sets and gets the WindowTitle property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public string WindowTitle {
      get {
        return this.windowTitle;
      }

      set {
        if (this.windowTitle == value) {
          return;
        }

        RaisePropertyChanging(WindowTitlePropertyName);
        this.windowTitle = value;
        RaisePropertyChanged(WindowTitlePropertyName);
      }
    }

    /// <summary>
    /// Flight-only variant of ConfirmUnsavedChanges that shares its answer callback.
    /// </summary>
    public void ConfirmUnsavedFlightChanges() {
      if (this.flightService != null && this.selectedFlight != null && this.selectedFlight.IsDirty) {
        ConfirmDialog.Confirm(String.Format("Flight '{0}' has unsaved changes. Do you want to save these changes?", this.selectedFlight.Title), OnConfirmFlightSaveChanges);
      }
    }

    /// <summary>
    /// Yes copies the pause-after-launch choice into the flight before saving. No reloads from disk
    /// unless the application is exiting.
    /// </summary>
    private void OnConfirmFlightSaveChanges(object sender, WindowClosedEventArgs e) {
      if (e.DialogResult == true) {
        this.selectedFlight.IsPaused = this.pauseAfterLaunch;
        this.selectedFlight.Save(true);
      } else {
        if (!this.exiting) {
          this.selectedFlight.Reload();
        }
      }
    }

    private void OnConfirmFlightPlanSaveChanges(object sender, WindowClosedEventArgs e) {
      if (e.DialogResult == true) {
        this.selectedFlightPlan.Save();
      } else {
        if (!this.exiting) {
          this.selectedFlightPlan.Reload();
        }
      }
    }

    /// <summary>
    /// The <see cref="SelectedFlight" /> property's name.
    /// </summary>
    public const string SelectedFlightPropertyName = "SelectedFlight";
    /// <summary>
    /// Set from FlightChangedMessage and cleared by LoadDatabaseAsync. Undo, Save and the
    /// unsaved-change prompts read it.
    /// </summary>
    private Flight selectedFlight;

    /// <summary>
    /// Sets and gets the SelectedFlight property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public Flight SelectedFlight {
      get {
        return this.selectedFlight;
      }

      // Unlike most setters here it has no equality guard, so assigning the same flight still
      // raises both events.
      set {
        RaisePropertyChanging(SelectedFlightPropertyName);
        this.selectedFlight = value;
        RaisePropertyChanged(SelectedFlightPropertyName);
      }
    }
    /// <summary>
    /// The <see cref="SelectedFlightPlan" /> property's name.
    /// </summary>
    public const string SelectedFlightPlanPropertyName = "SelectedFlightPlan";

    /// <summary>
    /// Set from FlightPlanChangedMessage and cleared by LoadDatabaseAsync. Save and Undo use it
    /// while the flight plans pane is active.
    /// </summary>
    private FlightPlan selectedFlightPlan;

    /// <summary>
    /// Sets and gets the SelectedFlightPlan property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public FlightPlan SelectedFlightPlan {
      get {
        return this.selectedFlightPlan;
      }

      set {
        if (this.selectedFlightPlan == value) {
          return;
        }

        RaisePropertyChanging(SelectedFlightPlanPropertyName);
        this.selectedFlightPlan = value;
        RaisePropertyChanged(SelectedFlightPlanPropertyName);
      }
    }
    /// <summary>
    /// The <see cref="CurrentAircraft" /> property's name.
    /// </summary>
    public const string CurrentAircraftPropertyName = "CurrentAircraft";

    private Aircraft currentAircraft;

    /// <summary>
    /// Sets and gets the CurrentAircraft property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public Aircraft CurrentAircraft {
      get {
        return currentAircraft;
      }

      set {
        if (currentAircraft == value) {
          return;
        }

        RaisePropertyChanging(CurrentAircraftPropertyName);
        currentAircraft = value;
        RaisePropertyChanged(CurrentAircraftPropertyName);
      }
    }
    /// <summary>
    /// The <see cref="CurrentProfile" /> property's name.
    /// </summary>
    public const string CurrentProfilePropertyName = "CurrentProfile";

    /// <summary>
    /// The profile that commands and tools act on. It is null until the first
    /// ProfileChangedMessage, and ChangeProfile sets it through the property.
    /// </summary>
    private Profile currentProfile;

    /// <summary>
    /// Handle HelpRequestedMessage.
    /// </summary>
    private void ShowHelp(HelpRequestedMessage obj) {
      // Looks for User Guide.pdf beside the entry executable. CodeBase is a file URI, so it is
      // converted to a local path before taking the directory. The file's existence is not checked
      // here.
      string filename = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath), "User Guide.pdf");

      Messenger.Default.Send(new ShowPdfMessage(this, filename));
    }

    /// <summary>
    /// Sets and gets the CurrentProfile property.
    /// Changes to that property's value raise the PropertyChanged event.
    /// </summary>
    public Profile CurrentProfile {
      get {
        return this.currentProfile;
      }

      set {
        if (this.currentProfile == value) {
          return;
        }

        RaisePropertyChanging(CurrentProfilePropertyName);
        this.currentProfile = value;
        RaisePropertyChanged(CurrentProfilePropertyName);
      }
    }

    /// <summary>
    /// The <see cref="FtxCentralButtonLargeImage" /> property's name.
    /// </summary>
    public const string FtxCentralButtonLargeImagePropertyName = "FtxCentralButtonLargeImage";

    private ImageSource ftxCentralButtonLargeImage;

    /// <summary>
    /// Sets and gets the FtxCentralButtonLargeImage property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public ImageSource FtxCentralButtonLargeImage {
      get {
        return this.ftxCentralButtonLargeImage;
      }

      set {
        if (this.ftxCentralButtonLargeImage == value) {
          return;
        }

        RaisePropertyChanging(FtxCentralButtonLargeImagePropertyName);
        this.ftxCentralButtonLargeImage = value;
        RaisePropertyChanged(FtxCentralButtonLargeImagePropertyName);
      }
    }


    /// <summary>
    /// The <see cref="FtxCentralButtonSmallImage" /> property's name.
    /// </summary>
    public const string FtxCentralButtonSmallImagePropertyName = "FtxCentralButtonSmallImage";

    private ImageSource ftxCentralButtonSmallImage;

    /// <summary>
    /// Sets and gets the FtxCentralButtonSmallImage property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public ImageSource FtxCentralButtonSmallImage {
      get {
        return this.ftxCentralButtonSmallImage;
      }

      set {
        if (this.ftxCentralButtonSmallImage == value) {
          return;
        }

        RaisePropertyChanging(FtxCentralButtonSmallImagePropertyName);
        this.ftxCentralButtonSmallImage = value;
        RaisePropertyChanged(FtxCentralButtonSmallImagePropertyName);
      }
    }

    /// <summary>
    /// Win32 function that returns an icon handle for a file or for the program associated with it.
    /// </summary>
    [DllImport("shell32.dll", EntryPoint = "ExtractAssociatedIcon")]
    private static extern IntPtr ExtractAssociatedIcon(IntPtr hInst, StringBuilder lpIconPath, out ushort lpiIcon);

    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Returns the shell icon of a file as a WPF image. It falls back to the bundled application
    /// icon for a null or blank name, or when extraction or conversion throws. Example: an empty
    /// string returns the bundled icon without calling the shell.
    /// </summary>
    public static ImageSource GetIcon(string fileName) {
      if (String.IsNullOrWhiteSpace(fileName)) {
        return new BitmapImage(new Uri("/SimLauncherX;component/Resources/Images/Small/SimLauncher.ico", UriKind.RelativeOrAbsolute));
      }

      try {
        StringBuilder strB = new StringBuilder(fileName);

        System.Drawing.Icon icon;
        ushort              ui16IconIndex;
        // A zero module handle is passed as hInst. Icon.FromHandle wraps the returned handle, and
        // CreateBitmapSourceFromHIcon converts it at the icon's full width and height.
        icon = System.Drawing.Icon.FromHandle(ExtractAssociatedIcon(new IntPtr(0), strB, out ui16IconIndex));

        return System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(icon.Handle, new Int32Rect(0, 0, icon.Width, icon.Height), BitmapSizeOptions.FromEmptyOptions());
      } catch (Exception ex) {
        logger.Trace("Error extracting icon from {0}", fileName, ex);
        return new BitmapImage(new Uri("/SimLauncherX;component/Resources/Images/Small/SimLauncher.ico", UriKind.RelativeOrAbsolute));
      }
    }

    private RelayCommand<string> ftxCentralCommand;

    /// <summary>
    /// Gets the FtxCentralCommand.
    /// </summary>
    public RelayCommand<string> FtxCentralCommand {
      get {
        // The string parameter selects the action. Each launcher value maps to a fixed executable
        // path under the profile's SimPath and runs it through Run only if that file exists, so a
        // missing tool does nothing visible. UserGuide opens a PDF chooser, Support opens a forum
        // page, and any other value does nothing. The command needs the profile's HasFtxRegions
        // and no simulator connection.
        return this.ftxCentralCommand
          ?? (this.ftxCentralCommand = new RelayCommand<string>(
                                                                async (p) => {
                                                                  if (p == "Central") {
                                                                    string fileName = System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\Scripts\FTXCentral\FTXCentral.exe");

                                                                    if (File.Exists(fileName)) {
                                                                      await Run(fileName);
                                                                    }
                                                                  } else if (p == "UserGuide") {
                                                                    CommonOpenFileDialog openFileDialog = new CommonOpenFileDialog();
                                                                    openFileDialog.ShowPlacesList    = true;
                                                                    openFileDialog.EnsurePathExists  = true;
                                                                    openFileDialog.Multiselect       = false;
                                                                    openFileDialog.Title             = "Open FTX user guide";
                                                                    openFileDialog.ShowHiddenItems   = false;
                                                                    openFileDialog.InitialDirectory  = Path.Combine(this.currentProfile.SimPath, @"ORBX\User Documents");
                                                                    openFileDialog.EnsureFileExists  = true;
                                                                    openFileDialog.IsFolderPicker    = false;
                                                                    openFileDialog.Filters.Clear();
                                                                    openFileDialog.Filters.Add(new CommonFileDialogFilter("PDF Files", "*.pdf"));

                                                                    // The handler of GetMainWindowHandleMessage fills
                                                                    // the window handle through the callback. If nobody
                                                                    // answers, it stays zero.
                                                                    IntPtr wndHandle = new IntPtr();
                                                                    Messenger.Default.Send(new GetMainWindowHandleMessage(this, handle => wndHandle = handle));

                                                                    if (openFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok) {
                                                                      // The extension is checked again, lower-cased, after
                                                                      // the dialog returns. A non-PDF choice gets an alert
                                                                      // and no PDF is shown.
                                                                      if (Path.GetExtension(openFileDialog.FileName).ToLower() != ".pdf") {
                                                                        AlertDialog.Alert("Please select a .pdf file");
                                                                        return;
                                                                      }

                                                                      Messenger.Default.Send(new ShowPdfMessage(this, openFileDialog.FileName));
                                                                    }
                                                                  } else if (p == "Aero") {
                                                                    string fileName = System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\Scripts\Aero\FTXAero.exe");

                                                                    if (File.Exists(fileName)) {
                                                                      await Run(fileName);
                                                                    }
                                                                  } else if (p == "Lights") {
                                                                    string fileName = System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\Scripts\FTXLights.exe");

                                                                    if (File.Exists(fileName)) {
                                                                      await Run(fileName);
                                                                    }
                                                                  } else if (p == "GlobalLights") {
                                                                    string fileName = System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\Scripts\FTX GLOBAL Lights Configurator.exe");

                                                                    if (File.Exists(fileName)) {
                                                                      await Run(fileName);
                                                                    }
                                                                  } else if (p == "GlobalVector") {
                                                                    string fileName = System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\FTX_VECTOR\FTX GLOBAL VECTOR Configuration Tool.exe");

                                                                    if (File.Exists(fileName)) {
                                                                      await Run(fileName);
                                                                    }
                                                                  } else if (p == "Support") {
                                                                    Process.Start(new ProcessStartInfo("http://www.orbxsystems.com/forum/index.php"));
                                                                  }
                                                                }
                                                                , p => this.currentProfile != null && this.currentProfile.HasFtxRegions && this.simConnectStatus == SimConnectStatuses.Red));
      }
    }

    private RelayCommand refreshFtxCommand;

    /// <summary>
    /// Gets the RefreshFtxCommand.
    /// </summary>
    public RelayCommand RefreshFtxCommand {
      get {
        return this.refreshFtxCommand
          ?? (this.refreshFtxCommand = new RelayCommand(
                                                        () => { }
                                                        , () => this.simConnectStatus == SimConnectStatuses.Red));
      }
    }
    /// <summary>
    /// The <see cref="SimSettings" /> property's name.
    /// </summary>
    public const string SimSettingsPropertyName = "SimSettings";
    /// <summary>
    /// Taken from the profile service's current profile in ChangeProfile.
    /// </summary>
    private SimSettings simSettings;
    /// <summary>
    /// Sets and gets the SimSettings property.
    /// Changes to that property's value raise the PropertyChanged event.
    /// </summary>
    public SimSettings SimSettings {
      get {
        return this.simSettings;
      }

      set {
        if (this.simSettings == value) {
          return;
        }

        RaisePropertyChanging(SimSettingsPropertyName);
        this.simSettings = value;
        RaisePropertyChanged(SimSettingsPropertyName);
      }
    }
    #endregion

    #region Mode selection

    /// <summary>
    /// The <see cref="PaneOnlyVisible" /> property's name.
    /// </summary>
    public const string PaneOnlyVisiblePropertyName = "PaneOnlyVisible";

    /// <summary>
    /// Derived flag. Each of the four mode setters below recomputes it as the OR of all four, so it
    /// stays true while any single-pane mode is checked. Example: map-only on, instruments-only on,
    /// then map-only off leaves it true.
    /// </summary>
    private bool paneOnlyVisible;

    /// <summary>
    /// Sets and gets the PaneOnlyVisible property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool PaneOnlyVisible {
      get {
        return this.paneOnlyVisible;
      }

      set {
        if (this.paneOnlyVisible == value) {
          return;
        }

        RaisePropertyChanging(PaneOnlyVisiblePropertyName);
        this.paneOnlyVisible = value;
        RaisePropertyChanged(PaneOnlyVisiblePropertyName);
      }
    }
    /// <summary>
    /// The <see cref="IsMapOnlyChecked" /> property's name.
    /// </summary>
    public const string IsMapOnlyCheckedPropertyName = "IsMapOnlyChecked";

    private bool isMapOnlyChecked;

    /// <summary>
    /// Sets and gets the IsMapOnlyChecked property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsMapOnlyChecked {
      get {
        return this.isMapOnlyChecked;
      }

      set {
        if (this.isMapOnlyChecked == value) {
          return;
        }

        RaisePropertyChanging(IsMapOnlyCheckedPropertyName);
        this.isMapOnlyChecked = value;
        PaneOnlyVisible       = this.isMapOnlyChecked || this.isInstrumentsOnlyChecked || this.isRadioStackOnlyChecked || this.isG1000OnlyChecked;
        RaisePropertyChanged(IsMapOnlyCheckedPropertyName);
      }
    }

    private RelayCommand mapOnlyCommand;

    /// <summary>
    /// Gets the MapOnlyCommand.
    /// </summary>
    public RelayCommand MapOnlyCommand {
      get {
        // The command only announces the request. The checked flags change through their own
        // properties, and those setters recompute PaneOnlyVisible.
        return this.mapOnlyCommand
          ?? (this.mapOnlyCommand = new RelayCommand(
                                                     () => { Messenger.Default.Send(new MapOnlyModeChangedMessage(this)); }
                                                    ));
      }
    }

    /// <summary>
    /// The <see cref="IsInstrumentsOnlyChecked" /> property's name.
    /// </summary>
    public const string IsInstrumentsOnlyCheckedPropertyName = "IsInstrumentsOnlyChecked";

    private bool isInstrumentsOnlyChecked;

    /// <summary>
    /// Sets and gets the IsInstrumentsOnlyChecked property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsInstrumentsOnlyChecked {
      get {
        return this.isInstrumentsOnlyChecked;
      }

      set {
        if (this.isInstrumentsOnlyChecked == value) {
          return;
        }

        RaisePropertyChanging(IsInstrumentsOnlyCheckedPropertyName);
        this.isInstrumentsOnlyChecked = value;
        PaneOnlyVisible               = this.isMapOnlyChecked || this.isInstrumentsOnlyChecked || this.isRadioStackOnlyChecked || this.isG1000OnlyChecked;
        RaisePropertyChanged(IsInstrumentsOnlyCheckedPropertyName);
      }
    }

    private RelayCommand instrumentsOnlyCommand;

    /// <summary>
    /// Gets the InstrumentsOnlyCommand.
    /// </summary>
    public RelayCommand InstrumentsOnlyCommand {
      get {
        return this.instrumentsOnlyCommand
          ?? (this.instrumentsOnlyCommand = new RelayCommand(
                                                             () => { Messenger.Default.Send(new InstrumentsOnlyMessage(this)); }
                                                            ));
      }
    }

    /// <summary>
    /// The <see cref="IsRadioStackOnlyChecked" /> property's name.
    /// </summary>
    public const string IsRadioStackOnlyCheckedPropertyName = "IsRadioStackOnlyChecked";

    private bool isRadioStackOnlyChecked;

    /// <summary>
    /// Sets and gets the IsRadioStackOnlyChecked property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsRadioStackOnlyChecked {
      get {
        return this.isRadioStackOnlyChecked;
      }

      set {
        if (this.isRadioStackOnlyChecked == value) {
          return;
        }

        RaisePropertyChanging(IsRadioStackOnlyCheckedPropertyName);
        this.isRadioStackOnlyChecked = value;
        PaneOnlyVisible              = this.isMapOnlyChecked || this.isInstrumentsOnlyChecked || this.isRadioStackOnlyChecked || this.isG1000OnlyChecked;
        RaisePropertyChanged(IsRadioStackOnlyCheckedPropertyName);
      }
    }

    private RelayCommand radioStackOnlyCommand;

    /// <summary>
    /// Gets the RadioStackOnlyCommand.
    /// </summary>
    public RelayCommand RadioStackOnlyCommand {
      get {
        return this.radioStackOnlyCommand
          ?? (this.radioStackOnlyCommand = new RelayCommand(
                                                            () => { Messenger.Default.Send(new RadioStackOnlyMessage(this)); }
                                                           ));
      }
    }

    /// <summary>
    /// The <see cref="IsG1000OnlyChecked" /> property's name.
    /// </summary>
    public const string IsG1000OnlyCheckedPropertyName = "IsG1000OnlyChecked";

    private bool isG1000OnlyChecked;

    /// <summary>
    /// Sets and gets the IsG1000OnlyChecked property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool IsG1000OnlyChecked {
      get {
        return this.isG1000OnlyChecked;
      }

      set {
        if (this.isG1000OnlyChecked == value) {
          return;
        }

        RaisePropertyChanging(IsG1000OnlyCheckedPropertyName);
        this.isG1000OnlyChecked = value;
        PaneOnlyVisible         = this.isMapOnlyChecked || this.isInstrumentsOnlyChecked || this.isRadioStackOnlyChecked || this.isG1000OnlyChecked;
        RaisePropertyChanged(IsG1000OnlyCheckedPropertyName);
      }
    }

    private RelayCommand g1000OnlyCommand;

    /// <summary>
    /// Gets the G1000OnlyCommand.
    /// </summary>
    public RelayCommand G1000OnlyCommand {
      get {
        return this.g1000OnlyCommand
          ?? (this.g1000OnlyCommand = new RelayCommand(
                                                       () => { Messenger.Default.Send(new G1000OnlyMessage(this)); }
                                                      ));
      }
    }
    #endregion

    #region Flight commands

    private RelayCommand floatCommand;

    /// <summary>
    /// Gets the FloatCommand.
    /// </summary>
    public RelayCommand FloatCommand {
      get {
        // Enabled only when a pane has been activated and is still docked.
        return this.floatCommand
          ?? (this.floatCommand = new RelayCommand(
                                                   () => { this.activePane.MakeFloatingDockable(); },
                                                   () => this.activePane != null && !this.activePane.IsFloating));
      }
    }

    private RelayCommand saveFlightCommand;

    /// <summary>
    /// Save changes to the current flight to disk.
    /// </summary>
    public RelayCommand SaveFlightCommand {
      get {
        // The SaveFlightMessage receiver does the saving. The command is enabled only for a
        // selected flight with unsaved changes.
        return this.saveFlightCommand
          ?? (this.saveFlightCommand = new RelayCommand(
                                                        () => Messenger.Default.Send(new SaveFlightMessage(this))
                                                        , () => this.selectedFlight != null && this.selectedFlight.IsDirty));
      }
    }

    private RelayCommand reloadFlightCommand;

    /// <summary>
    /// Reload current flight from disk. Any unsaved changes will be lost !
    /// </summary>
    public RelayCommand ReloadFlightCommand {
      get {
        // Has no CanExecute, so it stays enabled even with no flight selected; the
        // ReloadFlightMessage receiver gets the request regardless.
        return this.reloadFlightCommand
          ?? (this.reloadFlightCommand = new RelayCommand(
                                                          () => Messenger.Default.Send(new ReloadFlightMessage(this))
                                                         ));
      }
    }

    #endregion

    #region Tools Command

    private RelayCommand checkForUpdateCommand;

    /// <summary>
    /// Gets the CheckForUpdateCommand.
    /// </summary>
    public RelayCommand CheckForUpdateCommand {
      get {
        // Passes true so an up-to-date result is also reported, unlike the automatic check in
        // Start.
        return this.checkForUpdateCommand
          ?? (this.checkForUpdateCommand = new RelayCommand(
                                                            async () => await CheckForUpdateAsync(true)
                                                           ));
      }
    }

    private RelayCommand<string> toolsCommand;

    /// <summary>
    /// Gets the ToolsCommand.
    /// </summary>
    public RelayCommand<string> ToolsCommand {
      get {
        // Menu codes are strings. Codes 1 to 3 flush the scenery index and shader caches, 4 and 5
        // back up and restore the [Trusted] section, 6 to 9 add or remove universal camera
        // sections, and 10 to 19 open configuration, log and document files in the text editor.
        // Several of the file codes notify instead when the file is missing or not configured.
        // Unknown codes do nothing.
        return this.toolsCommand
          ?? (this.toolsCommand = new RelayCommand<string>(
                                  p => {
                                         switch (p) {
                                           case "1":
                                             UndoDeferredCompilation();
                                             break;
                                           case "2":
                                             UndoShaderOptimisation();
                                             break;
                                           case "3":
                                             UndoShaderOptimisationForDx10();
                                             break;
                                           case "4":
                                             MoveTrustedSectionToBackup();
                                             break;
                                           case "5":
                                             RestoreTrustedSectionFromBackup();
                                             break;
                                           case "6":
                                             AddEzDokUniversalCameraSections();
                                             break;
                                           case "7":
                                             DeleteEzDokUniversalCameraSections();
                                             break;
                                           case "8":
                                             AddEzDokUniversalWorldCamera();
                                             break;
                                           case "9":
                                             DeleteEzDokUniversalWorldCamera();
                                             break;
                                           case "10":
                                             Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, currentProfile.SimCfgFile));
                                             break;
                                           case "11":
                                             if (!String.IsNullOrWhiteSpace(this.currentProfile.DllXml)) {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, this.currentProfile.DllXml));
                                             } else {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "No dll.xml file specified for this profile.", 3));
                                             }

                                             break;
                                           case "12":
                                             if (!String.IsNullOrWhiteSpace(this.currentProfile.ExeXml)) {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, this.currentProfile.ExeXml));
                                             } else {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "No exe.xml file specified for this profile.", 3));
                                             }

                                             break;
                                           case "13":
                                             Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, Path.Combine(this.currentProfile.SimCfgPath, "Cameras.cfg")));
                                             break;
                                           case "14":
                                             // Reads Controls_Current from the [Controls] section
                                             // of the simulator cfg. A value not ending in .xml
                                             // (checked case-insensitively) gets the extension
                                             // appended, and only its file-name part is joined
                                             // under SimCfgPath\controls. Example: Standard
                                             // becomes <SimCfgPath>\controls\Standard.xml.
                                             string controlFile = SimIniData.IniRead(this.currentProfile.SimCfgFile, "Controls", "Controls_Current", "");

                                             if (String.IsNullOrWhiteSpace(controlFile)) {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("Control file not speciefied in {0}.", this.currentProfile.SimCfgFile), 3));
                                             } else {
                                               if (!controlFile.ToLower().EndsWith(".xml")) {
                                                 controlFile += ".xml";
                                               }

                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, System.IO.Path.Combine(this.currentProfile.SimCfgPath, "controls", System.IO.Path.GetFileName(controlFile))));
                                             }

                                             break;
                                           case "15":
                                             // The module ini is looked up in the modules folder
                                             // directly under the simulator path; if it is absent,
                                             // a notice is shown instead of the editor.
                                             string fsuipcFile = System.IO.Path.Combine(this.currentProfile.SimPath, "modules", "fsuipc4.ini");

                                             if (!File.Exists(fsuipcFile)) {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "fsuipc4.ini file not found", 3));
                                             } else {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, fsuipcFile));
                                             }

                                             break;
                                           case "16":
                                             // The log file lives in Documents\SimLauncherX. The
                                             // change log and license of cases 17 and 18 are
                                             // looked up beside the entry executable instead.
                                             string logFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX\\SimLauncherX.log");

                                             if (!File.Exists(logFile)) {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "SimLauncherX.log file not found", 3));
                                             } else {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, logFile));
                                             }

                                             break;
                                           case "17":
                                             string changeFile = System.IO.Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath), "changelog.txt");

                                             if (!File.Exists(changeFile)) {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Change log not found", 3));
                                             } else {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, changeFile));
                                             }

                                             break;
                                           case "18":
                                             string licenseFile = System.IO.Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath), "license.txt");

                                             if (!File.Exists(licenseFile)) {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "License agreement not found", 3));
                                             } else {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, licenseFile));
                                             }

                                             break;
                                           case "19":
                                             if (!String.IsNullOrWhiteSpace(this.currentProfile.SceneryCfgFile)) {
                                               Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, this.currentProfile.SceneryCfgFile));
                                             } else {
                                               Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "No scenery.cfg file specified for this profile.", 3));
                                             }

                                             break;
                                         }
                                       }));
      }
    }

    /// <summary>
    /// Deletes depth-first: files first, then each subfolder recursively, then the now-empty
    /// folder. Every failure is swallowed, so a locked file leaves its folder and all its ancestors
    /// in place without any error reaching the caller. A missing folder returns immediately.
    /// </summary>
    private void RemoveDirectory(string folder) {
      if (!Directory.Exists(folder)) {
        return;
      }

      Directory.EnumerateFiles(folder).ToList().ForEach(f => RemoveFile(f));
      Directory.EnumerateDirectories(folder).ToList().ForEach(d => RemoveDirectory(d));

      try {
        Directory.Delete(folder);
      } catch (Exception) {
      }
    }

    /// <summary>
    /// The read-only attribute is cleared first because File.Delete refuses read-only files. Any
    /// error leaves the file in place silently.
    /// </summary>
    private static void RemoveFile(string x) {
      try {
        FileInfo file = new FileInfo(x);
        file.IsReadOnly = false;
        File.Delete(x);
      } catch (Exception) {
      }
    }

    private RelayCommand openTextEditorCommand;

    /// <summary>
    /// Gets the OpenTextEditorCommand.
    /// </summary>
    public RelayCommand OpenTextEditorCommand {
      get {
        return openTextEditorCommand
          ?? (openTextEditorCommand = new RelayCommand(
                                                 async () => {
                                                   await this.OpenTextEditor();
                                                 }));
      }
    }

    /// <summary>
    /// Runs on the UI dispatcher because it creates and shows a window. If no window exists or the
    /// current one is not visible, a new unowned, screen-centred window replaces it; a visible one
    /// is reused and shown again. The work is wrapped in a busy on/off pair.
    /// </summary>
    private async Task OpenTextEditor() {
      await DispatcherHelper.UIDispatcher.InvokeAsync(() => {
                                                        Messenger.Default.Send(new BusyChangedMessage(this, true, "Opening text editor ...", true, 0));

                                                        if (this.textEditorWindow == null || !this.textEditorWindow.IsVisible) {
                                                          this.textEditorWindow = new TextEditorWindow { Owner = null, WindowStartupLocation = WindowStartupLocation.CenterScreen };
                                                        }

                                                        this.textEditorWindow.Show();
                                                        this.textEditorWindow.Owner = null;
                                                        Messenger.Default.Send(new BusyChangedMessage(this, false, "", true, 0));
                                                      }
      );
    }

    /// <summary>
    /// Opens or reuses the editor window first, then loads the text file into it. The overload
    /// below loads a prepared document under the given name instead.
    /// </summary>
    private async Task OpenTextEditor(string fileName) {
      await OpenTextEditor();
      await this.textEditorWindow.ShowTxtFileInEditor(fileName);
    }

    private async Task OpenTextEditor(Telerik.Windows.Documents.Model.RadDocument document, string fileName) {
      await OpenTextEditor();
      this.textEditorWindow.ShowRadDocumentInEditor(document, fileName);
    }

    private RelayCommand exitEditorCommand;

    /// <summary>
    /// Gets the ExitEditorCommand.
    /// </summary>
    public RelayCommand ExitEditorCommand {
      get {
        return this.exitEditorCommand
          ?? (this.exitEditorCommand = new RelayCommand(
                                                        () => {
                                                          // Enabled as soon as any editor window has been
                                                          // created.
                                                          this.textEditorWindow.Close();
                                                        },
                                                        () => this.textEditorWindow != null
                                                       ));
      }
    }
    /// <summary>
    /// The <see cref="AlwaysOnTop" /> property's name.
    /// </summary>
    public const string AlwaysOnTopPropertyName = "AlwaysOnTop";

    private bool alwaysOnTop;

    /// <summary>
    /// Sets and gets the AlwaysOnTop property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public bool AlwaysOnTop {
      get {
        return this.alwaysOnTop;
      }

      set {
        if (this.alwaysOnTop == value) {
          return;
        }

        RaisePropertyChanging(AlwaysOnTopPropertyName);
        this.alwaysOnTop = value;
        RaisePropertyChanged(AlwaysOnTopPropertyName);
      }
    }

    #region Search

    private RelayCommand searchCommand;

    /// <summary>
    /// Handle search command
    /// </summary>
    public RelayCommand SearchCommand {
      get {
        return this.searchCommand
          ?? (this.searchCommand = new RelayCommand(
                                                    () => Messenger.Default.Send(new SearchMessage(this)))
                                                   );
      }
    }

    #endregion

    #region Check for update
    /// <summary>
    /// Created when the first update is found and reused by later checks, with its view model
    /// refilled each time.
    /// </summary>
    private UpdateDialog updateDialog;

    /// <summary>
    /// Check online for a more recent version
    /// </summary>
    /// <param name="reportNoNewerVersion">True to report on 'already latest version'</param>
    private async Task CheckForUpdateAsync(bool reportNoNewerVersion = false) {
      // Fetches the latest version with a 10-second HTTP timeout and compares it with the running
      // version. When it is newer, the method loads the change log, shows the update dialog
      // modally on the UI thread, and starts the download if the dialog returns true. A null
      // version and any exception, timeouts included, show the same failure alert.
      // reportNoNewerVersion only controls the already-latest message.
      logger.Trace("Checking for update");

      HttpClient client = new HttpClient();
      // TimeSpan(0, 0, 10) reads as hours, minutes, seconds, so each request on this client gets
      // 10 seconds.
      client.Timeout = new TimeSpan(0, 0, 10);

      try {
        this.latestVersion = await UpdateCheck.GetLatestVersionAsync(client, Settings.Default.UpdateVersionUrl);

        if (this.latestVersion == null) {
          logger.Trace("Check for update failed.");
          AlertDialog.Alert("Check for update failed.");
        } else {
          if (UpdateCheck.IsNewer(this.currentVersion, this.latestVersion)) {
            logger.Trace("Update found: {0}", this.latestVersion.ToString());

            string result = await client.GetStringAsync(Settings.Default.UpdateChangeLogUrl);

            // A blank or whitespace change log is replaced by a placeholder so the dialog never
            // shows an empty box.
            if (String.IsNullOrWhiteSpace(result)) {
              result = "Change log not available";
            }
            if (this.updateDialog == null) {
              this.updateDialog = new UpdateDialog { SizeToContent = true };
            }

            this.updateDialog.Vm.CurrentVersion = this.currentVersion.ToString();
            this.updateDialog.Vm.LatestVersion = this.latestVersion.ToString();
            this.updateDialog.Vm.ChangeLog = result;
            this.updateDialog.Vm.UpdateDialog = this.updateDialog;

            // The dialog is owned by and centred on the main window only when that window exists
            // and is initialised; otherwise it centres on the screen.
            if (System.Windows.Application.Current.MainWindow != null && System.Windows.Application.Current.MainWindow.IsInitialized) {
              this.updateDialog.Owner = System.Windows.Application.Current.MainWindow;
              this.updateDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            } else {
              this.updateDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }

            await DispatcherHelper.UIDispatcher.InvokeAsync(() => {
                                                              this.updateDialog.ShowDialog();
                                                            }
            );

            if (this.updateDialog.DialogResult == true) {
              // Start download of new version
              OnConfirmDownloadNewVersion();
            }
          } else {
            logger.Trace("No update found");

            if (reportNoNewerVersion) {
              AlertDialog.Alert(String.Format("You already have the latest version ({0}).", this.currentVersion));
            }
          }
        }
      } catch (Exception) {
        AlertDialog.Alert("Check for update failed.");
      }
    }

    private void OnConfirmDownloadNewVersion() {
      // Lets the user pick a folder, starting in the user's Downloads folder, then downloads the
      // update archive asynchronously; the two WebClient handlers report progress and completion.
      // Cancelling the folder picker returns without downloading and without raising busy state.
      IntPtr wndHandle;

      CommonOpenFileDialog folderDialog = new CommonOpenFileDialog();
      folderDialog.ShowPlacesList   = true;
      folderDialog.EnsurePathExists = true;
      folderDialog.EnsureFileExists = true;
      folderDialog.IsFolderPicker   = true;
      folderDialog.Multiselect      = false;
      folderDialog.Title            = "Select folder to store new SinLaucherX version";

      folderDialog.InitialDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

      wndHandle = new IntPtr();
      Messenger.Default.Send(new GetMainWindowHandleMessage(this, handle => wndHandle = handle));

      if (folderDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok) {
        string destinationFolder = folderDialog.FileName.Trim();
        // Busy on with determinate progress starting at 0. WebClientDownloadFileCompleted sends
        // the matching busy-off whatever the outcome.
        Messenger.Default.Send(new BusyChangedMessage(this, true, String.Format("Downloading SimLauncherX version {0}: 0%", this.latestVersion), false, 0));

        WebClient webClient = new WebClient();
        webClient.DownloadProgressChanged += WebClientDownloadProgressChanged;
        webClient.DownloadFileCompleted   += WebClientDownloadFileCompleted;

        // Avoids overwriting an earlier download by appending a counter to the whole current
        // candidate. Trace: if SimLaucherX.zip exists the next try is SimLaucherX.zip_2, and if
        // that also exists, SimLaucherX.zip_2_3.
        this.newVersionFile = Path.Combine(destinationFolder, "SimLaucherX.zip");
        int i = 1;
        while (File.Exists(this.newVersionFile)) {
          this.newVersionFile = String.Format("{0}_{1}", this.newVersionFile, ++i);
        }

        // DownloadFileAsync returns at once. The handlers registered above run as progress changes
        // and when the transfer ends.
        webClient.DownloadFileAsync(new Uri(Settings.Default.UpdateDownloadUrl), this.newVersionFile);
      }
    }

    private void WebClientDownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
      // Ends the busy state first and plays a notification sound when the file exists, then
      // reports cancellation, an error, or success. On success the user is asked whether to
      // install. Yes extracts setup.exe from the archive into the temp folder, overwriting any
      // file there, starts it, and runs ExitCommand so this instance shuts down.
      Messenger.Default.Send(new BusyChangedMessage(this, false, "", true, 0));

      SoundPlayer player = new SoundPlayer();
      player.SoundLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                                          @"Media\Windows Message Nudge.wav");

      if (File.Exists(player.SoundLocation)) {
        try {
          player.Load();
          player.Play();
        } catch {
          // Not interested
        }
      }

      if (e.Cancelled) {
        logger.Trace(String.Format("Download of version {0} was cancelled", this.latestVersion));
        AlertDialog.Alert(String.Format("Download of version {0} was cancelled", this.latestVersion));
      } else if (e.Error != null) {
        logger.Trace(String.Format("An error occured while downloading version {0} of SimLauncherX:", this.latestVersion), e.Error);
        AlertDialog.Alert(String.Format("An error occured while downloading version {0} of SimLauncherX: {1}", this.latestVersion, e.Error.Message));
      } else {
        ConfirmDialog.Confirm(String.Format("Download of version {0} completed.\nDo you want to install the new version?", this.latestVersion), (s, args) => {
                                                                                                                                             if (args.DialogResult == true) {
                                                                                                                                               if (!File.Exists(this.newVersionFile)) {
                                                                                                                                                 AlertDialog.Alert(String.Format("Downloaded file {0} does not exist", this.newVersionFile));
                                                                                                                                               } else {
                                                                                                                                                 try {
                                                                                                                                                   string setupExe = Path.Combine(Path.GetTempPath(), "setup.exe");

                                                                                                                                                   using (FileStream file = File.Open(this.newVersionFile, FileMode.Open))
                                                                                                                                                   using (ZipArchive zip = new ZipArchive(file)) {
                                                                                                                                                     ZipArchiveEntry entry = zip.GetEntry("setup.exe");
                                                                                                                                                     if (entry != null) {
                                                                                                                                                       entry.ExtractToFile(setupExe, true);
                                                                                                                                                     }
                                                                                                                                                   }

                                                                                                                                                   // If no setup.exe is in the temp folder after
                                                                                                                                                   // extraction, this throws into the catch below,
                                                                                                                                                   // which logs and alerts instead of exiting.
                                                                                                                                                   if (!File.Exists(setupExe)) {
                                                                                                                                                     throw new Exception(String.Format("Unable to extract setup.exe from {0}", this.newVersionFile));
                                                                                                                                                   }

                                                                                                                                                   Process.Start(setupExe);

                                                                                                                                                   ExitCommand.Execute(null);
                                                                                                                                                 } catch (Exception ex) {
                                                                                                                                                   logger.Trace(String.Format("Unable to open and launch setup.exe from {0}", this.newVersionFile), ex);
                                                                                                                                                   AlertDialog.Alert(String.Format("Unable to open and launch setup.exe from {0}", this.newVersionFile));
                                                                                                                                                 }
                                                                                                                                               }
                                                                                                                                             }
                                                                                                                                           }
        );
      }
    }

    private void WebClientDownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
      // Example: 40% of 5,242,880 bytes shows 40% of 5120 KB; the byte total is divided by 1024
      // and rounded. The percentage also becomes the determinate progress value.
      Messenger.Default.Send(new BusyContentChangedMessage(this, String.Format("Dowloading SimLaucherX version {0}: {1}% of {2:F0} KB", this.latestVersion, e.ProgressPercentage, Math.Round(e.TotalBytesToReceive / 1024.0d)), false, e.ProgressPercentage));
    }

    /// <summary>
    /// Starts a program in the background. For a remote profile it sends a run command to the
    /// server; otherwise it starts the process locally without the shell, in the program's own
    /// folder. A blank program name does nothing. Any exception, including one from inside
    /// Task.Run, is logged and turned into a notification.
    /// </summary>
    public async Task Run(string program, string arguments = "") {
      if (!String.IsNullOrWhiteSpace(program)) {
        try {
          await Task.Run(() => {
                           // The remote check reads the profile service's current profile, not
                           // this view model's field.
                           if (this.profileService.CurrentProfile.IsRemote) {
                             // Example: program C:\Tools\a.exe with arguments -x becomes
                             // run,<ToUnc result> -x. With no arguments nothing follows the path.
                             string command = String.Format("{0}{1}", program.ToUnc(), String.IsNullOrWhiteSpace(arguments) ? String.Empty : String.Format(" {0}", arguments));
                             Messenger.Default.Send(new DorneZa.SimLauncherX.Messages.SendStringToServerMessage(this, String.Format("run,{0}", command)));
                           } else {
                             logger.Trace("Starting local program {0} with arguments {1}", program, arguments);

                             Process.Start(new ProcessStartInfo(program, arguments) {
                                                                                      WorkingDirectory       = Path.GetDirectoryName(program),
                                                                                      UseShellExecute        = false,
                                                                                      RedirectStandardOutput = false,
                                                                                      RedirectStandardError  = false
                                                                                    });
                           }
                         }
                        );
        } catch (Exception ex) {
          logger.Trace(String.Format("Unable to run {0}", program), ex);
          Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("Unable to run {0}", program), 5));
        }
      }
    }
    #endregion

    #region Undo command

    /// <summary>
    /// The <see cref="UndoText" /> property's name.
    /// </summary>
    public const string UndoTextPropertyName = "UndoText";

    /// <summary>
    /// Replaced by a pane-specific tooltip each time a pane is activated.
    /// </summary>
    private string undoText = "Undo";

    /// <summary>
    /// Sets and gets the UndoText property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public string UndoText {
      get {
        return undoText;
      }

      set {
        if (undoText == value) {
          return;
        }

        RaisePropertyChanging(UndoTextPropertyName);
        undoText = value;
        RaisePropertyChanged(UndoTextPropertyName);
      }
    }

    private RelayCommand undoCommand;

    public RelayCommand UndoCommand {
      get {
        return undoCommand
          ?? (undoCommand = new RelayCommand(
                                   () => {
                                     // Sends the active pane type so the receiver can undo the
                                     // part that pane shows.
                                     Messenger.Default.Send(new UndoMessage(this, this.activePaneType));
                                   },
                                   () => CanUndo()
                                  ));
      }
    }

    /// <summary>
    /// Undo covers the part of the flight shown by the active pane. Flight plans use the plan's
    /// dirty flag, Position and Airports the position flag, and FuelPayload and Time their own
    /// flags. Every other pane, Map included, uses the whole flight's flag.
    /// </summary>
    private bool CanUndo() {
      switch (this.activePaneType) {
        case PaneTypes.FlightPlans:
          return this.selectedFlightPlan != null && this.selectedFlightPlan.IsDirty;
        case PaneTypes.Position:
        case PaneTypes.Airports:
          return this.selectedFlight != null && this.selectedFlight.IsPositionDirty;
        case PaneTypes.FuelPayload:
          return this.selectedFlight != null && this.selectedFlight.IsFuelPayloadDirty;
        case PaneTypes.Time:
          return this.selectedFlight != null && this.selectedFlight.IsTimeDirty;
        default:
          return this.selectedFlight != null && this.selectedFlight.IsDirty;
      }
    }
    #endregion

    #region Save command

    /// <summary>
    /// The <see cref="SaveText" /> property's name.
    /// </summary>
    public const string SaveTextPropertyName = "SaveText";

    private string saveText = "Save";

    /// <summary>
    /// Sets and gets the SaveText property.
    /// Changes to that property's value raise the PropertyChanged event. 
    /// </summary>
    public string SaveText {
      get {
        return saveText;
      }

      set {
        if (saveText == value) {
          return;
        }

        RaisePropertyChanging(SaveTextPropertyName);
        saveText = value;
        RaisePropertyChanged(SaveTextPropertyName);
      }
    }

    private RelayCommand saveCommand;

    public RelayCommand SaveCommand {
      get {
        return saveCommand
          ?? (saveCommand = new RelayCommand(
                                   () => {
                                     // FlightPlans saves the selected plan. Every other pane saves
                                     // the whole flight, except a default or original default
                                     // flight, which is not saved and is offered for duplication
                                     // instead. CanSave requires the matching object to be
                                     // selected and dirty.
                                     switch (this.activePaneType) {
                                       case PaneTypes.FlightPlans:
                                         this.selectedFlightPlan.Save();
                                         break;
                                       default:
                                         if (this.selectedFlight.IsDefaultFlight || this.selectedFlight.IsOriginalDefaultFlight) {
                                           // The placeholder is empty for the default flight and
                                           // holds the word original otherwise, giving the default
                                           // flight or the original default flight.
                                           ConfirmDialog.Confirm(String.Format("Cannot save changes to the {0}default flight.\nDo you want te create a duplicate?", this.selectedFlight.IsDefaultFlight ? String.Empty : "original "),
                                                                 (s, e) => {
                                                                   if (e.DialogResult == true) {
                                                                     this.flightService.DuplicateFlight(this.profileService.CurrentProfile);
                                                                   }
                                                                 });
                                         } else {
                                          this.selectedFlight.Save(true);
                                         }

                                         break;
                                     }
                                   },
                                   () => CanSave()
                                  ));
      }
    }
    /// <summary>
    /// Decides only between plan and flight. Unlike CanUndo, it checks the whole flight's dirty
    /// flag for every pane other than flight plans.
    /// </summary>
    private bool CanSave() {
      switch (this.activePaneType) {
        case PaneTypes.FlightPlans:
          return this.selectedFlightPlan != null && this.selectedFlightPlan.IsDirty;
        default:
          return this.selectedFlight != null && this.selectedFlight.IsDirty;
      }
    }

    #endregion

    #endregion

    #region Startup and shutdown
    /// <summary>
    /// Called after construction. It runs the automatic update check if the saved setting allows
    /// it, then asks the profile service to set up profiles. Success broadcasts
    /// ProfilesChangedMessage. A false result or an exception shows an alert and shuts down with
    /// exit code 0. Without a profile service nothing runs after the update check.
    /// </summary>
    public async Task Start() {
      if (Settings.Default.CheckForUpdate) {
        await CheckForUpdateAsync();
      }

      if (this.profileService != null) {
        bool result;

        try {
          result = await this.profileService.SetProfiles();
        } catch (Exception ex) {
          logger.Trace("Exception while setting profiles", ex);
          result = false;
        }

        if (result) {
          Messenger.Default.Send(new ProfilesChangedMessage(this));
        } else {
          AlertDialog.Alert("Unable to start SimLauncherX");
          System.Environment.ExitCode = 0;
          System.Windows.Application.Current.Shutdown();
        }
      }
    }

    /// <summary>
    /// Stores the services, registers the Messenger handlers, applies the saved theme outside the
    /// designer and loads the saved options. Everything sits in one try block, so an exception
    /// stops the remaining registrations and setup; it is only logged and the object is still
    /// created.
    /// </summary>
    public MainViewModel(IDatabaseService databaseService, IFlightService flightService, IFlightPlanService flightPlanService, IProfileService profileService, ISimConnectService simConnectService) {
      try {
        this.databaseService    = databaseService;
        this.flightService      = flightService;
        this.flightPlanService  = flightPlanService;
        this.profileService     = profileService;
        this.simConnectService  = simConnectService;

        // The handler is an async lambda that the Messenger does not await, so the sender carries
        // on before ChangeProfile finishes.
        Messenger.Default.Register<ProfileChangedMessage>(this, async message => await ChangeProfile(message));

        Messenger.Default.Register<BusyChangedMessage>(this, message => {
                                                               SetBusy(message);
                                                             });

        // Changes text, mode and progress without touching the busy counter, so it only updates an
        // operation that is already busy. The update is marshalled to the UI dispatcher.
        Messenger.Default.Register<BusyContentChangedMessage>(this, async message => {
                                                                      await DispatcherHelper.UIDispatcher.InvokeAsync(() => {
                                                                                                                        BusyContent         = message.BusyContent;
                                                                                                                        IsIndeterminate     = message.IsIndeterminate;
                                                                                                                        Progress            = message.Progress;
                                                                                                                        SetMouseAndTaskBarState();
                                                                                                                      });
                                                                    }
        );

        // Updates progress only. The text changes only when the message carries non-blank text.
        Messenger.Default.Register<BusyProgressUpdateMessage>(this, async message => {
                                                                      await DispatcherHelper.UIDispatcher.InvokeAsync(() => {
                                                                                                                        Progress = message.Progress;

                                                                                                                        if (!String.IsNullOrWhiteSpace(message.BusyContent)) {
                                                                                                                          BusyContent = message.BusyContent;
                                                                                                                        }

                                                                                                                        SetMouseAndTaskBarState();
                                                                                                                      });
                                                                    }
        );

        // Pause takes a snapshot, sends a busy-off while still unpaused, and then routes later
        // busy messages to the snapshot. Resume stops the routing and copies the snapshot back.
        // Example: IsBusy 1 at pause becomes 0 and the indicator hides; a busy-on and a busy-off
        // during the pause leave the snapshot at 1, which resume restores.
        Messenger.Default.Register<BusyPauseMessage>(this, message => {
                                                       if (message.PauseOn) {
                                                         SaveBusyState();
                                                         Messenger.Default.Send(new BusyChangedMessage(this, false, "", true, 0));
                                                         this.busyPaused = true;
                                                       } else {
                                                         this.busyPaused = false;
                                                         RestoreBusyState();
                                                       }
                                                     }
        );

        Messenger.Default.Register<SimConnectStatusChangedMessage>(this, SetSimConnectStatus);

        // Lets other view models read the current theme through a callback.
        Messenger.Default.Register<RequestThemeMessage>(this, message => { message.Action.Invoke(this.theme); });

        Messenger.Default.Register<HelpRequestedMessage>(this, ShowHelp);

        // The current aircraft follows the selected flight and is cleared along with it.
        Messenger.Default.Register<FlightChangedMessage>(this, message => {
                                                                 this.SelectedFlight = message.NewFlight;
                                                                 this.CurrentAircraft = this.selectedFlight != null ? this.selectedFlight.Aircraft : null;
                                                               }
        );

        Messenger.Default.Register<FlightPlanChangedMessage>(this, message => { this.SelectedFlightPlan = message.NewFlightPlan; }
        );

        // Requested by message from other view model
        Messenger.Default.Register<RequestExitMessage>(this, message => ExitCommand.Execute(null));

        // The designer skips the theme swap, which would replace the application's resources.
        if (!IsInDesignMode) {
          ChangeTheme(new Theme(Settings.Default.Theme));
        }

        // Uses the property setter, which writes the same value back to the settings and saves
        // them. The field is assigned again at the end of the constructor.
        PauseAfterLaunch = Settings.Default.PauseAfterLaunch;

        Messenger.Default.Register<AlertMessage>(this, message => {
                                                         if (!String.IsNullOrWhiteSpace(message.Message)) {
                                                           AlertDialog.Alert(message.Message);
                                                         }
                                                       });

        Messenger.Default.Register<ShowTxtFileInEditorMessage>(this, async message => {
                                                                       await OpenTextEditor(message.FileName);
                                                                     }
        );

        Messenger.Default.Register<ShowRadDocumentInEditorMessage>(this, async message => {
                                                                           await OpenTextEditor(message.Document, message.Name);
                                                                         }
        );

        // Tracks the active pane for Undo, Save and Float, and rewrites the Undo and Save tooltips
        // to match what those commands will act on. Time shares the position tooltip, while
        // CanUndo checks the time flag for it.
        Messenger.Default.Register<PaneActivatedMessage>(this,
                                                         message => {
                                                                     this.activePaneType = message.NewPane;
                                                                     this.activePane     = message.Pane;

                                                                     switch (this.activePaneType) {
                                                                       case PaneTypes.FlightPlans:
                                                                         UndoText = "Undo all changes to the selected flight plan and reload the flight plan from disk (Ctrl-Z)";

                                                                         break;
                                                                       case PaneTypes.Position:
                                                                       case PaneTypes.Airports:
                                                                       case PaneTypes.Time:
                                                                         UndoText = "Reset the flight to its original position and reset time (Ctrl-Z)";

                                                                         break;
                                                                       case PaneTypes.FuelPayload:
                                                                         UndoText = "Reset the fuel and payload data to their original values (Ctrl-Z)";

                                                                         break;
                                                                       default:
                                                                         UndoText = UndoText = "Undo all changes to the selected flight and reload the flight from disk (Ctrl-Z)";

                                                                         break;
                                                                     }

                                                                     if (this.activePaneType == PaneTypes.FlightPlans) {
                                                                       SaveText = "Save changes to the selected flight plan (Ctrl-S)";
                                                                     } else {
                                                                       SaveText = "Save changes to the selected flight (Ctrl-S)";
                                                                     }
                                                                   }
        );

        // Strings for the server go out only when a socket client exists. ChangeProfile creates
        // one for remote profiles.
        Messenger.Default.Register<SendStringToServerMessage>(this, async message => {
                                                                      if (this.socketClient != null) {
                                                                        await this.socketClient.SendString(message.Message, 5);
                                                                      }
                                                                    }
       );

        DorneZa.SimLauncherX.Model.Common.Dem.SetDemFiles();

        // The setter saves the value back, updates the static service flag, may start an
        // initialised service and broadcasts AutoConnectChangedMessage.
        AutoConnect = Settings.Default.AutoConnect;

        // The status is already Red from its initialiser, so the setter's equality guard returns
        // and no change event fires here.
        SimConnectStatus = SimConnectStatuses.Red;

        // The notification dialog is created here and stored in NotifyDialogViewModel's static
        // property.
        NotifyDialogViewModel.NotifyDialog = new NotifyDialog();

        Messenger.Default.Send(new FlyNowMessage(this));

        // These fields are read straight from the settings without the setters, so nothing is
        // saved again and no change events fire.
        this.checkForUpdate = Settings.Default.CheckForUpdate;
        this.closeAfterLaunch = Settings.Default.CloseAfterLaunch;
        this.minimizeAfterLaunch = Settings.Default.MinimizeAfterLaunch;
        this.pauseAfterLaunch = Settings.Default.PauseAfterLaunch;
      } catch (Exception ex) {
        logger.Trace("Error creating main viewmodel", ex);
      }
    }

    /// <summary>
    /// Applies a new profile. It sets the title, sim settings and current profile, refreshes the
    /// tool icons when the profile has regions, and recreates the socket client if the remote
    /// connection changed. The database is loaded for the very first profile, then flights are
    /// loaded for the profile. A null profile shuts the application down with exit code 0 outside
    /// the designer.
    /// </summary>
    private async Task ChangeProfile(ProfileChangedMessage message) {
      Profile oldProfile = this.currentProfile;
      Profile newProfile = message.NewProfile;

      if (newProfile != null) {
        WindowTitle  = String.Format("SimLauncherX - {0} - {1}", newProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D", newProfile.Name);
        // SimSettings is read from the profile service's CurrentProfile, so the service must
        // already hold the new profile when this message arrives.
        SimSettings = this.profileService.CurrentProfile.SimSettings;
        CurrentProfile = newProfile;

        // Both button sizes get the same shell icon. Without regions they keep the images of the
        // previous profile.
        if (this.currentProfile != null && this.currentProfile.FtxRegions.Any()) {
          this.FtxCentralButtonLargeImage = GetIcon(System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\Scripts\FTXCentral\FTXCentral.exe"));
          this.FtxCentralButtonSmallImage = GetIcon(System.IO.Path.Combine(this.currentProfile.SimPath, @"ORBX\Scripts\FTXCentral\FTXCentral.exe"));
        }

        // Create/reset client socket
        if (newProfile.IsRemote && (oldProfile == null || oldProfile.IsRemote != newProfile.IsRemote ||
                                    oldProfile.SlxServerPort != newProfile.SlxServerPort || oldProfile.ServerIpAddress != newProfile.ServerIpAddress)) {
          // A new client is built when the remote profile is the first one, when the previous
          // profile was local, or when the server address or port changed. The old client is
          // disposed only when there was an earlier profile. Example: switching between two remote
          // profiles with the same address and port keeps the existing client.
          if (oldProfile != null && this.socketClient != null) {
            this.socketClient.Dispose();
          }

          this.SocketClient = new AsynchronousSocketClient(newProfile.ServerIpAddress, newProfile.SlxServerPort);

          Messenger.Default.Send(new SocketClientChangedMessage(this, this.SocketClient));
        }

        if (oldProfile == null) {
          // Initial startup => also load aircraft database
          await LoadDatabaseAsync(message.NewProfile, DatabaseRebuild.None);
        }

        // Awaited for every profile change, after the first-time database load.
        await this.flightService.LoadFlightsAsync(this.currentProfile, true);
      } else {
        if (!this.IsInDesignMode) {
          System.Environment.ExitCode = 0;
          System.Windows.Application.Current.Shutdown();
        }
      }
    }

    /// <summary>
    /// Clears the selection, stops SimConnect for a rebuild, then loads or rebuilds the database,
    /// with three outcomes. If the database is not ready, an alert shows the fatal error or the
    /// joined error list and the process exits with code 1. A rebuild, successful or not, alerts
    /// and restarts. A plain load initialises SimConnect if needed and broadcasts
    /// DatabaseInitialisedMessage.
    /// </summary>
    private async Task LoadDatabaseAsync(Profile newProfile, DatabaseRebuild recreate) {
      this.SelectedFlight = null;
      this.SelectedFlightPlan = null;
      this.CurrentAircraft = null;

      if (this.simConnectService != null && this.simConnectService.Initialized && recreate != DatabaseRebuild.None) {
        this.simConnectService.Stop();
      }

      try {
        // Exceptions are only logged; DatabaseService.DatabaseReady below decides the outcome.
        await this.databaseService.LoadDatabaseAsync(newProfile, recreate);
      } catch (Exception ex) {
        logger.Trace(String.Format("Exception while trying to {0} database", recreate == DatabaseRebuild.None ? "load" : "create"), ex);
      }

      if (!DatabaseService.DatabaseReady && !this.IsInDesignMode) {
        // The alert points the user to the log file in Documents\SimLauncherX. The wording differs
        // between load and create failures, and between a fatal error and the collected error
        // list.
        string logFile = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX"), "SimLauncherX.log");

        if (recreate == DatabaseRebuild.None) {
          if (!String.IsNullOrEmpty(this.databaseService.FatalError)) {
            logger.Error("Error loading database: {0}", this.databaseService.FatalError);
            AlertDialog.Alert(String.Format("Error loading database:\n\n{0}\n\nPlease contact Pat Example at support@launcher.example and include the {1} file", this.databaseService.FatalError, logFile));
          } else {
            logger.Trace("Error loading database: {0}", String.Join("\n", this.databaseService.Errors));
            AlertDialog.Alert(String.Format("Error loading database:\n\n{0}\n\nPlease contact Pat Example at support@launcher.example and include the {1} file", String.Join("\n", this.databaseService.Errors), logFile));
          }
        } else {
          if (!String.IsNullOrEmpty(this.databaseService.FatalError)) {
            logger.Error("Error creating database: {0}", this.databaseService.FatalError);
            AlertDialog.Alert(String.Format("Error accessing database:\n\n{0}\n\nPlease contact Pat Example at support@launcher.example and include the {1} file", this.databaseService.FatalError, logFile));
          } else {
            logger.Trace("Error creating database: {0}", String.Join("\n", this.databaseService.Errors));
            AlertDialog.Alert(String.Format("Error creating database:\n\n{0}\n\nPlease contact Pat Example at support@launcher.example and include the {1} file", String.Join("\n", this.databaseService.Errors), logFile));
          }
        }

        System.Environment.ExitCode = 1;
        System.Windows.Application.Current.Shutdown();
        return;
      }

      if (recreate != DatabaseRebuild.None) {
        if (!this.databaseService.HasErrors) {
          AlertDialog.Alert("Database has been created. SimLauncherX needs to restart.");
        } else {
          AlertDialog.Alert(String.Format("Unable to rebuild {0}.\nPlease have a look at the SimLauncherX.log file.\nSimLauncherX will now restart.", recreate == DatabaseRebuild.AircraftOnly ? "aircraft" : "database"));
        }

        Restart();

        return;
      }
      Thread.Sleep(250);

      try {
        // Initialises SimConnect once, for the profile service's current profile. A missing
        // service is only logged, and an initialisation error is logged without stopping the
        // DatabaseInitialisedMessage.
        if (this.simConnectService != null && this.profileService != null) {
          if (!this.simConnectService.Initialized) {
            await this.simConnectService.InitializeAsync(this.profileService.CurrentProfile);
          }
        } else {
          logger.Trace("Unable to initialize SimConnect service");

          if (this.simConnectService == null) {
            logger.Trace("simConnectService == null");
          }

          if (this.profileService == null) {
            logger.Trace("profileService == null");
          }
        }
      } catch (Exception ex) {
        logger.Trace("Error initializing SimConnect service", ex);
      }

      Messenger.Default.Send(new DatabaseInitialisedMessage(this));
    }

    /// <summary>
    /// Launches a new instance from the application's resource assembly location, then shuts this
    /// one down with exit code 0. Cleanup is not called here.
    /// </summary>
    private void Restart() {
      logger.Trace("Restarting");

      Process.Start(Application.ResourceAssembly.Location);
      System.Environment.ExitCode = 0;
      System.Windows.Application.Current.Shutdown();
    }

    /// <summary>
    /// Deletes leftover temp files from the profile's flights folder and the system temp folder,
    /// disposes SimConnect and saves profiles. All steps share one try block, so a file that cannot
    /// be deleted skips the disposal and the profile save, with the error only logged. base.Cleanup
    /// unregisters this instance from the Messenger.
    /// </summary>
    public override void Cleanup() {
      try {
        if (this.profileService != null && this.profileService.CurrentProfile != null && !String.IsNullOrWhiteSpace(this.profileService.CurrentProfile.FlightsPath)) {
          Directory.GetFiles(this.profileService.CurrentProfile.FlightsPath, @"SimLauncherX_Temp*.*").ToList().ForEach(x => File.Delete(x));
        }

        // Example: a file named SimLauncherX_abc.tmp in the system temp folder matches the pattern
        // and is deleted.
        Directory.GetFiles(Path.GetTempPath(), @"SimLauncherX*.*").ToList().ForEach(x => File.Delete(x));
        
        if (this.simConnectService != null) {
          this.simConnectService.Dispose();
        }

        if (this.profileService != null) {
          this.profileService.SaveProfiles();
        }
      } catch (Exception ex) {
        logger.Trace("Error cleaning up: ", ex);
      }

      base.Cleanup();
    }

    #endregion

    /// <summary>
    /// Returns the simulator's folder under local application data, with a v2 suffix for version-2
    /// profiles of the second simulator. The shader cache tools work beneath it.
    /// </summary>
    private string FsPath() {
      return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                          currentProfile.Sim == Simulator.FSX ? @"Microsoft\FSX" : String.Format(@"Lockheed Martin\Prepar3D{0}", currentProfile.IsPrepar3Dv2 ? " v2" : String.Empty));
    }

    /// <summary>
    /// Runs only with no simulator connected. It deletes the top-level files in the SceneryIndexes
    /// folder under SimSceneryCfgPath and reports that they will be rebuilt. A missing folder or a
    /// failed delete is swallowed, and no message is shown.
    /// </summary>
    private void UndoDeferredCompilation() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("Scenery indexes can not be flushed while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      try {
        Directory.GetFiles(Path.Combine(this.currentProfile.SimSceneryCfgPath, "SceneryIndexes"), "*.*", SearchOption.TopDirectoryOnly).ToList().ForEach(
                                                                                                                                                          f => File.Delete(f));

        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("Scenery indexes have been flushed and will be rebuilt automatically the next time you start {0}",
                                                                                     currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));
      } catch (Exception) {
      }
    }

    /// <summary>
    /// Removes the Shaders folder with its contents and recreates it empty. RemoveDirectory ignores
    /// failures, so the notice appears even if some files remained.
    /// </summary>
    private void UndoShaderOptimisation() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("{0} cache can not be flushed while {1} is running", currentProfile.IsPrepar3dProfile ? "Shader" : "DX9 shader", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      string folder = Path.Combine(FsPath(), "Shaders");
      RemoveDirectory(folder);

      Directory.CreateDirectory(folder);

      Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("{0} cache has been flushed and will be rebuilt automatically the next time you start {1}", currentProfile.IsPrepar3dProfile ? "Shader" : "DX9 shader", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));
    }

    /// <summary>
    /// Same as the previous tool for the Shaders10 folder, with a fixed label in the notices.
    /// </summary>
    private void UndoShaderOptimisationForDx10() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("DX10 shader cache can not be flushed while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      string folder = Path.Combine(FsPath(), "Shaders10");
      RemoveDirectory(folder);
      Directory.CreateDirectory(folder);

      Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("DX10 shader cache has been flushed and will be rebuilt automatically the next time you start {0}", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));
    }

    /// <summary>
    /// Copies the [Trusted] section into &lt;cfg&gt;.trustedsectionbackup; the simulator cfg itself
    /// is read but not written. Unlike the other tools, this one runs whatever the connection
    /// status. Example: X.cfg gets the backup X.cfg.trustedsectionbackup.
    /// </summary>
    private void MoveTrustedSectionToBackup() {
      SimIniData currentData =
        new SimIniData(currentProfile.SimCfgFile, "");

      if (!currentData.Sections.ContainsSection("Trusted")) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("No [Trusted] section found in {0}", currentProfile.SimCfgFile), 3));

        return;
      }

      string backupFileName = string.Format("{0}.trustedsectionbackup", currentProfile.SimCfgFile);

      SimIniData backupData = new SimIniData();
      backupData.Sections.AddSection("Trusted");
      backupData.Sections.SetSectionData("Trusted", currentData.Sections.GetSectionData("Trusted"));
      backupData.Save(backupFileName, false, "");

      Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("[Trusted] section has been backed up to {0}", backupFileName), 3));
    }

    /// <summary>
    /// Checks in order that no simulator is connected, that the backup exists and that it holds a
    /// [Trusted] section. It then replaces or adds that section in the simulator cfg and saves it,
    /// passing the same pattern string for loading and saving.
    /// </summary>
    private void RestoreTrustedSectionFromBackup() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("[Trusted] section can not be restored while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      string backupFileName = String.Format("{0}.trustedsectionbackup", currentProfile.SimCfgFile);

      if (!File.Exists(backupFileName)) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "[Trusted] section backup not found", 3));

        return;
      }

      SimIniData backupData = new SimIniData(backupFileName, "");

      if (!backupData.Sections.ContainsSection("Trusted")) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("No [Trusted] section found in {0}", backupFileName), 3));

        return;
      }

      SimIniData currentData = new SimIniData(currentProfile.SimCfgFile, @"(;|//|^_|^-)");

      if (!currentData.Sections.ContainsSection("Trusted")) {
        currentData.Sections.AddSection("Trusted");
      }

      currentData.Sections.SetSectionData("Trusted", backupData.Sections.GetSectionData("Trusted"));
      currentData.Save(true, @"(;|//|^_|^-)");

      Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("[Trusted] section has been restored from {0}", backupFileName), 3));
    }

    /// <summary>
    /// Calls AddEzDokCameraSection on every non-AI aircraft type in the database, with one notice
    /// after all of them.
    /// </summary>
    private void AddEzDokUniversalCameraSections() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("EzDok universal world cameras can not be added while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      SimLauncherDatabase context = DatabaseService.GetContext();

      foreach (AircraftType at in context.AircraftTypes) {
        if (!at.IsAi) {
          at.AddEzDokCameraSection();
        }
      }

      Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "EzDok universal cameras added", 3));
    }

    /// <summary>
    /// Reverse of the previous tool, calling DeleteEzDokCameraSection on the same set of non-AI
    /// aircraft types.
    /// </summary>
    private void DeleteEzDokUniversalCameraSections() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("EzDok universal cameras can not be deleted while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      SimLauncherDatabase context = DatabaseService.GetContext();

      foreach (AircraftType at in context.AircraftTypes) {
        if (!at.IsAi) {
          at.DeleteEzDokCameraSection();
        }
      }

      Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "EzDok universal cameras deleted", 3));
    }

    /// <summary>
    /// Adds a fixed-position camera definition to Cameras.cfg and a matching default camera row to
    /// the database, then sets the profile flag and broadcasts AircraftCamerasChangedMessage. If a
    /// section named CameraDefinition.202 already exists, compared case-insensitively, the method
    /// returns without changes or any notice.
    /// </summary>
    private void AddEzDokUniversalWorldCamera() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("EzDok universal world camera can not be added while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      string             fileName = Path.Combine(currentProfile.SimCfgPath, "Cameras.cfg");
      SimIniData currentData               = new SimIniData(fileName, "");

      if (currentData.Sections.Any(x => x.SectionName.ToLower() == "cameradefinition.202")) {
        return;
      }

      currentData.Sections.AddSection("CameraDefinition.202");
      KeyDataCollection sectionData = currentData.Sections["CameraDefinition.202"];
      sectionData.AddKey("Title", "EZdok universal world camera");
      sectionData.AddKey("Guid", "{607C4520-CA6F-4135-AE10-8BF288380691}");
      sectionData.AddKey("Description", "EZdok universal world camera");
      sectionData.AddKey("Origin", "Fixed");
      sectionData.AddKey("SnapPbhAdjust", "Swivel");     // previwe camera position with the numpad keys
      sectionData.AddKey("SnapPbhReturn", "False");       // make numpad key position the default aircraft postion
      sectionData.AddKey("PanPbhAdjust", "Swivel");      // use the cursor keys
      sectionData.AddKey("PanPbhReturn", "False");        // pan back to default position
      sectionData.AddKey("Track", "none");                // camera vector with look at
      sectionData.AddKey("ShowAxis", "No");               // for looking at aircraft
      sectionData.AddKey("AllowZoom", "Yes");
      sectionData.AddKey("InitialZoom", "1");
      sectionData.AddKey("SmoothZoomTime", "1");
      sectionData.AddKey("ShowWeather", "Yes");
      sectionData.AddKey("XyzAdjust", "True");           // can adjust the camera position
      sectionData.AddKey("Transition", "No");
      sectionData.AddKey("ShowLensFlare", "TRUE");        // Enables the lens flare effect on this camera. FSX only.
      sectionData.AddKey("Category", "Custom");           // External, Custom or Internal
      sectionData.AddKey("ClipMode", "Spot");             // Preference for culling the camera dependent on world radius (aircraft radius). Permitted values are None, Default and Spot
      sectionData.AddKey("PitchPanRate", "30");
      sectionData.AddKey("HeadingPanRate", "75");
      sectionData.AddKey("PanAcceleratorTime", "0");
      sectionData.AddKey("HotKeySelect", "5");
      sectionData.AddKey("cyclehidden", "Yes");
      sectionData.AddKey("FixedLongitude", "37.910548752051");
      sectionData.AddKey("FixedLatitude", "55.4228687612085");
      sectionData.AddKey("FixedAltitude", "54.9846757716455");

      currentData.Save(fileName, false, "");

      // The database row is added only when no camera has that Guid, compared in upper case, so
      // running this after the section was removed from the cfg by hand does not duplicate the
      // row.
      SimLauncherDatabase context = DatabaseService.GetContext();

      if (!context.Cameras.Any(x => x.Guid.ToUpper() == "{607C4520-CA6F-4135-AE10-8BF288380691}")) {
        Camera camera = new Camera { IsDefault = true, Title = "EZdok universal world camera", Guid = "{607C4520-CA6F-4135-AE10-8BF288380691}", InitialZoom = 1, Rotation = null, Translation = null };
        context.Add(camera);
        context.SaveChanges();
      }
      currentProfile.HasEzDokWorldCamera = true;
      Messenger.Default.Send(new AircraftCamerasChangedMessage(null, null));
    }

    /// <summary>
    /// Removes the CameraDefinition.202 section and deletes the database camera that has no
    /// aircraft and the same Guid, compared case-insensitively. It saves the cfg, then the
    /// database, and clears the profile flag. Without such a section only a notice is sent.
    /// </summary>
    private void DeleteEzDokUniversalWorldCamera() {
      if (simConnectStatus != SimConnectStatuses.Red) {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", String.Format("EzDok universal world camera can not be deleted while {0} is running", currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"), 3));

        return;
      }

      string             fileName = Path.Combine(currentProfile.SimCfgPath, "Cameras.cfg");
      SimIniData currentData               = new SimIniData(fileName, "");
      SectionData  sectionData = currentData.Sections.FirstOrDefault(x => x.SectionName.ToLower() == "cameradefinition.202");

      if (sectionData != null) {
        currentData.Sections.RemoveSection(sectionData.SectionName);

        // The Guid comes from the removed section's own keys, so the deleted database row is the
        // one matching the file.
        string guid = sectionData.Keys.FirstOrDefault(y => y.KeyName.ToLower() == "guid").Value;
        Camera camera = DatabaseService.GetContext().Cameras.FirstOrDefault(x => x.AircraftId == null && x.Guid.ToLower() == guid.ToLower());

        if (camera != null) {
          DatabaseService.GetContext().Delete(camera);
        }

        currentData.Save(true, "");

        DatabaseService.GetContext().SaveChanges();

        currentProfile.HasEzDokWorldCamera = false;
        Messenger.Default.Send(new AircraftCamerasChangedMessage(null, null));

        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "EzDok universal world cameras deleted", 3));
      } else {
        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "No EzDok world cameras found", 3));
      }
    }
  }
}
