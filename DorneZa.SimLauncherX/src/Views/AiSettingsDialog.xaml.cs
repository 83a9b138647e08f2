using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Edits the AI traffic range and zoom level; MapViewModel hands its view model the dialog.
    /// </summary>
    public partial class AiSettingsDialog : RadWindow
    {
        public AiSettingsDialog()
        {
            InitializeComponent();
        }

        public AiSettingsDialogViewModel Vm => (AiSettingsDialogViewModel)DataContext;
    }
}
