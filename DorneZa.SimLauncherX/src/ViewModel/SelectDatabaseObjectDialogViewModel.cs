namespace DorneZa.SimLauncherX.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Linq;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.Views;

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
    public class SelectDatabaseObjectDialogViewModel : ViewModelBase
    {
        #region public ObservableCollection<MapDatabaseObject> DatabaseObjects

        /// <summary>
        /// The <see cref="DatabaseObjects" /> property's name.
        /// </summary>
        public const string DatabaseObjectsPropertyName = "DatabaseObjects";

        /// <summary>
        /// Null until a list is assigned; the view must cope with an empty binding.
        /// </summary>
        private ObservableCollection<MapDatabaseObject> databaseObjects = null;

        /// <summary>
        /// Sets and gets the DatabaseObjects property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public ObservableCollection<MapDatabaseObject> DatabaseObjects
        {
            get
            {
                return this.databaseObjects;
            }

            set
            {
                if (this.databaseObjects == value)
                {
                    return;
                }

                this.RaisePropertyChanging(DatabaseObjectsPropertyName);
                this.databaseObjects = value;

                // A null or empty list leaves the current selection untouched, so a stale object
                // from an earlier list can stay selected.
                if (this.databaseObjects != null && this.databaseObjects.Any())
                {
                    // The first item is preselected before PropertyChanged fires, so the list and
                    // its selection arrive together and Select works without a click.
                    this.SelectedDatabaseObject = this.databaseObjects[0];
                }

                this.RaisePropertyChanged(DatabaseObjectsPropertyName);
            }
        }

        #endregion

        #region MapDatabaseObject SelectedDatabaseObject

        /// <summary>
        /// The <see cref="SelectedDatabaseObject" /> property's name.
        /// </summary>
        public const string SelectedObjectPropertyName = "SelectedDatabaseObject";

        private MapDatabaseObject selectedDatabaseObject = null;

        /// <summary>
        /// Sets and gets the SelectedDatabaseObject property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public MapDatabaseObject SelectedDatabaseObject
        {
            get
            {
                return this.selectedDatabaseObject;
            }

            set
            {
                // Reference comparison: assigning the same object again raises no change events.
                if (this.selectedDatabaseObject == value)
                {
                    return;
                }

                this.RaisePropertyChanging(SelectedObjectPropertyName);
                this.selectedDatabaseObject = value;
                this.RaisePropertyChanged(SelectedObjectPropertyName);
            }
        }

        #endregion

        #region RelayCommand SelectCommand

        private RelayCommand selectCommand;

        /// <summary>
        /// Gets the SelectCommand.
        /// </summary>
        public RelayCommand SelectCommand
        {
            get
            {
                // Built once on first access, so bindings always see the same command instance.
                return this.selectCommand ?? (this.selectCommand = new RelayCommand(
                () =>
                {
                    // Setting DialogResult only works on a window opened with ShowDialog; the
                    // caller reads true as a confirmed choice.
                    this.SelectDatabaseObjectDialog.DialogResult = true;
                    this.SelectDatabaseObjectDialog.Close();
                }));
            }
        }

        #endregion

        /// <summary>
        /// Must be set by whoever opens the dialog before SelectCommand runs, or the command throws
        /// on a null reference.
        /// </summary>
        public SelectDatabaseObjectDialog SelectDatabaseObjectDialog;
    }
}
