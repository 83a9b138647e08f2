namespace DorneZa.SimLauncherX.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DorneZa.SimLauncherX.Model;
    using DorneZa.SimLauncherX.Model.Services;
    using DorneZa.SimLauncherX.Properties;
    using DorneZa.Utilities;
    using NLog;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// Supplies the map items for one airspace layer. The layer holds only boundaries of a single
    /// type, and they are loaded only at that type's configured zoom level.
    /// </summary>
    public class AirspaceLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private BoundaryTypes boundaryType;
        /// <summary>
        /// The property set defines the "Tag" extended property. It carries the source Boundary on
        /// each drawn item so later code can look the boundary up from the shape.
        /// </summary>
        private ExtendedPropertySet propertySet = new ExtendedPropertySet();

        public AirspaceLayerVirtualizationSource()
        {
            // With type None, the switch below takes the default zoom level of 1.
            this.boundaryType = BoundaryTypes.None;
        }

        public AirspaceLayerVirtualizationSource(BoundaryTypes boundaryType)
        {
            this.boundaryType = boundaryType;
            this.propertySet.RegisterProperty("Tag", "Tag", typeof(object), null);
        }

        /// <summary>
        /// Handles map item requests. It completes the request only when the requested zoom equals
        /// this layer's zoom level; at every other zoom the request is left uncompleted.
        /// </summary>
        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            uint requieredZoomLevel;

            switch (this.boundaryType)
            {
                case BoundaryTypes.Center:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceCenter;
                    break;
                case(BoundaryTypes.ClassA):
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceA;
                    break;
                case BoundaryTypes.ClassB:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceB;
                    break;
                case BoundaryTypes.ClassC:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceC;
                    break;
                case BoundaryTypes.ClassD:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceD;
                    break;
                case BoundaryTypes.ClassE:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceE;
                    break;
                case BoundaryTypes.ClassF:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceF;
                    break;
                case BoundaryTypes.ClassG:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceG;
                    break;
                case BoundaryTypes.Moa:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceMOA;
                    break;
                case BoundaryTypes.Restricted:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceRestricted;
                    break;
                case BoundaryTypes.Prohibited:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceProhibited;
                    break;
                case BoundaryTypes.Warning:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceWarning;
                    break;
                case BoundaryTypes.Alert:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceAlert;
                    break;
                case BoundaryTypes.Danger:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceDanger;
                    break;
                case BoundaryTypes.NationalPark:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceNationalPark;
                    break;
                case BoundaryTypes.ModeC:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceModeC;
                    break;
                case BoundaryTypes.Radar:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceRadar;
                    break;
                case BoundaryTypes.Training:
                    requieredZoomLevel = Settings.Default.MinZoomLevelAirspaceTraining;
                    break;
                default:
                    // Types without their own setting are shown only at zoom level 1.
                    requieredZoomLevel = 1;
                    break;
            }

            // Only execute when the required zoom level is the current zoom level that is requested for objects to be returned
            if (eventArgs.MinZoom == requieredZoomLevel)
            {
                // Get the map region that is being requested
                LocationRect currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                // Query and drawing errors are only traced, so one bad boundary set never breaks
                // the map. The request is then left uncompleted.
                try
                {
                    // Get all airspaces that are within the above region, sorted on floor
                    // Use the averages of the minimum and maximum latitude and longitude of the boundary for the comparison, so we are sure that only the airspaces within the bounds are displayed
                    IEnumerable<Boundary> visibleBoundaries = DatabaseService.GetContext().Boundaries.Where(x => x.Type == this.boundaryType && 
                        (((x.MinimumLatitude + x.MaximumLatitude) / 2) >= currentRegion.South && ((x.MinimumLatitude + x.MaximumLatitude) / 2) <= currentRegion.North &&
                        ((x.MinimumLongitude + x.MaximumLongitude) / 2) >= currentRegion.West && ((x.MinimumLongitude + x.MaximumLongitude) / 2) <= currentRegion.East))
                        .OrderByDescending(x => x.MinimumAltitude);

                    // Complete the item request
                    eventArgs.CompleteItemsRequest(this.GetItems(visibleBoundaries));
                }
                catch (Exception ex)
                {
                    // The exception is passed as a format argument. The message template has no
                    // placeholder for it, so it does not appear in the output.
                    logger.Trace(String.Format("Error creating airspace {0} collection", this.boundaryType.ToDescription()), ex);
                }
            }
        }

        /// <summary>
        /// Builds the map shapes lazily from the boundary points. A boundary yields one closed path
        /// and one ellipse per Circle point. Points must arrive in order: Start first, then Origin
        /// before any arc or circle that uses it.
        /// </summary>
        private IEnumerable<object> GetItems(IEnumerable<Boundary> visibleBoundaries)
        {
            // Loop through airspace boundaries and return as map items
            foreach (Boundary boundary in visibleBoundaries)
            {
                PathData pathData = null;
                PathFigureData pathFigure = null;
                Location startLocation = new Location();
                Location originLocation = new Location();
                Location endLocation = new Location();

                // Loop through each boundary point and create polygons
                foreach (BoundaryPoint point in boundary.BoundaryPoints)
                {
                    // Line and arc points that come before any Start point are ignored, because no
                    // figure exists yet to add them to.
                    switch (point.Type)
                    {
                        case BoundaryPointTypes.Start:
                            // Create a path data and assign the boundary as the Tag extended property
                            pathData = new PathData() { ExtendedData = new ExtendedData(this.propertySet) };
                            // This tag lets code that handles the drawn path find the Boundary it
                            // came from.
                            pathData.ExtendedData.SetValue("Tag", boundary);
                            // Set the start location
                            startLocation = new Location(point.Latitude, point.Longitude);
                            // Create the path figure that holds the path data
                            pathFigure = new PathFigureData() { StartPoint = startLocation, IsClosed = true };
                            break;
                        // Each line end becomes the start point of the next segment, which keeps
                        // the chain of segments connected.
                        case BoundaryPointTypes.Line:
                            if (pathFigure != null)
                            {
                                // The line end becomes the start location of the next segment
                                startLocation = new Location(point.Latitude, point.Longitude);
                                // Create a new line segment to the new location
                                pathFigure.Segments.Add(new LineSegmentData() { Point = startLocation });
                            }
                            break;
                        // This origin is the centre for every later arc and circle until another
                        // Origin point replaces it.
                        case BoundaryPointTypes.Origin:
                            originLocation = new Location(point.Latitude, point.Longitude);
                            break;
                        // An arc runs from the previous end point to this point around the current
                        // origin. Its size is given in degrees, taken as the longitude and
                        // latitude offsets of the radius from the origin.
                        case BoundaryPointTypes.ArcCw:
                        case BoundaryPointTypes.ArcCcw:
                            if (pathFigure != null)
                            {
                                // Set the end location
                                endLocation = new Location(point.Latitude, point.Longitude);
                                // Get the mid point
                                Location midPoint = GeoLocation.MidPoint(endLocation, startLocation, false);
                                // Get the distance to be able to display north and south from the origin
                                double radius = GeoLocation.Distance(endLocation.Latitude, endLocation.Longitude, originLocation.Latitude, originLocation.Longitude);
                                // Create a new arc segment to the end location
                                ArcSegmentData arcSegment = new ArcSegmentData()
                                {
                                    Point = endLocation,
                                    Size = new System.Windows.Size(Math.Abs(originLocation.BearingAndDistance(270, radius).Longitude - originLocation.Longitude), Math.Abs(originLocation.BearingAndDistance(180, radius).Latitude - originLocation.Latitude)),
                                    SweepDirection = point.Type == BoundaryPointTypes.ArcCw ? System.Windows.Media.SweepDirection.Clockwise : System.Windows.Media.SweepDirection.Counterclockwise
                                };
                                // Create arc (bulge) of path
                                double bearingDifference = GeoLocation.Bearing(startLocation, endLocation) - GeoLocation.Bearing(midPoint, originLocation);
                                // The bearing difference is wrapped into the range -180 to 180.
                                // For example, 350 - 10 = 340 wraps to -20.
                                if (bearingDifference < -180)
                                {
                                    bearingDifference += 360;
                                }

                                if (bearingDifference > 180)
                                {
                                    bearingDifference -= 360;
                                }

                                // The sign of the wrapped bearing difference picks the large or
                                // small arc for a clockwise sweep. A counter-clockwise sweep
                                // inverts that choice.
                                arcSegment.IsLargeArc = bearingDifference > 0;
                                if (point.Type == BoundaryPointTypes.ArcCcw)
                                {
                                    arcSegment.IsLargeArc = !arcSegment.IsLargeArc;
                                }

                                pathFigure.Segments.Add(arcSegment);
                                // The arc end becomes the start point of the next segment.
                                startLocation = endLocation;
                            }

                            break;
                        // A circle becomes a standalone ellipse, not part of the path figure. It
                        // is emitted at once, before the boundary's path is returned.
                        case BoundaryPointTypes.Circle:
                            // Calculate the location for the upper right of the ellipse
                            Location upperRightOfCircle = originLocation.BearingAndDistance(315, point.Radius * Math.Sqrt(2));
                            // Create a circle as an ellipse
                            EllipseData ellipse = new EllipseData()
                            {
                                Width = 2 * Math.Abs(upperRightOfCircle.Longitude - originLocation.Longitude),
                                Height = 2 * Math.Abs(upperRightOfCircle.Latitude - originLocation.Latitude),
                                Location = upperRightOfCircle,
                                ExtendedData = new ExtendedData(this.propertySet)
                            };
                            // Assign the boundary as the Tag extended property
                            ellipse.ExtendedData.SetValue("Tag", boundary);
                            // Return item to be drawn on the map
                            yield return ellipse;
                            // The diagonal at bearing 315 is radius times sqrt(2) long. Its
                            // latitude and longitude offsets from the origin are each about one
                            // radius, and doubling them gives the width and height in degrees.
                            break;
                    }
                }

                // If we generated a pathData item, return item to be drawn on the map
                if (pathData != null && pathFigure.Segments.Any())
                {
                    // The path is emitted only after all points have been read, and only if it has
                    // at least one segment. A Start point with nothing after it draws nothing.
                    PathGeometryData pathGeometryData = new PathGeometryData();
                    pathGeometryData.Figures.Add(pathFigure);
                    pathData.Data = pathGeometryData;
                    yield return pathData;
                }
            }
        }
    }
}
