using System.Linq;
using System.Threading.Tasks;
using DorneZa.SimLauncherX.Model.Services;

namespace DorneZa.SimLauncherX.ViewModel
{
    public partial class MapViewModel
    {
        /// <summary>
        /// The image under the map's layers; ImageSource names the file it was taken from. One
        /// taken from the simulator's MOZAIC.BGL is outdated once the database is loaded.
        /// </summary>
        private readonly MapBackdrop backdrop = new MapBackdrop();

        /// <summary>
        /// The map is drawn from its tile providers and this program keeps no backdrop image of
        /// its own, so reloading drops the outdated one.
        /// </summary>
        private Task LoadBackdrop()
        {
            backdrop.ImageSource = string.Empty;
            return Task.FromResult(0);
        }

        /// <summary>
        /// Reads the database's waypoints once, off the UI thread (initializeWaypoints runs it), so
        /// the waypoint layers' first region queries find them read.
        /// </summary>
        private void initializeWaypointsForBackground()
        {
            DatabaseService.GetContext().Waypoints.ToList();
        }

        private class MapBackdrop
        {
            public string ImageSource = string.Empty;
        }
    }
}
