/*
 * Messenger payload with the sender and a Waypoint. Both are fixed at construction and read-only
 * afterwards.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SelectedWaypointChangedMessage : MessageBase
    {
        public SelectedWaypointChangedMessage(object source, Waypoint waypoint)
        {
            this.Source = source;
            this.Waypoint = waypoint;
        }

        public object Source { get; private set; }

        public Waypoint Waypoint { get; private set; }
    }
}
