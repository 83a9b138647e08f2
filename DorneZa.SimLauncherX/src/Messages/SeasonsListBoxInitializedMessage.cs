/*
 * Sender-only messenger payload. The type is the whole signal, with Source naming the sender.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class SeasonsListBoxInitializedMessage : MessageBase
    {
        public SeasonsListBoxInitializedMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
