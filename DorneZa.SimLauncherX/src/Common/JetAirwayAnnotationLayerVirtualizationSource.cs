/*
 * Returns the jet airway segment records near the requested map area, only at the configured jet
 * airway zoom level. It hands back the raw records rather than the line shapes that
 * JetAirwayLayerVirtualizationSource builds. Each request runs its own filtered query, and
 * failures are logged at Trace level and leave the request uncompleted.
 */
using System.Linq;
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using DorneZa.SimLauncherX.Properties;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    public class JetAirwayAnnotationLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelJetAirways)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                try
                {
                    // A segment is kept when waypoint A, waypoint B or their midpoint lies inside
                    // the view, edges included. For example, take A at longitude -5 and B at 25,
                    // both at latitude 10, in a view spanning 0 to 20 east and 5 to 15 north. Both
                    // ends fall outside, but the midpoint (10, 10) is inside, so the segment is
                    // kept.
                    var jetAirwaySegmentAnnotations = DatabaseService.GetContext().JetAirwaySegments
                        .Where(x => (x.WaypointALatitude >= currentRegion.South && x.WaypointALatitude <= currentRegion.North
                            && x.WaypointALongitude >= currentRegion.West && x.WaypointALongitude <= currentRegion.East) ||
                            (x.WaypointBLatitude >= currentRegion.South && x.WaypointBLatitude <= currentRegion.North
                            && x.WaypointBLongitude >= currentRegion.West && x.WaypointBLongitude <= currentRegion.East) ||
                            ((x.WaypointALatitude + x.WaypointBLatitude) / 2.0 >= currentRegion.South
                            && (x.WaypointALatitude + x.WaypointBLatitude) / 2.0 <= currentRegion.North
                            && (x.WaypointALongitude + x.WaypointBLongitude) / 2.0 >= currentRegion.West
                            && (x.WaypointALongitude + x.WaypointBLongitude) / 2.0 <= currentRegion.East));

                    eventArgs.CompleteItemsRequest(jetAirwaySegmentAnnotations);
                }
                catch (Exception ex)
                {
                    logger.Trace("Error creating airways collection", ex);
                }
            }
        }
    }
}
