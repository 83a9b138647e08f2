/*
 * Backs the dialog for creating or editing a world camera. It exposes the WorldCamera being
 * edited, a title that follows IsNew, and a Save command. Save only sets DialogResult to true and
 * closes the window held in WorldCameraDialog. It stores the camera nowhere, so the edited values
 * stay on the object held in WorldCamera.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Views;
using System.Windows;

namespace DorneZa.SimLauncherX.ViewModel
{
    #region Designer Supported Properties
    public class WorldCameraDialogViewModel : ViewModelBase
    {
        #region Fields
        #endregion Fields

        #region Properties

        public const string DialogTitlePropertyName = "DialogTitle";
        private string dialogTitle = "SimLauncherX - new world camera";
        public string DialogTitle
        {
            get
            {
                return dialogTitle;
            }

            set
            {
                if (dialogTitle == value)
                {
                    return;
                }
                RaisePropertyChanging(DialogTitlePropertyName);
                dialogTitle = value;
                RaisePropertyChanged(DialogTitlePropertyName);
            }
        }

        public const string WorldCameraPropertyName = "WorldCamera";
        private WorldCamera worldCamera;
        public WorldCamera WorldCamera
        {
            get
            {
                return worldCamera;
            }

            set
            {
                if (worldCamera == value)
                {
                    return;
                }
                RaisePropertyChanging(WorldCameraPropertyName);
                worldCamera = value;
                RaisePropertyChanged(WorldCameraPropertyName);
            }
        }
        public const string IsNewPropertyName = "IsNew";

        /// <summary>
        /// Defaults to false, but the title keeps its "new" text until IsNew is first assigned.
        /// </summary>
        private bool isNew;
        public bool IsNew
        {
            get
            {
                return isNew;
            }

            set
            {
                // There is no equality check, so every assignment raises both notifications and
                // sets DialogTitle to the new or edit text.
                RaisePropertyChanging(IsNewPropertyName);
                isNew = value;
                if (isNew)
                {
                    DialogTitle = "SimLauncherX - new world camera";
                }
                else
                {
                    DialogTitle = "SimLauncherX - edit world camera";
                }

                RaisePropertyChanged(IsNewPropertyName);
            }
        }

        #endregion Properties

        #region Commands
        private RelayCommand saveCommand;
        public RelayCommand SaveCommand
        {
            get
            {
                return saveCommand
                    ?? (saveCommand = new RelayCommand(
                                          () =>
                                          {
                                              WorldCameraDialog.DialogResult = true;
                                              WorldCameraDialog.Close();
                                          },
                                          () =>
                                          {
                                              // Enabled only when a camera is set, it reports no
                                              // validation errors and its Title contains a
                                              // non-whitespace character. For example, a Title of
                                              // "   " keeps Save disabled.
                                              return worldCamera != null && !worldCamera.HasErrors && !string.IsNullOrWhiteSpace(worldCamera.Title);
                                          }));
            }
        }
        #endregion Commands

        #region Dialogs
        /// <summary>
        /// Has to be assigned before SaveCommand executes, because the command uses it without a
        /// null check.
        /// </summary>
        public WorldCameraDialog WorldCameraDialog;
        #endregion Dialogs

        #region Methods

        /// <summary>
        /// Nothing is initialised here: WorldCamera stays null, and Save stays disabled, until a
        /// camera is assigned.
        /// </summary>
        public WorldCameraDialogViewModel()
        {
        }
        #endregion Methods
    }
    #endregion Designer Supported Properties
}
