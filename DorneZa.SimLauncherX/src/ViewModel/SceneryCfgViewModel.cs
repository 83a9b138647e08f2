/*
 * Backs the scenery.cfg editing dialog. Assigning CurrentProfile loads that profile's parsed
 * scenery file into SceneryCfgFile, which rebuilds SceneryLayers as a view sorted by ascending
 * Priority and selects its first entry. The relay commands edit that shared SceneryCfgFile in
 * place (add, delete, move, swap, repath, normalize, reorder, fix duplicates) and reset
 * SelectedLayer by priority after each change. Save and Save As write the file and close the
 * dialog through the SceneryCfgDialog field, which the view must assign before either runs. A
 * messenger subscription keeps a trailing asterisk on Title in step with the file's dirty state.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;
using Microsoft.WindowsAPICodePack.Dialogs;
using NLog;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm/getstarted
    /// </para>
    /// <para>
    /// You can also use Blend to data bind with the tool's support.
    /// </para>
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class SceneryCfgViewModel : ViewModelBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private readonly IProfileService profileService;
        /// <summary>
        /// Set by the view that owns the dialog. Both save commands set its DialogResult and close
        /// it, so it must be assigned before they run.
        /// </summary>
        public SceneryCfgDialog SceneryCfgDialog;

        public const string CurrentProfilePropertyName = "CurrentProfile";
        private Profile currentProfile;

        public const string SceneryCfgFilePropertyName = "SceneryCfgFile";
        private SceneryCfgFile sceneryCfgFile;

        public const string TitlePropertyName = "Title";
        private string title = string.Empty;

        public const string SceneryLayersPropertyName = "SceneryLayers";
        private QueryableCollectionView sceneryLayers;

        public const string SelectedLayerPropertyName = "SelectedLayer";
        private SceneryLayer selectedLayer;


        public Profile CurrentProfile
        {
            get
            {
                return currentProfile;
            }

            set
            {
                if (currentProfile == value)
                {
                    return;
                }

                // Changing is raised before the assignment and Changed after it. The nested
                // SceneryCfgFile and Title setters fire their own notifications in between.
                RaisePropertyChanging(CurrentProfilePropertyName);
                currentProfile = value;

                // A null profile leaves SceneryCfgFile and Title holding the previous profile's
                // values.
                if (currentProfile != null)
                {
                    SceneryCfgFile = currentProfile.SceneryCfg;
                    // Title starts as the profile's cfg file path with no dirty marker. The
                    // constructor's message handler adds or removes the asterisk later.
                    Title = currentProfile.SceneryCfgFile;
                }

                RaisePropertyChanged(CurrentProfilePropertyName);
            }
        }

        public SceneryCfgFile SceneryCfgFile
        {
            get
            {
                return sceneryCfgFile;
            }

            set
            {
                if (sceneryCfgFile == value)
                {
                    return;
                }

                RaisePropertyChanging(SceneryCfgFilePropertyName);
                sceneryCfgFile = value;

                if (sceneryCfgFile != null)
                {
                    // A new view is built on each file change, so bindings receive a fresh
                    // SceneryLayers instance. The Priority sort is added to this view before the
                    // index-0 lookup below.
                    SceneryLayers = new QueryableCollectionView(sceneryCfgFile.SceneryLayers);
                    sceneryLayers.SortDescriptors.Add(new SortDescriptor { Member = "Priority", SortDirection = ListSortDirection.Ascending });
                    // With the ascending sort, index 0 is the layer with the smallest Priority.
                    // For example, source priorities 3, 1, 2 give the priority-1 layer.
                    SelectedLayer = (SceneryLayer)sceneryLayers[0];
                }

                RaisePropertyChanged(SceneryCfgFilePropertyName);
            }
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                if (title == value)
                {
                    return;
                }

                RaisePropertyChanging(TitlePropertyName);
                title = value;
                RaisePropertyChanged(TitlePropertyName);
            }
        }

        public QueryableCollectionView SceneryLayers
        {
            get
            {
                return sceneryLayers;
            }

            set
            {
                if (sceneryLayers == value)
                {
                    return;
                }

                RaisePropertyChanging(SceneryLayersPropertyName);
                sceneryLayers = value;
                RaisePropertyChanged(SceneryLayersPropertyName);
            }
        }

        public SceneryLayer SelectedLayer
        {
            get
            {
                return selectedLayer;
            }

            set
            {
                if (selectedLayer == value)
                {
                    return;
                }

                // Move, delete and edit commands read the backing field, so this value decides
                // which layer they act on and whether they are enabled.
                RaisePropertyChanging(SelectedLayerPropertyName);
                selectedLayer = value;
                RaisePropertyChanged(SelectedLayerPropertyName);
            }
        }


        private RelayCommand newSceneryLayerCommand;
        public RelayCommand NewSceneryLayerCommand
        {
            get
            {
                // Created on first access and cached. The second lambda is the CanExecute
                // predicate that gates the command.
                return newSceneryLayerCommand ?? (newSceneryLayerCommand = new RelayCommand(
                    async () =>
                    {
                        // The folder picker opens under the simulator's Scenery folder, so
                        // currentProfile must be set, which the CanExecute check requires.
                        CommonOpenFileDialog sceneryFolderDialog = new CommonOpenFileDialog
                        {
                            ShowPlacesList = true,
                            EnsurePathExists = true,
                            EnsureFileExists = true,
                            IsFolderPicker = true,
                            Multiselect = false,
                            Title = "Select scenery folder",
                            InitialDirectory = Path.Combine(currentProfile.SimPath, "Scenery"),
                            ShowHiddenItems = true
                        };

                        if (sceneryFolderDialog.ShowDialog() == CommonFileDialogResult.Ok)
                        {
                            // AddNewLayer is awaited first, so the selection is looked up only
                            // after the layer list has changed. The layer now at priority 1, the
                            // top of the sorted view, becomes selected, or null if no layer has
                            // that priority.
                            await sceneryCfgFile.AddNewLayer(sceneryFolderDialog.FileName);
                            SelectedLayer = sceneryCfgFile.SceneryLayers.FirstOrDefault(x => x.Priority == 1);
                        }
                    },
                    () => sceneryCfgFile != null && currentProfile != null));
            }
        }

        private RelayCommand saveSceneryCfgCommand;
        public RelayCommand SaveSceneryCfgCommand
        {
            get
            {
                return saveSceneryCfgCommand ?? (saveSceneryCfgCommand = new RelayCommand(
                    () =>
                    {
                        // Enabled only while the file has unsaved changes and no validation
                        // errors. After saving, the dialog closes with a positive result.
                        sceneryCfgFile.Save();

                        SceneryCfgDialog.DialogResult = true;
                        SceneryCfgDialog.Close();
                    },
                    () => sceneryCfgFile != null && sceneryCfgFile.IsDirty && !sceneryCfgFile.HasErrors));
            }
        }

        private RelayCommand saveSceneryAsCommand;
        public RelayCommand SaveSceneryAsCommand
        {
            get
            {
                return saveSceneryAsCommand ?? (saveSceneryAsCommand = new RelayCommand(
                    () =>
                    {
                        CommonSaveFileDialog saveFileDialog = new CommonSaveFileDialog
                        {
                            ShowPlacesList = true,
                            Title = "Save scenery.cfg as ...",
                            InitialDirectory = currentProfile.SimSceneryCfgPath,
                            DefaultExtension = ".cfg",
                            AddToMostRecentlyUsedList = true,
                            AlwaysAppendDefaultExtension = true,
                            ShowHiddenItems = true
                        };

                        string filename;
                        // Builds a default name that doesn't yet exist in the profile's
                        // scenery.cfg folder by counting up from 1. For a current file
                        // "scenery.cfg" it tries "scenery_1.cfg", then "scenery_2.cfg" if that
                        // file exists, and so on.
                        int i = 0;
                        do
                        {
                            i++;
                            filename = string.Format("{0}_{1}.cfg", Path.GetFileNameWithoutExtension(currentProfile.SceneryCfgFile), i.ToString());
                        } while (File.Exists(Path.Combine(currentProfile.SimSceneryCfgPath, filename)));

                        saveFileDialog.DefaultFileName = filename;
                        saveFileDialog.Filters.Add(new CommonFileDialogFilter("cfg file", "*.cfg"));

                        if (saveFileDialog.ShowDialog() == CommonFileDialogResult.Ok)
                        {
                            string newCfgFile = saveFileDialog.FileName;

                            // The chosen path is compared with the profile's current file by exact
                            // string equality. A match saves in place; any other path writes to
                            // the new file and repoints the profile's SceneryCfgFile at it.
                            if (newCfgFile == currentProfile.SceneryCfgFile)
                            {
                                sceneryCfgFile.Save();
                            }
                            else
                            {
                                sceneryCfgFile.Save(newCfgFile, false);
                                currentProfile.SceneryCfgFile = newCfgFile;
                            }

                            SceneryCfgDialog.DialogResult = true;
                            SceneryCfgDialog.Close();
                        }
                    },
                    () => sceneryCfgFile != null && currentProfile != null && !sceneryCfgFile.HasErrors));
            }
        }

        private RelayCommand normalizeSceneryCfgCommand;
        public RelayCommand NormalizeSceneryCfgCommand
        {
            get
            {
                return normalizeSceneryCfgCommand ?? (normalizeSceneryCfgCommand = new RelayCommand(
                    () =>
                    {
                        sceneryCfgFile.NormalizePaths();
                    },
                    () => sceneryCfgFile != null));
            }
        }

        private RelayCommand reorderSceneryCfgCommand;
        public RelayCommand ReorderSceneryCfgCommand
        {
            get
            {
                return reorderSceneryCfgCommand ?? (reorderSceneryCfgCommand = new RelayCommand(
                    () =>
                    {
                        // Reordering changes priorities, so the selection resets to the first
                        // layer of the Priority-sorted view.
                        sceneryCfgFile.Reorder();
                        SelectedLayer = (SceneryLayer)sceneryLayers[0];
                    },
                    () => sceneryCfgFile != null));
            }
        }


        private RelayCommand fixDuplicatesSceneryCfgCommand;
        public RelayCommand FixDuplicatesSceneryCfgCommand
        {
            get
            {
                return fixDuplicatesSceneryCfgCommand ?? (fixDuplicatesSceneryCfgCommand = new RelayCommand(
                    () =>
                    {
                        // Enabled only while the file reports duplicates. Afterwards the selection
                        // resets to the top of the sorted view, as after Reorder.
                        sceneryCfgFile.FixDuplicates();
                        SelectedLayer = (SceneryLayer)sceneryLayers[0];
                    },
                    () => profileService != null && sceneryCfgFile != null && sceneryCfgFile.HasDuplicates));
            }
        }

        private RelayCommand openSceneryCfgFileCommand;
        public RelayCommand OpenSceneryCfgFileCommand
        {
            get
            {
                return openSceneryCfgFileCommand ?? (openSceneryCfgFileCommand = new RelayCommand(
                    () =>
                    {
                        // The path comes from the profile service's current profile, not from
                        // currentProfile. The two must refer to the same profile for the editor to
                        // open the file edited here.
                        Messenger.Default.Send(new ShowTxtFileInEditorMessage(this, profileService.CurrentProfile.SceneryCfgFile));
                    },
                    () => sceneryCfgFile != null));
            }
        }

        private RelayCommand reloadSceneryCfgFileCommand;
        public RelayCommand ReloadSceneryCfgFileCommand
        {
            get
            {
                return reloadSceneryCfgFileCommand ?? (reloadSceneryCfgFileCommand = new RelayCommand(
                    async () =>
                    {
                        // After the profile reloads its scenery file, GetSceneryLayers reassigns
                        // SceneryCfgFile. The layer view and selection are rebuilt only if
                        // SceneryCfg now returns a different object, since the setter ignores the
                        // same reference.
                        await currentProfile.ReloadSceneryCfg();
                        GetSceneryLayers(currentProfile);
                    },
                    () => currentProfile != null && currentProfile.SceneryCfg != null));
            }
        }

        private RelayCommand moveLayerUpCommand;
        public RelayCommand MoveLayerUpCommand
        {
            get
            {
                return moveLayerUpCommand ?? (moveLayerUpCommand = new RelayCommand(
                    () =>
                    {
                        // Priority is captured before the swap, and the layer at priority - 1 is
                        // selected afterwards. For example, from 5 the call is SwapLayers(5, 4)
                        // and the layer at 4 is then selected. Enabled only above priority 1.
                        int priority = selectedLayer.Priority;
                        sceneryCfgFile.SwapLayers(priority, priority - 1);
                        SelectedLayer = sceneryCfgFile.SceneryLayers.FirstOrDefault(x => x.Priority == priority - 1);
                    },
                    () => sceneryCfgFile != null && !sceneryCfgFile.HasErrors && selectedLayer != null && selectedLayer.CanDrag && selectedLayer.Priority > 1));
            }
        }

        private RelayCommand moveLayerDownCommand;
        public RelayCommand MoveLayerDownCommand
        {
            get
            {
                return moveLayerDownCommand ?? (moveLayerDownCommand = new RelayCommand(
                    () =>
                    {
                        // Mirror of move up: from 5 the call is SwapLayers(5, 6), then the layer
                        // at 6 is selected. The lowest reachable slot is BasePriority - 1, so with
                        // BasePriority 10 a layer at 9 cannot move down.
                        int priority = selectedLayer.Priority;
                        sceneryCfgFile.SwapLayers(priority, priority + 1);
                        SelectedLayer = sceneryCfgFile.SceneryLayers.FirstOrDefault(x => x.Priority == priority + 1);
                    },
                    () => sceneryCfgFile != null && !sceneryCfgFile.HasErrors && selectedLayer != null && selectedLayer.CanDrag && selectedLayer.Priority < sceneryCfgFile.BasePriority - 1));
            }
        }

        private RelayCommand moveLayerToTopCommand;
        public RelayCommand MoveLayerToTopCommand
        {
            get
            {
                return moveLayerToTopCommand ?? (moveLayerToTopCommand = new RelayCommand(
                    () =>
                    {
                        // Moves the layer to priority 1, then selects whichever layer holds
                        // priority 1 afterwards.
                        sceneryCfgFile.MoveLayer(selectedLayer, 1);
                        SelectedLayer = sceneryCfgFile.SceneryLayers.FirstOrDefault(x => x.Priority == 1);
                    },
                    () => sceneryCfgFile != null && !sceneryCfgFile.HasErrors && selectedLayer != null && selectedLayer.CanDrag && selectedLayer.Priority > 1));
            }
        }


        private RelayCommand moveLayerToBottomCommand;
        public RelayCommand MoveLayerToBottomCommand
        {
            get
            {
                return moveLayerToBottomCommand ?? (moveLayerToBottomCommand = new RelayCommand(
                    () =>
                    {
                        // BasePriority - 1 is the bottom slot, the same limit that move down uses.
                        // The property and the field refer to the same file here.
                        SceneryCfgFile.MoveLayer(selectedLayer, sceneryCfgFile.BasePriority - 1);
                        SelectedLayer = sceneryCfgFile.SceneryLayers.FirstOrDefault(x => x.Priority == sceneryCfgFile.BasePriority - 1);
                    },
                    () => sceneryCfgFile != null && !sceneryCfgFile.HasErrors && selectedLayer != null && selectedLayer.CanDrag && selectedLayer.Priority < sceneryCfgFile.BasePriority - 1));
            }
        }

        private RelayCommand deleteLayerCommand;
        public RelayCommand DeleteLayerCommand
        {
            get
            {
                return deleteLayerCommand ?? (deleteLayerCommand = new RelayCommand(
                    () =>
                    {
                        // The deleted layer's priority is kept so that the layer now holding it
                        // gets selected. For example, deleting at 3 selects the new holder of 3.
                        // FirstOrDefault gives null if no layer has it, which disables the
                        // commands that need a selection.
                        int priority = selectedLayer.Priority;
                        sceneryCfgFile.DeleteLayer(selectedLayer);
                        SelectedLayer = sceneryCfgFile.SceneryLayers.FirstOrDefault(x => x.Priority == priority);
                    },
                    () => sceneryCfgFile != null && selectedLayer != null && selectedLayer.CanDrag));
            }
        }

        private RelayCommand editPathCommand;
        public RelayCommand EditPathCommand
        {
            get
            {
                return editPathCommand ?? (editPathCommand = new RelayCommand(
                    () =>
                    {
                        // Uses the same folder picker as for a new layer, and the chosen folder
                        // replaces the selected layer's path. Only layers with CanDrag set can be
                        // repathed, moved or deleted.
                        CommonOpenFileDialog sceneryFolderDialog = new CommonOpenFileDialog
                        {
                            ShowPlacesList = true,
                            EnsurePathExists = true,
                            EnsureFileExists = true,
                            IsFolderPicker = true,
                            Multiselect = false,
                            Title = "Select scenery folder",
                            InitialDirectory = Path.Combine(currentProfile.SimPath, "Scenery"),
                            ShowHiddenItems = true
                        };

                        if (sceneryFolderDialog.ShowDialog() == CommonFileDialogResult.Ok)
                        {
                            sceneryCfgFile.EditPath(selectedLayer, sceneryFolderDialog.FileName);
                        }
                    },
                    () => currentProfile != null && sceneryCfgFile != null && selectedLayer != null && selectedLayer.CanDrag));
            }
        }


        /// <summary>
        /// Initializes a new instance of the SceneryCfgViewModel class.
        /// </summary>
        public SceneryCfgViewModel(IProfileService profileService)
        {
            // OpenSceneryCfgFileCommand takes its file path from this service, and
            // FixDuplicatesSceneryCfgCommand's CanExecute checks that it is set.
            this.profileService = profileService;

            Messenger.Default.Register<SceneryCfgDirtyChangedMessage>(this, message =>
            {
                // Trailing asterisks are stripped before one is added back for a dirty file, so
                // repeated messages never stack markers. "scenery.cfg" dirty gives "scenery.cfg*",
                // another dirty message keeps "scenery.cfg*", and a clean one gives "scenery.cfg".
                Title = title.TrimEnd('*') + (message.IsDirty ? "*" : string.Empty);
            });
        }

        /// <summary>
        /// Assigns the field directly, so no CurrentProfile notification is raised and Title is not
        /// reset; only the SceneryCfgFile setter runs. A null profile leaves everything unchanged.
        /// </summary>
        private void GetSceneryLayers(Profile profile)
        {
            if (profile == null)
            {
                return;
            }

            // Get current profile
            currentProfile = profile;

            // Get scenery layers
            SceneryCfgFile = profile.SceneryCfg;
        }
    }
}
