/*
 * Draws jet airway segments near the requested map area as lines from waypoint A to waypoint B,
 * only at the configured jet airway zoom level. The constructor registers a Tag property in a
 * property set shared by every line. GetItems then stores each segment under that Tag, so code
 * handling a line can reach the segment it came from. The segment filter matches the annotation
 * source: an endpoint or the midpoint must fall inside the view.
 */
using DorneZa.SimLauncherX.Model.Services;
using NLog;
using System.Linq;
using System;
using DorneZa.SimLauncherX.Properties;
using Telerik.Windows.Controls.Map;
using System.Collections.Generic;

namespace DorneZa.SimLauncherX.Common
{
    public class JetAirwayLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Built once per source instance and shared by each line's ExtendedData; the constructor
        /// registers Tag before any request can use it.
        /// </summary>
        private ExtendedPropertySet propertySet = new ExtendedPropertySet();
        public JetAirwayLayerVirtualizationSource()
        {
            propertySet.RegisterProperty("Tag", "Tag", typeof(object), null);
        }


        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelJetAirways)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                try
                {
                    // A segment is kept when either endpoint or the midpoint of A and B lies
                    // within the view, edges included.
                    var jetAirwaySegments = DatabaseService.GetContext().JetAirwaySegments
                        .Where(x => (x.WaypointALatitude >= currentRegion.South && x.WaypointALatitude <= currentRegion.North
                            && x.WaypointALongitude >= currentRegion.West && x.WaypointALongitude <= currentRegion.East) ||
                            (x.WaypointBLatitude >= currentRegion.South && x.WaypointBLatitude <= currentRegion.North
                            && x.WaypointBLongitude >= currentRegion.West && x.WaypointBLongitude <= currentRegion.East) ||
                            ((x.WaypointALatitude + x.WaypointBLatitude) / 2.0 >= currentRegion.South
                            && (x.WaypointALatitude + x.WaypointBLatitude) / 2.0 <= currentRegion.North
                            && (x.WaypointALongitude + x.WaypointBLongitude) / 2.0 >= currentRegion.West
                            && (x.WaypointALongitude + x.WaypointBLongitude) / 2.0 <= currentRegion.East));

                    eventArgs.CompleteItemsRequest(GetItems(jetAirwaySegments));
                }
                catch (Exception ex)
                {
                    logger.Trace("Error creating airways collection", ex);
                }
            }
        }

        /// <summary>
        /// A lazy iterator that creates one LineData per segment only as the map enumerates the
        /// result.
        /// </summary>
        IEnumerable<object> GetItems(IEnumerable<Model.JetAirwaySegment> visibleAirwaySegments)
        {
            foreach (var jas in visibleAirwaySegments)
            {
                var lineData = new LineData()
                {
                    Point1 = jas.LocationA,
                    Point2 = jas.LocationB,
                    ExtendedData = new ExtendedData(propertySet),
                };
                // Attaches the source segment to the line under the Tag key registered in the
                // constructor.
                lineData.ExtendedData.SetValue("Tag", jas);
                yield return lineData;
            }
        }
    }
}
