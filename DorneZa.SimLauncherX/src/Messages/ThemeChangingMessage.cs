/*
 * Sender-only messenger payload. The type is the signal, with no theme data attached.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ThemeChangingMessage : MessageBase
    {
        public ThemeChangingMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
