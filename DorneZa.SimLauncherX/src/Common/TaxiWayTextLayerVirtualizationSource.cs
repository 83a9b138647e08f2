/*
 * Supplies taxiway name labels to a virtualised map layer when the request's minimum zoom exactly
 * equals the taxiway zoom setting. It loads the airports inside the view, then, for each taxi
 * path, finds the start and end waypoints by index and emits a segment placed at their midpoint,
 * carrying the path name and a rotation angle. Paths whose start or end index matches no waypoint
 * are skipped. At any other zoom, or when an exception is caught, the request is not completed;
 * caught exceptions are logged at Trace level.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Properties;

namespace DorneZa.SimLauncherX.Common
{
    /* -------------------------------------------- */
    /*     Class TaxiWayTextLayerVirtualizationSource   */
    /* -------------------------------------------- */

    public class TaxiWayTextLayerVirtualizationSource : IMapItemsVirtualizationSource
    {

        // ****************
        // *  Class data  *
        // ****************

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /* ************* */
        /*  Constructor  */
        /* ************* */

        public TaxiWayTextLayerVirtualizationSource()
        {

        }

        /* ********************************************************************** */
        /*  MapItemsRequest                                                       */
        /* ********************************************************************** */

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Exact zoom match; requests at other levels return without completing.
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelTaxiways)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                // Query taxiways

                try
                {
                    // Airports are selected by their own reference coordinates, so taxiways that
                    // lie in the view but belong to an airport outside it are not included.
                    var airports = from x in DatabaseService.GetContext().Airports
                                  where (x.Latitude >= currentRegion.South) && (x.Latitude <= currentRegion.North) && (x.Longitude >= currentRegion.West) && (x.Longitude <= currentRegion.East)
                                  select x;

                    var txts = new List<TaxiWaySegment>();
                    
                    // ToList runs the airport query once, before the loops walk each airport's
                    // paths and waypoints.
                    foreach (var airport in airports.ToList())
                    {
                        foreach (var taxiWaypath in airport.TaxiWaypaths)
                        {
                            // FirstOrDefault returns null when no waypoint has the index, and
                            // takes the first match when several do.
                            var st = airport.TaxiWaypoints.FirstOrDefault(x => x.Index == taxiWaypath.StartIndex);
                            var en = airport.TaxiWaypoints.FirstOrDefault(x => x.Index == taxiWaypath.EndIndex);

                            // A segment is produced only when both endpoints resolved.
                            if ((st!= null) && (en != null))
                            {
                                // The angle is the bearing mod 180, minus 90. A bearing of 45
                                // gives -45; 90 and 270 both give 0; 200 gives 20 - 90 = -70.
                                // Opposite directions along a path therefore yield the same angle.
                                txts.Add(new TaxiWaySegment()
                                {
                                    MidPoint = GeoLocation.MidPoint(st.Location, en.Location, false),
                                    RotationAngle = GeoLocation.Bearing(st.Location, en.Location) % 180 - 90,
                                    TaxiWayName = taxiWaypath.Name
                                });
                            }
                        }
                    }

                    // All segments from all matching airports are handed over in a single list.
                    eventArgs.CompleteItemsRequest(txts);
                }
                catch (Exception ex)
                {
                    // Logged at Trace level only; the request stays uncompleted.
                    logger.Trace("Error creating taxiways collection", ex);
                }
            }
        }
    }
}
