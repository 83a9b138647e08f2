using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Adds or edits a placemark; MapViewModel creates it once and reads DialogResult.
    /// </summary>
    public partial class PlacemarkDialog : RadWindow
    {
        public PlacemarkDialog()
        {
            InitializeComponent();

            // The view model's Save command closes the dialog through this reference.
            Vm.PlacemarkDialog = this;
        }

        public PlacemarkDialogViewModel Vm => (PlacemarkDialogViewModel)DataContext;
    }
}
