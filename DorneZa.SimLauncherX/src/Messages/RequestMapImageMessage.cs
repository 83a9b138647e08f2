/*
 * Sender-only messenger payload. The type is the request, with no image data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestMapImageMessage : MessageBase
    {
        public RequestMapImageMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
