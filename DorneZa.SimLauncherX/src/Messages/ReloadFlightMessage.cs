/*
 * Sender-only messenger payload with no flight data. The type itself is the signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ReloadFlightMessage : MessageBase
    {
        public ReloadFlightMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
