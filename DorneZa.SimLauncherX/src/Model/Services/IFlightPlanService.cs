/*
 * Exposes flight plans as an ObservableCollection plus one current plan; loading for a profile is
 * asynchronous, while undo, delete, duplicate and new return nothing.
 */
using DorneZa.SimLauncherX.Model.Common;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Model.Services
{
    public interface IFlightPlanService
    {
        Task LoadFlightPlansAsync(Profile profile);
        void UndoCurrentFlightPlan();
        void DeleteCurrentFlightPlan();
        void DuplicateFlightPlan(Profile currentProfile);
        void NewFlightPlan(Profile profile);
        FlightPlan CurrentFlightPlan { get; set; }
        ObservableCollection<FlightPlan> FlightPlans { get; set; }
    }
}
