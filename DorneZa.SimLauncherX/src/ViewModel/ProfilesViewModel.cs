/*
 * Shows the installed simulator profiles and the current profile, and turns the user's choices
 * into calls on the profile service. The constructor subscribes to three messenger messages: one
 * rebuilds Profiles, one pushes a new profile into CurrentProfile, and one stores the socket
 * client that remote copy and backup checks need. The initialising and loadingProfiles flags are
 * set only around the first two handlers, so the CurrentProfile setter can tell a user selection
 * from a message-driven update. Choosing a profile for a different simulator asks for
 * confirmation, deals with unsaved flight and flight plan edits, saves state and restarts the
 * application.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using Telerik.Windows.Controls;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using System.Diagnostics;


namespace DorneZa.SimLauncherX.ViewModel
{
    public class ProfilesViewModel : ViewModelBase
    {
        #region Services

        public readonly IProfileService profileService = null;
        private readonly IFlightService flightService = null;
        private readonly IFlightPlanService flightPlanService = null;
        private readonly ISimConnectService simConnectService = null;

        #endregion
        #region Fields

        /// <summary>
        /// True only while a ProfileChangedMessage is being applied; it lets the setter re-raise
        /// notifications for the same profile and skips both the restart prompt and the write back
        /// to profileService.
        /// </summary>
        private bool initialising = false;
        /// <summary>
        /// True only while Profiles is rebuilt from a ProfilesChangedMessage; a CurrentProfile
        /// assignment made during that time is not written back to profileService.
        /// </summary>
        private bool loadingProfiles = false;
        /// <summary>
        /// Latest client from SocketClientChangedMessage; for a remote profile, copy and backup are
        /// enabled only while it is connected.
        /// </summary>
        private AsynchronousSocketClient client = null;

        #endregion
        #region Properties

        public const string ProfilesPropertyName = "Profiles";
        /// <summary>
        /// Stays empty until the first ProfilesChangedMessage replaces it with the installed
        /// profiles.
        /// </summary>
        private ObservableCollection<Profile> profiles = new ObservableCollection<Profile>();

        public ObservableCollection<Profile> Profiles
        {
            get
            {
                return profiles;
            }

            // The whole collection is replaced rather than edited, so both notifications are
            // raised for bindings to pick up the new instance.
            set
            {
                RaisePropertyChanging(ProfilesPropertyName);
                profiles = value;
                RaisePropertyChanged(ProfilesPropertyName);
            }
        }

        public const string CurrentProfilePropertyName = "CurrentProfile";
        private Profile currentProfile = null;
        
        public Profile CurrentProfile
        {
            get
            {
                return currentProfile;
            }

            set
            {
                // Kept so the simulator can be compared, the old simulator's files saved and the
                // selection rolled back. Per the guard below, a different instance with the same
                // Sim and Name as the current one is ignored unless initialising is true.
                var prevProfile = currentProfile;

                // If value isn't changed, don't react
                if (value == null || (currentProfile == value && !initialising)
                    || (currentProfile != null && currentProfile.Sim == value.Sim && currentProfile.Name == value.Name && !initialising))
                    return;

                // The null and same-value guard above has already run, so the changing
                // notification fires only for a real change or a reload.
                RaisePropertyChanging(CurrentProfilePropertyName);
                // The field is assigned before the simulator check, so a declined switch has to
                // put prevProfile back afterwards.
                currentProfile = value;

                // If sim is changed, then restart app
                if (prevProfile != null && value.Sim != prevProfile.Sim && !initialising)
                {
                    // Stays null unless the dialog callback has set it; any value other than true,
                    // including null when no answer has been set by the check below, counts as a
                    // refusal.
                    bool? result = null;
                    ConfirmDialog.Confirm(string.Format("In order to switch over to {0} mode, SimLauncherX needs to restart. Are you sure?", value.Sim.ToString()), (s, args) =>
                    {
                        result = args.DialogResult;
                    });
                    if(result != true)
                    {
                        // The rollback is queued on the UI dispatcher and raises the changed
                        // notification so controls bound to CurrentProfile show the previous
                        // selection again.
                        DispatcherHelper.UIDispatcher.InvokeAsync(delegate ()
                        {
                            currentProfile = prevProfile;
                            RaisePropertyChanged(CurrentProfilePropertyName);
                        });

                        return;
                    }

                    // Unsaved flight and flight plan edits are offered for saving or discarded
                    // before the restart.
                    HandleDirtyFlight();
                    HandleDirtyFlightPlan();

                    value.IsCurrent = true;
                    profileService.SaveProfiles();
                    // prevProfile.Sim is passed, so the files of the simulator being left are the
                    // ones saved.
                    profileService.SaveCurrentSimFiles(prevProfile.Sim);
                    profileService.CurrentProfile = value;

                    // Restart app with new settings
                    Process.Start(Application.ResourceAssembly.Location);
                    // A new instance is started from the application's assembly and this one shuts
                    // down; the return skips the final changed notification.
                    Application.Current.Shutdown();
                    return;
                }
                // Reload current profile
                else if (!initialising && !loadingProfiles)
                {
                    // Only a user change within the same simulator reaches the service;
                    // message-driven updates are only reflected in this property.
                    profileService.CurrentProfile = value;
                }
                
                RaisePropertyChanged(CurrentProfilePropertyName);
            }
        }

        /// <summary>
        /// The original default flight cannot be saved, so its edits are reverted after an alert;
        /// any other dirty flight prompts, and OnConfirmFlightSaveChanges acts on the answer.
        /// </summary>
        private void HandleDirtyFlight()
        {
            if (flightService == null)
                return;

            var flight = flightService.CurrentFlight;

            if(flight != null && flight.IsDirty)
            {
                if(flight.IsOriginalDefaultFlight)
                {
                    AlertDialog.Alert("Original default flight cannot be changed. Edits will be discarded.");

                    flight.Reload();
                }
                else
                {
                    ConfirmDialog.Confirm(string.Format("Flight '{0}' has unsaved changes. Do you want to save changes?", flightService.CurrentFlight.Title),
                        OnConfirmFlightSaveChanges);
                }
            }
        }

        /// <summary>
        /// Runs when the dialog closes, so the service and flight are checked again. True saves
        /// with Save(true) and alerts on failure; false or null reloads, discarding the edits.
        /// </summary>
        private void OnConfirmFlightSaveChanges(object sender, WindowClosedEventArgs e)
        {
            if (flightService == null || flightService.CurrentFlight == null)
                return;

            if (e.DialogResult == true)
            {
                if (!flightService.CurrentFlight.Save(true))
                    AlertDialog.Alert(string.Format("Unable to save flight {0}.\nPlease check the SimLauncherX.log file", flightService.CurrentFlight.Title));
            }
            else
                flightService.CurrentFlight.Reload();
        }

        /// <summary>
        /// Same pattern as HandleDirtyFlight for the current flight plan, with no default-plan
        /// case.
        /// </summary>
        private void HandleDirtyFlightPlan()
        {
            if (flightPlanService == null)
                return;

            var flightPlan = flightPlanService.CurrentFlightPlan;
            if (flightPlan != null && flightPlan.IsDirty)
            {
                ConfirmDialog.Confirm(string.Format("Flight plan '{0}' has unsaved changes. Do you want to save changes?", flightPlan.Title), OnConfirmFlightPlanSaveChanges);
            }
        }

        private void OnConfirmFlightPlanSaveChanges(object sender, WindowClosedEventArgs e)
        {
            if (flightPlanService == null)
                return;

            // Fetched again when the dialog closes, so the answer applies to whichever plan is
            // current then.
            var flightPlan = flightPlanService.CurrentFlightPlan;
            if (flightPlan == null)
                return;

            if (e.DialogResult == true)
            {
                if (!flightPlan.Save())
                    AlertDialog.Alert(string.Format("Unable to save flight plan {0}.\nPlease check the SimLauncherX.log file", flightPlan.Title));
            }
            else
                flightPlan.Reload();
        }

        #endregion
        #region Commands

        private RelayCommand deleteProfileCommand = null;

        /// <summary>
        /// Enabled only when the current profile's simulator has more than one profile: two FSX
        /// profiles enable it, a single one disables it.
        /// </summary>
        public RelayCommand DeleteProfileCommand
        {
            get { return deleteProfileCommand ?? (deleteProfileCommand = new RelayCommand(delegate ()
            {
                ConfirmDialog.Confirm(string.Format("Are you sure you want to delete the profile '{0}'?", currentProfile.Name), OnConfirmDeleteProfile);
            }
            , delegate () // CanExecute
            {
                return currentProfile != null &&
                    ((currentProfile.Sim == Simulator.FSX && profileService.FsxProfiles.Count > 1) ||
                    (currentProfile.Sim == Simulator.Prepar3D && profileService.P3dProfiles.Count > 1));
            })); }
        }

        /// <summary>
        /// Only an explicit true answer deletes; any other close keeps the profile.
        /// </summary>
        private void OnConfirmDeleteProfile(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
                profileService.DeleteCurrentProfile();
        }

        private RelayCommand duplicateProfileCommand = null;

        public RelayCommand DuplicateProfileCommand
        {
            get { return duplicateProfileCommand ?? (duplicateProfileCommand = new RelayCommand(delegate ()
            {
                // Passes null; which profile gets duplicated is decided inside the profile
                // service.
                profileService.DuplicateProfile(null);
            })); }
        }

        private RelayCommand renameProfileCommand = null;

        public RelayCommand RenameProfileCommand
        {
            get
            {
                return renameProfileCommand ?? (renameProfileCommand = new RelayCommand(delegate ()
                {
                    // The actual rename is done by whatever receives this message; here only this
                    // view model and the current profile are sent.
                    Messenger.Default.Send(new RenameProfileMessage(this, currentProfile));
                }));
            }
        }

        private RelayCommand copyProfileFilesCommand = null;

        public RelayCommand CopyProfileFilesCommand
        {
            get
            {
                return copyProfileFilesCommand ?? (copyProfileFilesCommand = new RelayCommand(delegate ()
                {
                    currentProfile.CopyFiles();
                }, delegate () // CanExecute
                {
                    // Needs SimConnect status Red and a current profile; a local profile then
                    // passes without a client, while a remote one also needs a connected client.
                    return simConnectService.Status == SimConnectStatuses.Red && currentProfile != null && 
                            (!currentProfile.IsRemote || new Func<bool>(() => { return client != null && client.Connected; })());
                }));
            }
        }

        private RelayCommand backupProfileFilesCommand = null;

        public RelayCommand BackupProfileFilesCommand
        {
            get
            {
                return backupProfileFilesCommand ?? (backupProfileFilesCommand = new RelayCommand(delegate ()
                {
                    currentProfile.BackupFiles();
                }, delegate () // CanExecute
                {
                    // Same local and remote rule as copying, but without the SimConnect status
                    // condition.
                    return currentProfile != null && (!currentProfile.IsRemote || new Func<bool>(() => { return client != null && client.Connected; })());
                }));
            }
        }

        private RelayCommand editProfileSettingsCommand = null;

        public RelayCommand EditProfileSettingsCommand
        {
            get
            {
                return editProfileSettingsCommand ?? (editProfileSettingsCommand = new RelayCommand(async delegate ()
                {
                    // Only a true result from the settings dialog resends the current profile as
                    // both old and new, so the message handler refreshes the property.
                    if (await profileService.EditProfileSettings())
                        Messenger.Default.Send(new ProfileChangedMessage(currentProfile, currentProfile));
                }));
            }
        }

        private RelayCommand reloadProfileCommand = null;

        public RelayCommand ReloadProfileCommand
        {
            get
            {
                return reloadProfileCommand ?? (reloadProfileCommand = new RelayCommand(delegate ()
                {
                    // Sending the same profile as old and new makes the handler reassign it with
                    // initialising true. That gets past the setter's same-value guard and raises
                    // notifications without writing to profileService.
                    Messenger.Default.Send(new ProfileChangedMessage(currentProfile, currentProfile));
                }, delegate () // CanExecute
                {
                    return currentProfile != null;
                }));
            }
        }

        private RelayCommand editSceneryCfgCommand = null;

        public RelayCommand EditSceneryCfgCommand
        {
            get
            {
                return editSceneryCfgCommand ?? (editSceneryCfgCommand = new RelayCommand(delegate ()
                {
                    profileService.EditSceneryCfg();
                }, delegate () // CanExecute
                {
                    // Scenery.cfg editing applies only to local profiles that have a SceneryCfg.
                    return profileService != null && currentProfile != null && !currentProfile.IsRemote && currentProfile.SceneryCfg != null;
                }));
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ProfilesViewModel class.
        /// </summary>
        public ProfilesViewModel(IProfileService profileService, IFlightService flightService, IFlightPlanService flightPlanService,
            ISimConnectService simConnectService)
        {
            this.profileService = profileService;
            this.flightService = flightService;
            this.flightPlanService = flightPlanService;
            this.simConnectService = simConnectService;

            // Reload profiles
            Messenger.Default.Register<ProfilesChangedMessage>(this, delegate (ProfilesChangedMessage message)
            {
                loadingProfiles = true;
                // Only profiles whose simulator is installed are listed; the flag around this
                // assignment stops CurrentProfile changes made meanwhile from being written back.
                Profiles = new ObservableCollection<Profile>(this.profileService.AllProfiles.Where(x => x.SimSettings.IsInstalled));
                loadingProfiles = false;
            });

            Messenger.Default.Register<ProfileChangedMessage>(this, delegate (ProfileChangedMessage message)
            {
                // With initialising set, a message can move CurrentProfile to another simulator
                // without the restart prompt and without calling the service.
                initialising = true;
                CurrentProfile = message.NewProfile;
                initialising = false;
            });

            Messenger.Default.Register<SocketClientChangedMessage>(this, delegate (SocketClientChangedMessage message)
            {
                // May replace or clear the client; the copy and backup checks read this field each
                // time they run.
                client = message.Client;
            });
        }

        #endregion

        /// <summary>
        /// Does nothing when no profile service was supplied.
        /// </summary>
        public void SaveProfiles()
        {
            if (profileService != null)
                profileService.SaveProfiles();
        }
    }
}
