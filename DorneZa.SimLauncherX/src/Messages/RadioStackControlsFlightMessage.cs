/*
 * Messenger payload with the sender and a RadioStackControlsFlight flag. Both are fixed at
 * construction and read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RadioStackControlsFlightMessage : MessageBase
    {
        public RadioStackControlsFlightMessage(object source, bool radioStackControlsFlight)
        {
            this.Source = source;
            this.RadioStackControlsFlight = radioStackControlsFlight;
        }

        public object Source { get; private set; }

        public bool RadioStackControlsFlight { get; private set; }
    }
}
