/*
 * Supplies the helipad records that lie inside the requested map area. It acts only when the
 * request's minimum zoom exactly equals the configured helipad zoom level; any other zoom returns
 * without completing the request.
 */
using System.Linq;
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using DorneZa.SimLauncherX.Properties;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    public class HelipadLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelHelipads)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                try
                {
                    // Keeps helipads whose latitude and longitude lie within the view, edges
                    // included, and hands the filtered sequence to the map as its items.
                    var helipads = DatabaseService.GetContext().Helipads
                        .Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North
                        && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East)
                        .AsEnumerable();

                    eventArgs.CompleteItemsRequest(helipads);
                }
                catch (Exception ex)
                {
                    // On failure the error is logged at Trace level and the request is left
                    // uncompleted.
                    logger.Trace("Error creating helipad collection", ex);
                }
            }
        }
    }
}
