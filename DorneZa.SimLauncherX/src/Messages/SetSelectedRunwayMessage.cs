/*
 * Messenger payload with the sender and a Runway. The Runway is stored as passed and is read-only
 * after construction.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SetSelectedRunwayMessage : MessageBase
    {
        public SetSelectedRunwayMessage(object source, Runway selectedRunway)
        {
            this.Source = source;
            this.SelectedRunway = selectedRunway;
        }

        public object Source { get; private set; }

        public Runway SelectedRunway { get; private set; }
    }
}
