/*
 * Keeps the simulator profiles of the launcher: it loads the FSX and Prepar3D settings, reads the
 * profiles from an XML file under the user's Documents folder, and chooses and switches the
 * current profile. SetProfiles is the entry point: it loads both settings objects, may force the
 * settings dialog, then calls LoadProfiles, which fills allProfiles and calls the parameterless
 * UpdateProfiles to add default profiles, pick a profile, wait for its machine and set
 * CurrentProfile. The static settings fields and the static SimPath and SimYear values are shared
 * by every instance, and most members dereference the settings without null checks, so SetProfiles
 * has to finish first. Other parts of the application reach the service through MvvmLight
 * Messenger messages registered in the constructor, and they learn of results through the
 * ProfileChanged and Busy messages it sends back. After almost every change, the whole profile
 * list is written back to the same XML file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.Views;
using DorneZa.Utilities;
using Microsoft.Win32;
using NLog;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// Each instance registers its messenger handlers in its constructor, so each instance answers
    /// current-profile requests and records flight changes.
    /// </summary>
    public class ProfileService : ServiceBase, IProfileService
    {
        #region Members

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Full key paths including the hive, in the form Registry.GetValue expects; of these three
        /// keys, only Prepar3DV2RegistrySubKey is read in this class.
        /// </summary>
        public const string FsxRegistrySubKey = @"HKEY_CURRENT_USER\Software\Microsoft\Microsoft Games\Flight Simulator\10.0";
        public const string Prepar3DRegistrySubKey = @"HKEY_CURRENT_USER\Software\LockheedMartin\Prepar3D";
        public const string Prepar3DV2RegistrySubKey = @"HKEY_CURRENT_USER\Software\Lockheed Martin\Prepar3D v2";

        /// <summary>
        /// Null until the first profile switch; SetCurrentProfileAsync is the only code here that
        /// replaces it.
        /// </summary>
        private Profile currentProfile;

        /// <summary>
        /// Copied from the current profile in SetCurrentProfileAsync; they keep their last values
        /// when the profile becomes null, and stay empty and 0 until a profile is set.
        /// </summary>
        public static string SimPath = string.Empty;
        public static int SimYear = 0;

        public const string FsxSettingsPropertyName = "FsxSettings";
        /// <summary>
        /// Both settings fields stay null until SetProfiles has awaited SimSettings.CreateAsync;
        /// UpdateProfiles(Simulator) and SaveCurrentSimFiles check for null, but most other members
        /// do not.
        /// </summary>
        private static SimSettings fsxSettings = null;

        public const string P3dSettingsPropertyName = "P3dSettings";
        private static SimSettings p3dSettings = null;

        /// <summary>
        /// Created on first use and then reused by later calls, so the same window object is shown
        /// again each time.
        /// </summary>
        private SimSettingsDialog simSettingsDialog;

        private ProfileSettingsDialog profileSettingsDialog;
        /// <summary>
        /// Unlike the two dialogs above, EditSceneryCfg creates a new window on every call.
        /// </summary>
        private SceneryCfgDialog sceneryCfgDialog;

        public const string FsxProfilesPropertyName = "FsxProfiles";
        /// <summary>
        /// The per-sim lists are rebuilt from allProfiles and sorted by name in UpdateProfiles and
        /// DuplicateProfile; DeleteCurrentProfile removes items from them in place.
        /// </summary>
        private ObservableCollection<Profile> fsxProfiles;

        public const string P3dProfilesPropertyName = "P3dProfiles";
        private ObservableCollection<Profile> p3dProfiles;

        public const string AllProfilesPropertyName = "AllProfiles";
        /// <summary>
        /// This is the list that SaveProfiles writes; LoadProfiles clears it and fills it again
        /// from the file.
        /// </summary>
        private ObservableCollection<Profile> allProfiles = new ObservableCollection<Profile>();

        #endregion


        #region Constructor

        /// <summary>
        /// Registration uses this instance as recipient, so the handlers call the members of this
        /// particular service.
        /// </summary>
        public ProfileService()
        {
            Messenger.Default.Register<RequestCurrentProfileMessage>(this, message =>
            {
                // The requester's callback gets the profile as it is now, which is null before the
                // first switch.
                message.Action(currentProfile);
            });

            Messenger.Default.Register<FlightChangedMessage>(this, message =>
            {
                // With no current profile, the change is dropped; otherwise the whole profile file
                // is rewritten at once to keep the last used flight.
                if (currentProfile != null)
                {
                    currentProfile.LastUsedFlight = message.NewFlight.FileName;
                    SaveProfiles();
                }
            });

            Messenger.Default.Register<FlightPlanChangedMessage>(this, message =>
            {
                // A null new flight plan is ignored as well, so clearing the plan leaves the last
                // stored file name in place.
                if (currentProfile != null && message.NewFlightPlan != null)
                {
                    currentProfile.LastUsedFlightPlan = message.NewFlightPlan.FileName;
                    SaveProfiles();
                }
            });

            // Opens the modal scenery.cfg editor for the current profile; it does nothing when
            // there is none.
            Messenger.Default.Register<EditSceneryCfgMessage>(this, _ => EditSceneryCfg());
        }

        /// <summary>
        /// Startup sequence that returns false when the user cancels the forced settings dialog or
        /// when loading or choosing a profile fails, and otherwise returns the result of
        /// LoadProfiles.
        /// </summary>
        public async Task<bool> SetProfiles()
        {
            logger.Trace("Loading simulator settings");
            fsxSettings = await SimSettings.CreateAsync(Simulator.FSX);
            p3dSettings = await SimSettings.CreateAsync(Simulator.Prepar3D);

            // && binds tighter than ||, so the dialog opens in three cases: neither sim installed,
            // installed FSX with errors, or installed Prepar3D with errors. For example, FSX
            // installed without errors and Prepar3D not installed skips the dialog.
            if (!fsxSettings.IsInstalled && !p3dSettings.IsInstalled || fsxSettings.IsInstalled && fsxSettings.HasErrors || p3dSettings.IsInstalled && p3dSettings.HasErrors)
            {
                if (!await EditSimSettings(true))
                {
                    return false;
                }
            }
            LogSimSettings();

            return await LoadProfiles();
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and returns the given empty
        /// default when AppPath is missing; IsNullOrWhiteSpace turns both cases into false.
        /// </summary>
        public static bool Prepar3DV2Installed()
        {
            var path = (string)Registry.GetValue(Prepar3DV2RegistrySubKey, "AppPath", string.Empty);
            
            return !string.IsNullOrWhiteSpace(path);
        }
        #endregion


        #region Properties        

        /// <summary>
        /// Setting the property does not switch at once: it queues SetCurrentProfileAsync on the UI
        /// dispatcher and returns, so the getter can still return the old profile right afterwards.
        /// </summary>
        public Profile CurrentProfile
        {
            get { return currentProfile; }
            set
            {
                // A different object with the same Sim and Name counts as the same profile, so
                // assigning a clone of the current "Default" FSX profile is ignored.
                if (value == currentProfile || value != null && currentProfile != null && value.Sim == currentProfile.Sim && value.Name == currentProfile.Name)
                {
                    return;
                }
                // The dispatcher operation is not awaited, so callers cannot see when the switch
                // has finished or whether it threw.
                DispatcherHelper.UIDispatcher.InvokeAsync(async () =>
                {
                    await SetCurrentProfileAsync(value);
                });
            }
        }

        /// <summary>
        /// Switch order: announce ProfileChanging, retire the old profile and offer to save its
        /// unsaved scenery.cfg, install the new profile, load its scenery.cfg the first time, open
        /// the settings dialog on errors, persist the file, publish SimPath and SimYear, then
        /// broadcast ProfileChanged framed by busy messages.
        /// </summary>
        public async Task SetCurrentProfileAsync(Profile newProfile)
        {
            logger.Trace("Changing current profile to: {0}", newProfile == null ? "null" : newProfile.Name);

            Messenger.Default.Send(new ProfileChangingMessage());

            if (currentProfile != null)
            {
                currentProfile.IsCurrent = false;
                // Remote profiles are never asked about unsaved scenery.cfg changes here.
                if (!currentProfile.IsRemote && currentProfile.SceneryCfg != null && currentProfile.SceneryCfg.IsDirty)
                {
                    // The confirm callback may run after currentProfile has been replaced below,
                    // so it saves or reloads the scenery.cfg of the profile captured here.
                    Profile oldProfile = currentProfile;
                    ConfirmDialog.Confirm(
                        $"Scenery.cfg file '{oldProfile.SceneryCfgFile}' has unsaved changes. Do you want to save changes?",
                        async (s, e) =>
                        {
                            if (e.DialogResult == true)
                            {
                                oldProfile.SceneryCfg.Save();
                            }
                            else
                            {
                                await oldProfile.ReloadSceneryCfg();
                            }
                        });
                }
            }

            currentProfile = newProfile;

            if (currentProfile != null)
            {
                currentProfile.IsCurrent = true;

                // The scenery.cfg is read only once per profile instance, because later switches
                // find SceneryCfg already set; remote profiles never load it here.
                if ((currentProfile.SceneryCfg == null) && !currentProfile.IsRemote)
                {
                    logger.Trace("Loading scenery.cfg file: {0}", currentProfile.SceneryCfgFile);
                    currentProfile.SceneryCfg = await currentProfile.GetSceneryCfgFileAsync();
                    currentProfile.Validate();
                }

                // EditProfileSettings works on currentProfile, which already refers to the new
                // profile at this point.
                if (currentProfile.HasErrors)
                {
                    await EditProfileSettings();
                }
            }
            // The IsCurrent flags are saved with the file, and that is how the next LoadProfiles
            // run finds this profile again through IsCurrent.
            SaveProfiles();

            logger.Info("Profile changed to: {0}", currentProfile == null ? "none" : currentProfile.Name);
            if (currentProfile != null)
            {
                currentProfile.Log();
                SimPath = currentProfile.SimPath;
                SimYear = currentProfile.SimYear;
            }
            if (newProfile != null)
            {
                // Only the new profile's settings get IsCurrentSim set; nothing here sets it back
                // to false on the old profile's settings.
                newProfile.SimSettings.IsCurrentSim = true;
            }

            Messenger.Default.Send(new BusyChangedMessage(this, true, "Changing profile...", true));
            // The message carries the current profile in both of its arguments.
            Messenger.Default.Send(new ProfileChangedMessage(currentProfile, currentProfile));
            Messenger.Default.Send(new BusyChangedMessage(this, false));
        }

        /// <summary>
        /// Assigning the same reference does nothing; a new value replaces the shared field, and
        /// CleanUp is called on it when it is Initialized. No change notification is raised, since
        /// the property is static.
        /// </summary>
        public static SimSettings FsxSettings
        {
            get
            {
                return fsxSettings;
            }
            set
            {
                if (fsxSettings == value)
                {
                    return;
                }

                fsxSettings = value;
                // The cleanup runs on the new settings object, not on the one it replaces.
                if (fsxSettings.Initialized)
                {
                    fsxSettings.CleanUp();
                }
            }
        }

        /// <summary>
        /// Same rules as FsxSettings, applied to the Prepar3D settings.
        /// </summary>
        public static SimSettings P3dSettings
        {
            get
            {
                return p3dSettings;
            }
            set
            {
                if (p3dSettings == value)
                {
                    return;
                }

                p3dSettings = value;
                if (p3dSettings.Initialized)
                {
                    p3dSettings.CleanUp();
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanging before the swap and PropertyChanged after it, so bound views
        /// pick up the newly sorted list.
        /// </summary>
        public ObservableCollection<Profile> FsxProfiles
        {
            get
            {
                return fsxProfiles;
            }
            set
            {
                if (fsxProfiles == value)
                {
                    return;
                }

                RaisePropertyChanging(FsxProfilesPropertyName);
                fsxProfiles = value;
                RaisePropertyChanged(FsxProfilesPropertyName);
            }
        }

        /// <summary>
        /// Assigning the same reference is ignored; otherwise only the field is replaced.
        /// </summary>
        public ObservableCollection<Profile> P3dProfiles
        {
            get
            {
                return p3dProfiles;
            }
            set
            {
                if (p3dProfiles == value)
                {
                    return;
                }

                p3dProfiles = value;
            }
        }

        /// <summary>
        /// Assigning through this setter notifies bindings; code that writes the allProfiles field
        /// directly raises no notification.
        /// </summary>
        public ObservableCollection<Profile> AllProfiles
        {
            get
            {
                return allProfiles;
            }
            set
            {
                if (allProfiles == value)
                {
                    return;
                }

                RaisePropertyChanging(AllProfilesPropertyName);
                allProfiles = value;
                RaisePropertyChanged(AllProfilesPropertyName);
            }
        }
        #endregion


        #region Methods
        /// <summary>
        /// The dialog edits clones, so cancelling leaves the shared settings unchanged. On OK the
        /// clones replace the settings, which are saved and logged, and every profile is refreshed
        /// and validated. Returns true on OK and false on cancel.
        /// </summary>
        public async Task<bool> EditSimSettings(bool startup = false)
        {
            logger.Trace("Editing sim settings");
            if (simSettingsDialog == null)
            {
                simSettingsDialog = new SimSettingsDialog { SizeToContent = true };
            }

            // Each call gives the dialog fresh clones, so edits from an earlier cancelled session
            // do not remain.
            simSettingsDialog.Vm.FsxSettings = fsxSettings.Clone();
            simSettingsDialog.Vm.P3dSettings = p3dSettings.Clone();
            simSettingsDialog.Vm.SimSettingsDialog = simSettingsDialog;

            // When called from SetProfiles at startup there may be no initialized main window yet,
            // so the dialog is centered on the screen instead of on an owner.
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsInitialized)
            {
                simSettingsDialog.Owner = Application.Current.MainWindow;
                simSettingsDialog.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
            {
                simSettingsDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            // Awaiting the dispatcher operation waits until the modal ShowDialog call returns, so
            // DialogResult is already final when it is read on the next line.
            await DispatcherHelper.UIDispatcher.InvokeAsync(() => simSettingsDialog.ShowDialog());
            if (simSettingsDialog.DialogResult == true)
            {
                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Processing simulator settings", 7));
                logger.Trace("sim settings set");
                FsxSettings = simSettingsDialog.Vm.FsxSettings;
                P3dSettings = simSettingsDialog.Vm.P3dSettings;

                logger.Trace("Saving sim settings");
                SaveSimSettings();

                LogSimSettings();

                // Iterates a copy of the list; each profile picks up the new settings and then has
                // its validation run again.
                allProfiles.ToList().ForEach(x =>
                {
                    x.UpdateSimSettings();
                    x.Validate();
                });

                // A restart is needed when profiles exist but a sim now marked installed has none;
                // for example, only FSX profiles exist and Prepar3D was just added. On the next
                // start UpdateProfiles creates its default profile. With an empty list, as at
                // startup, nothing restarts.
                if (allProfiles.Any() && (fsxSettings.IsInstalled && allProfiles.FirstOrDefault(x => x.Sim == Simulator.FSX) == null
                    || p3dSettings.IsInstalled && allProfiles.FirstOrDefault(x => x.Sim == Simulator.Prepar3D) == null))
                {
                    AlertDialog.Alert("SimLauncherX needs to restart");
                    // Starts a new process from the application's own assembly location, then
                    // shuts down the current one.
                    Process.Start(Application.ResourceAssembly.Location);
                    Application.Current.Shutdown();
                }

                // At startup no profile has been chosen yet, so the broadcast is sent only for
                // later edits.
                if (!startup)
                {
                    Messenger.Default.Send(new ProfileChangedMessage(currentProfile, currentProfile));
                }

                return true;
            }
            logger.Trace("Cancelled out of sim settings");
            // SetProfiles turns this false result into a failed start.
            if (startup)
            {
                AlertDialog.Alert("SimLauncherX cannot start with invalid simulator setting and will now close.");
            }
            return false;
        }

        /// <summary>
        /// Both settings objects are written; a null field throws here.
        /// </summary>
        public void SaveSimSettings()
        {
            fsxSettings.Save();
            p3dSettings.Save();
        }

        public void LogSimSettings()
        {
            fsxSettings.Log();
            p3dSettings.Log();
        }

        /// <summary>
        /// Chooses and prepares the startup profile. It adds missing default profiles, rebuilds the
        /// per-sim lists, picks the profile, makes sure its sim machine is reachable (with an
        /// optional wake-up and a wait of up to five minutes), cleans up settings, checks for
        /// changed sim files and sets CurrentProfile. It returns false when the machine stays
        /// offline or when no profile exists.
        /// </summary>
        private async Task<bool> UpdateProfiles()
        {
            Messenger.Default.Send(new BusyChangedMessage(this, true, "Updating profiles ...", true));
            // One default profile is added for each installed sim that has none; on a first run
            // with no profiles file and both sims installed, two defaults are created.
            if (fsxSettings.IsInstalled && allProfiles.FirstOrDefault(x => x.Sim == Simulator.FSX) == null)
            {
                logger.Trace("Adding default FSX profile");
                Profile newProfile = new Profile(Simulator.FSX);
                allProfiles.Add(newProfile);
            }
            if (p3dSettings.IsInstalled && allProfiles.FirstOrDefault(x => x.Sim == Simulator.Prepar3D) == null)
            {
                logger.Trace("Adding default Prepar3D profile");
                Profile newProfile = new Profile(Simulator.Prepar3D);
                allProfiles.Add(newProfile);
            }
            SaveProfiles();

            // Both per-sim lists are sorted by name and used below as fallbacks and by the
            // file-change checks.
            FsxProfiles = new ObservableCollection<Profile>(allProfiles.Where(x => x.Sim == Simulator.FSX).OrderBy(x => x.Name));
            P3dProfiles = new ObservableCollection<Profile>(allProfiles.Where(x => x.Sim == Simulator.Prepar3D).OrderBy(x => x.Name));

            // With a sim argument, the choice is that sim's profile flagged IsCurrent, or else its
            // first profile in file order; with no argument it is any IsCurrent profile, or else
            // the first one. For example, with argument Prepar3D and profiles A (FSX, current), B
            // (Prepar3D), C (Prepar3D), B is chosen.
            if (App.SimArgument == Simulator.FSX)
            {
                logger.Trace("command line argument set to FSX");
                cp = allProfiles.FirstOrDefault(x => x.Sim == Simulator.FSX && x.IsCurrent) ?? allProfiles.FirstOrDefault(x => x.Sim == Simulator.FSX);
            }
            else if (App.SimArgument == Simulator.Prepar3D)
            {
                logger.Trace("command line argument set to Prepar3D");
                cp = allProfiles.FirstOrDefault(x => x.Sim == Simulator.Prepar3D && x.IsCurrent) ?? allProfiles.FirstOrDefault(x => x.Sim == Simulator.Prepar3D);
            }
            else
            {
                logger.Trace("No command line argument");
                cp = allProfiles.FirstOrDefault(x => x.IsCurrent) ?? allProfiles.FirstOrDefault();
            }

            if (cp != null)
            {
                // When the chosen profile belongs to a sim that is not installed, the first
                // profile by name of the other sim is used instead.
                if (cp.Sim == Simulator.FSX && !fsxSettings.IsInstalled)
                {
                    cp = p3dProfiles.First();
                    logger.Trace("Current profile set to first Prepar3D profile");
                }
                else if (cp.Sim == Simulator.Prepar3D && !p3dSettings.IsInstalled)
                {
                    cp = fsxProfiles.First();
                    logger.Trace("Current profile set to first FSX profile");
                }

                // All IsCurrent flags are cleared here; the CurrentProfile switch below sets the
                // flag again on the chosen profile only.
                foreach (Profile profile in allProfiles)
                {
                    profile.IsCurrent = false;
                    profile.UpdateSimSettings();
                }

                // IsConnected is awaited on the sim path string itself, so the check is against
                // the path of the chosen profile.
                if (!await cp.SimPath.IsConnected())
                {
                    logger.Trace("{0} machine offline", cp.Sim.ToString());
                    // The TaskCompletionSource turns the callback-based confirm dialog into
                    // something this method can await; it completes when the dialog closes.
                    var confirmClosed = new TaskCompletionSource<bool>();
                    ConfirmDialog.Confirm($"Not connected to {cp.Sim.ToString()} machine.\nDo you want to start {cp.Sim.ToString()} machine?", (s, e) =>
                    {
                        OnConfirmStartSimMachine(s, e);
                        confirmClosed.TrySetResult(e.DialogResult == true);
                    });
                    await confirmClosed.Task;

                    // The confirm callback sets startSimMachineConfirmed; the flag is read once
                    // the dialog has closed, so this branch is taken when the user answered Yes.
                    if (startSimMachineConfirmed)
                    {
                        // The wake-up is sent to the server MAC address stored in the chosen
                        // profile's sim settings.
                        WOLClass wol = new WOLClass();
                        wol.WakeUp(cp.SimSettings.ServerMacAddress);
                        logger.Trace("Wake up call sent to {0} ({1})", cp.SimSettings.Server, cp.SimSettings.ServerIpAddress);
                        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", $"Wake up call sent to {cp.Sim.ToString()} machine. Waiting for {cp.Sim.ToString()} machine to come online (max. 5 minutes)", 300));

                        // The loop keeps polling while less than five minutes have passed since
                        // now and the path is still not connected. For example, a machine that
                        // answers after 40 seconds ends the loop after about 40 polls.
                        DateTime now = DateTime.Now;
                        await Task.Run(async () =>
                        {
                            while (DateTime.Now.AddMinutes(-5) < now && !await cp.SimPath.IsConnected())
                            {
                                // The one-second blocking sleep runs on a thread-pool thread
                                // inside Task.Run, so the UI thread stays free during the wait.
                                System.Threading.Thread.Sleep(1000);
                            }
                        });

                        // Checked once more because the loop also ends on timeout, and only a
                        // connected path lets startup continue.
                        if (!await cp.SimPath.IsConnected())
                        {
                            Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", string.Empty, 3));
                            logger.Trace("5 minutes have passed and {0} machine is still offline", cp.Sim.ToString());
                            AlertDialog.Alert($"Please start the {cp.Sim.ToString()} machine manually and restart SimLauncherX once the {cp.Sim.ToString()} machine is online");
                            Messenger.Default.Send(new BusyChangedMessage(this, false));
                            return false;
                        }
                        Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", $"{cp.Sim.ToString()} machine is online", 3));
                    }
                    else
                    {
                        AlertDialog.Alert($"Please start the {cp.Sim.ToString()} machine manually and restart SimLauncherX once the {cp.Sim.ToString()} machine is online");
                        logger.Trace("No wake up call sent to {0}", cp.SimSettings.ServerIpAddress);
                        Messenger.Default.Send(new BusyChangedMessage(this, false));
                        return false;
                    }
                }
                logger.Trace("{0} machine on line", cp.Sim.ToString());

                // Local settings are always cleaned up; remote settings are cleaned up only for
                // the chosen sim. For example, with remote FSX settings and a Prepar3D profile
                // chosen, only the Prepar3D settings are cleaned up.
                if (!fsxSettings.IsRemote || cp.Sim == Simulator.FSX)
                {
                    fsxSettings.CleanUp();
                }
                if (!p3dSettings.IsRemote || cp.Sim == Simulator.Prepar3D)
                {
                    p3dSettings.CleanUp();
                }

                // UpdateOtherSettings runs only on profiles whose sim settings are Initialized.
                foreach (Profile profile in allProfiles)
                {
                    if (profile.SimSettings.Initialized)
                    {
                        profile.UpdateOtherSettings();
                    }
                }
                // File-change detection runs only for the sim of the chosen profile.
                UpdateProfiles(cp.Sim);
                logger.Trace("Profiles updated");

                // The setter only queues the switch, so true is returned before
                // SetCurrentProfileAsync has finished.
                CurrentProfile = cp;
                Messenger.Default.Send(new BusyChangedMessage(this, false));
                return true;
            }
            logger.Error("Current profile is null");
            Messenger.Default.Send(new BusyChangedMessage(this, false));
            return false;
        }

        /// <summary>
        /// Compares the sim's live scenery.cfg, dll.xml and exe.xml against copies kept under
        /// Documents\SimLauncherX. For each file that differs, it offers to merge it into the
        /// profiles that use their own file, and then it refreshes the copies. A missing copy
        /// counts as different, so on a first run every existing sim file is treated as changed.
        /// </summary>
        private void UpdateProfiles(Simulator simulator)
        {
            string sim = simulator == Simulator.FSX ? "FSX" : "P3D";
            SimSettings settings = simulator == Simulator.FSX ? fsxSettings : p3dSettings;
            if (settings == null)
            {
                return;
            }
            IEnumerable<Profile> profiles = simulator == Simulator.FSX ? fsxProfiles : p3dProfiles;

            // First check if the user has changed the scenery.cfg or dll.xml int the FSX or P3D installation folder
            string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX");
            string tempCfgFile = Path.Combine(tempFolder, $"SimLauncherX.{sim}.scenery.cfg");
            string simSceneryCfgFile = Path.Combine(settings.SimSceneryCfgPath, "scenery.cfg");

            string tempDllFile = Path.Combine(tempFolder, $"SimLauncherX.{sim}.dll.xml");
            string simDll = Path.Combine(settings.SimCfgPath, "dll.xml");

            string tempExeFile = Path.Combine(tempFolder, $"SimLauncherX.{sim}.exe.xml");
            string simExe = Path.Combine(settings.SimCfgPath, "exe.xml");

            // A missing live file skips that check entirely, and nothing is copied for it later
            // either.
            if (File.Exists(simSceneryCfgFile) && !FilesAreEqual(tempCfgFile, simSceneryCfgFile))
            {
                logger.Trace("{0} scenery.cfg file has changed", sim);
                // Only profiles that point to a file other than the sim's own are offered the
                // update, compared without regard to case; profiles with a blank path are left
                // out.
                IEnumerable<Profile> p = profiles.Where(x => !string.IsNullOrWhiteSpace(x.SceneryCfgFile) && x.SceneryCfgFile.ToLower() != simSceneryCfgFile.ToLower());

                // p is a deferred LINQ query: Any runs it here, and the callback runs it again
                // when the user confirms.
                if (p.Any())
                {
                    ConfirmDialog.Confirm(
                        $"{sim} scenery.cfg file has changed, do you want to update the {sim} profiles?",
                        async (s, e) =>
                        {
                            if (e.DialogResult == true)
                            {
                                // The source layers come from a SceneryCfgFile built for a new
                                // Profile of this sim, and they are merged into each profile
                                // selected in p.
                                await UpdateProfiles(new SceneryCfgFile(new Profile(simulator)), p);
                            }
                        });
                }
            }

            if (File.Exists(simDll) && !FilesAreEqual(tempDllFile, simDll))
            {
                logger.Trace("{0} dll.xml file has changed", sim);
                // Same selection rule as for scenery.cfg, applied to each profile's DllXml path.
                IEnumerable<Profile> p = profiles.Where(x => !string.IsNullOrWhiteSpace(x.DllXml) && x.DllXml.ToLower() != simDll.ToLower());

                if (p.Any())
                {
                    ConfirmDialog.Confirm(
                        $"{sim} dll.xml file has changed, do you want to update the {sim} profiles?",
                        (s, e) =>
                        {
                            if (e.DialogResult == true)
                            {
                                UpdateProfiles(new DllExeFile(new Profile(simulator), true), p);
                            }
                        });
                }
            }

            if (File.Exists(simExe) && !FilesAreEqual(tempExeFile, simExe))
            {
                logger.Trace("{0} exe.xml file has changed", sim);
                IEnumerable<Profile> p = profiles.Where(x => !string.IsNullOrWhiteSpace(x.ExeXml) && x.ExeXml.ToLower() != simExe.ToLower());

                if (p.Any())
                {
                    ConfirmDialog.Confirm(
                        $"{sim} exe.xml file has changed, do you want to update the {sim} profiles?",
                        (s, e) =>
                        {
                            if (e.DialogResult == true)
                            {
                                UpdateProfiles(new DllExeFile(new Profile(simulator), false), p);
                            }
                        });
                }
            }

            // The copies are refreshed whatever the user answers, so the same change is not
            // offered again on the next start.
            SaveCurrentSimFiles(simulator);
        }

        /// <summary>
        /// Each copy gets a name built from the sim tag, such as SimLauncherX.FSX.dll.xml, and is
        /// overwritten each time; null settings skip everything.
        /// </summary>
        public void SaveCurrentSimFiles(Simulator simulator)
        {
            var settings = simulator == Simulator.FSX ? fsxSettings : p3dSettings;
            if (settings != null)
            {
                string sim = simulator == Simulator.FSX ? "FSX" : "P3D";
                string tempFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX");

                FileCopyProtected(Path.Combine(settings.SimSceneryCfgPath, "scenery.cfg"),
                    Path.Combine(tempFolder, $"SimLauncherX.{sim}.scenery.cfg"), true);
                FileCopyProtected(Path.Combine(settings.SimCfgPath, "dll.xml"), Path.Combine(tempFolder, $"SimLauncherX.{sim}.dll.xml"), true);
                FileCopyProtected(Path.Combine(settings.SimCfgPath, "exe.xml"), Path.Combine(tempFolder, $"SimLauncherX.{sim}.exe.xml"), true);
            }
        }

        /// <summary>
        /// Copies only when both paths are non-blank and the source exists; with overwrite false,
        /// an existing target is kept. Any exception is logged at trace level and swallowed, so a
        /// failed copy does not stop the caller.
        /// </summary>
        private void FileCopyProtected(string path1, string path2, bool overwrite)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(path1) && !string.IsNullOrWhiteSpace(path2) && File.Exists(path1))
                {
                    if (overwrite || !File.Exists(path2))
                    {
                        File.Copy(path1, path2, overwrite);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Trace($"Unable to copy {path1} to {path2}", ex);
            }
        }

        /// <summary>
        /// The merge only adds: sim layers missing from a profile's scenery.cfg are added, and
        /// layers that are only in the profile are kept. The first exception stops the remaining
        /// profiles and is only logged.
        /// </summary>
        private async Task UpdateProfiles(SceneryCfgFile simSceneryCfgFile, IEnumerable<Profile> profiles)
        {
            if (simSceneryCfgFile != null)
            {
                try
                {
                    logger.Trace(string.Format("Updating scenery.cfg in {0} profiles", simSceneryCfgFile.Profile == null ? "unknown" : simSceneryCfgFile.Profile.Sim == Simulator.FSX ? "FSX" : "P3D"));

                    foreach (Profile profile in profiles)
                    {
                        SceneryCfgFile profileCfgFile = new SceneryCfgFile(profile);
                        if (profileCfgFile != null)
                        {
                            // LayerExists decides what counts as a duplicate, so layers already
                            // present are not added twice.
                            foreach (SceneryLayer layer in simSceneryCfgFile.SceneryLayers.Where(x => !profileCfgFile.LayerExists(x)))
                            {
                                await profileCfgFile.AddNewLayer(layer);
                            }
                            // The result is written to the path stored in the profile, with true
                            // passed as the second argument.
                            profileCfgFile.Save(profile.SceneryCfgFile, true);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Trace(string.Format("Unable to update scenery.cfg in {0} profiles", simSceneryCfgFile.Profile == null ? "unknown" : simSceneryCfgFile.Profile.Sim == Simulator.FSX ? "FSX" : "P3D"), ex);
                }
            }
        }

        /// <summary>
        /// The add-only merge for dll.xml or exe.xml entries; IsDllXml of the source selects which
        /// file is opened for each profile.
        /// </summary>
        private void UpdateProfiles(DllExeFile simDllExeFile, IEnumerable<Profile> profiles)
        {
            if (simDllExeFile != null)
            {
                bool isdll = simDllExeFile.IsDllXml;

                try
                {
                    logger.Trace(string.Format("Updating {0} in {1} profiles", isdll ? "dll.xml" : "exe.xml", simDllExeFile.Profile == null ? "unknown" : simDllExeFile.Profile.Sim == Simulator.FSX ? "FSX" : "P3D"));

                    foreach (Profile profile in profiles)
                    {
                        DllExeFile profileDllExeFile = new DllExeFile(profile, isdll);

                        if (profileDllExeFile != null)
                        {
                            // Only entries for which EntryExists is false are added to the
                            // profile's file.
                            foreach (DllExeEntry entry in simDllExeFile.Entries.Where(x => !profileDllExeFile.EntryExists(x)))
                            {
                                profileDllExeFile.AddNewEntry(entry);
                            }
                            profileDllExeFile.Save();
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Trace(string.Format("Unable to update {0} in {1} profiles", isdll ? "dll.xml" : "exe.xml", simDllExeFile.Profile == null ? "unknown" : simDllExeFile.Profile.Sim == Simulator.FSX ? "FSX" : "P3D"), ex);
                }
            }
        }

        /// <summary>
        /// Compares line by line with File.ReadLines, so line-ending style does not count as a
        /// difference; a missing file on either side returns false.
        /// </summary>
        private bool FilesAreEqual(string path1, string path2)
        {
            return File.Exists(path1) && File.Exists(path2) && File.ReadLines(path1).SequenceEqual(File.ReadLines(path2));
        }

        /// <summary>
        /// Instance flag written by the confirm callback; it keeps the last answer until the dialog
        /// is shown again.
        /// </summary>
        private bool startSimMachineConfirmed = false;
        private void OnConfirmStartSimMachine(object sender, WindowClosedEventArgs e)
        {
            startSimMachineConfirmed = e.DialogResult == true;
        }

        /// <summary>
        /// Holds the profile being chosen in the parameterless UpdateProfiles; DeleteCurrentProfile
        /// declares a local of the same name that hides it.
        /// </summary>
        private Profile cp;

        /// <summary>
        /// Reads the profiles file on a thread-pool thread. A missing file is not an error and
        /// leaves the list empty for UpdateProfiles to fill with defaults. A read or parse error
        /// returns false without calling UpdateProfiles.
        /// </summary>
        public async Task<bool> LoadProfiles()
        {
            bool result = true;
            Messenger.Default.Send(new BusyChangedMessage(this, true, "Loading profiles ...", true));
            await Task.Run(() =>
            {
                logger.Trace("Loading profiles");
                // Clearing first means profiles from an earlier load never remain next to the
                // newly read ones.
                allProfiles.Clear();
                Profile profile;
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX\\SimLauncherX.Profiles.xml");
                if (File.Exists(path))
                {
                    XmlReaderSettings settings = new XmlReaderSettings();
                    settings.IgnoreComments = true;
                    settings.IgnoreProcessingInstructions = true;
                    settings.IgnoreWhitespace = true;
                    settings.CloseInput = true;

                    try
                    {
                        using (XmlReader reader = XmlReader.Create(File.OpenRead(path), settings))
                        {
                            // Jumps to the root Profiles element; when there is none, the reader
                            // reaches EOF and the list stays empty.
                            reader.ReadToFollowing("Profiles");
                            while (!reader.EOF)
                            {
                                if (reader.NodeType == XmlNodeType.Element)
                                {
                                    switch (reader.Name)
                                    {
                                        case "Profile":
                                            // Each Profile element is handed to the Profile
                                            // constructor as its own subtree reader.
                                            profile = new Profile(reader.ReadSubtree());
                                            allProfiles.Add(profile);
                                            break;
                                        // Any other element, or any non-element node, moves the
                                        // reader on by one node so the loop keeps going.
                                        default:
                                            reader.Read();
                                            break;
                                    }
                                }
                                else
                                {
                                    reader.Read();
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        logger.Error($"Error reading SimLaucherX.profiles.xml", exc);
                        // Profiles read before the error stay in allProfiles, but the false result
                        // stops startup.
                        result = false;
                    }
                }
                else
                {
                    logger.Trace("SimLauncherX.Profiles.xml file not found");
                }
                logger.Info("Profiles loaded");
            });
            Messenger.Default.Send(new BusyChangedMessage(this, false));

            if (result)
            {
                result = await UpdateProfiles();
            }

            return result;
        }

        /// <summary>
        /// Gathers the profiles whose HasErrors is set and shows all their errors in one alert,
        /// with one line per error in the form name: error.
        /// </summary>
        private void AlertInvalidProfiles()
        {
            logger.Trace("Checking invalid profiles");
            List<Profile> invalids = new List<Profile>();
            foreach (Profile profile in allProfiles)
            {
                if (profile.HasErrors)
                {
                    invalids.Add(profile);
                }
            }

            if (invalids.Any())
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("The following profiles are invalid:\n\n");
                foreach (Profile profile in invalids)
                {
                    // Only a List<string> result adds error lines; any other return type adds
                    // nothing for that profile.
                    if (profile.GetErrors(null) is List<string>)
                    {
                        foreach (string error in (List<string>)profile.GetErrors(null))
                        {
                            sb.Append($"{profile.Name}: {error}\n\n");
                        }
                    }
                }
                sb.Append("Please correct them before proceeding any further");
                logger.Trace(sb.ToString());
                AlertDialog.Alert(sb.ToString());
            }
            else
            {
                logger.Trace("No invalid profiles found");
            }
        }

        /// <summary>
        /// Rewrites the whole file from allProfiles under a Profiles root; any exception, such as a
        /// missing folder, makes it return false instead of throwing.
        /// </summary>
        public bool SaveProfiles()
        {
            logger.Trace("Saving profiles");

            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true,
                NewLineOnAttributes = false,
                NewLineHandling = NewLineHandling.Replace,
                CloseOutput = true
            };

            try
            {
                // FileMode.Create truncates an existing file, and CloseOutput makes disposing the
                // writer close the FileStream as well.
                using (XmlWriter writer = XmlWriter.Create(new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX\\SimLauncherX.Profiles.xml"), FileMode.Create), settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("Profiles");

                    foreach (Profile profile in allProfiles)
                    {
                        profile.Save(writer);
                    }

                    writer.WriteEndElement();
                    writer.Flush();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Expects a current profile. It picks the next profile of the same sim as the new current
        /// one, removes the deleted profile from the per-sim list, rebuilds allProfiles without it
        /// and saves the file.
        /// </summary>
        public void DeleteCurrentProfile()
        {
            Profile cp = currentProfile;

            List<Profile> resulting = new List<Profile>();

            if (cp.Sim == Simulator.FSX)
            {
                resulting.AddRange(p3dProfiles);
                resulting.AddRange(fsxProfiles.Where(x => x != cp));

                int index = fsxProfiles.IndexOf(cp);
                // The next index wraps around: with three FSX profiles and the last one (index 2)
                // deleted, (2 + 1) % 3 = 0 selects the first.
                int nindex = (index + 1) % fsxProfiles.Count();

                CurrentProfile = fsxProfiles.ElementAt(nindex);

                fsxProfiles.RemoveAt(index);

                // The FSX branch sorts the new list by sim name and then by profile name.
                allProfiles = new ObservableCollection<Profile>(resulting.OrderBy(x => x.Sim.ToString()).ThenBy(x => x.Name));
            }
            else
            {
                resulting.AddRange(fsxProfiles);
                resulting.AddRange(p3dProfiles.Where(x => x != cp));

                int index = p3dProfiles.IndexOf(cp);
                int nindex = (index + 1) % p3dProfiles.Count();

                CurrentProfile = p3dProfiles.ElementAt(nindex);

                p3dProfiles.RemoveAt(index);

                // In this branch the list keeps the order in which it was built, with the FSX
                // profiles first and then the remaining Prepar3D ones.
                allProfiles = new ObservableCollection<Profile>(resulting);
            }

            SaveProfiles();

            Messenger.Default.Send(new ProfilesChangedMessage(this));
        }

        /// <summary>
        /// Returns false at once when there is no current profile. The dialog edits a clone; on OK
        /// the listed fields are copied back into the current profile, then its default flight is
        /// set and the file saved. On cancel the profile is validated again and its errors are
        /// reported.
        /// </summary>
        public async Task<bool> EditProfileSettings()
        {
            if (currentProfile == null)
            {
                return false;
            }

            if (profileSettingsDialog == null)
            {
                profileSettingsDialog = new ProfileSettingsDialog();
            }

            Window owner = null;
            WindowStartupLocation location;
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
            {
                owner = Application.Current.MainWindow;
                location = WindowStartupLocation.CenterOwner;
            }
            else
            {
                location = WindowStartupLocation.CenterScreen;
            }

            // Because the dialog gets a clone, cancelling leaves the current profile unchanged.
            profileSettingsDialog.Vm.CurrentProfile = await currentProfile.CloneAsync(string.Empty);
            profileSettingsDialog.Vm.ProfileSettingsDialog = profileSettingsDialog;

            profileSettingsDialog.Owner = owner;
            profileSettingsDialog.WindowStartupLocation = location;

            // The BusyPause messages wrap the blocking ShowDialog call.
            Messenger.Default.Send(new BusyPauseMessage(this, true));
            profileSettingsDialog.ShowDialog();
            Messenger.Default.Send(new BusyPauseMessage(this, false));

            if (profileSettingsDialog.DialogResult == true)
            {
                // Only the fields listed below are copied back from the edited clone; the name and
                // the sim stay as they were.
                Profile nProfile = profileSettingsDialog.Vm.CurrentProfile;

                currentProfile.FlightsPath = nProfile.FlightsPath;
                currentProfile.FlightPlansPath = nProfile.FlightPlansPath;

                currentProfile.SimCfgFile = nProfile.SimCfgFile;
                currentProfile.SceneryCfgFile = nProfile.SceneryCfgFile;
                currentProfile.DllXml = nProfile.DllXml;
                currentProfile.ExeXml = nProfile.ExeXml;
                currentProfile.GraphicsSettings = nProfile.GraphicsSettings;

                currentProfile.StartupProgram = nProfile.StartupProgram;
                currentProfile.StartupProgramAcceptsFlt = nProfile.StartupProgramAcceptsFlt;

                currentProfile.FtxRegion = nProfile.FtxRegion;
                currentProfile.FtxAutoDayNight = nProfile.FtxAutoDayNight;

                currentProfile.CheckForNewAircraft = nProfile.CheckForNewAircraft;

                currentProfile.ResetTextureMaxLoad = nProfile.ResetTextureMaxLoad;
                currentProfile.ResetLodRadius = nProfile.ResetLodRadius;

                currentProfile.ResetWindowedMode = nProfile.ResetWindowedMode;

                currentProfile.IfrOnlyFix = nProfile.IfrOnlyFix;

                currentProfile.AutoAddEzDokCamera = nProfile.AutoAddEzDokCamera;

                currentProfile.JoystickMode = nProfile.JoystickMode;

                // Runs after the paths are copied back, so the default flight is chosen with the
                // new settings.
                currentProfile.SetDefaultFlight();
                SaveProfiles();

                return true;
            }
            // After a cancel the profile is validated again; if errors remain, they are shown and
            // the profiles pane is activated.
            currentProfile.Validate();
            if (currentProfile.HasErrors)
            {
                AlertDialog.Alert($"Profile {currentProfile.Name} has errors:\n{currentProfile.GetAllErrors()}\nPlease correct errors or select valid profile");
                Messenger.Default.Send(new ActivatePaneMessage(this, PaneTypes.Profiles));
            }
            return false;
        }

        /// <summary>
        /// Unlike EditProfileSettings, the dialog edits the live current profile, so its changes
        /// are held in SceneryCfg until they are saved or reloaded.
        /// </summary>
        public void EditSceneryCfg()
        {
            if (currentProfile == null)
            {
                return;
            }

            sceneryCfgDialog = new SceneryCfgDialog();

            Window owner = null;
            WindowStartupLocation location;
            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
            {
                owner = Application.Current.MainWindow;
                location = WindowStartupLocation.CenterOwner;
            }
            else
            {
                location = WindowStartupLocation.CenterScreen;
            }

            sceneryCfgDialog.Owner = owner;
            sceneryCfgDialog.WindowStartupLocation = location;

            sceneryCfgDialog.Vm.CurrentProfile = currentProfile;
            sceneryCfgDialog.Vm.SceneryCfgDialog = sceneryCfgDialog;

            sceneryCfgDialog.ShowDialog();
            // != true covers both false and null, so closing the window without OK also leads to
            // the unsaved-changes prompt.
            if (sceneryCfgDialog.DialogResult != true && currentProfile.SceneryCfg.IsDirty)
            {
                ConfirmDialog.Confirm(
                    $"Scenery.cfg file '{currentProfile.SceneryCfgFile}' has unsaved changes. Do you want to save changes?",
                    async (s, e) =>
                    {
                        if (e.DialogResult == true)
                        {
                            currentProfile.SceneryCfg.Save();
                        }
                        else
                        {
                            await currentProfile.ReloadSceneryCfg();
                        }
                    });
            }
            // The profiles file is saved whatever was answered in the dialog.
            SaveProfiles();
        }

        /// <summary>
        /// Names the copy "&lt;name&gt; - Copy"; if that name is taken within the same sim, it
        /// tries "&lt;name&gt; - Copy (2)", "(3)" and so on. The name check uses case-sensitive
        /// Equals.
        /// </summary>
        public async Task DuplicateProfile(string sceneryCfgFile = null)
        {
            string nname = $"{currentProfile.Name} - Copy";
            string name = nname;

            // i starts at 1 and is increased before use, so the first numbered suffix is (2).
            int i = 1;
            bool b;

            if (currentProfile.Sim == Simulator.FSX)
            {
                b = fsxProfiles.FirstOrDefault(p => p.Name.Equals(name)) != null;
                while (b)
                {
                    i++;
                    name = $"{nname} ({i.ToString()})";
                    b = fsxProfiles.FirstOrDefault(p => p.Name.Equals(name)) != null;
                }
            }
            else
            {
                b = p3dProfiles.FirstOrDefault(p => p.Name.Equals(name)) != null;
                while (b)
                {
                    i++;
                    name = $"{nname} ({i.ToString()})";
                    b = p3dProfiles.FirstOrDefault(p => p.Name.Equals(name)) != null;
                }
            }
            nname = name;

            // The clone gets the new name, the optional scenery.cfg path and true as its third
            // argument.
            Profile dProfile = await currentProfile.CloneAsync(nname, sceneryCfgFile, true);
            allProfiles.Add(dProfile);
            // AllProfiles is replaced through the setter so bindings see the list sorted by sim
            // name and then by profile name.
            AllProfiles = new ObservableCollection<Profile>(allProfiles.OrderBy(x => x.Sim.ToString()).ThenBy(x => x.Name));
            if (currentProfile.Sim == Simulator.FSX)
            {
                // The rebuilt per-sim list leaves out profiles whose SimPath is null.
                FsxProfiles = new ObservableCollection<Profile>(allProfiles.Where(x => x.Sim == Simulator.FSX && x.SimPath != null).OrderBy(x => x.Name));
            }
            else
            {
                P3dProfiles = new ObservableCollection<Profile>(allProfiles.Where(x => x.Sim == Simulator.Prepar3D && x.SimPath != null).OrderBy(x => x.Name));
            }
            // The switch is only queued here; SaveProfiles runs at once, and
            // SetCurrentProfileAsync saves again when it runs.
            CurrentProfile = dProfile;
            SaveProfiles();
            Messenger.Default.Send(new ProfilesChangedMessage(this));
        }

        #endregion
    }
}
