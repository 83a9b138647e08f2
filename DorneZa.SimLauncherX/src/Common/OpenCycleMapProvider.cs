using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
  /// <summary>
  /// Cicle map provider (from http://www.opencyclemap.org/)
  /// </summary>
  public class OpenCycleMapProvider : TiledProvider
  {
    /// <summary>
    /// Constructor
    /// </summary>
    public OpenCycleMapProvider()
      : base()
    {
      var mapSource = new OpenCycleMapTileSource();
      // The source is registered under its own id, and caching keeps fetched tiles from being
      // requested again.
      this.MapSources.Add(mapSource.UniqueId, mapSource);
      this.IsTileCachingEnabled = true;
    }

    /// <summary>
    /// Gets or sets the spatial reference: EPSG:3857
    /// </summary>
    /// <value>The spatial reference.</value>
    public override ISpatialReference SpatialReference
    {
      get
      {
        // A new Mercator projection is returned on each read, so callers should not rely on
        // getting the same instance.
        return new MercatorProjection();
      }
    }
  }
}
