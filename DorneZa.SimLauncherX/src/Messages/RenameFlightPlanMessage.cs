/*
 * Messenger payload with the sender and a FlightPlan held by reference. No new name is carried.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class RenameFlightPlanMessage : MessageBase
    {
        public RenameFlightPlanMessage(object source, FlightPlan flightPlan)
        {
            this.Source = source;
            this.FlightPlan = flightPlan;
        }

        public object Source { get; private set; }

        public FlightPlan FlightPlan { get; private set; }
    }
}
