using System;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
  /// <summary>
  /// Data source for the Cicle map (from http://www.opencyclemap.org/)
  /// </summary>
  public class OpenCycleMapTileSource : TiledMapSource
  {
    /// <summary>
    /// The placeholders are filled by plain text replacement in GetTile, so their spelling must
    /// match there exactly.
    /// </summary>
    private string tileUriFormat = "http://tile.opencyclemap.org/cycle/{zoom}/{x}/{y}.png";

    /// <summary>
    /// Constructor
    /// </summary>
    public OpenCycleMapTileSource()
      : base(1, 20, 256, 256)
    {
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public override void Initialize()
    {
      // No setup is needed, so initialization completes at once.
      this.RaiseInitializeCompleted();
    }

    /// <summary>
    /// Gets the tile URI that describes tile.
    /// </summary>
    /// <param name="tileLevel">The tile level.</param>
    /// <param name="tilePositionX">The tile position X.</param>
    /// <param name="tilePositionY">The tile position Y.</param>
    /// <returns></returns>
    protected override Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
    {
      // The control's tile level is turned into the zoom used in the tile URL before substitution.
      int zoomLevel = this.ConvertTileToZoomLevel(tileLevel);

      // For example zoom 3, x 4, y 2 gives ".../cycle/3/4/2.png".
      return new Uri(tileUriFormat
        .Replace("{zoom}", zoomLevel.ToString())
        .Replace("{x}", tilePositionX.ToString())
        .Replace("{y}", tilePositionY.ToString()));
    }
  }
}
