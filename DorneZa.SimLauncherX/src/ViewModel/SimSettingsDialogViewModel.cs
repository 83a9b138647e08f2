/*
 * Backs a settings dialog that edits two SimSettings objects, one for FSX and one for Prepar3D,
 * and reports the outcome through the dialog window. Save sets DialogResult on the
 * SimSettingsDialog field, Undo replaces both objects with fresh clones from ProfileService, and
 * SelectFolder writes a picked folder into one path property chosen by a string key. The dialog
 * field and both settings must be assigned before the commands or RefreshBindings run, because
 * only the can-execute checks test for null. The owner window handle for the folder picker is
 * requested through the MvvmLight messenger rather than held here.
 */
namespace DorneZa.SimLauncherX.ViewModel
{
    using System;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using Microsoft.WindowsAPICodePack.Dialogs;

    using DorneZa.SimLauncherX.Messages;
    using DorneZa.SimLauncherX.Model.Common;
    using DorneZa.SimLauncherX.Model.Services;
    using DorneZa.SimLauncherX.Views;
    using DorneZa.Utilities;

    /// <summary>
    /// This class contains properties that the main View can data bind to.
    /// <para>
    /// Use the <strong>mvvminpc</strong> snippet to add bindable properties to this ViewModel.
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class SimSettingsDialogViewModel : ViewModelBase
    {
        #region public SimSettings FsxSettings

        /// <summary>
        /// The <see cref="FsxSettings" /> property's name.
        /// </summary>
        public const string FsxSettingsPropertyName = "FsxSettings";

        /// <summary>
        /// Starts null; Save and Undo stay disabled until both this and p3dSettings are assigned.
        /// </summary>
        private SimSettings fsxSettings = null;

        /// <summary>
        /// Sets and gets the FsxSettings property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public SimSettings FsxSettings
        {
            get
            {
                return this.fsxSettings;
            }

            set
            {
                // Returning early on the same value keeps PropertyChanging and PropertyChanged
                // from firing when nothing changed.
                if (this.fsxSettings == value)
                {
                    return;
                }

                // Changing is raised before the field is written and Changed after it, so
                // listeners see the old value first and then the new one.
                this.RaisePropertyChanging(FsxSettingsPropertyName);
                this.fsxSettings = value;
                this.RaisePropertyChanged(FsxSettingsPropertyName);
            }
        }

        #endregion

        #region P3dSettings

        /// <summary>
        /// The <see cref="P3dSettings" /> property's name.
        /// </summary>
        public const string P3dSettingsPropertyName = "P3dSettings";

        /// <summary>
        /// Starts null, like fsxSettings; both fields are read directly by the commands below.
        /// </summary>
        private SimSettings p3dSettings = null;

        /// <summary>
        /// Sets and gets the P3dSettings property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public SimSettings P3dSettings
        {
            get
            {
                return this.p3dSettings;
            }

            set
            {
                if (this.p3dSettings == value)
                {
                    return;
                }

                this.RaisePropertyChanging(P3dSettingsPropertyName);
                this.p3dSettings = value;
                this.RaisePropertyChanged(P3dSettingsPropertyName);
            }
        }
        #endregion

        /// <summary>
        /// Makes the dialog and both settings objects re-read every bound value; it has no null
        /// check, so both settings must be assigned first.
        /// </summary>
        public void RefreshBindings()
        {
            // An empty property name in PropertyChanged tells WPF bindings that every property of
            // this object may have changed.
            this.RaisePropertyChanged(string.Empty);
            this.fsxSettings.RefreshBindings();
            this.p3dSettings.RefreshBindings();
        }

        #region RelayCommand SaveCommand

        private RelayCommand saveCommand;

        /// <summary>
        /// Gets the SaveCommand.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // Built on first read and cached, so every binding shares one command instance and
                // its can-execute delegate.
                return this.saveCommand ?? (this.saveCommand = new RelayCommand(
                () =>
                {
                    // DialogResult true is the value the caller of ShowDialog receives;
                    // SimSettingsDialog must be assigned beforehand or this throws.
                    this.SimSettingsDialog.DialogResult = true;
                    this.SimSettingsDialog.Close();
                },
                () =>
                {
                    // Save is allowed only when at least one sim is installed and each installed
                    // sim has no errors; a sim that is not installed is ignored even if it has
                    // errors. Example: FSX installed without errors and P3D not installed gives
                    // true, while neither installed gives false.
                    return (this.fsxSettings != null && this.p3dSettings != null && (this.fsxSettings.IsInstalled || this.p3dSettings.IsInstalled)
                            && (!this.fsxSettings.IsInstalled || !this.fsxSettings.HasErrors)
                            && (!this.p3dSettings.IsInstalled || !this.p3dSettings.HasErrors));
                }));
            }
        }
        #endregion

        #region RelayCommand UndoCommand

        private RelayCommand undoCommand;

        /// <summary>
        /// Gets the UndoCommand.
        /// </summary>
        public RelayCommand UndoCommand
        {
            get
            {
                return this.undoCommand ?? (this.undoCommand = new RelayCommand(
                () =>
                {
                    // Discards all edits by replacing both objects with new clones of the stored
                    // profile settings; the property setters raise change notifications so the
                    // view rebinds.
                    this.FsxSettings = ProfileService.FsxSettings.Clone();
                    this.P3dSettings = ProfileService.P3dSettings.Clone();
                },
                () =>
                {
                    // Undo is offered only while at least one of the two copies reports IsDirty.
                    return (this.fsxSettings != null && this.p3dSettings != null && (this.fsxSettings.IsDirty || this.p3dSettings.IsDirty));
                }));
            }
        }
        #endregion

        #region RelayCommand<string> SelectFolderCommand

        private RelayCommand<string> selectFolderCommand;

        /// <summary>
        /// Gets the SelectFolderCommand.
        /// </summary>
        public RelayCommand<string> SelectFolderCommand
        {
            get
            {
                // The string parameter selects the target: "1" to "5" are FSX paths and "6" to
                // "10" are the matching Prepar3D paths.
                return this.selectFolderCommand ?? (this.selectFolderCommand = new RelayCommand<string>(
                p =>
                {
                    var commonOpenFileDialog = new CommonOpenFileDialog();
                    commonOpenFileDialog.ShowPlacesList = true;
                    commonOpenFileDialog.EnsurePathExists = true;
                    commonOpenFileDialog.EnsureFileExists = true;
                    commonOpenFileDialog.IsFolderPicker = true;
                    commonOpenFileDialog.Multiselect = false;

                    // Sets the title and the start folder for the key; a key not listed here still
                    // opens the picker with its defaults, and the second switch then stores
                    // nothing.
                    switch (p)
                    {
                        case "1":
                            commonOpenFileDialog.Title = "Select FSX installation folder";
                            commonOpenFileDialog.InitialDirectory = this.fsxSettings.SimPath;
                            break;
                        case "2":
                            commonOpenFileDialog.Title = "Select FSX configuration folder (fsx.cfg)";
                            commonOpenFileDialog.InitialDirectory = this.fsxSettings.SimCfgPath;
                            commonOpenFileDialog.ShowHiddenItems = true;
                            break;
                        case "3":
                            commonOpenFileDialog.Title = "Select FSX data folder (scenery.cfg)";
                            commonOpenFileDialog.InitialDirectory = this.fsxSettings.SimSceneryCfgPath;
                            commonOpenFileDialog.ShowHiddenItems = true;
                            break;
                        case "4":
                            commonOpenFileDialog.Title = "Select FSX documents folder";
                            commonOpenFileDialog.InitialDirectory = this.fsxSettings.DocumentsPath;
                            break;
                        case "5":
                            commonOpenFileDialog.Title = "Select folder containg ActiveSky FSX weather data";
                            // A blank ActiveSky path falls back to a folder under the user's
                            // ApplicationData, passed through ToUnc before use.
                            commonOpenFileDialog.InitialDirectory = !string.IsNullOrWhiteSpace(this.fsxSettings.ActiveSkyPath) ? this.fsxSettings.ActiveSkyPath : System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"HiFi\ASNFSX\Weather").ToUnc();
                            break;
                        case "6":
                            commonOpenFileDialog.Title = "Select Prepar3D installation folder";
                            commonOpenFileDialog.InitialDirectory = this.p3dSettings.SimPath;
                            break;
                        case "7":
                            commonOpenFileDialog.Title = "Select Prepar3D configuration folder (Prepar3D.cfg)";
                            commonOpenFileDialog.InitialDirectory = this.p3dSettings.SimCfgPath;
                            commonOpenFileDialog.ShowHiddenItems = true;
                            break;
                        case "8":
                            commonOpenFileDialog.Title = "Select Prepar3D data folder (scenery.cfg)";
                            commonOpenFileDialog.InitialDirectory = this.p3dSettings.SimSceneryCfgPath;
                            commonOpenFileDialog.ShowHiddenItems = true;
                            break;
                        case "9":
                            commonOpenFileDialog.Title = "Select Prepar3D documents folder";
                            commonOpenFileDialog.InitialDirectory = this.p3dSettings.DocumentsPath;
                            break;
                        case "10":
                            commonOpenFileDialog.Title = "Select folder containg ActiveSky Prepar3D weather data";
                            commonOpenFileDialog.InitialDirectory = !string.IsNullOrWhiteSpace(this.p3dSettings.ActiveSkyPath) ? this.p3dSettings.ActiveSkyPath : System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), @"HiFi\ASNP3D\Weather").ToUnc();
                            commonOpenFileDialog.ShowHiddenItems = true;
                            break;
                    }

                    // Stays IntPtr.Zero unless a registered recipient invokes the callback;
                    // MvvmLight's Send delivers synchronously, so any reply arrives before
                    // ShowDialog is called.
                    IntPtr wndHandle = default(IntPtr);
                    Messenger.Default.Send(new GetSimSettingsDialogWindowHandleMessage(this, (handle) => { wndHandle = handle; }));

                    // Only an Ok result writes back, so cancelling leaves the settings untouched.
                    if (commonOpenFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                    {
                        // With IsFolderPicker set, FileName holds the chosen folder path; it is
                        // trimmed before storing.
                        string value = commonOpenFileDialog.FileName.Trim();
                        // Uses the same keys as the first switch, so a new key must be added to
                        // both switches to take effect.
                        switch (p)
                        {
                            case "1":
                                this.fsxSettings.SimPath = value;
                                break;
                            case "2":
                                this.fsxSettings.SimCfgPath = value;
                                break;
                            case "3":
                                this.fsxSettings.SimSceneryCfgPath = value;
                                break;
                            case "4":
                                this.fsxSettings.DocumentsPath = value;
                                break;
                            case "5":
                                this.fsxSettings.ActiveSkyPath = value;
                                break;
                            case "6":
                                this.p3dSettings.SimPath = value;
                                break;
                            case "7":
                                this.p3dSettings.SimCfgPath = value;
                                break;
                            case "8":
                                this.p3dSettings.SimSceneryCfgPath = value;
                                break;
                            case "9":
                                this.p3dSettings.DocumentsPath = value;
                                break;
                            case "10":
                                this.p3dSettings.ActiveSkyPath = value;
                                break;
                        }
                    }
                }));
            }
        }
        #endregion


        #region RelayCommand<string> DeleteActiveSkyCommand

        private RelayCommand<string> deleteActiveSkyCommand;

        /// <summary>
        /// Gets the DeleteActiveSkyCommand.
        /// </summary>
        public RelayCommand<string> DeleteActiveSkyCommand
        {
            get
            {
                return this.deleteActiveSkyCommand ?? (this.deleteActiveSkyCommand = new RelayCommand<string>(
                (p) =>
                {
                    // Any parameter other than exactly "FSX", null included, clears the Prepar3D
                    // path instead.
                    if (p == "FSX")
                    {
                        // After clearing, SelectFolderCommand treats the blank path as unset and
                        // opens the picker at the ApplicationData default.
                        this.fsxSettings.ActiveSkyPath = string.Empty;
                    }
                    else
                    {
                        this.p3dSettings.ActiveSkyPath = string.Empty;
                    }
                }));
            }
        }
        #endregion

        /// <summary>
        /// This view model never assigns this field; whoever creates the dialog must set it before
        /// SaveCommand executes.
        /// </summary>
        public SimSettingsDialog SimSettingsDialog;
    }
}
