/*
 * Sender-only messenger payload. Receiving this type is the signal; it carries no mode value.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class MapOnlyModeChangedMessage : MessageBase
    {
        public MapOnlyModeChangedMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
