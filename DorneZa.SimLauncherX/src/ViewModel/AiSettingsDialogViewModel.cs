/*
 * Edits two AI traffic settings in a dialog: it loads them from the application's stored settings
 * when constructed and writes them back on save. Both property setters set isDirty, and isDirty is
 * the only condition the Save and Undo commands check. Undo reloads the stored values. Save sets
 * the dialog result, closes the window held in AiSettingsDialog, persists the values and then
 * calls Restart(true) on the injected ISimConnectService, so that window has to be assigned before
 * SaveCommand runs.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Views;

namespace DorneZa.SimLauncherX.ViewModel
{
    #region Designer Supported Properties
    public class AiSettingsDialogViewModel : ViewModelBase
    {
        #region Fields

        private ISimConnectService simConnectService;
        /// <summary>
        /// Set by any edit through the property setters and cleared by LoadSettings and
        /// SaveSettings, so both commands are enabled only between an edit and the next load or
        /// save.
        /// </summary>
        private bool isDirty;

        private uint aiRange = 100;
        private uint minimumZoomLevelAiTraffic = 7;

        #endregion Fields

        #region Properties

        public const string AiRangePropertyName = "AiRange";
        public uint AiRange
        {
            get
            {
                return aiRange;
            }

            set
            {
                // There is no equality check here, so any assignment, even of the current value,
                // marks the dialog dirty and raises both notifications.
                RaisePropertyChanging(AiRangePropertyName);
                aiRange = value;
                isDirty = true;
                RaisePropertyChanged(AiRangePropertyName);
            }
        }

        public const string MinimumZoomLevelAiTrafficPropertyName = "MinimumZoomLevelAiTraffic";
        public uint MinimumZoomLevelAiTraffic
        {
            get
            {
                return minimumZoomLevelAiTraffic;
            }

            set
            {
                if (minimumZoomLevelAiTraffic == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumZoomLevelAiTrafficPropertyName);
                minimumZoomLevelAiTraffic = value;
                isDirty = true;
                RaisePropertyChanged(MinimumZoomLevelAiTrafficPropertyName);
            }
        }

        #endregion Properties

        #region Commands
        private RelayCommand saveCommand;
        public RelayCommand SaveCommand
        {
            get
            {
                // Created on first access and then cached, so every binding gets the same command
                // instance.
                return saveCommand
                    ?? (saveCommand = new RelayCommand(
                                          () =>
                                          {
                                              // The window is closed first, and the settings are
                                              // saved and the connection restarted afterwards
                                              // within the same handler.
                                              AiSettingsDialog.DialogResult = true;
                                              AiSettingsDialog.Close();
                                              SaveSettings();
                                              simConnectService.Restart(true);
                                          },
                                          () =>
                                          {
                                              return this.isDirty;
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
                                          () =>
                                          {
                                              LoadSettings();
                                          },
                                          () =>
                                          {
                                              return this.isDirty;
                                          }));
            }
        }
        #endregion Commands

        #region Dialogs
        public AiSettingsDialog AiSettingsDialog;
        #endregion Dialogs

        #region Methods

        /// <summary>
        /// LoadSettings runs here, so a new instance starts with the stored values and isDirty
        /// false.
        /// </summary>
        public AiSettingsDialogViewModel(ISimConnectService simConnectService)
        {
            this.simConnectService = simConnectService;
            LoadSettings();
        }

        private void LoadSettings()
        {
            // The stored AiRange setting is cast to uint. Assigning through the properties sets
            // isDirty, which is why the flag is reset at the end.
            AiRange = (uint)Properties.Settings.Default.AiRange;
            MinimumZoomLevelAiTraffic = Properties.Settings.Default.MinZoomLevelAiTraffic;

            this.isDirty = false;
        }

        private void SaveSettings()
        {
            Properties.Settings.Default.AiRange = AiRange;
            Properties.Settings.Default.MinZoomLevelAiTraffic = MinimumZoomLevelAiTraffic;
            // Save persists the assigned values; without it they would stay in memory only for
            // this run.
            Properties.Settings.Default.Save();

            this.isDirty = false;
        }
        #endregion Methods
    }
    #endregion Designer Supported Properties
}
