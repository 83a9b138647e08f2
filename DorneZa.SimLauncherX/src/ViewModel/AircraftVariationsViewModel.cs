/*
 * Keeps a list of user (non-AI) aircraft variations in sync with the current flight, and lets the
 * user edit, save or undo the selected variation's tail number, color, airline and ATC fields.
 * Messages drive the list: a profile change or database rebuild clears it, a flights-loaded
 * message rebuilds it and pulls the current flight, and flight-changed messages move the
 * selection. The view shows either every variation or one per aircraft type. SelectedVariation
 * resolves any incoming variation to the matching instance in whichever list is shown. The shared
 * flag changingFlight marks selection changes made for the flight itself, so these are not written
 * back into the flight. Commands edit aircraft config cameras, open dialogs, and swap the user's
 * aircraft in the running simulator through a saved temporary flight file.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.Views;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using Telerik.Windows.Controls;
using Telerik.Windows.Data;
namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class AircraftVariationsViewModel : ViewModelBase, IDisposable
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Snapshot of the selected variation, taken on selection and after each save; UndoChanges
        /// copies its fields back.
        /// </summary>
        private AircraftVariation oldVariation = new AircraftVariation();

        /// <summary>
        /// While true, setting SelectedVariation does not write the variation into the selected
        /// flight's aircraft.
        /// </summary>
        bool changingFlight = false;
        private IProfileService profileService;
        private IFlightService flightService;
        private ISimConnectService simConnectService;
        /// <summary>
        /// The interval is UserAircraftVariationTimerInterval, which the elapsed count adds on each
        /// tick rather than measuring time.
        /// </summary>
        private DispatcherTimer userAircraftVariationTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(UserAircraftVariationTimerInterval) };
        /// <summary>
        /// Every non-AI variation, sorted by manufacturer, type and variation; rebuilt only by
        /// SetupAircraftVariationCollections.
        /// </summary>
        private ObservableCollection<AircraftVariation> allAircraftVariations;
        /// <summary>
        /// One representative variation per aircraft type, drawn from allAircraftVariations.
        /// </summary>
        private ObservableCollection<AircraftVariation> singleAircraftVariationPerTypeCollection;
        private const int UserAircraftVariationTimerInterval = 2;
        /// <summary>
        /// Counts up by the interval on each tick; with a 2 second interval and a 10 second limit,
        /// ticks at 2, 4, 6, 8 and 10 check for the file and the tick at 12 stops the timer.
        /// </summary>
        private int userAircraftVariationTimerElapsedSeconds;
        private const int UserAircraftVariationTimerMaxWaitTimeInSeconds = 10;
        /// <summary>
        /// True only while the constructor runs, so the ShowAllAircraftVariations setter sends no
        /// message during setup.
        /// </summary>
        private bool startup = true;

        /// <summary>
        /// Initializes a new instance of the AircraftVariationsViewModel class.
        /// </summary>
        public AircraftVariationsViewModel(IProfileService profileService, IFlightService flightService, ISimConnectService simConnectService)
        {
            this.profileService = profileService;
            this.flightService = flightService;
            this.simConnectService = simConnectService;

            // Clearing AircraftVariations makes SetSelectedFlight ignore flights until the
            // collections are rebuilt.
            Messenger.Default.Register<ProfileChangedMessage>(this, (message) =>
            {
                SelectedVariation = null;
                AircraftVariations = null;
            });

            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                SelectedVariation = null;
                AircraftVariations = null;
            });

            // The lists are rebuilt only for a new profile, but the current flight is requested on
            // every load so the selection follows it.
            Messenger.Default.Register<FlightsLoadedMessage>(this, (message) =>
            {
                if (message.NewProfile)
                {
                    SetupAircraftVariationCollections();
                }

                // The reply is wrapped as a FlightChangedMessage so it takes the same path as a
                // normal flight change.
                Messenger.Default.Send<RequestCurrentFlightMessage>(new RequestCurrentFlightMessage(this, (flight) =>
                {
                    SetSelectedFlight(new FlightChangedMessage(null, flight));
                }));
            });

            Messenger.Default.Register<FlightChangedMessage>(this, SetSelectedFlight);

            userAircraftVariationTimer.Tick += UserAircraftVariationTimerTick;

            // The field defaults to true, so a saved value of true leaves the setter with nothing
            // to do; a saved false rebuilds the view, which is harmless before the collections
            // exist.
            ShowAllAircraftVariations = Settings.Default.ShowAllAircraftVariations;
            ShowAircraftGridView = Settings.Default.ShowAircraftGridView;

            startup = false;
        }

        /// <summary>
        /// Loads airlines and variations from the database context and builds both lists and the
        /// view shown to the user.
        /// </summary>
        private void SetupAircraftVariationCollections()
        {
            // Prevent actions on AircraftVariation.IsActiveVariation change
            changingFlight = true;

            SimLauncherDatabase ctx = DatabaseService.GetContext();
            // ToList pulls every airline into memory before airlines without a call sign are
            // dropped; the rest are sorted by call sign.
            Airlines = new ObservableCollection<Airline>(ctx.Airlines.ToList().Where(x => !String.IsNullOrWhiteSpace(x.CallSign)).OrderBy(x => x.CallSign));

            allAircraftVariations = new ObservableCollection<AircraftVariation>(ctx.AircraftVariations.Where(x => x.AircraftType.IsAi == false).OrderBy(x => x.UiManufacturer).ThenBy(x => x.UiType).ThenBy(x => x.UiVariation));
            // GroupBy keeps the sorted order inside each group, so each type's first variation by
            // manufacturer, type and variation name is kept; for a type with variations "A" and
            // "B", "A" is kept. The groups are then sorted again into display order.
            singleAircraftVariationPerTypeCollection = new ObservableCollection<AircraftVariation>(allAircraftVariations.GroupBy(av => av.AircraftType).OrderBy(x => x.Key.CfgFile).Select(g => g.FirstOrDefault()).OrderBy(x => x.UiManufacturer).ThenBy(x => x.UiType).ThenBy(x => x.UiVariation));

            // Clearing the selection first deactivates the old instance, which belongs to the
            // previous lists.
            SelectedVariation = null;

            AircraftVariations = new QueryableCollectionView(showAllAircraftVariations ? allAircraftVariations : singleAircraftVariationPerTypeCollection);

            changingFlight = false;
        }

        /// <summary>
        /// Swaps the view to the list that matches ShowAllAircraftVariations and selects the
        /// selected flight's variation in it again; does nothing before the lists are built.
        /// </summary>
        private void RefreshAircraftVariations()
        {
            if (allAircraftVariations != null && singleAircraftVariationPerTypeCollection != null)
            {
                SelectedVariation = null;

                if (showAllAircraftVariations)
                {
                    AircraftVariations = new QueryableCollectionView(allAircraftVariations);

                    if (selectedFlight != null && selectedFlight.Aircraft != null && selectedFlight.Aircraft.Variation != null)
                    {
                        // In the full list the match is by exact Title.
                        SelectedVariation = allAircraftVariations.FirstOrDefault(x => x.Title == selectedFlight.Aircraft.Variation.Title);
                    }
                }
                else
                {
                    AircraftVariations = new QueryableCollectionView(singleAircraftVariationPerTypeCollection);

                    if (selectedFlight != null && selectedFlight.Aircraft != null && selectedFlight.Aircraft.Variation != null)
                    {
                        // In the per-type list the flight's exact variation is tried first; if
                        // that variation is not a type's representative, the representative of its
                        // aircraft type is used.
                        AircraftVariation _av = singleAircraftVariationPerTypeCollection.FirstOrDefault(x => x.Title == selectedFlight.Aircraft.Variation.Title);

                        if (_av == null)
                        {
                            _av = singleAircraftVariationPerTypeCollection.FirstOrDefault(x => x.AircraftType == selectedFlight.Aircraft.Variation.AircraftType);
                        }

                        SelectedVariation = _av;
                    }
                }
            }
        }

        /// <summary>
        /// Moves the selection to the new flight's variation, changing only the UI and never the
        /// flight.
        /// </summary>
        private void SetSelectedFlight(FlightChangedMessage message)
        {
            // A null view means the lists were cleared by a profile change or database rebuild and
            // not yet rebuilt.
            if (message.NewFlight == null || aircraftVariations == null)
            {
                return;
            }

            changingFlight = true;
            selectedFlight = message.NewFlight;

            if (allAircraftVariations != null && singleAircraftVariationPerTypeCollection != null && selectedFlight != null && selectedFlight.Aircraft != null && selectedFlight.Aircraft.Variation != null)
            {
                // Skips the work when the selection already has the flight's title.
                if (selectedVariation == null || !selectedVariation.Title.Equals(selectedFlight.Aircraft.Variation.Title))
                {
                    // In per-type mode, a flight whose variation is not a representative (compared
                    // ignoring case) switches to the full list; RefreshAircraftVariations then
                    // selects it by title.
                    if (!showAllAircraftVariations && singleAircraftVariationPerTypeCollection.FirstOrDefault(x => x.Title.Equals(selectedFlight.Aircraft.Variation.Title, StringComparison.CurrentCultureIgnoreCase)) == null)
                    {
                        ShowAllAircraftVariations = true;
                    }
                    else
                    {
                        // With changingFlight still true, the setter does not assign the variation
                        // back to the flight.
                        SelectedVariation = selectedFlight.Aircraft.Variation;
                    }
                }
            }

            changingFlight = false;
        }

        public QueryableCollectionView AircraftVariations
        {
            get
            {
                return aircraftVariations;
            }
            set
            {
                if (aircraftVariations == value)
                {
                    return;
                }

                RaisePropertyChanging(() => AircraftVariations);
                aircraftVariations = value;
                RaisePropertyChanged(() => AircraftVariations);
            }
        }

        /// <summary>
        /// Setting this maps the value onto an instance in the current list, marks it active,
        /// records an undo snapshot and, unless a flight change is in progress, assigns it to the
        /// selected flight.
        /// </summary>
        public AircraftVariation SelectedVariation
        {
            get
            {
                return selectedVariation;
            }
            set
            {
                if (selectedVariation == value)
                {
                    return;
                }

                RaisePropertyChanging(() => SelectedVariation);

                if (selectedVariation != null)
                {
                    // Unsaved edits to the previous variation prompt the user;
                    // OnConfirmSaveChanges then saves or undoes them.
                    if (isDirty)
                    {
                        ConfirmDialog.Confirm(string.Format("Save changes to {0}?", selectedVariation.Title), OnConfirmSaveChanges);
                    }

                    selectedVariation.IsActiveVariation = false;
                }

                if (value == null)
                {
                    selectedVariation = value;
                }
                else
                {
                    // Selection goes ahead only when the type's aircraft config file still exists
                    // on disk.
                    if (System.IO.File.Exists(value.AircraftType.CfgFileProxy) == true)
                    {
                        if (showAllAircraftVariations)
                        {
                            // In the full list the match is by title.
                            selectedVariation = allAircraftVariations.FirstOrDefault(x => x.Title == value.Title);
                        }
                        else
                        {
                            // In per-type mode any variation of a type maps to that type's
                            // representative, so picking variation "B" of a type selects its
                            // representative "A".
                            selectedVariation = singleAircraftVariationPerTypeCollection.FirstOrDefault(x => x.AircraftType == value.AircraftType);
                        }

                        if (selectedVariation != null)
                        {
                            // The selection is written to the flight only when the user changed
                            // it, not when it follows a flight change.
                            if (selectedFlight != null && selectedFlight.Aircraft != null && !changingFlight)
                            {
                                selectedFlight.Aircraft.Variation = selectedVariation;
                            }

                            // The clone is what UndoChanges restores from.
                            oldVariation = selectedVariation.Clone();
                            selectedVariation.IsActiveVariation = true;
                            // Syncing the color here also copies it into CurrentlyEditedColor.
                            CurrentTailNumberColor = selectedVariation.TailNumberColorProxy;
                        }
                    }
                    else
                    {
                        // The previous selection, deactivated above, stays selected and is marked
                        // active again.
                        if (selectedVariation != null)
                        {
                            selectedVariation.IsActiveVariation = true;
                        }

                        AlertDialog.Alert("Aircraft has been removed. Please rebuild the database");
                    }
                }

                RaisePropertyChanged(() => SelectedVariation);
            }
        }

        public bool IsAircraftSelectTabSelected
        {
            get
            {
                return isAircraftSelectTabSelected;
            }
            set
            {
                if (isAircraftSelectTabSelected == value)
                {
                    return;
                }

                RaisePropertyChanging(() => IsAircraftSelectTabSelected);
                isAircraftSelectTabSelected = value;
                RaisePropertyChanged(() => IsAircraftSelectTabSelected);
            }
        }

        /// <summary>
        /// Persists the choice, rebuilds the view for the chosen list and tells listeners, except
        /// during construction.
        /// </summary>
        public bool ShowAllAircraftVariations
        {
            get
            {
                return showAllAircraftVariations;
            }
            set
            {
                if (showAllAircraftVariations == value)
                {
                    return;
                }

                RaisePropertyChanging(() => ShowAllAircraftVariations);

                showAllAircraftVariations = value;
                // Saved at once so the choice survives a restart.
                Settings.Default.ShowAllAircraftVariations = showAllAircraftVariations;
                Settings.Default.Save();

                RefreshAircraftVariations();

                if (!startup) // To prevent the startup message on first run
                {
                    Messenger.Default.Send<ShowAllAircraftVariationsMessage>(new ShowAllAircraftVariationsMessage(this, showAllAircraftVariations));
                }

                RaisePropertyChanged(() => ShowAllAircraftVariations);
            }
        }

        /// <summary>
        /// Persists the layout choice and sends it to listeners so they can switch views.
        /// </summary>
        public bool ShowAircraftGridView
        {
            get
            {
                return showAircraftGridView;
            }
            set
            {
                if (showAircraftGridView == value)
                {
                    return;
                }

                RaisePropertyChanging(() => ShowAircraftGridView);

                showAircraftGridView = value;
                Settings.Default.ShowAircraftGridView = showAircraftGridView;
                Settings.Default.Save();

                Messenger.Default.Send<ShowAircraftGridViewMessage>(new ShowAircraftGridViewMessage(this, value));

                RaisePropertyChanged(() => ShowAircraftGridView);
            }
        }

        public bool HasCustomFilter
        {
            get
            {
                return hasCustomFilter;
            }
            set
            {
                if (hasCustomFilter == value)
                {
                    return;
                }

                RaisePropertyChanging(() => HasCustomFilter);
                hasCustomFilter = value;
                RaisePropertyChanged(() => HasCustomFilter);
            }
        }

        private RelayCommand clearAircraftFiltersCommand;

        /// <summary>
        /// Gets the ClearAircraftFiltersCommand.
        /// </summary>
        public RelayCommand ClearAircraftFiltersCommand
        {
            get
            {
                return clearAircraftFiltersCommand
                    ?? (clearAircraftFiltersCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send<ClearAircraftFiltersMessage>(new ClearAircraftFiltersMessage(this));
                    }));
            }
        }

        private RelayCommand openAircraftCfgCommand;

        /// <summary>
        /// Gets the OpenAircraftCfgCommand.
        /// </summary>
        public RelayCommand OpenAircraftCfgCommand
        {
            get
            {
                return openAircraftCfgCommand
                    ?? (openAircraftCfgCommand = new RelayCommand(
                    () =>
                    {
                        // Sends the config path to be shown in an editor; enabled only when a
                        // variation with a type is selected.
                        Messenger.Default.Send<ShowTxtFileInEditorMessage>(new ShowTxtFileInEditorMessage(this, selectedVariation.AircraftType.CfgFileProxy));
                    },
                    () =>
                    {
                        return selectedVariation != null && selectedVariation.AircraftType != null;
                    }));
            }
        }

        private RelayCommand deleteNonEzDokCamerasCommand;

        /// <summary>
        /// Gets the DeleteNonEzDokCamerasCommand.
        /// </summary>
        public RelayCommand DeleteNonEzDokCamerasCommand
        {
            get
            {
                return deleteNonEzDokCamerasCommand
                    ?? (deleteNonEzDokCamerasCommand = new RelayCommand(
                    () =>
                    {
                        ConfirmDialog.Confirm(string.Format("Are you sure you want to delete all camera's (except EzDok camera's) from {0}'s {1} {2}?", selectedVariation.UiPublisher, selectedVariation.UiManufacturer, selectedVariation.UiType), OnConfirmDeleteNonEzDockCameras);
                    },
                    () =>
                    {
                        // Camera edits change the aircraft config file, so they are enabled only
                        // while the simulator connection status is Red.
                        return simConnectService.Status == SimConnectStatuses.Red && selectedVariation != null && selectedVariation.AircraftType != null;
                    }));
            }
        }

        /// <summary>
        /// Runs after the confirm dialog closes; only an explicit OK deletes the cameras and sends
        /// a notification.
        /// </summary>
        private void OnConfirmDeleteNonEzDockCameras(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                selectedVariation.AircraftType.DeleteNonEzDokCameras();
                Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", string.Format("All camera's (except EzDok camera's) deleted from {0}'s {1} {2}?", selectedVariation.UiPublisher, selectedVariation.UiManufacturer, selectedVariation.UiType), 3));
            }
        }

        private RelayCommand deleteEzDokCameraCommand;

        /// <summary>
        /// Gets the DeleteEzDokCameraCommand.
        /// </summary>
        public RelayCommand DeleteEzDokCameraCommand
        {
            get
            {
                return deleteEzDokCameraCommand
                    ?? (deleteEzDokCameraCommand = new RelayCommand(
                    () =>
                    {
                        selectedVariation.AircraftType.DeleteEzDokCameraSection();
                        Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", "EzDok universal camera deleted", 3));
                    },
                    () =>
                    {
                        // Offered only when the config already has the section.
                        return simConnectService.Status == SimConnectStatuses.Red && selectedVariation != null && selectedVariation.AircraftType != null && selectedVariation.AircraftType.HasEzDokCameraSection;
                    }));
            }
        }

        private RelayCommand addEzDokCameraCommand;

        /// <summary>
        /// Gets the AddEzDokCameraCommand.
        /// </summary>
        public RelayCommand AddEzDokCameraCommand
        {
            get
            {
                return addEzDokCameraCommand
                    ?? (addEzDokCameraCommand = new RelayCommand(
                    () =>
                    {
                        selectedVariation.AircraftType.AddEzDokCameraSection();
                        Messenger.Default.Send<NotifyMessage>(new NotifyMessage(this, "SimLauncherX", "EzDok universal camera added", 3));
                    },
                    () =>
                    {
                        // Offered only when the config lacks the section, so the add and delete
                        // commands are never both enabled.
                        return simConnectService.Status == SimConnectStatuses.Red && selectedVariation != null && selectedVariation.AircraftType != null && selectedVariation.AircraftType.HasEzDokCameraSection == false;
                    }));
            }
        }

        private RelayCommand changeUserAircraftVariationCommand;

        /// <summary>
        /// Gets the ChangeUserAircraftVariationCommand.
        /// </summary>
        public RelayCommand ChangeUserAircraftVariationCommand
        {
            // Starts the in-simulator aircraft swap: asks the simulator to save the flight to a
            // fixed temporary file and starts the timer that polls for it.
            get
            {
                return changeUserAircraftVariationCommand
                    ?? (changeUserAircraftVariationCommand = new RelayCommand(
                    async () =>
                    {
                        string filename = System.IO.Path.Combine(profileService.CurrentProfile.FlightsPath, "SimLauncherX_Temp_3.fxml");

                        // A leftover file from an earlier run is removed so the poll cannot read
                        // stale data; a failed delete is only logged.
                        if (File.Exists(filename))
                        {
                            try
                            {
                                File.Delete(filename);
                            }
                            catch (Exception ex)
                            {
                                logger.Trace(string.Format("Unable to delete file: {0}", filename), ex);
                            }
                        }

                        await simConnectService.FlightSaveAsync(filename);

                        // The counter is reset before each start so every swap gets the full wait.
                        userAircraftVariationTimerElapsedSeconds = 0;
                        userAircraftVariationTimer.Start();
                    },
                    () =>
                    {
                        // Enabled only while the connection status is Green or Yellow, since the
                        // swap needs the simulator to save and load flights.
                        return (simConnectService.Status == SimConnectStatuses.Green || simConnectService.Status == SimConnectStatuses.Yellow) && selectedVariation != null;
                    }));
            }
        }

        private RelayCommand aircraftToExcelCommand;

        /// <summary>
        /// Gets the AircraftToExcelCommand.
        /// </summary>
        public RelayCommand AircraftToExcelCommand
        {
            get
            {
                return aircraftToExcelCommand
                    ?? (aircraftToExcelCommand = new RelayCommand(
                    () =>
                    {
                        Messenger.Default.Send<ExportAircraftToExcelMessage>(new ExportAircraftToExcelMessage(this));
                    }));
            }
        }

        private VSpeedsDialog vSpeedsDialog = null;

        private RelayCommand editVSpeedsCommand;

        /// <summary>
        /// Gets the EditVSpeedsCommand.
        /// </summary>
        public RelayCommand EditVSpeedsCommand
        {
            get
            {
                return editVSpeedsCommand
                    ?? (editVSpeedsCommand = new RelayCommand(
                    () =>
                    {
                        // The dialog is built once per run, owned by the main window when that
                        // window is visible and centered on screen otherwise.
                        if (vSpeedsDialog == null)
                        {
                            vSpeedsDialog = new VSpeedsDialog();
                            Window _ownerWindow = null;
                            WindowStartupLocation _startLocation;

                            if (Application.Current.MainWindow != null && Application.Current.MainWindow.IsVisible)
                            {
                                _ownerWindow = Application.Current.MainWindow;
                                _startLocation = WindowStartupLocation.CenterOwner;
                            }
                            else
                            {
                                _startLocation = WindowStartupLocation.CenterScreen;
                            }

                            vSpeedsDialog.Owner = _ownerWindow;
                            vSpeedsDialog.WindowStartupLocation = _startLocation;
                        }

                        vSpeedsDialog.Vm.SelectedVariation = selectedVariation;
                        vSpeedsDialog.ShowDialog();
                        // ShowDialog blocks until the dialog closes; the reference is then cleared
                        // so the next run builds a new dialog.
                        vSpeedsDialog = null;
                    },
                    () =>
                    {
                        return selectedVariation != null;
                    }));
            }
        }

        /// <summary>
        /// Polls for the flight file saved by ChangeUserAircraftVariationCommand. The first tick
        /// that finds and reads it stops the timer, rewrites the aircraft to the selected
        /// variation, saves the flight with its aircraft, and loads it into the simulator.
        /// </summary>
        private async void UserAircraftVariationTimerTick(object sender, EventArgs e)
        {
            // Elapsed time grows by the interval, not by measured time.
            userAircraftVariationTimerElapsedSeconds += UserAircraftVariationTimerInterval;

            if (userAircraftVariationTimerElapsedSeconds > UserAircraftVariationTimerMaxWaitTimeInSeconds)
            {
                userAircraftVariationTimerElapsedSeconds = 0;
                userAircraftVariationTimer.Stop();
                return;
            }

            string filename = Path.Combine(profileService.CurrentProfile.FlightsPath, "SimLauncherX_Temp_3.fxml");

            if (File.Exists(filename))
            {
                Flight flightToSend = new Flight(profileService.CurrentProfile, filename);
                // A file that exists but is not yet readable, or a cleared selection, leaves the
                // timer running for the next tick.
                if (flightToSend.Loaded && flightToSend.Aircraft != null && selectedVariation != null)
                {
                    userAircraftVariationTimerElapsedSeconds = 0;
                    userAircraftVariationTimer.Stop();

                    // The aircraft in the saved flight is switched to the selected variation's
                    // title before the flight is written back and loaded into the simulator.
                    flightToSend.Aircraft.ChangeSimVariation(selectedVariation.Title);
                    flightToSend.Save();

                    await simConnectService.FlightLoadAsync(flightToSend);
                }
            }
        }

        private RelayCommand saveChangesCommand;

        /// <summary>
        /// Gets the SaveChangesCommand.
        /// </summary>
        public RelayCommand SaveChangesCommand
        {
            get
            {
                return saveChangesCommand
                    ?? (saveChangesCommand = new RelayCommand(
                    () =>
                    {
                        SaveChanges();
                    },
                    () =>
                    {
                        return isDirty;
                    }));
            }
        }

        private RelayCommand undoChangesCommand;

        /// <summary>
        /// Gets the UndoChangesCommand.
        /// </summary>
        public RelayCommand UndoChangesCommand
        {
            get
            {
                return undoChangesCommand
                    ?? (undoChangesCommand = new RelayCommand(
                    () =>
                    {
                        UndoChanges();
                    },
                    () =>
                    {
                        return isDirty;
                    }));
            }
        }

        /// <summary>
        /// Any result other than OK, including closing the dialog, undoes the edits.
        /// </summary>
        private void OnConfirmSaveChanges(object sender, WindowClosedEventArgs e)
        {
            if (e.DialogResult == true)
            {
                SaveChanges();
            }
            else
            {
                UndoChanges();
            }
        }

        /// <summary>
        /// Assigns the variation to the flight, saves the database context, then has the variation
        /// write its own file; a failed file save only shows an alert, and the snapshot and dirty
        /// flag are reset either way.
        /// </summary>
        private void SaveChanges()
        {
            selectedFlight.Aircraft.Variation = selectedVariation;
            DatabaseService.GetContext().SaveChanges();

            // The database save has already happened at this point, so only the variation's own
            // save can report failure here.
            if (!selectedVariation.Save())
            {
                AlertDialog.Alert(string.Format("Unable to save {0}. Please check SimLauncherX.log file.", selectedVariation.Title));
            }

            oldVariation = selectedVariation.Clone();
            IsDirty = false;
        }

        /// <summary>
        /// Restores the six editable fields from the snapshot and pushes the restored color back
        /// into the color properties.
        /// </summary>
        private void UndoChanges()
        {
            selectedVariation.TailNumber = oldVariation.TailNumber;
            selectedVariation.TailNumberColorProxy = oldVariation.TailNumberColorProxy;
            selectedVariation.TailNumberEnabled = oldVariation.TailNumberEnabled;
            selectedVariation.Airline = oldVariation.Airline;
            selectedVariation.AtcFlightNumber = oldVariation.AtcFlightNumber;
            selectedVariation.AtcHeavy = oldVariation.AtcHeavy;
            CurrentTailNumberColor = selectedVariation.TailNumberColorProxy;
            IsDirty = false;
        }

        public bool IsColorPickerDropDownOpen
        {
            get
            {
                return isColorPickerDropDownOpen;
            }
            set
            {
                if (isColorPickerDropDownOpen == value)
                {
                    return;
                }

                RaisePropertyChanging(() => IsColorPickerDropDownOpen);
                isColorPickerDropDownOpen = value;
                RaisePropertyChanged(() => IsColorPickerDropDownOpen);
            }
        }

        /// <summary>
        /// Setting this also writes the color into the selected variation and mirrors it into
        /// CurrentlyEditedColor.
        /// </summary>
        public Color CurrentTailNumberColor
        {
            get
            {
                return currentTailNumberColor;
            }
            set
            {
                if (currentTailNumberColor == value)
                {
                    return;
                }

                RaisePropertyChanging(() => CurrentTailNumberColor);
                currentTailNumberColor = value;
                selectedVariation.TailNumberColorProxy = currentTailNumberColor;
                CurrentlyEditedColor = currentTailNumberColor;
                RaisePropertyChanged(() => CurrentTailNumberColor);
            }
        }

        public Color CurrentlyEditedColor
        {
            get
            {
                return currentlyEditedColor;
            }
            set
            {
                if (currentlyEditedColor == value)
                {
                    return;
                }

                RaisePropertyChanging(() => CurrentlyEditedColor);
                currentlyEditedColor = value;
                RaisePropertyChanged(() => CurrentlyEditedColor);
            }
        }

        public Color EditColorsStartColor
        {
            get
            {
                return editColorsStartColor;
            }
            set
            {
                if (editColorsStartColor == value)
                {
                    return;
                }

                RaisePropertyChanging(() => EditColorsStartColor);
                editColorsStartColor = value;
                RaisePropertyChanged(() => EditColorsStartColor);
            }
        }

        private RelayCommand openEditColorsDialogCommand;

        /// <summary>
        /// Gets the OpenEditColorsDialogCommand.
        /// </summary>
        public RelayCommand OpenEditColorsDialogCommand
        {
            get
            {
                return openEditColorsDialogCommand
                    ?? (openEditColorsDialogCommand = new RelayCommand(
                    () =>
                    {
                        // The dialog binds to this view model, so its OK and Cancel buttons run
                        // ColorEditorOkCommand and ColorEditorCancelCommand.
                        EditColorsDialog _dlg = new EditColorsDialog();
                        _dlg.Owner = Application.Current.MainWindow;
                        _dlg.DataContext = this;
                        IsColorPickerDropDownOpen = false;
                        // The start color is written to the field directly, with no change
                        // notification, so Cancel can restore it.
                        editColorsStartColor = currentTailNumberColor;
                        _dlg.ShowDialog();
                    }));
            }
        }

        private RelayCommand colorEditorOkCommand;

        /// <summary>
        /// Gets the ColorEditorOkCommand.
        /// </summary>
        public RelayCommand ColorEditorOkCommand
        {
            get
            {
                return colorEditorOkCommand
                    ?? (colorEditorOkCommand = new RelayCommand(
                    () =>
                    {
                        CloseEditColorsDialog(true);
                    }));
            }
        }

        private RelayCommand colorEditorCancelCommand;

        /// <summary>
        /// Gets the ColorEditorCancelCommand.
        /// </summary>
        public RelayCommand ColorEditorCancelCommand
        {
            get
            {
                return colorEditorCancelCommand
                    ?? (colorEditorCancelCommand = new RelayCommand(
                    () =>
                    {
                        CloseEditColorsDialog(false);
                    }));
            }
        }

        /// <summary>
        /// OK applies the edited color and Cancel restores the color from when the dialog opened;
        /// either way the selected variation's color is updated through CurrentTailNumberColor.
        /// </summary>
        private void CloseEditColorsDialog(bool acceptNewColor)
        {
            if (acceptNewColor)
            {
                CurrentTailNumberColor = CurrentlyEditedColor;
            }
            else
            {
                CurrentTailNumberColor = editColorsStartColor;
            }

            // Closes every window the window manager tracks, not only the color dialog.
            RadWindowManager.Current.CloseAllWindows();
        }

        public ObservableCollection<Airline> Airlines
        {
            get
            {
                return airlines;
            }
            set
            {
                if (airlines == value)
                {
                    return;
                }

                RaisePropertyChanging(() => Airlines);
                airlines = value;
                RaisePropertyChanged(() => Airlines);
            }
        }

        /// <summary>
        /// The flight whose aircraft variation this view model shows and edits; replaced on each
        /// FlightChangedMessage that gets past the null checks.
        /// </summary>
        private Flight selectedFlight = null;

        /// <summary>
        /// Gates SaveChangesCommand and UndoChangesCommand, and prompts to save when the selection
        /// moves away from an edited variation.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                if (isDirty == value)
                {
                    return;
                }

                RaisePropertyChanging(() => IsDirty);
                isDirty = value;
                RaisePropertyChanged(() => IsDirty);
            }
        }

        #region IDisposable Support

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing only releases the collection view; the finalizer path passes false and
        /// releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // these may be used before initialization so need to check for null
                    if (aircraftVariations != null)
                    {
                        aircraftVariations.Dispose();
                    }
                }

                disposed = true;
            }
        }

        ~AircraftVariationsViewModel()
        {
            Dispose(false);
        }
        #endregion

        #region Private fields

        public const string AircraftVariationsPropertyName = "AircraftVariations";
        /// <summary>
        /// Starts as an empty, non-null view so flight changes are handled before the first full
        /// load; cleared to null on profile change or database rebuild.
        /// </summary>
        private QueryableCollectionView aircraftVariations = new QueryableCollectionView(new List<AircraftVariation>());

        public const string SelectedVariationPropertyName = "SelectedVariation";
        private AircraftVariation selectedVariation = null;

        public const string IsAircraftSelectTabSelectedPropertyName = "IsAircraftSelectTabSelected";
        private bool isAircraftSelectTabSelected = false;

        public const string ShowAllAircraftVariationsPropertyName = "ShowAllAircraftVariations";
        /// <summary>
        /// Defaults to true; the constructor applies the saved setting afterwards.
        /// </summary>
        private bool showAllAircraftVariations = true;

        public const string ShowAircraftGridViewPropertyName = "ShowAircraftGridView";
        private bool showAircraftGridView = true;

        public const string HasCustomFilterPropertyName = "HasCustomFilter";
        private bool hasCustomFilter = false;

        public const string IsColorPickerDropDownOpenPropertyName = "IsColorPickerDropDownOpen";
        private bool isColorPickerDropDownOpen = false;

        public const string CurrentTailNumberColorPropertyName = "CurrentTailNumberColor";
        private Color currentTailNumberColor = new Color();

        public const string CurrentlyEditedColorPropertyName = "CurrentlyEditedColor";
        private Color currentlyEditedColor = new Color();

        public const string EditColorsStartColorPropertyName = "EditColorsStartColor";
        private Color editColorsStartColor = new Color();

        public const string AirlinesPropertyName = "Airlines";
        private ObservableCollection<Airline> airlines = null;

        public const string IsDirtyPropertyName = "IsDirty";
        private bool isDirty = false;
        #endregion Private fields
    }
}
