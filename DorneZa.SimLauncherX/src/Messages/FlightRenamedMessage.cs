/*
 * Internal sender-only messenger payload, usable only inside this assembly. The type is the
 * signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    internal class FlightRenamedMessage : MessageBase
    {
        public FlightRenamedMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
