/*
 * Messenger payload with the sender and a new Approach. The constructor makes no null check, so
 * NewApproach may be null.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class ApproachElementsChangedMessage : MessageBase
    {
        public ApproachElementsChangedMessage(object source, Approach newApproach)
        {
            this.Source = source;
            this.NewApproach = newApproach;
        }

        public object Source { get; private set; }

        public Approach NewApproach { get; private set; }
    }
}
