/*
 * Supplies airway segments to a virtualised map layer when the request's minimum zoom exactly
 * equals the airway zoom setting. A segment is selected if endpoint A, endpoint B or the plain
 * average of their coordinates lies inside the visible box; the query is passed directly to
 * CompleteItemsRequest. At other zoom levels, or when an exception is caught, the request is not
 * completed; caught exceptions are logged at Trace level.
 */
using NLog;
using System;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Properties;

namespace DorneZa.SimLauncherX.Common
{
    public class VictorAirwayAnnotationLayerVirtualizationSource : IMapItemsVirtualizationSource
    {

        // ****************
        // *  Class data  *
        // ****************

        private static Logger logger = LogManager.GetCurrentClassLogger();


        /* ********************************************************************** */
        /*  MapItemsRequest                                                       */
        /* ********************************************************************** */

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Exact zoom match; other levels return without an answer.
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelVictorAirways)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                // Query victor Airways

                try
                {
                    // Example: A at longitude 10 and B at 20, latitudes inside the view, with a
                    // view spanning longitudes 14 to 16. Both ends are outside, but the average,
                    // 15, is inside, so the segment is included. A segment that crosses the view
                    // while both ends and the average lie outside is not returned.
                    var airways = from x in DatabaseService.GetContext().VictorAirwaySegments
                                where (((x.WaypointALatitude >= currentRegion.South) && (x.WaypointALatitude <= currentRegion.North) && (x.WaypointALongitude >= currentRegion.West) && (x.WaypointALongitude <= currentRegion.East)) ||
                                       ((x.WaypointBLatitude >= currentRegion.South) && (x.WaypointBLatitude <= currentRegion.North) && (x.WaypointBLongitude >= currentRegion.West) && (x.WaypointBLongitude <= currentRegion.East)) ||
                                       (((x.WaypointALatitude + x.WaypointBLatitude) / 2 >= currentRegion.South) && ((x.WaypointALatitude + x.WaypointBLatitude) / 2 <= currentRegion.North) && ((x.WaypointALongitude + x.WaypointBLongitude) / 2 >= currentRegion.West) && ((x.WaypointALongitude + x.WaypointBLongitude) / 2 <= currentRegion.East)))
                                select x;

                    // The deferred query is handed over as-is and runs when it is enumerated.
                    eventArgs.CompleteItemsRequest(airways);
                }
                catch (Exception ex)
                {
                    // Logged at Trace level only, and the request is left uncompleted.
                    logger.Trace("Error creating airways collection", ex);
                }
            }
        }
    }
}
