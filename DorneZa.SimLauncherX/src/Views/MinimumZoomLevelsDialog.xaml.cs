using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Edits the zoom level from which each map layer is drawn; MapViewModel hands its view model
    /// the dialog.
    /// </summary>
    public partial class MinimumZoomLevelsDialog : RadWindow
    {
        public MinimumZoomLevelsDialog()
        {
            InitializeComponent();
        }

        public MinimumZoomLevelsDialogViewModel Vm => (MinimumZoomLevelsDialogViewModel)DataContext;
    }
}
