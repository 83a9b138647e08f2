/*
 * Sender-only messenger payload. The type itself is the signal, with no location data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class MapCenterChangingMessage : MessageBase
    {
        public MapCenterChangingMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
