/*
 * Keeps the launch entries of the current profile in memory, lets the user add, edit, delete, back
 * up and restore them, and stores them as XML under the user's documents folder. The file is
 * picked by the current profile's simulator, FSX or P3D. Add and edit share one LaunchEntryDialog
 * and then call SaveLaunchEntries, which first pulls the tiles' display indices from the view over
 * the messenger, compacts them to 0..n-1, optionally re-sorts the collection, and serializes it.
 * Messenger handlers registered in the constructor reload the list on a profile change, and set
 * SelectedLaunchEntry before running the edit or delete command, which act on that field.
 * backupFileExists, set by loading and by backup, decides whether restore is enabled.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.Serialization;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using System.Windows;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using DorneZa.SimLauncherX.Views;
using System.Linq;
using System.IO;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Model.Common;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;

namespace DorneZa.SimLauncherX.ViewModel
{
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
    public class LaunchViewModel : ViewModelBase
    {
        /// <summary>
        /// Gives access to CurrentProfile, whose Sim selects the FSX or P3D file. LoadLaunchEntries
        /// returns an empty list when this or CurrentProfile is null, but save, backup and restore
        /// read CurrentProfile.Sim directly and so require a loaded profile.
        /// </summary>
        private IProfileService profileService;

        #region Properties

        /// <summary>
        /// Read and write failures in this class are logged at Trace level and not rethrown.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Recomputed on every load for the current simulator's .bak file and set to true after a
        /// backup. It is the only condition of RestoreLaunchEntriesCommand's CanExecute.
        /// </summary>
        private bool backupFileExists = false;

        /// <summary>
        /// The <see cref="LaunchEntries" /> property's name.
        /// </summary>
        public const string LaunchEntriesPropertyName = "LaunchEntries";

        /// <summary>
        /// Stays null until the first ProfileChangedMessage or restore loads a list. The add and
        /// delete commands use Entries without a null check, so they assume a list is loaded.
        /// </summary>
        private LaunchEntries launchEntries = null;

        /// <summary>
        /// Gets the LaunchEntries property.
        /// Changes to that property's value raise the PropertyChanged event.
        /// </summary>
        public LaunchEntries LaunchEntries
        {
            get
            {
                return launchEntries;
            }

            set
            {
                if (launchEntries == value)
                {
                    return;
                }

                // PropertyChanging is raised before the field changes, so its handlers still see
                // the old list.
                RaisePropertyChanging(LaunchEntriesPropertyName);
                launchEntries = value;

                // An exception thrown by a PropertyChanged handler is logged and swallowed; the
                // new list stays assigned either way.
                try
                {
                    RaisePropertyChanged(LaunchEntriesPropertyName);
                }
                catch (Exception e)
                {
                    logger.Trace("Launch view error", e);
                }
            }
        }
        
        /// <summary>
        /// One dialog instance is created lazily and reused by both the add and the edit command.
        /// Its owner and start position are fixed when it is first created.
        /// </summary>
        private LaunchEntryDialog launchEntryDialog;

        private RelayCommand addLaunchEntryCommand;

        /// <summary>
        /// Gets the AddLaunchEntryCommand.
        /// </summary>
        public RelayCommand AddLaunchEntryCommand
        {
            get
            {
                return addLaunchEntryCommand
                    ?? (addLaunchEntryCommand = new RelayCommand(
                    () =>
                    {
                        // The dialog is centered on the main window only if that window exists and
                        // is visible at creation time; otherwise it has no owner and is centered
                        // on the screen.
                        if (launchEntryDialog == null)
                        {
                            launchEntryDialog = new LaunchEntryDialog();
                            Window owner = null;
                            WindowStartupLocation startupLocation;
                            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                            {
                                owner = Application.Current.MainWindow;
                                startupLocation = WindowStartupLocation.CenterOwner;
                            }
                            else
                            {
                                startupLocation = WindowStartupLocation.CenterScreen;
                            }

                            launchEntryDialog.Owner = owner;
                            launchEntryDialog.WindowStartupLocation = startupLocation;
                        }
                        // Each add starts the dialog's view model on a fresh LaunchEntry and marks
                        // it as new, so nothing is left over from an earlier edit.
                        launchEntryDialog.Vm.LaunchEntry = new LaunchEntry();
                        launchEntryDialog.Vm.IsNew = true;
                        launchEntryDialog.ShowDialog();

                        // DialogResult is a nullable bool, so only an explicit true keeps the
                        // entry; false or null (a closed dialog) discards it.
                        if (launchEntryDialog.DialogResult == true)
                        {
                            LaunchEntry le = launchEntryDialog.Vm.LaunchEntry;
                            // Places the new entry after the highest existing index. For example,
                            // indices 0, 1 and 4 give 5, and an empty list gives 0. The save that
                            // follows compacts the indices anyway.
                            le.DisplayIndex = launchEntries.Entries.Any() ? launchEntries.Entries.Max(x => x.DisplayIndex) + 1: 0;
                            // Machine entries get a double-width tile and every other type gets a
                            // single tile.
                            le.TileType = (le.Type == LaunchEntryTypes.Machine) ? TileType.Double : TileType.Single;
                            launchEntries.Entries.Add(le);
                            // Passes reorder as true because the collection gained a member, so it
                            // is re-sorted before writing.
                            SaveLaunchEntries(true);
                        }
                    }));
            }
        }

        private RelayCommand editLaunchEntryCommand;

        /// <summary>
        /// Gets the EditLaunchEntryCommand.
        /// </summary>
        public RelayCommand EditLaunchEntryCommand
        {
            get
            {
                return editLaunchEntryCommand
                    ?? (editLaunchEntryCommand = new RelayCommand(
                    () =>
                    {
                        if (launchEntryDialog == null)
                        {
                            launchEntryDialog = new LaunchEntryDialog();
                            Window owner = null;
                            WindowStartupLocation startupLocation;
                            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                            {
                                owner = Application.Current.MainWindow;
                                startupLocation = WindowStartupLocation.CenterOwner;
                            }
                            else
                            {
                                startupLocation = WindowStartupLocation.CenterScreen;
                            }

                            launchEntryDialog.Owner = owner;
                            launchEntryDialog.WindowStartupLocation = startupLocation;
                        }
                        // The dialog edits a clone, so cancelling leaves the selected entry
                        // untouched. On OK, UpdateFrom copies the values back onto the same
                        // instance that the collection holds.
                        launchEntryDialog.Vm.LaunchEntry = selectedLaunchEntry.Clone();
                        launchEntryDialog.Vm.IsNew = false;
                        launchEntryDialog.ShowDialog();

                        if (launchEntryDialog.DialogResult == true)
                        {
                            selectedLaunchEntry.UpdateFrom(launchEntryDialog.Vm.LaunchEntry);
                            // Saves without reordering, because membership did not change.
                            SaveLaunchEntries();
                        }
                    },
                    () => { return selectedLaunchEntry != null; }));
            }
        }
        private RelayCommand deleteLaunchEntryCommand;

        /// <summary>
        /// Gets the DeleteLaunchEntryCommand.
        /// </summary>
        public RelayCommand DeleteLaunchEntryCommand
        {
            get
            {
                return deleteLaunchEntryCommand
                    ?? (deleteLaunchEntryCommand = new RelayCommand(
                    () =>
                    {
                        // Deletes the entry currently held in selectedLaunchEntry, which the
                        // DeleteLaunchEntryMessage handler may have just set, then saves with
                        // re-sorting.
                        launchEntries.Entries.Remove(selectedLaunchEntry);
                        SaveLaunchEntries(true);
                    },
                    () => { return selectedLaunchEntry != null; }));
            }
        }

        private RelayCommand deleteAllLaunchEntriesCommand;

        /// <summary>
        /// Gets the DeleteAllLaunchEntriesCommand.
        /// </summary>
        public RelayCommand DeleteAllLaunchEntriesCommand
        {
            get
            {
                return deleteAllLaunchEntriesCommand
                    ?? (deleteAllLaunchEntriesCommand = new RelayCommand(
                    () =>
                    {
                        // Nothing is removed until the confirmation callback runs with a true
                        // DialogResult.
                        ConfirmDialog.Confirm("Are you sure you want to delete all entries?", (o, e) =>
                        {
                            if (e.DialogResult == true)
                            {
                                // Iterates over a copy, because removing from the collection being
                                // enumerated would throw. Removing items one at a time raises a
                                // Remove notification for each, where Clear would raise a single
                                // Reset.
                                foreach (LaunchEntry le in new ObservableCollection<LaunchEntry>(launchEntries.Entries))
                                {
                                    launchEntries.Entries.Remove(le);
                                }

                                SaveLaunchEntries(true);
                            }
                        });

                    },
                    () => { return launchEntries != null && launchEntries.Entries != null && launchEntries.Entries.Any(); }));
            }
        }

        private RelayCommand saveLaunchEntriesCommand;

        /// <summary>
        /// Gets the SaveLaunchEntriesCommand.
        /// </summary>
        public RelayCommand SaveLaunchEntriesCommand
        {
            get
            {
                return saveLaunchEntriesCommand
                    ?? (saveLaunchEntriesCommand = new RelayCommand(
                    () =>
                    {
                        // Saves the current list as it stands, without re-sorting; the command is
                        // enabled only while the list has entries.
                        SaveLaunchEntries();
                    },
                    () => { return launchEntries != null && launchEntries.Entries != null && launchEntries.Entries.Any(); }));
            }
        }


        private RelayCommand backupLaunchEntriesCommand;

        /// <summary>
        /// Gets the BackupLaunchEntriesCommand.
        /// </summary>
        public RelayCommand BackupLaunchEntriesCommand
        {
            get
            {
                return backupLaunchEntriesCommand
                    ?? (backupLaunchEntriesCommand = new RelayCommand(
                    () =>
                    {
                        // Copies the saved file, not the in-memory list, so changes that were
                        // never saved are not part of the backup.
                        BackupLaunchEntries();
                    },
                    () => { return launchEntries != null && launchEntries.Entries != null && launchEntries.Entries.Any(); }));
            }
        }

        private RelayCommand restoreLaunchEntriesCommand;

        /// <summary>
        /// Gets the RestoreLaunchEntriesCommand.
        /// </summary>
        public RelayCommand RestoreLaunchEntriesCommand
        {
            get
            {
                return restoreLaunchEntriesCommand
                    ?? (restoreLaunchEntriesCommand = new RelayCommand(
                    () =>
                    {
                        // RestoreLaunchEntries repeats the existence check itself, because the
                        // file may have gone since backupFileExists was set.
                        RestoreLaunchEntries();
                    },
                    () => { return backupFileExists; }));
            }
        }

        private RelayCommand selectLaunchEntryIconCommand;

        /// <summary>
        /// Gets the SelectLaunchEntryIconCommand.
        /// </summary>
        public RelayCommand SelectLaunchEntryIconCommand
        {
            get
            {
                return selectLaunchEntryIconCommand
                    ?? (selectLaunchEntryIconCommand = new RelayCommand(
                    () =>
                    {
                        // Picks an image file for the selected entry's tile icon.
                        CommonOpenFileDialog cfd = new CommonOpenFileDialog();

                        cfd.ShowPlacesList = true;
                        cfd.EnsurePathExists = true;
                        cfd.Multiselect = false;
                        cfd.Title = "Select image file";
                        cfd.ShowHiddenItems = false;
                        // Opens in the folder of the entry's Process path, or in Program Files
                        // when Process is blank.
                        cfd.InitialDirectory = string.IsNullOrWhiteSpace(selectedLaunchEntry.Process) ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) : Path.GetDirectoryName(selectedLaunchEntry.Process);
                        cfd.EnsureFileExists = true;
                        cfd.IsFolderPicker = false;
                        cfd.Filters.Add(new CommonFileDialogFilter("Image", "*.png;*.jpg;*.bmp"));

                        // The owner window handle is requested over the messenger.
                        // Messenger.Default.Send runs handlers before it returns, so wndHandle is
                        // set by then; if nothing handles the message, it stays IntPtr.Zero.
                        IntPtr wndHandle = new IntPtr();
                        Messenger.Default.Send<GetMainWindowHandleMessage>(new GetMainWindowHandleMessage(this, (handle) =>
                        {
                            wndHandle = handle;
                        }));

                        if (cfd.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                        {
                            // Only the IconFile property of the entry is changed here; no save is
                            // called.
                            selectedLaunchEntry.IconFile = cfd.FileName;
                        }
                    },
                    () => { return selectedLaunchEntry != null; }));
            }
        }

        /// <summary>
        /// The <see cref="SelectedLaunchEntry" /> property's name.
        /// </summary>
        public const string SelectedLaunchEntryPropertyName = "SelectedLaunchEntry";

        /// <summary>
        /// The target of the edit, delete and icon commands; each of these is enabled only while it
        /// is non-null.
        /// </summary>
        private LaunchEntry selectedLaunchEntry = null;

        // <summary>
        /// Gets the SelectedLaunchEntry property.
        /// </summary>
        public LaunchEntry SelectedLaunchEntry
        {
            get
            {
                return selectedLaunchEntry;
            }

            set
            {
                if (selectedLaunchEntry == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedLaunchEntryPropertyName);
                selectedLaunchEntry = value;
                RaisePropertyChanged(SelectedLaunchEntryPropertyName);
            }
        }

        /// <summary>
        /// The <see cref="DefaultTileBackground" /> property's name.
        /// </summary>
        public const string DefaultTileBackgroundPropertyName = "DefaultTileBackground";

        /// <summary>
        /// Set once from the theme in the constructor, and left at its default value in design
        /// mode.
        /// </summary>
        private Color defaultTileBackground;

        /// <summary>
        /// Gets the DefaultTileBackground property.
        /// </summary>
        public Color DefaultTileBackground
        {
            get
            {
                return defaultTileBackground;
            }

            set
            {
                if (defaultTileBackground == value)
                {
                    return;
                }

                RaisePropertyChanging(DefaultTileBackgroundPropertyName);
                defaultTileBackground = value;
                RaisePropertyChanged(DefaultTileBackgroundPropertyName);
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the LaunchViewModel class.
        /// </summary>
        public LaunchViewModel(IProfileService profileService)
        {
            this.profileService = profileService;
            // Finds the entry by Guid rather than by reference, then removes and re-adds that same
            // instance. The collection raises Remove and Add notifications and the entry ends up
            // last; it is then selected and the list is saved without re-sorting.
            Messenger.Default.Register<TileTypeChangedMessage>(this, (message) =>
            {
                if (launchEntries == null || launchEntries.Entries == null || message.Entry == null)
                {
                    return;
                }

                var entry = launchEntries.Entries.FirstOrDefault(x => x.Guid == message.Entry.Guid);
                if (entry != null)
                {
                    launchEntries.Entries.Remove(entry);
                    launchEntries.Entries.Add(entry);
                    SelectedLaunchEntry = entry;
                    SaveLaunchEntries();
                }
            });


            // Hands the current list to the requester's callback; before the first load, that list
            // is null.
            Messenger.Default.Register<RequestLaunchEntriesMessage>(this, (message) =>
            {
                message.Action(launchEntries);
            });

            // The theme is not requested in design mode.
            if (!IsInDesignMode)
            {
                // The theme handler sets the default tile colour: the Windows8 accent colour for
                // the Windows8 theme, otherwise the application's TileBackground brush resource.
                Messenger.Default.Send<RequestThemeMessage>(new RequestThemeMessage(this, theme =>
                {
                    if (theme.ThemeType == ThemeTypes.Windows8)
                    {
                        DefaultTileBackground = Windows8Palette.Palette.AccentColor;
                    }
                    else
                    {
                        // Assumes the TileBackground application resource is a SolidColorBrush;
                        // any other type makes the cast yield null and reading Color throws.
                        DefaultTileBackground = (Application.Current.Resources["TileBackground"] as SolidColorBrush).Color;
                    }
                }));
            }

            Messenger.Default.Register<ProfileChangedMessage>(this, (msg) =>
            {
                // Reloads the list for the current profile on every profile change.
                LaunchEntries = LoadLaunchEntries();
            });

            // Listen for possible edit commands from other sources (for example: EditCommand from personal tile context menu)
            Messenger.Default.Register<EditLaunchEntryMessage>(this, (message) =>
            {
                if (message.LaunchEntry != null)
                {
                    SelectedLaunchEntry = message.LaunchEntry;
                    // Selecting first is required, because the edit command clones and updates
                    // selectedLaunchEntry.
                    EditLaunchEntryCommand.Execute(null);
                }
            });

            // Listen for possible delete commands from other sources (for example: DeleteCommand from personal tile context menu)
            Messenger.Default.Register<DeleteLaunchEntryMessage>(this, (message) =>
            {
                if (message.LaunchEntry != null)
                {
                    SelectedLaunchEntry = message.LaunchEntry;
                    // The delete command removes whatever selectedLaunchEntry holds, so it is set
                    // just before the call.
                    DeleteLaunchEntryCommand.Execute(null);
                }
            });

            // Listen for select launch entry (for example: LeftClickCommand, RightClickCommand from personal tile context menu)
            Messenger.Default.Register<SelectLaunchEntryMessage>(this, (message) =>
            {
                if (message.LaunchEntry != null)
                {
                    SelectedLaunchEntry = message.LaunchEntry;
                }
            });
        }

        /// <summary>
        /// Builds the path of the old single shared file and the two per-simulator files inside the
        /// SimLauncherX folder under the user's documents folder.
        /// </summary>
        private LaunchEntries LoadLaunchEntries()
        {
            string launchEntriesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.Launchentries.xml");
            string launchEntriesFSXFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.FSX.Launchentries.xml");
            string launchEntriesP3DFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX\SimLauncherX.P3D.Launchentries.xml");

            // If the old shared file is still present, it is copied to both the FSX and the P3D
            // file and then deleted, so each simulator starts from the same entries.
            if (File.Exists(launchEntriesFile))
            {
                File.Copy(launchEntriesFile, launchEntriesFSXFile);
                File.Copy(launchEntriesFile, launchEntriesP3DFile);
                File.Delete(launchEntriesFile);
            }

            // Without a profile there is no simulator to choose a file for, so an empty list is
            // returned.
            if (profileService == null || profileService.CurrentProfile == null)
            {
                return new LaunchEntries();
            }

            // The backup flag is refreshed before the main file's existence is checked, so it
            // stays correct even when only the .bak file exists.
            backupFileExists = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format(@"SimLauncherX\SimLauncherX.{0}.Launchentries.xml", profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "P3D")) + ".bak");

            // Non-FSX simulators map to the P3D file, in the same way as the "FSX" : "P3D" choice
            // used in save, backup and restore.
            launchEntriesFile = profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? launchEntriesFSXFile : launchEntriesP3DFile;

            if (!File.Exists(launchEntriesFile))
                return new LaunchEntries();

            XmlSerializer xs = new XmlSerializer(typeof(LaunchEntries));

            try
            {
                // The file is opened with FileShare.ReadWrite so reading is not blocked by another
                // open handle. CloseInput makes disposing the reader also close the FileStream.
                using (XmlReader xr = XmlReader.Create(File.Open(launchEntriesFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), new XmlReaderSettings() { CloseInput = true }))
                {
                    LaunchEntries le = (LaunchEntries)xs.Deserialize(xr);

                    // First sort, then compress (i.e. make the order 1,2,3,4... from 0,1,4,7)
                    le.Entries = new ObservableCollection<LaunchEntry>(le.Entries.OrderBy(x => x, new CompareLaunchEntries()));
                    // For example, sorted entries with indices 0, 1, 4 and 7 end up as 0, 1, 2 and
                    // 3.
                    CompactDisplayIndices(le.Entries);

                    return le;
                }
            }
            catch (Exception e)
            {
                // Any open or deserialize failure gives an empty list instead of an exception.
                logger.Trace($"Unable to read launch entries from {launchEntriesFile}", e);
                return new LaunchEntries();
            }
        }

        /// <summary>
        /// Renumbers entries as 0..n-1 in ascending DisplayIndex order without moving them within
        /// the collection. OrderBy is stable, so ties keep collection order; for example, indices
        /// 3, 3 and 9 become 0, 1 and 2.
        /// </summary>
        private void CompactDisplayIndices(ObservableCollection<LaunchEntry> entries)
        {
            if (entries == null || entries.Count == 0)
                return;

            int counter = 0;
            foreach (LaunchEntry le in entries.OrderBy(x => x.DisplayIndex))
            {
                le.DisplayIndex = counter;
                counter++;
            }
        }

        /// <summary>
        /// Saving runs in a fixed order: sync the indices from the tiles, compact them, optionally
        /// re-sort, then write the file. The reorder flag is used only when the entries have
        /// changed.
        /// </summary>
        private void SaveLaunchEntries(bool reorder = false)
        {
            // For each tile the view reports, the entry with the same Guid takes the tile's
            // DisplayIndex, and a null index becomes 0. Each tile's Content must be a LaunchEntry.
            // Entries without a matching tile keep their old index.
            Messenger.Default.Send<RequestDisplayIndicesMessage>(new RequestDisplayIndicesMessage(this, tiles =>
            {
                foreach(Tile t in tiles)
                {
                    foreach(LaunchEntry le in launchEntries.Entries)
                    {
                        if((t.Content as LaunchEntry).Guid == le.Guid)
                        {
                            le.DisplayIndex = t.DisplayIndex.HasValue ? (int)t.DisplayIndex : 0;
                            break;
                        }
                    }
                }
            }));
            // Compaction removes the gaps and duplicates that the sync can leave. For example,
            // tiles reporting 2, null and 5 give 2, 0 and 5, which compact to 1, 0 and 2.
            CompactDisplayIndices(launchEntries.Entries);

            // ReorderLaunchEntries runs after compaction, so it sorts the entries with their final
            // indices.
            if (reorder)
                ReorderLaunchEntries();

            // The same per-simulator file name that LoadLaunchEntries reads.
            string launchEntriesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format(@"SimLauncherX\SimLauncherX.{0}.Launchentries.xml", profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "P3D"));

            // CloseOutput makes disposing the XmlWriter also close the FileStream opened by
            // File.Create.
            XmlWriterSettings xwss = new XmlWriterSettings()
            {
                Indent = true,
                NewLineOnAttributes = false,
                NewLineHandling = NewLineHandling.Replace,
                CloseOutput = true,
            };

            XmlSerializer xs = new XmlSerializer(typeof(LaunchEntries));

            try
            {
                // File.Create truncates any existing file before writing. Errors are logged only,
                // so callers are not told that the save failed.
                using (XmlWriter xw = XmlWriter.Create(File.Create(launchEntriesFile), xwss))
                {
                    xs.Serialize(xw, launchEntries);
                }
            }
            catch (Exception e)
            {
                logger.Trace($"Unable to save launch entries to {launchEntriesFile}", e);
            }
        }

        /// <summary>
        /// Copies the current simulator's file to a .bak file beside it, overwriting any earlier
        /// backup. If the main file is missing, nothing happens and no notification is sent.
        /// </summary>
        private void BackupLaunchEntries()
        {
            string launchEntriesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format(@"SimLauncherX\SimLauncherX.{0}.Launchentries.xml", profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "P3D"));

            if (File.Exists(launchEntriesFile))
            {
                File.Copy(launchEntriesFile, launchEntriesFile + ".bak", true);
                Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", $"Launch entries backuped up to:\n{launchEntriesFile}.bak.", 5));
                // Enables the restore command without needing a reload.
                backupFileExists = true;
            }
        }

        /// <summary>
        /// Restore checks that the backup exists and passes IsValidXmlFile before it overwrites
        /// anything; either failure only sends a notification.
        /// </summary>
        private void RestoreLaunchEntries()
        {
            string launchEntriesFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format(@"SimLauncherX\SimLauncherX.{0}.Launchentries.xml", profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "P3D"));

            if (!File.Exists(launchEntriesFile + ".bak"))
            {
                Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", $"Backup file {launchEntriesFile}.bak not found.", 5));
                return;
            }

            // If SimLauncherX overwrote the backupfile by mistake, abort restore
            if (!NetworkStringExtensions.IsValidXmlFile(launchEntriesFile + ".bak"))
            {
                Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", $"Backup file {launchEntriesFile}.bak is not a valid .xml file.", 5));
                return;
            }

            // Overwrites the main file with the backup and reloads through the LaunchEntries
            // setter. The reload raises PropertyChanged, refreshes backupFileExists and compacts
            // the indices.
            File.Copy(launchEntriesFile + ".bak", launchEntriesFile, true);
            LaunchEntries = LoadLaunchEntries();

            Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", $"Launch entries restored from:\n{launchEntriesFile}.bak.", 5));
        }

        /// <summary>
        /// Sorts with CompareLaunchEntries into a temporary list, removes every entry, then adds
        /// them back in sorted order. The same ObservableCollection instance ends up sorted, and
        /// bindings to it are kept.
        /// </summary>
        private void ReorderLaunchEntries()
        {
            ObservableCollection<LaunchEntry> tempEntries = new ObservableCollection<LaunchEntry>(launchEntries.Entries.OrderBy(x => x, new CompareLaunchEntries()));
            
            foreach (LaunchEntry le in tempEntries)
            {
                launchEntries.Entries.Remove(le);
            }
            // A second pass is needed because the collection must be emptied before the sorted
            // entries are appended in order.
            foreach (LaunchEntry le in tempEntries)
            {
                launchEntries.Entries.Add(le);
            }
        }
    }
}
