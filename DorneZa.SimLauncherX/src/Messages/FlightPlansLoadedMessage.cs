/*
 * Holds three messenger payloads. FlightPlansUpdatedMessage carries no data at all,
 * FlightPlansLoadedMessage carries the sender and a NewProfile flag, and FlightPlanUpdatedMessage
 * carries the sender and one FlightPlan.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class FlightPlansUpdatedMessage : MessageBase
    {
        public FlightPlansUpdatedMessage()
        {

        }
        
    }

    public class FlightPlansLoadedMessage : MessageBase
    {
        
        /// <summary>
        /// NewProfile defaults to false when the argument is omitted.
        /// </summary>
        public FlightPlansLoadedMessage(object source, bool newProfile = false)
        {
            this.Source = source;
            this.NewProfile = newProfile;
        }
        

        public object Source { get; private set; }

        public bool NewProfile { get; private set; }
    }

    public class FlightPlanUpdatedMessage : MessageBase
    {
        public FlightPlanUpdatedMessage(object source, FlightPlan flightPlan)
        {
            this.Source = source;
            this.FlightPlan = flightPlan;   
        }

        public object Source { get; private set; }

        public FlightPlan FlightPlan { get; private set; } 
    }
}
