using System;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common.MapProviders
{
    public class OpenWeatherMapPrecipitationTileSource : TiledMapSource
    {
        private string tileUriFormat = "http://tile.openweathermap.org/map/precipitation/{z}/{x}/{y}.png";

        /// <summary>
        /// Zoom levels run from 1 to 20 and tiles are 256 by 256 pixels. Tile caching is turned
        /// off, so each tile is requested from the service again.
        /// </summary>
        public OpenWeatherMapPrecipitationTileSource()
            : base(1, 20, 256, 256)
        {
            this.IsTileCachingEnabled = false;
        }
        
        public override void Initialize()
        {
            // You should always call this method once the tile source is initialized, even if your tile source is static.
            // If the initialization is asynchronous, call this after the initialization is completed.
            // The Map relies on this notification to get the initialization details and start tiling.
            this.RaiseInitializeCompleted();
        }

        /// <summary>
        /// The placeholders are filled by plain text replacement. The zoom number comes from the
        /// tile level through the base class conversion.
        /// </summary>
        protected override Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            int zoom = this.ConvertTileToZoomLevel(tileLevel);
            return new Uri(this.tileUriFormat.Replace("{z}", zoom.ToString()).Replace("{x}", tilePositionX.ToString()).Replace("{y}", tilePositionY.ToString()));
        }
    }
}
