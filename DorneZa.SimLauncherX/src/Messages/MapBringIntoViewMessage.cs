/*
 * Messenger payload with the sender and a GeoLocation. Both are set only through the constructor.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Messages
{
    public class MapBringIntoViewMessage : MessageBase
    {
        public MapBringIntoViewMessage(object source, GeoLocation location)
        {
            this.Source = source;
            this.Location = location;
        }

        public object Source { get; private set; }

        public GeoLocation Location { get; private set; }
    }
}
