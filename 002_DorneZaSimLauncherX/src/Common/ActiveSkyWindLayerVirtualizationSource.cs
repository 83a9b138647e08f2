using System.Linq;
using DorneZa.SimLauncherX.ViewModel;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The weather stations of the visible region that have wind data at the chosen layer (an
    /// index of WeatherStation.WeatherLayerAltitudes); a negative layer shows none.
    /// </summary>
    public class ActiveSkyWindLayerVirtualizationSource : IMapItemsVirtualizationSource
    {
        public ActiveSkyWindLayerVirtualizationSource(int visibleLayer)
        {
            VisibleLayer = visibleLayer;
        }

        public int VisibleLayer { get; private set; }

        public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
        {
            if (VisibleLayer < 0 || MapViewModel.WeatherStations == null)
            {
                return;
            }

            var region = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
            eventArgs.CompleteItemsRequest(MapViewModel.WeatherStations
                .Where(x => x.Location != null && x.WeatherData.Count > VisibleLayer && region.Contains(x.Location))
                .ToList());
        }
    }

    /// <summary>
    /// The same stations for the temperature layer.
    /// </summary>
    public class ActiveSkyTemperatureLayerVirtualizationSource : ActiveSkyWindLayerVirtualizationSource
    {
        public ActiveSkyTemperatureLayerVirtualizationSource(int visibleLayer)
            : base(visibleLayer)
        {
        }
    }
}
