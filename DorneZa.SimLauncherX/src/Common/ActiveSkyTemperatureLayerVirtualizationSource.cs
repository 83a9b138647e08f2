namespace DorneZa.SimLauncherX.Common
{
  /// <summary>
  /// This layer source shows the stations' temperatures of the chosen weather layer.
  /// </summary>
  public class ActiveSkyTemperatureLayerVirtualizationSource : WeatherStationLayerVirtualizationSource
  {
    public ActiveSkyTemperatureLayerVirtualizationSource(int visibleLayer) : base(visibleLayer) { }
  }
}
