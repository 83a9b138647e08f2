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
  public class NdbLayerVirtualizationSource : IMapItemsVirtualizationSource
  {
    private static Logger logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Method that is called everytime a layer must show items by the control
    /// </summary>
    /// <param name="sender">Owner object that has raised the event to call this method</param>
    /// <param name="eventArgs">Event arguments where bounding box is obtained</param>
    public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
    {
      // Only requests for the configured NDB zoom band are served; every other band returns with
      // nothing completed.
      if (eventArgs.MinZoom == Settings.Default.MinZoomLevelNdbs)
      {
        // Latitude is tested against south and north and longitude against west and east, all
        // inclusive.
        var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
        try
        {
          // This filter is lazy, so it runs when the map enumerates it rather than inside this try
          // block.
          IEnumerable<Ndb> visibleNdbs = DatabaseService.GetContext().Ndbs.Where(x => x.Latitude >= currentRegion.South && x.Latitude <= currentRegion.North && x.Longitude >= currentRegion.West && x.Longitude <= currentRegion.East);

          eventArgs.CompleteItemsRequest(visibleNdbs);
        }
        catch (Exception exception)
        {
          // On failure the request stays incomplete and the NDB layer shows nothing for this area.
          logger.Trace("Error crating NDB collection", exception);
        }
      }
    }
  }
}
