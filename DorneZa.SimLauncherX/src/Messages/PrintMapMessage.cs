/*
 * Sender-only messenger payload. The type is the signal, with no further data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class PrintMapMessage : MessageBase
    {
        public PrintMapMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
