/*
 * Supplies weather overlay providers for the map control, each made of a TiledProvider and a
 * single TiledMapSource. The clouds, rain, snow, temperature, wind and pressure-contour pairs are
 * declared here. The precipitation provider uses a tile source from the MapProviders namespace.
 * Every provider returns a Mercator projection, registers its source under the source's UniqueId
 * and turns tile caching off, and each source declared here turns caching off as well. Each source
 * declares zoom levels 1 to 20 with 256-pixel tiles, reports itself ready as soon as Initialize is
 * called, and builds tile addresses by filling {z}, {x} and {y} in its template.
 */
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    public class OpenWeatherMapCloudsProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            // A new projection is returned on each read, and tile positions from GetTile are laid
            // out in this projection.
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapCloudsProvider()
        {
            var tileSource = new OpenWeatherMapCloudsTileSource();
            // The provider holds only this one source, keyed by its own UniqueId.
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            // With caching off, overlay tiles are requested again rather than served from the tile
            // cache.
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapCloudsTileSource : TiledMapSource
    {
        /// <summary>
        /// This template uses the {z} placeholder, not {zoom} as the map tile sources do, so
        /// GetTile must replace {z}.
        /// </summary>
        private string tileUriFormat = ("http://tile.openweathermap.org/map/clouds/{z}/{x}/{y}.png\r\n");

        /// <summary>
        /// Base arguments are minimum zoom 1, maximum zoom 20, and tile width and height of 256
        /// pixels.
        /// </summary>
        public OpenWeatherMapCloudsTileSource()
            : base(1, 20, 256, 256)
        {
            // Caching is also disabled on the source itself, not only on the provider that owns
            // it.
            IsTileCachingEnabled = false;
        }

        public override void Initialize()
        {
            // Nothing has to load first, so readiness is signalled at once; the map requests tiles
            // only after this completion is raised.
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Converts the library's tile level into the zoom number used in the path.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            // For zoom 3 and tile (4, 2), {z} becomes 3, {x} becomes 4 and {y} becomes 2.
            var tileUriString = this.tileUriFormat
                .Replace("{z}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            // The Uri constructor throws if the assembled string is not a valid URI.
            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }

    /// <summary>
    /// Precipitation overlay in Mercator projection, without tile caching.
    /// </summary>
    internal class OpenWeatherMapPrecipitationProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapPrecipitationProvider()
        {
            // This tile source comes from the MapProviders namespace, not from the classes
            // declared here; it is the only provider here declared internal.
            var tileSource = new MapProviders.OpenWeatherMapPrecipitationTileSource();
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            // Caching is off, as for the other overlay providers.
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapPressureContourProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapPressureContourProvider()
        {
            // Registers the pressure-contour source, which is declared at the end of this file.
            var tileSource = new OpenWeatherMapPressureContourTileSource();
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapRainProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapRainProvider()
        {
            // Registers the rain source declared next, keyed by its UniqueId.
            var tileSource = new OpenWeatherMapRainTileSource();
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            // Caching is off so that rain tiles are fetched again rather than served from the
            // cache.
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapRainTileSource : TiledMapSource
    {
        /// <summary>
        /// Same {z}/{x}/{y} layout as the clouds template; only the layer segment of the path
        /// differs.
        /// </summary>
        private string tileUriFormat = ("http://tile.openweathermap.org/map/rain/{z}/{x}/{y}.png\r\n");

        public OpenWeatherMapRainTileSource()
            : base(1, 20, 256, 256)
        {
            // Caching is disabled on the source as well as on the provider.
            IsTileCachingEnabled = false;
        }

        public override void Initialize()
        {
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Same conversion and substitution as the clouds source.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            var tileUriString = this.tileUriFormat
                .Replace("{z}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }

    public class OpenWeatherMapSnowProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapSnowProvider()
        {
            // Registers the snow source declared next.
            var tileSource = new OpenWeatherMapSnowTileSource();
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapSnowTileSource : TiledMapSource
    {
        /// <summary>
        /// The snow layer template, filled in by GetTile the same way as the other overlays.
        /// </summary>
        private string tileUriFormat = ("http://tile.openweathermap.org/map/snow/{z}/{x}/{y}.png\r\n");

        public OpenWeatherMapSnowTileSource()
            : base(1, 20, 256, 256)
        {
            // Caching is off at source level too.
            IsTileCachingEnabled = false;
        }

        public override void Initialize()
        {
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Level-to-zoom conversion, then placeholder substitution as in the other overlays.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            var tileUriString = this.tileUriFormat
                .Replace("{z}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }

    public class OpenWeatherMapTemperatureProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapTemperatureProvider()
        {
            // Registers the temperature source declared next.
            var tileSource = new OpenWeatherMapTemperatureTileSource();
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapTemperatureTileSource : TiledMapSource
    {
        /// <summary>
        /// The temperature layer template, using the same placeholders.
        /// </summary>
        private string tileUriFormat = ("http://tile.openweathermap.org/map/temp/{z}/{x}/{y}.png\r\n");

        public OpenWeatherMapTemperatureTileSource()
            : base(1, 20, 256, 256)
        {
            // Caching is off at source level too.
            IsTileCachingEnabled = false;
        }

        public override void Initialize()
        {
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Same tile address construction as the other overlay sources.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            var tileUriString = this.tileUriFormat
                .Replace("{z}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }

    public class OpenWeatherMapWindProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public OpenWeatherMapWindProvider()
        {
            // Registers the wind source declared next.
            var tileSource = new OpenWeatherMapWindTileSource();
            this.MapSources.Add(tileSource.UniqueId, tileSource);
            IsTileCachingEnabled = false;
        }
    }

    public class OpenWeatherMapWindTileSource : TiledMapSource
    {
        /// <summary>
        /// The wind layer template, using the same placeholders.
        /// </summary>
        private string tileUriFormat = ("http://tile.openweathermap.org/map/wind/{z}/{x}/{y}.png\r\n");

        public OpenWeatherMapWindTileSource()
            : base(1, 20, 256, 256)
        {
            // Caching is off at source level too.
            IsTileCachingEnabled = false;
        }

        public override void Initialize()
        {
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Same tile address construction as the other overlay sources.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            var tileUriString = this.tileUriFormat
                .Replace("{z}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }

    public class OpenWeatherMapPressureContourTileSource : TiledMapSource
    {
        /// <summary>
        /// The pressure-contour layer template, used by the provider declared earlier in this file.
        /// </summary>
        private string tileUriFormat = ("http://tile.openweathermap.org/map/pressure_cntr/{z}/{x}/{y}.png\r\n");

        public OpenWeatherMapPressureContourTileSource()
            : base(1, 20, 256, 256)
        {
            // Caching is off at source level too.
            IsTileCachingEnabled = false;
        }

        public override void Initialize()
        {
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Same tile address construction as the other overlay sources.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            var tileUriString = this.tileUriFormat
                .Replace("{z}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }
}
