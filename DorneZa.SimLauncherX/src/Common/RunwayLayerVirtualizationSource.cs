/*
 * Supplies runway items to a virtualised map layer, but only when the request's minimum zoom
 * exactly equals the runway zoom setting. The handler selects runways whose latitude and longitude
 * fall inside the requested bounding box and passes that query to CompleteItemsRequest. At any
 * other zoom, or when an exception is caught, it returns without completing the request; caught
 * exceptions are logged at Trace level.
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
    /*     Class RunwayLayerVirtualizationSource */
    /* ----------------------------------------- */

    public class RunwayLayerVirtualizationSource : IMapItemsVirtualizationSource
    {

        // ****************
        // *  Class data  *
        // ****************

        private static Logger logger = LogManager.GetCurrentClassLogger();


        /* ************* */
        /*  Constructor  */
        /* ************* */

        public RunwayLayerVirtualizationSource()
        {

        }

        /* ********************************************************************** */
        /*  MapItemsRequest                                                       */
        /* ********************************************************************** */

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Exact equality, not a threshold, so requests for any other zoom level get no answer.
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelRunways)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                // Query runways

                try
                {
                    // The LINQ query is deferred and runs only when it is enumerated, not at this
                    // line. A runway counts when its single reference point lies inside the view.
                    var runways = from x in DatabaseService.GetContext().Runways
                                  where (x.Latitude >= currentRegion.South) && (x.Latitude <= currentRegion.North) && (x.Longitude >= currentRegion.West) && (x.Longitude <= currentRegion.East)
                                  select x;

                    eventArgs.CompleteItemsRequest(runways);
                }
                catch (Exception ex)
                {
                    // The failure is logged at Trace level only, and the request is left
                    // uncompleted.
                    logger.Trace("Error creating runways collection", ex);
                }
            }
        }
    }
}
