/*
 * Sender-only messenger payload. The type is the signal; it carries no image.
 */
using GalaSoft.MvvmLight.Messaging;
namespace DorneZa.SimLauncherX.Messages
{
    public class UpdateMapImage : MessageBase
    {
        public UpdateMapImage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
