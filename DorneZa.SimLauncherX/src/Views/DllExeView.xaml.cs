using System.Windows.Interop;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Views
{
    /// <summary>
    /// The dll.xml / exe.xml editor; DllExeViewModel creates it once and shows it as a dialog.
    /// </summary>
    public partial class DllExeView : RadWindow
    {
        public DllExeView()
        {
            InitializeComponent();

            // The file dialogs of the view model take this window as their owner.
            Messenger.Default.Register<GetDllExeWindowHandleMessage>(this, (message) =>
            {
                message.Action(new WindowInteropHelper(this).Handle);
            });
        }
    }
}
