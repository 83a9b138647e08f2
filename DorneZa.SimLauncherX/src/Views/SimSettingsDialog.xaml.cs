using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// Modal dialog; the one who opens it reads DialogResult and hands its view model the dialog.
    /// </summary>
    public partial class SimSettingsDialog : RadWindow
    {
        public SimSettingsDialog()
        {
            InitializeComponent();
            // Owner of the folder and file pickers the view model opens
            Messenger.Default.Register<GetSimSettingsDialogWindowHandleMessage>(this, message => message.Action(new WindowInteropHelper(this).Handle));
        }

        public SimSettingsDialogViewModel Vm => (SimSettingsDialogViewModel)DataContext;
    }
}
