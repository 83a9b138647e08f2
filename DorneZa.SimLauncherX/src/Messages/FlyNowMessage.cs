/*
 * Sender-only messenger payload. Receiving this type is the signal, with Source naming who sent
 * it.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class FlyNowMessage : MessageBase
    {
        public FlyNowMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
