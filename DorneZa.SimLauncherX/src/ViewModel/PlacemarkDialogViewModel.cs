using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Views;
using System.Windows;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// This class contains properties that a View can data bind to.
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
    public class PlacemarkDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Set from outside. SaveCommand dereferences it, so it must be assigned before the command
        /// executes.
        /// </summary>
        public PlacemarkDialog PlacemarkDialog;


        /// <summary>
        /// The <see cref="IsNew" /> property's name.
        /// </summary>
        public const string IsNewPropertyName = "IsNew";

        /// <summary>
        /// Defaults to true, which matches the initial "new placemark" title in dialogTitle.
        /// </summary>
        private bool isNew = true;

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
        /// The <see cref="Placemark" /> property's name.
        /// </summary>
        public const string PlacemarkPropertyName = "Placemark";

        private Placemark placemark;

        /// <summary>
        /// Gets the Placemark property.
        /// </summary>
        public Placemark Placemark
        {
            get
            {
                return placemark;
            }

            set
            {
                if (placemark == value)
                {
                    return;
                }

                RaisePropertyChanging(PlacemarkPropertyName);
                placemark = value;
                RaisePropertyChanged(PlacemarkPropertyName);
            }
        }



        

        /// <summary>
        /// Gets the IsNew property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsNew
        {
            get
            {
                return isNew;
            }

            set
            {
                // There is no equality check, unlike the other setters, so assigning the same
                // value still raises change events and resets the title.
                RaisePropertyChanging(IsNewPropertyName);
                isNew = value;
                // The dialog title is derived from this flag and is rewritten on every assignment,
                // overriding any title set directly.
                if (isNew)
                {
                    this.DialogTitle = "SimLauncherX - new placemark";
                }
                else
                {
                    this.DialogTitle = "SimLauncherX - edit placemark";
                }
                RaisePropertyChanged(IsNewPropertyName);
            }
        }


        private string dialogTitle = "SimLauncherX - new placemark";

        /// <summary>
        /// The <see cref="DialogTitle" /> property's name.
        /// </summary>
        public const string DialogTitlePropertyName = "DialogTitle";


        private RelayCommand saveCommand;

        /// <summary>
        /// Gets the SaveCommand.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                return saveCommand
                    ?? (saveCommand = new RelayCommand(
                    () =>
                    {
                        // Setting DialogResult closes a dialog shown with ShowDialog; it throws if
                        // the window was not opened that way.
                        PlacemarkDialog.DialogResult = true;
                        PlacemarkDialog.Close();
                        
                    },
                    () => { return placemark != null && placemark.IsValid(); }
                    ));
            }
        }
    }
}
