/*
 * Messenger payload with the sender and a SystemsControlFlight flag. Both are fixed by the
 * constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class SystemsControlFlightMessage : MessageBase
    {
        public SystemsControlFlightMessage(object source, bool systemsControlFlight)
        {
            this.Source = source;
            this.SystemsControlFlight = systemsControlFlight;
        }

        public object Source { get; private set; }

        public bool SystemsControlFlight { get; private set; }
    }
}
