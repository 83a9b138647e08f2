/*
 * Messenger payload with the sender and a Waypoint. Both are set once in the constructor and
 * read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SetSelectedWaypointMessage : MessageBase
    {
        public SetSelectedWaypointMessage(object source, Waypoint waypoint)
        {
            this.Source = source;
            this.Waypoint = waypoint;
        }

        public object Source { get; private set; }

        public Waypoint Waypoint { get; private set; }
    }
}
