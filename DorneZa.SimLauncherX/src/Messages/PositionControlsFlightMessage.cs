/*
 * Messenger payload with the sender and a PositionControlsFlight flag. Both values are set once
 * and exposed read-only.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class PositionControlsFlightMessage : MessageBase
    {
        public PositionControlsFlightMessage(object source, bool positionControlsFlight)
        {
            this.Source = source;
            this.PositionControlsFlight = positionControlsFlight;
        }

        public object Source { get; private set; }

        public bool PositionControlsFlight { get; private set; }
    }
}
