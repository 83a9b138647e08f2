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
  public class ParkingLayerVirtualizationSource : IMapItemsVirtualizationSource
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Method that is called everytime a layer must show items by the control
    /// </summary>
    /// <param name="sender">Owner object that has raised the event to call this method</param>
    /// <param name="eventArgs">Event arguments where bounding box is obtained</param>
    public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
    {
      // Parkings are served only at the configured parking zoom band.
      if (eventArgs.MinZoom == Settings.Default.MinZoomLevelParkings)
      {
        // All four bounds are inclusive, so spots on the viewport edge are shown.
        var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
        try
        {
          // The query is lazy and runs when the map enumerates it, outside this try block.
          IEnumerable<Model.Parking> visibleParkings = DatabaseService.GetContext().Parkings.Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East);

          eventArgs.CompleteItemsRequest(visibleParkings);
        }
        catch (Exception exception)
        {
          // The request stays incomplete on failure, leaving the parking layer empty here.
          logger.Trace("Error crating NDB collection", exception);
        }
      }
    }
  }
}
