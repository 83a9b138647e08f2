/*
 * Sender-only messenger payload. The message's type alone carries the meaning, as no other data is
 * sent.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class CheckForUpdateMessage : MessageBase
    {
        public CheckForUpdateMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
