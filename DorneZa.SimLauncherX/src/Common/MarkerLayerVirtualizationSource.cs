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
  public class MarkerLayerVirtualizationSource : IMapItemsVirtualizationSource
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Method that is called everytime a layer must show items by the control
    /// </summary>
    /// <param name="sender">Owner object that has raised the event to call this method</param>
    /// <param name="eventArgs">Event arguments where bounding box is obtained</param>
    public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
    {
      // Each layer is registered for one zoom band, so a request whose minimum zoom differs from
      // the configured marker level is ignored and left incomplete.
      if (eventArgs.MinZoom == Settings.Default.MinZoomLevelMarkers)
      {
        // The bounding box comes from the visible corners; markers exactly on an edge are included
        // because every bound test is inclusive.
        var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
        try
        {
          // The query is lazy and runs when the map enumerates it, so a database error at that
          // point is not caught by this block.
          IEnumerable<Model.Marker> visibleMarkers = DatabaseService.GetContext().Markers.Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East);

          eventArgs.CompleteItemsRequest(visibleMarkers);
        }
        catch (Exception exception)
        {
          // A failed query is only traced and the request is never completed, so the layer stays
          // empty for this viewport.
          logger.Trace("Error creating marker collection", exception);
        }
      }
    }
  }
}
