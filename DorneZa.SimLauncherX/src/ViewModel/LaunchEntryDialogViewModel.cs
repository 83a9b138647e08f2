/*
 * Backs a dialog for creating or editing a launch entry. It holds the entry being edited, a title
 * that follows the new or edit mode, and two commands. The save command closes the window held in
 * LaunchEntryDialog with a true result, so that field has to be set first. The file command opens
 * a program picker owned by the dialog window, gets that window's handle through a messenger
 * callback, and writes the chosen path into the entry. Each property setter raises a changing
 * notification before it writes and a changed notification after.
 */
using System.IO;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Views;
using Microsoft.WindowsAPICodePack.Dialogs;
using System;

namespace DorneZa.SimLauncherX.ViewModel
{
    public class LaunchEntryDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts with the new-entry title to match isNew's default of true; IsNew's setter
        /// overwrites it.
        /// </summary>
        private string dialogTitle = "SimLauncherX - new launch entry";
        /// <summary>
        /// The <see cref="DialogTitle" /> property's name.
        /// </summary>
        public const string DialogTitlePropertyName = "DialogTitle";

        /// <summary>
        /// The <see cref="LaunchEntry" /> property's name.
        /// </summary>
        public const string LaunchEntryPropertyName = "LaunchEntry";
        private LaunchEntry launchEntry;
        /// <summary>
        /// The <see cref="IsNew" /> property's name.
        /// </summary>
        public const string IsNewPropertyName = "IsNew";
        private bool isNew = true;
        public LaunchEntryDialogViewModel()
        {
        }

        /// <summary>
        /// Sets and gets the DialogTitle property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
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

        /// <summary>
        /// Sets and gets the LaunchEntry property.
        /// </summary>
        public LaunchEntry LaunchEntry
        {
            get
            {
                return launchEntry;
            }

            set
            {
                if (launchEntry == value)
                {
                    return;
                }

                RaisePropertyChanging(LaunchEntryPropertyName);
                launchEntry = value;
                RaisePropertyChanged(LaunchEntryPropertyName);
            }
        }

        /// <summary>
        /// Sets and gets the IsNew property.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return isNew;
            }

            // Unlike the other setters, this one has no equality check. Setting the same value
            // still raises both notifications and reassigns DialogTitle, whose own setter skips an
            // unchanged title.
            set
            {
                RaisePropertyChanging(IsNewPropertyName);
                isNew = value;
                if(isNew)
                    DialogTitle = "SimLauncherX - new launch entry";
                else
                    DialogTitle = "SimLauncherX - edit launch entry";

                RaisePropertyChanged(IsNewPropertyName);
            }
        }

        private RelayCommand saveCommand;

        /// <summary>
        /// Gets the SaveCommand.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // The command is created on the first get and cached, so every later get returns
                // the same instance.
                return saveCommand
                    ?? (saveCommand = new RelayCommand(
                    () =>
                    {
                        // The true result lets the code that opened the dialog tell a save from a
                        // cancel. LaunchEntryDialog must be assigned before this runs.
                        LaunchEntryDialog.DialogResult = true;
                        LaunchEntryDialog.Close();
                    },
                    () =>
                    {
                        // Saving is allowed only while an entry is present and reports itself
                        // valid.
                        return (launchEntry != null && launchEntry.IsValid());
                    }));
            }
        }

        private RelayCommand selectFileCommand;

        /// <summary>
        /// Gets the SelectFileCommand.
        /// </summary>
        public RelayCommand SelectFileCommand
        {
            get
            {
                return selectFileCommand
                    ?? (selectFileCommand = new RelayCommand(
                    () =>
                    {
                        var dialog = new CommonOpenFileDialog();
                        dialog.ShowPlacesList = true;
                        dialog.EnsurePathExists = true;
                        dialog.Multiselect = false;
                        dialog.Title = "Select program to launch";
                        dialog.ShowHiddenItems = false;
                        // Needs a non-null launchEntry. The picker opens in the folder of the
                        // current program path, or in Program Files when no path is set. For
                        // example, a Process of C:\Games\Sim\sim.exe opens in C:\Games\Sim.
                        dialog.InitialDirectory = string.IsNullOrWhiteSpace(launchEntry.Process) ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) : Path.GetDirectoryName(launchEntry.Process);
                        dialog.EnsureFileExists = true;
                        dialog.IsFolderPicker = false;
                        dialog.Filters.Clear();
                        dialog.Filters.Add(new CommonFileDialogFilter("Program", "*.exe;*.bat"));
                        // Filled in by any recipient of the message that invokes the callback
                        // during Send. If none does, ShowDialog gets the default zero handle.
                        IntPtr wndHandle = default(IntPtr);
                        Messenger.Default.Send(new GetLaunchEntryDialogWindowHandleMessage(this, delegate (IntPtr handle)
                            {
                                wndHandle = handle;
                            }));
                        var result = dialog.ShowDialog(wndHandle);
                        if (result == CommonFileDialogResult.Ok)
                        {
                            // Only an OK result changes the entry; cancelling leaves Process as it
                            // was.
                            launchEntry.Process = dialog.FileName.Trim();
                        }
                    }));
            }
        }
        /// <summary>
        /// Set from outside this class; SaveCommand uses it to close the view.
        /// </summary>
        public LaunchEntryDialog LaunchEntryDialog;
    }
}
