using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Shows the current and latest version with the change log and asks whether to download;
    /// MainViewModel fills its view model and reads DialogResult.
    /// </summary>
    public partial class UpdateDialog : RadWindow
    {
        public UpdateDialog()
        {
            InitializeComponent();
        }

        public UpdateDialogViewModel Vm => (UpdateDialogViewModel)DataContext;
    }
}
