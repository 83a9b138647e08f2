/*
 * Messenger payload that carries only its sender. The message type itself is the whole signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class AircraftSystemsStatusChangedMessage : MessageBase
    {
        public AircraftSystemsStatusChangedMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
