using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Adds or edits a launch entry; LaunchViewModel creates it once and shows it as a dialog.
    /// </summary>
    public partial class LaunchEntryDialog : RadWindow
    {
        public LaunchEntryDialog()
        {
            InitializeComponent();

            // The view model's Save command closes the dialog through this reference.
            Vm.LaunchEntryDialog = this;

            // The view model's file dialog takes this window as its owner.
            Messenger.Default.Register<GetLaunchEntryDialogWindowHandleMessage>(this, (message) =>
            {
                message.Action(new WindowInteropHelper(this).Handle);
            });
        }

        public LaunchEntryDialogViewModel Vm => (LaunchEntryDialogViewModel)DataContext;
    }
}
