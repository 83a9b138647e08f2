/*
 * Messenger payload with the sender and an Approach, fixed at construction. No null check is made
 * on either argument.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class MapCenterOnApproachMessage : MessageBase
    {
        public MapCenterOnApproachMessage(object source, Approach approach)
        {
            this.Source = source;
            this.Approach = approach;
        }

        public object Source { get; private set; }

        public Approach Approach { get; private set; }
    }
}
