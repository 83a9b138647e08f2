/*
 * Sender-only messenger payload. Source, set once in the constructor, is its only content.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ClearTrailMessage : MessageBase
    {
        public ClearTrailMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
