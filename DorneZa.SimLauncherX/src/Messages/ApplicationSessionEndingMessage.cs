/*
 * Sender-only messenger payload. Receiving one of this type is the whole signal, with no other
 * data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ApplicationSessionEndingMessage : MessageBase
    {
        public ApplicationSessionEndingMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
