/*
 * Messenger payload with the sender and a System.Drawing Image, a GDI+ type rather than a WPF one.
 * The class never disposes the image.
 */
using System.Drawing;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class MapImageMessage : MessageBase
    {
        public MapImageMessage(object source, Image image)
        {
            this.Source = source;
            this.Image = image;
        }

        public object Source { get; private set; }

        public Image Image { get; private set; }
    }
}
