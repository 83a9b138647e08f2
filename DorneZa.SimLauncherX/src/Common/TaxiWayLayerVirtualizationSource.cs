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
  /// Class designed to retrieve the visible items on a layer on an Async way and from a different database
  /// </summary>
  public class TaxiWayLayerVirtualizationSource : IMapItemsVirtualizationSource
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Method that is called everytime a layer must show items by the control
    /// </summary>
    /// <param name="sender">Owner object that has raised the event to call this method</param>
    /// <param name="eventArgs">Event arguments where bounding box is obtained</param>
    public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
    {
      // Taxiways are built only for the configured zoom band; other requests get no reply.
      if (eventArgs.MinZoom == Settings.Default.MinZoomLevelTaxiways)
      {
        var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
        try
        {
          // Airports are filtered by their own position, so paths of an airport whose centre is
          // off screen are left out even when its lines would be visible.
          IQueryable<Airport> visibleAirports = DatabaseService.GetContext().Airports.Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East);

          List<TaxiWaySegment> visibleTaxiWaySegments = new List<TaxiWaySegment>();

          // The query is materialized first so the airport rows are loaded before their navigation
          // collections are walked.
          foreach (var visibileAirport in visibleAirports.ToList())
          {
            foreach (var taxiWaypath in visibileAirport.TaxiWaypaths)
            {
              // Waypoints are matched by their Index value, not by list position; when several
              // match, the first one wins.
              var startWaypoint = visibileAirport.TaxiWaypoints.FirstOrDefault(x => x.Index == taxiWaypath.StartIndex);
              var endWaypoint = visibileAirport.TaxiWaypoints.FirstOrDefault(x => x.Index == taxiWaypath.EndIndex);

              // A path whose start or end waypoint is missing is skipped rather than drawn
              // half-way.
              if (startWaypoint != null && endWaypoint != null)
              {
                visibleTaxiWaySegments.Add(new TaxiWaySegment
                {
                  LocationA = startWaypoint.Location,
                  LocationB = endWaypoint.Location,
                  TaxiWayName = taxiWaypath.Name
                });
              }
            }
          }

          // Items are produced lazily as the map enumerates them, one line per segment.
          eventArgs.CompleteItemsRequest(GetItems(visibleTaxiWaySegments));
        }
        catch (Exception exception)
        {
          // On failure no items are completed and the taxiway layer stays empty.
          logger.Trace("Error creating taxiways collection", exception);
        }
      }
    }

    /// <summary>
    /// Create IEnumerable opbjects to show on the radmap
    /// </summary>
    /// <param name="visibleTaxiWaySegments"></param>
    /// <returns></returns>
    private IEnumerable<object> GetItems(IEnumerable<TaxiWaySegment> visibleTaxiWaySegments)
    {
      foreach (var item in visibleTaxiWaySegments)
      {
        // Only the two end points go to the map; the taxiway name is not carried onto the line.
        yield return new LineData
        {
          Point1 = item.LocationA,
          Point2 = item.LocationB
        };
      }
    }
  }
}
