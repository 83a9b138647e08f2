namespace DorneZa.SimLauncherX.Common
{
  /// <summary>
  /// This layer source shows the stations' winds of the chosen weather layer.
  /// </summary>
  public class ActiveSkyWindLayerVirtualizationSource : WeatherStationLayerVirtualizationSource
  {
    public ActiveSkyWindLayerVirtualizationSource(int visibleLayer) : base(visibleLayer) { }
  }
}
