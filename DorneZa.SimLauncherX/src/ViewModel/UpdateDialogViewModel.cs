/*
 * Holds the text an update prompt binds to: the running and newest version strings and the change
 * log. Each starts empty and raises Changing and Changed only when its value really changes.
 * YesCommand accepts the update by setting DialogResult true on the UpdateDialog window and
 * closing it.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Views;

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
    public class UpdateDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// These name constants are passed to the notification calls, so a view's binding paths
        /// must match them exactly.
        /// </summary>
        public const string CurrentVersionPropertyName = "CurrentVersion";
        private string currentVersion = string.Empty;

        public string CurrentVersion
        {
            get
            {
                return currentVersion;
            }

            set
            {
                if (currentVersion == value)
                {
                    return;
                }

                RaisePropertyChanging(CurrentVersionPropertyName);
                currentVersion = value;
                RaisePropertyChanged(CurrentVersionPropertyName);
            }
        }


        public const string LatestVersionPropertyName = "LatestVersion";
        private string latestVersion = string.Empty;

        public string LatestVersion
        {
            get
            {
                return latestVersion;
            }

            set
            {
                if (latestVersion == value)
                {
                    return;
                }

                RaisePropertyChanging(LatestVersionPropertyName);
                latestVersion = value;
                RaisePropertyChanged(LatestVersionPropertyName);
            }
        }


        /// <summary>
        /// The change log is held as one string; no parsing or formatting happens in this class.
        /// </summary>
        public const string ChangeLogPropertyName = "ChangeLog";
        private string changeLog = string.Empty;

        public string ChangeLog
        {
            get
            {
                return changeLog;
            }

            set
            {
                if (changeLog == value)
                {
                    return;
                }

                RaisePropertyChanging(ChangeLogPropertyName);
                changeLog = value;
                RaisePropertyChanged(ChangeLogPropertyName);
            }
        }


        /// <summary>
        /// Created lazily on first access. Its CanExecute stays false until UpdateDialog is
        /// assigned, so the command never runs against a missing window.
        /// </summary>
        private RelayCommand yesCommand;
        public RelayCommand YesCommand
        {
            get
            {
                return yesCommand ?? (yesCommand = new RelayCommand(
                    () =>
                    {
                        UpdateDialog.DialogResult = true;
                        UpdateDialog.Close();
                    },
                    () => UpdateDialog != null));
            }
        }

        /// <summary>
        /// Assigned from outside after construction, since nothing in this class sets it.
        /// YesCommand reads it on every check and execution.
        /// </summary>
        public UpdateDialog UpdateDialog;

        /// <summary>
        /// Initializes a new instance of the UpdateDialogViewModel class.
        /// </summary>
        public UpdateDialogViewModel()
        {

        }
    }
}
