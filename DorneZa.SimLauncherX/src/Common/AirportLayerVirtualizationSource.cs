using NLog;
using System;
using System.Collections;
using System.Linq;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Properties;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The airports of the visible region, at the airports' zoom level. With "show only filtered
    /// airports" the airports pane hands its filtered view over, and only those airports show.
    /// </summary>
    public class AirportLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The airports pane's filtered airports, or null for all airports of the database.
        /// </summary>
        public static IEnumerable FilteredCollection;

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            // Airports are only supplied at exactly this zoom level, like the other layers.
            if (eventArgs.MinZoom == Settings.Default.MinZoomLevelAirports)
            {
                var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);

                try
                {
                    var airports = FilteredCollection != null ? FilteredCollection.OfType<Airport>().AsQueryable() : DatabaseService.GetContext().Airports;
                    eventArgs.CompleteItemsRequest(from x in airports
                                                   where (x.Latitude >= currentRegion.South) && (x.Latitude <= currentRegion.North) && (x.Longitude >= currentRegion.West) && (x.Longitude <= currentRegion.East)
                                                   select x);
                }
                catch (Exception ex)
                {
                    logger.Trace("Error creating airports collection", ex);
                }
            }
        }
    }
}
