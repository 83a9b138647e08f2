/*
 * Messenger payload with the sender and a ZoomInOut flag. Both are set once in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ZoomMapInOutMessage : MessageBase
    {
        public ZoomMapInOutMessage(object source, bool zoomInOut)
        {
            this.Source = source;
            this.ZoomInOut = zoomInOut;
        }

        public object Source { get; private set; }

        public bool ZoomInOut { get; private set; }
    }
}
