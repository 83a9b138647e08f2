/*
 * Sender-only messenger payload. Its type alone carries the signal, with no waypoint data.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RebindWaypointsMessage : MessageBase
    {
        public RebindWaypointsMessage(object source)
        {
            this.Source = source;
        }

        public object Source { get; private set; }
    }
}
