/*
 * Drives a modal editor for the current profile's DLL or EXE add-on list. ShowDllExeViewCommand
 * builds a DllExeFile from the profile and wraps its entries in a Telerik QueryableCollectionView.
 * It then opens DllExeView as a dialog and, once the dialog closes, saves or offers to save
 * pending changes. Every other command acts on the loaded DllExeFile and on SelectedEntry while
 * the dialog is open, and each of their can-execute checks needs dllExeFile to be non-null, so
 * they stay disabled until the show command has run. The title follows the file's dirty state
 * through a messenger subscription that adds or strips a trailing asterisk.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.ViewModel {
    /// <summary>
    /// One instance keeps a single DllExeView and reuses it on later runs of the show command,
    /// while DllExeFile, Entries, SelectedEntry and Title are replaced on each run.
    /// </summary>
    public class DllExeViewModel : ViewModelBase {
        /// <summary>
        /// Displayed title, which ends with an asterisk while the file has unsaved changes.
        /// </summary>
        private string title = string.Empty;
        public string Title {
            get {
                return this.title;
            }
            set {
                // Equal values return early, so assigning the same value raises no change
                // notifications.
                if (this.title == value)
                    return;

                this.RaisePropertyChanging(TitlePropertyName);
                this.title = value;
                // PlainTitle is derived here on every change, and Trim strips asterisks at both
                // ends, so "dll.xml*" gives "dll.xml".
                this.PlainTitle = this.title.Trim(new char[] { '*' });
                this.RaisePropertyChanged(TitlePropertyName);
            }
        }
        public const string TitlePropertyName = "Title";


        private string plainTitle = string.Empty;
        public string PlainTitle {
            get {
                return this.plainTitle;
            }
            set {
                if (this.plainTitle == value)
                    return;

                this.RaisePropertyChanging(PlainTitlePropertyName);
                this.plainTitle = value;
                this.RaisePropertyChanged(PlainTitlePropertyName);
            }
        }
        public const string PlainTitlePropertyName = "PlainTitle";

        /// <summary>
        /// Supplies CurrentProfile, whose paths choose which file is loaded, where dialogs start,
        /// and which profile setting a save-as repoints.
        /// </summary>
        private IProfileService profileService;

        public DllExeViewModel(IProfileService profileService) {
            this.profileService = profileService;

            // The handler does not check which file sent the message, so every
            // DllExeFileDirtyChangedMessage on the default messenger updates this title.
            Messenger.Default.Register<DllExeFileDirtyChangedMessage>(this, (message) => {
                // Trailing asterisks are removed before one is added back, so repeated messages
                // never stack marks: "exe.xml*" stays "exe.xml*" when IsDirty is true and becomes
                // "exe.xml" when it is false; the setter then refreshes PlainTitle.
                this.Title = this.title.TrimEnd(new char[] { '*' }) + (message.IsDirty ? "*" : string.Empty);
            });
        }

        /// <summary>
        /// File being edited, replaced with a new instance each time the show command runs.
        /// </summary>
        public DllExeFile DllExeFile {
            get {
                return this.dllExeFile;
            }
            set {
                if (this.dllExeFile == value)
                    return;

                this.RaisePropertyChanging(DllExeFilePropertyName);
                this.dllExeFile = value;
                this.RaisePropertyChanged(DllExeFilePropertyName);
            }
        }
        public const string DllExeFilePropertyName = "DllExeFile";
        private DllExeFile dllExeFile = null;

        /// <summary>
        /// Telerik view over dllExeFile.Entries that the editor binds to; its indexer returns
        /// object, so callers cast items to DllExeEntry.
        /// </summary>
        public QueryableCollectionView Entries {
            get {
                return this.entries;
            }
            set {
                if (this.entries == value)
                    return;

                this.RaisePropertyChanging(EntriesPropertyName);
                this.entries = value;
                this.RaisePropertyChanged(EntriesPropertyName);
            }
        }
        public const string EntriesPropertyName = "Entries";
        private QueryableCollectionView entries;

        /// <summary>
        /// Entry that the edit-path and delete commands act on; null once the list is empty.
        /// </summary>
        public DllExeEntry SelectedEntry {
            get {
                return this.selectedEntry;
            }
            set {
                if (this.selectedEntry == value)
                    return;

                this.RaisePropertyChanging(SelectedEntryPropertyName);
                this.selectedEntry = value;
                this.RaisePropertyChanged(SelectedEntryPropertyName);
            }
        }
        public const string SelectedEntryPropertyName = "SelectedEntry";
        private DllExeEntry selectedEntry = null;

        RelayCommand reloadCommand;
        public RelayCommand ReloadCommand {
            get {
                if (this.reloadCommand == null) {
                    this.reloadCommand = new RelayCommand(() => {
                        // Re-reading the file discards in-memory edits, so the dirty flag is
                        // cleared and a new view is built over the reloaded entries before the
                        // first one, if any, is selected.
                        this.dllExeFile.Load();
                        this.dllExeFile.IsDirty = false;
                        this.Entries = new QueryableCollectionView(this.dllExeFile.Entries);
                        if (this.dllExeFile.Entries.Any()) {
                            this.SelectedEntry = (DllExeEntry)this.entries[0];
                        }
                    },
                    () => {
                        return this.dllExeFile != null;
                    });
                }

                return this.reloadCommand;
            }
        }

        RelayCommand saveCommand;
        public RelayCommand SaveCommand {
            get {
                if (this.saveCommand == null) {
                    this.saveCommand = new RelayCommand(() => {
                        this.dllExeFile.Save();
                        // Closing the modal window with a true result ends ShowDialog in the show
                        // command, whose true branch then calls Save.
                        this.dllExeView.DialogResult = true;
                        this.dllExeView.Close();
                    },
                    () => {
                        // Enabled only when there are unsaved changes and no validation errors.
                        return this.dllExeFile != null && this.dllExeFile.IsDirty && !this.dllExeFile.HasErrors;
                    });
                }

                return this.saveCommand;
            }
        }

        RelayCommand saveDllExeFileAsCommand;
        public RelayCommand SaveDllExeFileAsCommand {
            get {
                if (this.saveDllExeFileAsCommand == null) {
                    this.saveDllExeFileAsCommand = new RelayCommand(() => {
                        var saveFileDialog = new CommonSaveFileDialog();
                        saveFileDialog.ShowPlacesList = true;
                        saveFileDialog.Title = $"Save {(this.dllExeFile.IsDllXml ? "dll" : "exe")}.xml as ...";
                        // The dialog starts in the folder of the profile's DllXml path.
                        saveFileDialog.InitialDirectory = Path.GetDirectoryName(this.profileService.CurrentProfile.DllXml);
                        saveFileDialog.DefaultExtension = ".xml";
                        saveFileDialog.AddToMostRecentlyUsedList = true;
                        saveFileDialog.AlwaysAppendDefaultExtension = true;
                        saveFileDialog.ShowHiddenItems = true;

                        string dllExeFileName;
                        string dllExeFilePath;
                        // Proposes the first unused numbered name next to the loaded file: for
                        // C:\Sim\dll.xml it tries dll_1.xml, then dll_2.xml, and stops at the
                        // first that does not exist.
                        int i = 0;
                        do {
                            i++;
                            dllExeFileName = $"{Path.GetFileNameWithoutExtension(this.dllExeFile.Path)}_{i.ToString()}.xml";
                            dllExeFilePath = Path.Combine(Path.GetDirectoryName(this.dllExeFile.Path), dllExeFileName);
                        }
                        while (File.Exists(dllExeFilePath));
                        saveFileDialog.DefaultFileName = dllExeFileName;
                        saveFileDialog.Filters.Add(new CommonFileDialogFilter("XML file", "*.xml"));

                        if (saveFileDialog.ShowDialog() == CommonFileDialogResult.Ok) {
                            string filename = saveFileDialog.FileName;
                            // Picking the loaded file's own path is a plain save. Any other path
                            // writes the file there and repoints the profile's DllXml or ExeXml at
                            // it, so later loads open the new file.
                            if (filename == this.dllExeFile.Path) {
                                this.dllExeFile.Save();
                            } else {
                                this.dllExeFile.Save(filename);
                                if (this.dllExeFile.IsDllXml) {
                                    this.profileService.CurrentProfile.DllXml = filename;
                                } else {
                                    this.profileService.CurrentProfile.ExeXml = filename;
                                }
                            }
                            // Closes the dialog the same way SaveCommand does, handing control
                            // back to the show command.
                            this.dllExeView.DialogResult = true;
                            this.dllExeView.Close();
                        }
                    }, () => {
                        // Unlike SaveCommand this does not require unsaved changes, so an
                        // unchanged file can still be written to a new location.
                        return this.dllExeFile != null && !this.dllExeFile.HasErrors;
                    });
                }

                return this.saveDllExeFileAsCommand;
            }
        }

        RelayCommand editPathCommand;
        public RelayCommand EditPathCommand {
            get {
                if (this.editPathCommand == null) {
                    this.editPathCommand = new RelayCommand(() => {
                        CommonOpenFileDialog openFileDialog = new CommonOpenFileDialog();
                        openFileDialog.ShowPlacesList = true;
                        openFileDialog.EnsurePathExists = true;
                        openFileDialog.EnsureFileExists = true;
                        openFileDialog.IsFolderPicker = false;
                        openFileDialog.Multiselect = false;
                        openFileDialog.Title = "Select addon";
                        // Browsing starts in the profile's SimPath, and the filter only lists .dll
                        // or .exe files to match the kind of list being edited.
                        openFileDialog.InitialDirectory = this.profileService.CurrentProfile.SimPath;
                        openFileDialog.ShowHiddenItems = true;
                        openFileDialog.DefaultExtension = this.dllExeFile.IsDllXml ? ".dll" : ".exe";
                        openFileDialog.AddToMostRecentlyUsedList = true;
                        openFileDialog.Filters.Add(new CommonFileDialogFilter(this.dllExeFile.IsDllXml ? "DLL file" : "EXE file", this.dllExeFile.IsDllXml ? "*.dll" : "*.exe"));

                        // Cancelling or returning a blank name leaves the selected entry
                        // untouched.
                        if (openFileDialog.ShowDialog() == CommonFileDialogResult.Ok && !string.IsNullOrWhiteSpace(openFileDialog.FileName)) {
                            this.dllExeFile.EditPath(this.selectedEntry, openFileDialog.FileName);
                        }
                    },
                    () => {
                        return this.dllExeFile != null && this.selectedEntry != null;
                    });
                }

                return this.editPathCommand;
            }
        }

        RelayCommand fixDuplicatesCommand;
        public RelayCommand FixDuplicatesCommand {
            get {
                if (this.fixDuplicatesCommand == null) {
                    this.fixDuplicatesCommand = new RelayCommand(() => {
                        this.dllExeFile.FixDuplicates();
                    },
                    () => {
                        // Enabled only while the file reports duplicate entries.
                        return this.dllExeFile != null && this.dllExeFile.HasDuplicates;
                    });
                }

                return this.fixDuplicatesCommand;
            }
        }

        RelayCommand normalizePathsCommand;
        public RelayCommand NormalizePathsCommand {
            get {
                if (this.normalizePathsCommand == null) {
                    this.normalizePathsCommand = new RelayCommand(() => {
                        this.dllExeFile.NormalizePaths();
                    },
                    () => {
                        // Enabled when any entry path contains a colon, as a drive-qualified path
                        // such as C:\Addons\a.dll does, or starts with \\ as a UNC path does.
                        return this.dllExeFile != null && this.dllExeFile.Entries.Any(x => x.Path.Contains(":") || x.Path.StartsWith(@"\\"));
                    });
                }

                return this.normalizePathsCommand;
            }
        }

        RelayCommand openInTxtEditorCommand;
        public RelayCommand OpenInTxtEditorCommand {
            get {
                if (this.openInTxtEditorCommand == null) {
                    this.openInTxtEditorCommand = new RelayCommand(() => {
                        // Only the file path travels in the message; the text editor is opened by
                        // whichever recipient handles it.
                        Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, this.dllExeFile.Path));
                    },
                    () => {
                        return this.dllExeFile != null;
                    });
                }

                return this.openInTxtEditorCommand;
            }
        }

        /// <summary>
        /// Created on the first show and kept for later shows, so its owner and startup location
        /// are set only once.
        /// </summary>
        private DllExeView dllExeView;
        RelayCommand<string> showDllExeViewCommand;
        public RelayCommand<string> ShowDllExeViewCommand {
            get {
                if (this.showDllExeViewCommand == null) {
                    this.showDllExeViewCommand = new RelayCommand<string>((p) => {
                        if (this.dllExeView == null) {
                            this.dllExeView = new DllExeView();
                            Window owner = null;
                            WindowStartupLocation windowStartupLocation;
                            // The main window becomes the owner only when it exists and is
                            // visible, and the editor centres on it; otherwise the editor has no
                            // owner and centres on the screen.
                            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible) {
                                owner = Application.Current.MainWindow;
                                windowStartupLocation = WindowStartupLocation.CenterOwner;
                            } else {
                                windowStartupLocation = WindowStartupLocation.CenterScreen;
                            }
                            this.dllExeView.Owner = owner;
                            this.dllExeView.WindowStartupLocation = windowStartupLocation;
                        }

                        // A p of "dll" loads the DLL list and any other value loads the EXE list;
                        // can-execute only lets "dll" or "exe" through.
                        this.DllExeFile = new DllExeFile(this.profileService.CurrentProfile, p == "dll");
                        // A file that fails to load as valid produces an alert, and the view is
                        // never shown.
                        if (this.dllExeFile.IsValid) {
                            this.Entries = new QueryableCollectionView(this.dllExeFile.Entries);
                            if (this.dllExeFile.Entries.Any()) {
                                this.SelectedEntry = (DllExeEntry)this.entries[0];
                            }
                            this.Title = Path.GetFileName(this.dllExeFile.Path);

                            // ShowDialog blocks until the view closes, and DialogResult then
                            // decides what happens to the edits.
                            this.dllExeView.ShowDialog();
                            if (this.dllExeView.DialogResult == true) {
                                this.dllExeFile.Save();
                            } else if (this.dllExeFile.IsDirty) {
                                ConfirmDialog.Confirm($"{this.dllExeFile.Path} has unsaved changes. Do you want to save changes?", (s, e) => {
                                    if (e.DialogResult == true) {
                                        this.dllExeFile.Save();
                                    }
                                });

                            }
                        } else {
                            AlertDialog.Alert($"Unable to load {this.dllExeFile.Path}: it has an invalid format");
                        }
                    },
                    (p) => {
                        // Disabled when there is no profile, when the profile is remote, or when
                        // the XML path for the requested kind is blank.
                        return this.profileService != null && this.profileService.CurrentProfile != null && !this.profileService.CurrentProfile.IsRemote && ((p == "dll" && !string.IsNullOrWhiteSpace(this.profileService.CurrentProfile.DllXml)) || (p == "exe" && !string.IsNullOrWhiteSpace(this.profileService.CurrentProfile.ExeXml)));
                    });
                }

                return this.showDllExeViewCommand;
            }
        }

        RelayCommand deleteEntryCommand;
        public RelayCommand DeleteEntryCommand {
            get {
                if (this.deleteEntryCommand == null) {
                    this.deleteEntryCommand = new RelayCommand(() => {
                        // The position is taken before deletion so the selection can move to the
                        // entry that now sits there. If the deleted entry was last, the selection
                        // moves to the new last entry: with three entries, deleting index 2 leaves
                        // Count 2, so index drops to 1. This assumes the view has already dropped
                        // the deleted entry.
                        int index = this.entries.IndexOf(this.selectedEntry);
                        this.dllExeFile.DeleteEntry(this.selectedEntry);
                        // An empty list after deletion clears the selection.
                        if (this.entries.Cast<DllExeEntry>().Any()) {
                            if (index == this.entries.Count) {
                                index--;
                            }
                            this.SelectedEntry = (DllExeEntry)this.entries[index];
                        } else {
                            this.SelectedEntry = null;
                        }
                    },
                    () => {
                        return this.dllExeFile != null && this.selectedEntry != null;
                    });
                }

                return this.deleteEntryCommand;
            }
        }

        RelayCommand newEntryCommand;
        public RelayCommand NewEntryCommand {
            get {
                if (this.newEntryCommand == null) {
                    this.newEntryCommand = new RelayCommand(() => {
                        var saveFileDialog = new CommonOpenFileDialog();
                        saveFileDialog.ShowPlacesList = true;
                        saveFileDialog.EnsurePathExists = true;
                        saveFileDialog.EnsureFileExists = true;
                        saveFileDialog.IsFolderPicker = false;
                        saveFileDialog.Multiselect = false;
                        saveFileDialog.Title = "Select addon";
                        saveFileDialog.InitialDirectory = this.profileService.CurrentProfile.SimPath;
                        saveFileDialog.ShowHiddenItems = true;
                        saveFileDialog.DefaultExtension = this.dllExeFile.IsDllXml ? ".dll" : ".exe";
                        saveFileDialog.AddToMostRecentlyUsedList = true;
                        if (this.dllExeFile.IsDllXml) {
                            saveFileDialog.Filters.Add(new CommonFileDialogFilter("DLL file", "*.dll"));
                        } else {
                            saveFileDialog.Filters.Add(new CommonFileDialogFilter("EXE file", "*.exe"));
                        }

                        // wndHandle stays zero unless a recipient of GetDllExeWindowHandleMessage
                        // invokes the callback before ShowDialog runs; the handle is passed so the
                        // picker is parented to the editor window.
                        IntPtr wndHandle = default(IntPtr);
                        Messenger.Default.Send(new GetDllExeWindowHandleMessage(this, (handle) => {
                            wndHandle = handle;
                        }));

                        if (saveFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok && !string.IsNullOrWhiteSpace(saveFileDialog.FileName)) {
                            // AddNewEntry can return null, and in that case the current selection
                            // is kept.
                            var entry = this.dllExeFile.AddNewEntry(saveFileDialog.FileName);
                            if (entry != null) {
                                // The new entry is selected through the property, so the change
                                // notification is raised.
                                this.SelectedEntry = entry;
                            }
                        }
                    },
                    () => {
                        return this.dllExeFile != null;
                    });
                }

                return this.newEntryCommand;
            }
        }
    }
}
