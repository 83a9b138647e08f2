/*
 * Messenger payload reporting a FlightPlan and its dirty flag together with the sender. All three
 * values are fixed at construction and cannot be changed later.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class FlightPlanIsDirtyChangedMessage : MessageBase
    {
        public FlightPlanIsDirtyChangedMessage(object source, FlightPlan flightPlan, bool isDirty)
        {
            this.IsDirty = isDirty;
            this.FlightPlan = flightPlan;
            this.Source = source;
        }

        public object Source { get; private set; }

        public FlightPlan FlightPlan { get; private set; }

        public bool IsDirty { get; private set; }
    }
}
