/*
 * Payload carrying only a ViewModelBase, with no Source. MessageBase is fully qualified because
 * only GalaSoft.MvvmLight is imported.
 */
using GalaSoft.MvvmLight;

namespace DorneZa.SimLauncherX.Messages
{
    public class ViewModelCreatedMessage : GalaSoft.MvvmLight.Messaging.MessageBase
    {
        public ViewModelCreatedMessage(ViewModelBase viewModel)
        {
            this.ViewModel = viewModel;
        }

        public ViewModelBase ViewModel { get; private set; }
    }
}
