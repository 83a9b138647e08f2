/*
 * Messenger payload with the sender and the loaded flight as a string, not as a Flight object.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class LoadedFlightMessage : MessageBase
    {
        public LoadedFlightMessage(object source, string loadedFlight)
        {
            this.Source = source;
            this.LoadedFlight = loadedFlight;
        }

        public object Source { get; private set; }

        public string LoadedFlight { get; private set; }
    }
}
