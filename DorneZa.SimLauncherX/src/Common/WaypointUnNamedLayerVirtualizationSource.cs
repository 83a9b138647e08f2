/*
 * Supplies unnamed waypoints to a virtualized map layer on request. The map calls MapItemsRequest
 * with a zoom range and the corners of the visible area. A request is answered only when its
 * minimum zoom equals the configured waypoint zoom. In that case the database is filtered to
 * waypoints of any type except Named that lie inside that area, and the result is handed back
 * through CompleteItemsRequest. Errors are caught and logged at trace level.
 */
using NLog;
using System;
using System.Linq;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;

namespace DorneZa.SimLauncherX.Common
{
    /* ----------------------------------------- */
    /*     Class WaypointUnNamedLayerVirtualizationSource */
    /* ----------------------------------------- */

    public class WaypointUnNamedLayerVirtualizationSource : IMapItemsVirtualizationSource
    {

        // ****************
        // *  Class data  *
        // ****************

        private static Logger logger = LogManager.GetCurrentClassLogger();


        /* ************* */
        /*  Constructor  */
        /* ************* */

        public WaypointUnNamedLayerVirtualizationSource()
        {

        }

        /* ********************************************************************** */
        /*  MapItemsRequest                                                       */
        /* ********************************************************************** */

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Unnamed waypoints are only supplied at exactly this zoom level.
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelWaypoints)
            {
                // The two request corners become a rectangle whose South, North, West and East
                // edges bound the query below.
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                // Query Waypoints

                try
                {
                    // Every waypoint type except Named passes, within inclusive bounds.
                    var waypoints = from x in DatabaseService.GetContext().Waypoints
                                where (x.Type != WaypointTypes.Named) && (x.Latitude >= currentRegion.South) && (x.Latitude <= currentRegion.North) && (x.Longitude >= currentRegion.West) && (x.Longitude <= currentRegion.East)
                                select x;

                    // The query expression is deferred, so the database is read when the items are
                    // enumerated, not when the query is built above.
                    eventArgs.CompleteItemsRequest(waypoints);
                }
                catch (Exception ex)
                {
                    // On failure the error is logged and the request is left uncompleted.
                    logger.Trace("Error creating unnamed waypoints collection", ex);
                }
            }
        }
    }
}
