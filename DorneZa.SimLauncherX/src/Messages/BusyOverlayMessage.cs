/*
 * Messenger payload with the sender and a WPF ImageSource held as Overlay. Null is accepted, as
 * the constructor checks nothing.
 */
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class BusyOverlayMessage : MessageBase
    {
        public BusyOverlayMessage(object source, ImageSource overlay)
        {
            this.Source = source;
            this.Overlay = overlay;
        }

        public object Source { get; private set; }

        public ImageSource Overlay { get; private set; }
    }
}
