/*
 * Turns each ILS record inside the requested map area into the shape returned by its ToPolygon
 * method. It does this only at the configured ILS zoom level, and failures are logged at Trace
 * level.
 */
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using DorneZa.SimLauncherX.Properties;
using Telerik.Windows.Controls.Map;
using System.Linq;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Common
{
    public class IlsLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // An exact match is needed; any other zoom returns without completing the request.
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelIlss)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                try
                {
                    var ilss = DatabaseService.GetContext().Ils
                        .Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North
                        && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East)
                        .AsEnumerable();

                    eventArgs.CompleteItemsRequest(GetItems(ilss));
                }
                catch (Exception ex)
                {
                    logger.Trace("Error creating ILS collection", ex);
                }
            }
        }

        /// <summary>
        /// GetItems is an iterator, so ToPolygon runs for each record only as the result is
        /// enumerated, not when GetItems is called.
        /// </summary>
        IEnumerable<object> GetItems(IEnumerable<Model.Ils> visibleIlss)
        {
            foreach (var ils in visibleIlss)
            {
                yield return ils.ToPolygon();
            }
        }
    }
}
