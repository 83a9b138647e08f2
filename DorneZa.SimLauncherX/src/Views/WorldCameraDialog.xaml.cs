using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Adds or edits an EZCA world camera; MapViewModel creates it once and reads DialogResult.
    /// </summary>
    public partial class WorldCameraDialog : RadWindow
    {
        public WorldCameraDialog()
        {
            InitializeComponent();

            // The view model's Save command closes the dialog through this reference.
            Vm.WorldCameraDialog = this;
        }

        public WorldCameraDialogViewModel Vm => (WorldCameraDialogViewModel)DataContext;
    }
}
