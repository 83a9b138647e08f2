using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Lets the user pick one of the airports and navaids found near a map position; MapViewModel
    /// hands its view model the dialog and the objects.
    /// </summary>
    public partial class SelectDatabaseObjectDialog : RadWindow
    {
        public SelectDatabaseObjectDialog()
        {
            InitializeComponent();
        }

        public SelectDatabaseObjectDialogViewModel Vm => (SelectDatabaseObjectDialogViewModel)DataContext;
    }
}
