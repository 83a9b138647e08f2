/*
 * Supplies VOR stations from the database to a virtualized map layer, returning only those inside
 * the requested map area. The map calls MapItemsRequest for each region. The handler answers only
 * at the configured zoom level, filters by latitude and longitude, and hands the result back
 * through CompleteItemsRequest.
 */
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Provides data to <see cref="Telerik.Windows.Controls.Map.MapItemsSource"/> instances to be shown in a <see cref="RadMap"/>.
    /// </summary>    
    public class VorLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public VorLayerVirtualizationSource()
        { }

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Requests at any other minimum zoom are left uncompleted, so the layer gets no items
            // from this source for them.
            if (eventArgs.MinZoom == Properties.Settings.Default.MinZoomLevelVors)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
                // Exceptions raised inside this block are logged at Trace level, and the request
                // is then left uncompleted.
                try
                {
                    // Bounds are inclusive on all four sides. Where is deferred, so the query runs
                    // when the collection is enumerated rather than here.
                    IEnumerable<Vor> collection = 
                        DatabaseService.GetContext().Vors.Where(x => x.Latitude >= currentRegion.South && 
                                                                     x.Latitude <= currentRegion.North && 
                                                                     x.Longitude >= currentRegion.West && 
                                                                     x.Longitude <= currentRegion.East);
                        
                    eventArgs.CompleteItemsRequest(collection);
                }
                catch (Exception ex)
                { logger.Trace("Error creating VOR collection", ex); }
            }
        }
    }
}
