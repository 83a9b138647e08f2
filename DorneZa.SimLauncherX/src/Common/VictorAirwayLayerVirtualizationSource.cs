using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// Supplies victor airway segments to a Telerik map layer on demand, one LineData per segment,
    /// and only for the zoom band configured for victor airways.
    /// </summary>
    public class VictorAirwayLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private ExtendedPropertySet propertySet = new ExtendedPropertySet();

        /// <summary>
        /// Initializes a new instance of the LayerVirtualizationSource class.
        /// </summary>
        public VictorAirwayLayerVirtualizationSource()
        {
            // Each LineData carries a "Tag" value; it must be registered here before GetItems can
            // call SetValue with that name.
            this.propertySet.RegisterProperty("Tag", "Tag", typeof(object), null);
        }

        #region IMapItemsVirtualizationSource Members

        /// <summary>
        /// Requests for any other minimum zoom are ignored and never completed, so airways appear
        /// only in the band whose MinZoom equals the configured level.
        /// </summary>
        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Check if the requested minimum zoom level equals the zoom level configured for victor airways
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelVictorAirways)
            {
                // Create a rect containing the current visible portion of the map
                LocationRect currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                // A segment is drawn if either endpoint or its midpoint lies inside the view. A
                // segment crossing the view with all three points outside is skipped.
                try
                {
                    // Get all airway segments in the visible portion of the map
                    var visibleAirwaySegments = DatabaseService.GetContext().VictorAirwaySegments.Where(
                        x => 
                            (x.WaypointALatitude >= currentRegion.South && 
                            x.WaypointALatitude <= currentRegion.North && 
                            x.WaypointALongitude >= currentRegion.West && 
                            x.WaypointALongitude <= currentRegion.East) ||
                            (x.WaypointBLatitude >= currentRegion.South &&
                            x.WaypointBLatitude <= currentRegion.North &&
                            x.WaypointBLongitude >= currentRegion.West &&
                            x.WaypointBLongitude <= currentRegion.East) ||
                            (((x.WaypointALatitude + x.WaypointBLatitude) / 2) >= currentRegion.South &&
                            ((x.WaypointALatitude + x.WaypointBLatitude) / 2) <= currentRegion.North &&
                            ((x.WaypointALongitude + x.WaypointBLongitude) / 2) >= currentRegion.West &&
                            ((x.WaypointALongitude + x.WaypointBLongitude) / 2) <= currentRegion.East)
                        );

                    // Convert airway segments to a list of connecting lines and add it to the map
                    eventArgs.CompleteItemsRequest(this.GetItems(visibleAirwaySegments));
                }
                catch (Exception ex)
                {
                    // Failures are logged at Trace level only and the request is left uncompleted,
                    // so the layer simply shows no airways for that region.
                    logger.Trace("Error creating airways collection", ex);
                }
            }
        }

        #endregion 

        /// <summary>
        /// Lazily yields one line per segment; the database query runs only when the map enumerates
        /// this sequence.
        /// </summary>
        private IEnumerable<object> GetItems(IEnumerable<VictorAirwaySegment> visibleAirwaySegments)
        {
            // Create an enumerable of lines
            foreach (VictorAirwaySegment segment in visibleAirwaySegments)
            {
                // Add the segment with its endpoints to the map.
                var conn = new LineData
                {
                    Point1 = segment.LocationA,
                    Point2 = segment.LocationB,
                    ExtendedData = new ExtendedData(this.propertySet)
                };
                // The source segment rides along as "Tag" so map item handlers can reach the
                // airway behind a drawn line.
                conn.ExtendedData.SetValue("Tag", segment);
                yield return conn;
            }
        }
    }
}
