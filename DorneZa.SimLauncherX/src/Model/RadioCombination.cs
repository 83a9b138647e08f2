/*
 * Holds one radio setting as plain text, a radio type with departure and destination frequencies,
 * plus a reference to its owning flight plan.
 */
namespace DorneZa.SimLauncherX.Model {
    public class RadioCombination {
        private string radioType;
        private string departureFrequency;
        private string destinationFrequency;
        private FlightPlan parentFlightPlan;

        public string RadioType {
            get { return radioType; }
            set { radioType = value; }
        }

        public string DepartureFrequency {
            get { return departureFrequency; }
            set { departureFrequency = value; }
        }

        public string DestinationFrequency {
            get { return destinationFrequency; }
            set { destinationFrequency = value; }
        }

        /// <summary>
        /// The setter only stores the reference; it does not add this combination to the plan's own
        /// data.
        /// </summary>
        public FlightPlan ParentFlightPlan {
            get { return parentFlightPlan; }
            set { parentFlightPlan = value; }
        }
    }
}
