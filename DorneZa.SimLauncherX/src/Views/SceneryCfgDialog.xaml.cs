using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Modal dialog; the one who opens it reads DialogResult and hands its view model the dialog.
    /// </summary>
    public partial class SceneryCfgDialog : RadWindow
    {
        public SceneryCfgDialog()
        {
            InitializeComponent();
        }

        public SceneryCfgViewModel Vm => (SceneryCfgViewModel)DataContext;
    }
}
