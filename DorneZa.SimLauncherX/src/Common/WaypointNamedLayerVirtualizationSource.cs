/*
 * Supplies named waypoints from the database to a virtualized map layer, limited to the area the
 * map requests. MapItemsRequest answers only when the request's minimum zoom equals the configured
 * waypoint zoom level. It then filters by waypoint type and by latitude and longitude, and passes
 * the result to CompleteItemsRequest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Model;
using NLog;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Provides data to <see cref="Telerik.Windows.Controls.Map.MapItemsSource"/> instances to be shown in a <see cref="RadMap"/>.
    /// </summary>    
    public class WaypointNamedLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public WaypointNamedLayerVirtualizationSource()
        { }

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Requests at any other zoom level are never completed by this source.
            if (eventArgs.MinZoom == Properties.Settings.Default.MinZoomLevelWaypoints)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
                // Exceptions raised inside this block are logged at Trace level, and the request
                // is left uncompleted.
                try
                {
                    // Only waypoints of type Named within the inclusive bounds pass. Where is
                    // deferred, so it executes when the result is enumerated.
                    IEnumerable<Waypoint> collection =
                        DatabaseService.GetContext().Waypoints.Where(x => x.Type == WaypointTypes.Named && 
                                                                          x.Latitude >= currentRegion.South && 
                                                                          x.Latitude <= currentRegion.North && 
                                                                          x.Longitude >= currentRegion.West && 
                                                                          x.Longitude <= currentRegion.East);
                    eventArgs.CompleteItemsRequest(collection);
                }
                catch (Exception ex)
                { logger.Trace("Error creating named waypoints collection", ex); }
            }
        }
    }
}
