using System.Windows;
using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// The modeless FPS window of the process monitor; FpsViewModel creates a new one each time it
    /// is shown.
    /// </summary>
    public partial class FpsDialog : RadWindow
    {
        public FpsDialog()
        {
            InitializeComponent();

            // Owner of the file pickers of the FPS exports
            Messenger.Default.Register<GetFpsWindowHandleMessage>(this, message => message.Action(new WindowInteropHelper(this).Handle));
            Closed += (sender, e) => Messenger.Default.Unregister(this);
        }

        public FpsViewModel Vm => (FpsViewModel)DataContext;

        /// <summary>
        /// The window that hosts the dialog (its Topmost follows AlwaysOnTop).
        /// </summary>
        public Window Window => this;
    }
}
