/*
 * Exposes flights as an ObservableCollection with one current flight; loading is asynchronous, and
 * loadFlightPlans defaults to true; duplicate, reset and make-default take a profile.
 */
using DorneZa.SimLauncherX.Model.Common;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Model.Services
{
    public interface IFlightService
    {
        Task LoadFlightsAsync(Profile profile, bool loadFlightPlans = true);
        void DuplicateFlight(Profile profile);
        void ResetDefault(Profile profile);
        void MakeDefault(Profile profile);
        void DeleteCurrentFlight();
        Flight CurrentFlight { get; set; }
        ObservableCollection<Flight> Flights { get; set; }
    }
}
