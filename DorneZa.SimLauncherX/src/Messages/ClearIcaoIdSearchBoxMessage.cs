/*
 * Sender-only messenger payload with no further data. The type is the whole signal.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ClearIcaoIdSearchBoxMessage : MessageBase
    {
        public ClearIcaoIdSearchBoxMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
