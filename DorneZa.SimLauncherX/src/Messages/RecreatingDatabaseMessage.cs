/*
 * Sender-only messenger payload. Source is its only content and is set once in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RecreatingDatabaseMessage : MessageBase
    {
        public RecreatingDatabaseMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
