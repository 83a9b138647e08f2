/*
 * Messenger payload with the sender and a double Range. The value is stored without any unit
 * conversion or range check.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RangeRingRangeMessage : MessageBase
    {
        public RangeRingRangeMessage(object source, double range)
        {
            this.Source = source;
            this.Range = range;
        }

        public object Source { get; private set; }

        public double Range { get; private set; }
    }
}
