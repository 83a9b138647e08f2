/*
 * Sender-only messenger payload. Its type is the whole signal, carrying no other data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class SimTerminatedMessage : MessageBase
    {
        public SimTerminatedMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
