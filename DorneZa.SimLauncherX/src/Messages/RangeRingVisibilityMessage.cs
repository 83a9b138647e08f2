/*
 * Messenger payload with the sender and a RangeRingVisible flag. Both are set only through the
 * constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RangeRingVisibilityMessage : MessageBase
    {
        public RangeRingVisibilityMessage(object source, bool rangeRingVisible)
        {
            this.Source = source;
            this.RangeRingVisible = rangeRingVisible;
        }

        public object Source { get; private set; }

        public bool RangeRingVisible { get; private set; }
    }
}
