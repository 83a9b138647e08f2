/*
 * Messenger payload with the sender and the Waypoint to remove. The Waypoint is held by reference
 * rather than copied.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class RemoveFromFlightPlanMessage : MessageBase
    {
        public RemoveFromFlightPlanMessage(object source, Waypoint waypoint)
        {
            this.Source = source;
            this.Waypoint = waypoint;
        }

        public object Source { get; private set; }

        public Waypoint Waypoint { get; private set; }
    }
}
