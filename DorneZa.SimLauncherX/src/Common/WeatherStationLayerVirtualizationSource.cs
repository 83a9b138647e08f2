using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.ViewModel;
using System.Linq;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
  /// <summary>
  /// Gives a map layer the weather stations of the visible region that hold data for one weather
  /// layer (an index of WeatherStation.WeatherLayerAltitudes); a layer of -1 shows none.
  /// </summary>
  public class WeatherStationLayerVirtualizationSource : IMapItemsVirtualizationSource
  {
    private readonly int visibleLayer;

    public WeatherStationLayerVirtualizationSource(int visibleLayer = 0)
    {
      this.visibleLayer = visibleLayer;
    }

    public void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs)
    {
      var currentRegion = new LocationRect(eventArgs.UpperLeft, eventArgs.LowerRight);
      // A copy is filtered, because the weather timer refills the stations' data in the background.
      var visibleStations = MapViewModel.WeatherStations.ToList().Where(x => visibleLayer >= 0 && x.WeatherData.Count > visibleLayer && x.Location.Latitude >= currentRegion.South && x.Location.Latitude <= currentRegion.North && x.Location.Longitude >= currentRegion.West && x.Location.Longitude <= currentRegion.East);

      eventArgs.CompleteItemsRequest(visibleStations.ToList());
    }
  }
}
