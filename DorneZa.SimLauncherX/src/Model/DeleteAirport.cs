/*
 * Holds the runways, start points and radio stations picked for removal, plus an
 * Airport.DeleteFlags value, and has no logic of its own.
 */
namespace DorneZa.SimLauncherX.Model
{
    using System.Collections.Generic;

    public class DeleteAirport
    {
        /// <summary>
        /// Starts as an empty list, not null, so callers can add items without creating the list
        /// first.
        /// </summary>
        private List<Runway> runwaysToDelete = new List<Runway>();

        private List<StartPoint> startPointsToDelete = new List<StartPoint>();

        private List<RadioStation> radioStationsToDelete = new List<RadioStation>();

        public Airport.DeleteFlags DeleteFlags { get; set; }

        public List<Runway> RunwaysToDelete
        {
            get { return this.runwaysToDelete; }
            // Replaces the list reference with no null check, so assigning null makes the getter
            // return null.
            set { this.runwaysToDelete = value; }
        }

        public List<StartPoint> StartPointsToDelete
        {
            get { return this.startPointsToDelete; }
            set { this.startPointsToDelete = value; }
        }

        public List<RadioStation> RadioStationsToDelete
        {
            get { return this.radioStationsToDelete; }
            set { this.radioStationsToDelete = value; }
        }
    }
}
