/*
 * Answers map item requests with the ILS records inside the view, handing back the records
 * themselves rather than shapes. It uses the same exact-zoom test and setting as the ILS polygon
 * source, so both fill at the same zoom.
 */
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System;
using DorneZa.SimLauncherX.Properties;
using Telerik.Windows.Controls.Map;
using System.Linq;

namespace DorneZa.SimLauncherX.Common
{
    public class IlsHeadingLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelIlss)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                try
                {
                    // An inclusive bounding box test on each ILS position, with points on a view
                    // edge kept.
                    var ilss = DatabaseService.GetContext().Ils
                        .Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North
                        && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East)
                        .AsEnumerable();

                    eventArgs.CompleteItemsRequest(ilss);
                }
                catch (Exception ex)
                {
                    // Errors are logged at Trace level and the request is not completed.
                    logger.Trace("Error creating ILS collection", ex);
                }
            }
        }
    }
}
