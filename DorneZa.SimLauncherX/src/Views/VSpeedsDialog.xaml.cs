using DorneZa.SimLauncherX.ViewModel;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Edits the V-speeds of an aircraft variation; its view model comes from the locator and
    /// closes it on save.
    /// </summary>
    public partial class VSpeedsDialog
    {
        public VSpeedsDialogViewModel Vm => (VSpeedsDialogViewModel)DataContext;

        public VSpeedsDialog()
        {
            InitializeComponent();
            Vm.vSpeedsDialog = this;
        }
    }
}
