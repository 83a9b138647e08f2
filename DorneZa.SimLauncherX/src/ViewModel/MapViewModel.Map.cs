using System.Linq;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.ViewModel
{
    public partial class MapViewModel
    {
        /// <summary>
        /// Reads the database's waypoints once, off the UI thread (initializeWaypoints runs it), so
        /// the waypoint layers' first region queries find them read.
        /// </summary>
        private void initializeWaypointsForBackground()
        {
            DatabaseService.GetContext().Waypoints.ToList();
        }

    }
}
