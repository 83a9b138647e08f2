/*
 * Backs the profile settings dialog by holding one editable Profile and exposing commands that the
 * dialog's controls bind to. Setting CurrentProfile also picks the matching FtxRegion from the
 * profile's own list, and that selection is written back into the profile. The commands clear file
 * references, pick files or folders through a Windows shell dialog, open the simulator config in
 * an editor, reload the profile from the service, and close the dialog with a true result.
 * SelectFileCommand gets its owner window handle through a messenger request, and SaveCommand
 * needs the view to have assigned ProfileSettingsDialog first.
 */
using Microsoft.WindowsAPICodePack.Dialogs;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;
using System;
using System.IO;
using System.Linq;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class ProfileSettingsDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Keeps the service for EditSceneryCfgCommand and UndoCommand; the profile being edited is
        /// supplied later through CurrentProfile.
        /// </summary>
        public ProfileSettingsDialogViewModel(IProfileService profileService)
            : base()
        {
            this.profileService = profileService;
        }

        /// <summary>
        /// Passed to RaisePropertyChanging and RaisePropertyChanged, so it has to match the
        /// property name exactly.
        /// </summary>
        public const string CurrentProfilePropertyName = "CurrentProfile";
        
        public const string FtxRegionPropertyName = "FtxRegion";
        
        public Profile CurrentProfile
        {
            get
            {
                return this.currentProfile;
            }

            set
            {
                // There is no equality check here, so assigning the same profile again still
                // raises both events and recomputes the region.
                RaisePropertyChanging(CurrentProfilePropertyName);

                // The field is assigned before FtxRegion is set, so the FtxRegion setter writes
                // the selection back into the new profile and not the old one.
                this.currentProfile = value;
                // Looks up, by Region value, the entry in the profile's own FtxRegions list that
                // matches its current FtxRegion, so the selected item is an object from that list.
                // If nothing matches, FirstOrDefault returns null, and the FtxRegion setter then
                // leaves the profile's region as it was.
                this.FtxRegion = currentProfile.FtxRegions.FirstOrDefault(x => x.Region == currentProfile.FtxRegion.Region);
                RaisePropertyChanged(CurrentProfilePropertyName);
            }
        }
        
        public FtxRegion FtxRegion
        {
            get
            {
                return this.ftxRegion;
            }

            set
            {
                // Returns early when == reports the same value, so setting the current selection
                // again raises no events and does not write to the profile.
                if (this.ftxRegion == value)
                {
                    return;
                }

                RaisePropertyChanging(FtxRegionPropertyName);
                this.ftxRegion = value;
                // A null selection, or one made before any profile is loaded, changes only this
                // view model's field and leaves the profile untouched.
                if (this.ftxRegion != null && this.currentProfile != null)
                    this.currentProfile.FtxRegion = this.ftxRegion;
                RaisePropertyChanged(FtxRegionPropertyName);
            }
        }

        /// <summary>
        /// The profile being edited; commands read and write it directly.
        /// </summary>
        private Profile currentProfile;
        
        private IProfileService profileService;

        /// <summary>
        /// Backing field for FtxRegion; it can hold null even when the profile still has a region.
        /// </summary>
        private FtxRegion ftxRegion;

        private RelayCommand deleteDllXmlCommand;

        public RelayCommand DeleteDllXmlCommand
        {
            get
            {
                // Each command is created on first access and then cached, so every binding gets
                // the same instance.
                return deleteDllXmlCommand
                    ?? (deleteDllXmlCommand = new RelayCommand(
                    () =>
                    {
                        // Clearing to an empty string makes the predicate below return false, so
                        // the command disables itself after it runs.
                        this.CurrentProfile.DllXml = string.Empty;
                    },
                    () =>
                    {
                        return this.CurrentProfile != null && !string.IsNullOrWhiteSpace(this.CurrentProfile.DllXml);
                    }));
            }
        }

        private RelayCommand deleteExeXmlCommand;

        public RelayCommand DeleteExeXmlCommand
        {
            get
            {
                return deleteExeXmlCommand
                    ?? (deleteExeXmlCommand = new RelayCommand(
                    () =>
                    {
                        // Same pattern as DllXml: it is enabled only while ExeXml holds
                        // non-whitespace text, and running it sets the text to empty.
                        this.CurrentProfile.ExeXml = string.Empty;
                    },
                    () =>
                    {
                        return this.CurrentProfile != null && !string.IsNullOrWhiteSpace(this.CurrentProfile.ExeXml);
                    }));
            }
        }

        private RelayCommand deleteGraphicsSettingsCommand;

        public RelayCommand DeleteGraphicsSettingsCommand
        {
            get
            {
                return deleteGraphicsSettingsCommand
                    ?? (deleteGraphicsSettingsCommand = new RelayCommand(
                    () =>
                    {
                        // Clears the graphics settings path; the predicate then reports false
                        // until a new file is chosen.
                        this.CurrentProfile.GraphicsSettings = string.Empty;
                    },
                    () =>
                    {
                        return this.CurrentProfile != null && !string.IsNullOrWhiteSpace(this.CurrentProfile.GraphicsSettings);
                    }));
            }
        }

        private RelayCommand<string> selectFileCommand;

        public RelayCommand<string> SelectFileCommand
        {
            get
            {
                // The string parameter is a code from "1" to "8" that chooses both how the dialog
                // is set up and which profile property gets the result. Any other value shows an
                // unconfigured dialog, and the second switch then discards the result.
                return selectFileCommand
                    ?? (selectFileCommand = new RelayCommand<string>(
                    (p) =>
                    {
                        CommonOpenFileDialog dialog = new CommonOpenFileDialog();

                        // These settings apply to every code. With Multiselect false, FileName
                        // returns a single path.
                        dialog.ShowPlacesList = true;
                        dialog.EnsurePathExists = true;
                        dialog.Multiselect = false;

                        switch (p)
                        {
                            // Codes "1" and "2" turn the dialog into a folder picker, so FileName
                            // returns a directory.
                            case "1":
                                dialog.Title = "select folder containing flights";
                                dialog.InitialDirectory = currentProfile.FlightsPath;
                                dialog.EnsureFileExists = true;
                                dialog.IsFolderPicker = true;
                                break;
                            case "2":
                                dialog.Title = "select folder containing flight plans";
                                dialog.InitialDirectory = currentProfile.FlightPlansPath;
                                dialog.EnsureFileExists = true;
                                dialog.IsFolderPicker = true;
                                break;
                            case "3":
                                // The file name depends on Sim: FSX gives "fsx.cfg", and any other
                                // simulator value gives "Prepar3D.cfg".
                                dialog.Title = $"Select configuration file ({(currentProfile.Sim == Simulator.FSX ? "fsx" : "Prepar3D")}.cfg)";
                                dialog.ShowHiddenItems = true;
                                dialog.InitialDirectory = currentProfile.SimCfgPath;
                                dialog.DefaultExtension = ".cfg";
                                // For example, with Sim FSX and SimCfgPath "C:\Cfg", this proposes
                                // "C:\Cfg\fsx.cfg".
                                dialog.DefaultFileName = Path.Combine(currentProfile.SimCfgPath, $"{(currentProfile.Sim == Simulator.FSX ? "fsx" : "Prepar3D")}.cfg");
                                dialog.EnsureFileExists = true;
                                dialog.IsFolderPicker = false;
                                dialog.Filters.Add(new CommonFileDialogFilter($"{(currentProfile.Sim == Simulator.FSX ? "fsx" : "Prepar3D")}.cfg file", "*.cfg"));
                                break;
                            case "4":
                                dialog.Title = $"Select {(currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")} scenery.cfg file";
                                dialog.ShowHiddenItems = true;
                                dialog.InitialDirectory = currentProfile.SimSceneryCfgPath;
                                dialog.DefaultExtension = ".cfg";
                                dialog.DefaultFileName = Path.Combine(currentProfile.SimSceneryCfgPath, "scenery.cfg");
                                dialog.EnsureFileExists = true;
                                dialog.IsFolderPicker = false;
                                dialog.Filters.Add(new CommonFileDialogFilter("scenery.cfg file", "*.cfg"));
                                break;
                            case "5":
                                dialog.Title = $"Select {(currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")} dll.xml file";
                                dialog.ShowHiddenItems = true;
                                dialog.InitialDirectory = currentProfile.SimCfgPath;
                                dialog.DefaultExtension = ".xml";
                                dialog.DefaultFileName = Path.Combine(currentProfile.SimCfgPath, "dll.xml");
                                // Here existence is not required, so the user can name a dll.xml
                                // that does not exist yet; code "6" does the same for exe.xml.
                                dialog.EnsureFileExists = false;
                                dialog.IsFolderPicker = false;
                                dialog.Filters.Add(new CommonFileDialogFilter($"dll.xml file", "*.xml"));
                                break;
                            case "6":
                                dialog.Title = $"Select {(currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")} exe.xml file";
                                dialog.ShowHiddenItems = true;
                                dialog.InitialDirectory = currentProfile.SimCfgPath;
                                dialog.DefaultExtension = ".xml";
                                dialog.DefaultFileName = Path.Combine(currentProfile.SimCfgPath, "exe.xml");
                                dialog.EnsureFileExists = false;
                                dialog.IsFolderPicker = false;
                                dialog.Multiselect = false;
                                dialog.Filters.Add(new CommonFileDialogFilter($"exe.xml file", "*.xml"));
                                break;
                            case "7":
                                dialog.Title = $"Select {(currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")} graphics settings file";
                                dialog.ShowHiddenItems = true;
                                // The graphics settings picker starts in the flights folder and
                                // proposes no file name.
                                dialog.InitialDirectory = currentProfile.FlightsPath;
                                dialog.DefaultExtension = ".cfg";
                                dialog.DefaultFileName = string.Empty;
                                dialog.EnsureFileExists = true;
                                dialog.IsFolderPicker = false;
                                dialog.Multiselect = false;
                                dialog.Filters.Add(new CommonFileDialogFilter("graphics settings file", "*.cfg"));
                                break;
                            case "8":
                                dialog.Title = $"Select {(currentProfile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")} startup program";
                                dialog.InitialDirectory = currentProfile.SimPath;
                                dialog.DefaultFileName = Path.Combine(currentProfile.SimPath, currentProfile.Sim == Simulator.FSX ? "fsx.exe" : "Prepar3D.exe");
                                dialog.EnsureFileExists = true;
                                dialog.IsFolderPicker = false;
                                dialog.Multiselect = false;
                                // A single filter entry accepts both .exe and .bat files.
                                dialog.Filters.Add(new CommonFileDialogFilter("startup program", "*.exe;*.bat"));
                                break;
                            default:
                                break;

                        }

                        // Starts as IntPtr.Zero. MvvmLight's Send calls recipients synchronously,
                        // so a recipient that answers the message sets the handle before
                        // ShowDialog runs. With no recipient, it stays zero.
                        IntPtr wndHandle = default(IntPtr);
                        Messenger.Default.Send(new GetProfileSettingsDialogWindowHandleMessage(this, (x) =>
                        {
                            wndHandle = x;
                        }));

                        // Only an Ok result changes the profile; cancelling leaves every property
                        // as it was.
                        if (dialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                        {
                            // Trim strips any leading or trailing whitespace before the path is
                            // stored.
                            string path = dialog.FileName.Trim();
                            // Maps the same codes to profile properties and must stay in step with
                            // the configuration switch above; for example, "5" stores into DllXml.
                            switch (p)
                            {
                                case "1":
                                    currentProfile.FlightsPath = path;
                                    break;
                                case "2":
                                    currentProfile.FlightPlansPath = path;
                                    break;
                                case "3":
                                    this.CurrentProfile.SimCfgFile = path;
                                    break;
                                case "4":
                                    this.CurrentProfile.SceneryCfgFile = path;
                                    break;
                                case "5":
                                    this.CurrentProfile.DllXml = path;
                                    break;
                                case "6":
                                    this.CurrentProfile.ExeXml = path;
                                    break;
                                case "7":
                                    this.CurrentProfile.GraphicsSettings = path;
                                    break;
                                case "8":
                                    this.CurrentProfile.StartupProgram = path;
                                    break;
                                default:
                                    break;

                            }
                        }
                    }));
            }
        }

        private RelayCommand editSceneryCfgCommand;

        public RelayCommand EditSceneryCfgCommand
        {
            get
            {
                return editSceneryCfgCommand
                    ?? (editSceneryCfgCommand = new RelayCommand(
                    () =>
                    {
                        // EditSceneryCfg takes no arguments and works on the service's own state.
                        // The predicate enables it only for a local profile that has its
                        // SceneryCfg loaded.
                        this.profileService.EditSceneryCfg();
                    },
                    () =>
                    {
                        return this.profileService != null
                        && this.currentProfile != null
                        && !this.currentProfile.IsRemote
                        && this.currentProfile.SceneryCfg != null;
                    }));
            }
        }

        private RelayCommand saveCommand;

        public RelayCommand SaveCommand
        {
            get
            {
                return saveCommand
                    ?? (saveCommand = new RelayCommand(
                    () =>
                    {
                        // Setting DialogResult to true closes a window opened with ShowDialog and
                        // returns true to the caller. ProfileSettingsDialog has to be assigned
                        // before this command runs.
                        this.ProfileSettingsDialog.DialogResult = true;
                        this.ProfileSettingsDialog.Close();
                    },
                    () =>
                    {
                        // Saving is possible only when the profile has unsaved changes and reports
                        // no validation errors.
                        return this.currentProfile != null && this.currentProfile.IsDirty && !this.currentProfile.HasErrors;
                    }));
            }
        }

        private RelayCommand undoCommand;

        public RelayCommand UndoCommand
        {
            get
            {
                return undoCommand
                    ?? (undoCommand = new RelayCommand(
                    async () =>
                    {
                        // Discards the edits by replacing the working profile with a fresh clone
                        // of the service's current profile. Assigning through the property
                        // re-selects FtxRegion and raises change events for the new instance.
                        CurrentProfile = await this.profileService.CurrentProfile.CloneAsync(string.Empty, null, true);
                    },
                    () =>
                    {
                        // Undo is enabled only while there are unsaved changes.
                        return this.currentProfile != null && this.currentProfile.IsDirty;
                    }));
            }
        }

        private RelayCommand openCfgFileCommand;

        public RelayCommand OpenCfgFileCommand
        {
            get
            {
                return openCfgFileCommand
                    ?? (openCfgFileCommand = new RelayCommand(
                    () =>
                    {
                        // Sends the config file path to whichever recipient handles
                        // ShowTxtFileInEditorMessage; this class does not open the file itself.
                        Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, currentProfile.SimCfgFile));
                    },
                    () =>
                    {
                        return this.currentProfile != null && !string.IsNullOrWhiteSpace(this.currentProfile.SimCfgFile);
                    }));
            }
        }

        /// <summary>
        /// Public field set from outside; SaveCommand uses it to close the window with a result.
        /// </summary>
        public Views.ProfileSettingsDialog ProfileSettingsDialog;
    }
}
