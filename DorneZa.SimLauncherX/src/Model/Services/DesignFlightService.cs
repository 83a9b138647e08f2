/*
 * Design-time flight service that builds ten placeholder flights in memory and announces selection
 * changes on the MVVM Light default messenger. LoadFlightsAsync replaces the collection and makes
 * the first flight current by writing the field directly, so that choice sends no change message,
 * while later assignments through CurrentFlight do. Flights is null until a load runs, and the
 * duplicate, reset, default and delete operations are empty.
 */
using System.Linq;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model.Common;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using System.Collections.ObjectModel;
using Telerik.Windows.Data;

namespace DorneZa.SimLauncherX.Model.Services
{
    public class DesignFlightService : ServiceBase, IFlightService
    {
        #region Private fields
        private Flight currentFlight;
        private ObservableCollection<Flight> flights;
        #endregion

        #region IFlightService Members

        /// <summary>
        /// Duplicates the current flight
        /// </summary>
        public void DuplicateFlight(Profile profile)
        {
            
        }

        /// <summary>
        /// Resets the default flight
        /// </summary>
        public void ResetDefault(Profile profile)
        {
        }

        /// <summary>
        /// Get or set the flights
        /// </summary>
        public ObservableCollection<Flight> Flights
        {
            get { return flights; }
            set { flights = value; }
        }

        public Flight CurrentFlight
        {
            get { return currentFlight; }
            set
            {
                // Assigning the same flight again does nothing, so subscribers only hear of real
                // changes.
                if (currentFlight != value)
                {
                    // The previous flight is captured before the field is overwritten so the
                    // message carries both the new and the old value; either may be null.
                    Flight oldFlight = currentFlight;
                    currentFlight = value;
                    Messenger.Default.Send<FlightChangedMessage>(new FlightChangedMessage(currentFlight, oldFlight));
                }
            }
        }

        /// <summary>
        /// Creates the flights, don't use flightplans for design service!
        /// </summary>
        public async Task LoadFlightsAsync(Profile profile, bool loadFlightPlans = true)
        {
            // Runs synchronously despite the async signature, since nothing is awaited; profile
            // and loadFlightPlans are not read.
            flights = new ObservableCollection<Flight>();
            for (int i = 0; i < 10;  i += 1)
            {
                Flight flight = new Flight();
                flight.Title = "Flight : " + i;
                // Each flight gets its own empty Aircraft rather than a shared one.
                flight.Aircraft = new Aircraft();
                flights.Add(flight);
            }
            currentFlight = flights.FirstOrDefault();

        }

        public void DeleteCurrentFlight()
        {

        }

        public void MakeDefault(Profile profile)
        {

        }

        public DesignFlightService()
        {

        }
        #endregion
    }
}
