/*
 * Design-time flight plan service that supplies ten placeholder plans without reading files or the
 * profile. The constructor fills the collection at once, so FlightPlans can be used before any
 * load, and LoadFlightPlansAsync builds a fresh collection on a pool thread and swaps it in.
 * CurrentFlightPlan stays null unless a caller sets it, and the undo, duplicate, delete and new
 * operations do nothing.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

namespace DorneZa.SimLauncherX.Model.Services
{
    public class DesignFlightPlanService : ServiceBase, IFlightPlanService
    {
        #region Private fields
        private FlightPlan currentFlightPlan;
        private ObservableCollection<FlightPlan> flightPlans;
        #endregion

        #region IFlightPlanService Members

        public FlightPlan CurrentFlightPlan
        {
            get { return currentFlightPlan; }
            set { currentFlightPlan = value; }
        }

        public async Task LoadFlightPlansAsync(Common.Profile profile)
        {
            await Task.Run( () =>
                {
                    // A new collection instance replaces the old one, so code still holding the
                    // earlier FlightPlans reference keeps the old items and gets no change
                    // notifications.
                    flightPlans = new ObservableCollection<FlightPlan>();
                    for (int i = 0; i < 10; i += 1)
                    {
                        FlightPlan flightPlan = new FlightPlan();
                        flightPlan.Title = "Flight plan: " + i;
                        // For i = 3 this gives FileName "Flightplan: 3", while the constructor
                        // produces "Flight plan: 3".
                        flightPlan.FileName = "Flightplan: " + i;
                        flightPlans.Add(flightPlan);
                    }
                });
        }

        public void UndoCurrentFlightPlan()
        {
        }

        public DesignFlightPlanService()
        {
            flightPlans = new ObservableCollection<FlightPlan>();
            for (int i = 0; i < 10; i += 1)
            {
                // The loop runs for i = 0 to 9, so the last plan's Title and FileName are both
                // "Flight plan: 9".
                FlightPlan flightPlan = new FlightPlan();
                flightPlan.Title = "Flight plan: " + i;
                flightPlan.FileName = "Flight plan: " + i;
                flightPlans.Add(flightPlan);
            }
        }

        public void DuplicateFlightPlan(Common.Profile currentProfile)
        {
            
        }

        public ObservableCollection<FlightPlan> FlightPlans
        {
            get { return flightPlans; }
            set { flightPlans = value; }
        }

        public void DeleteCurrentFlightPlan()
        {

        }

        public void NewFlightPlan(Common.Profile profile)
        {

        }
        #endregion
    }
}
