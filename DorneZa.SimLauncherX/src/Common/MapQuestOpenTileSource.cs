/*
 * Supplies two tiled map providers for the map control, one aerial and one street-style, built the
 * same way and differing only in the tile URL template. Each provider returns a Mercator
 * projection, registers its single tile source under the source's UniqueId and turns tile caching
 * on. Each tile source declares zoom levels 1 to 20 with 256-pixel tiles and reports itself ready
 * as soon as Initialize is called. For each tile, GetTile converts the map's tile level to a zoom
 * number and fills it and the tile x/y position into the template to build the tile address.
 */
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Common
{
    public class MapQuestAerialProvider : TiledProvider
    {
        /// <summary>
        /// A new projection instance is returned on every read, and the x/y tile positions passed
        /// to GetTile are laid out in this projection.
        /// </summary>
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public MapQuestAerialProvider()
        {
            var mapQuestTileSource = new MapQuestAerialTileSource();
            // The provider holds only this one source, keyed by the source's own UniqueId.
            this.MapSources.Add(mapQuestTileSource.UniqueId, mapQuestTileSource);
            // With caching on, tiles already downloaded can be reused instead of fetched again,
            // unlike the weather overlay providers, which turn caching off.
            IsTileCachingEnabled = true;
        }
    }

    public class MapQuestAerialTileSource : TiledMapSource
    {
        /// <summary>
        /// The {zoom}, {x} and {y} placeholders are filled in by GetTile.
        /// </summary>
        private string tileUriFormat = "http://otile1.mqcdn.com/tiles/1.0.0/sat/{zoom}/{x}/{y}.png";

        /// <summary>
        /// Base arguments are minimum zoom 1, maximum zoom 20, and tile width and height of 256
        /// pixels.
        /// </summary>
        public MapQuestAerialTileSource()
            : base(1, 20, 256, 256)
        {
        }

        public override void Initialize()
        {
            // Nothing has to load first, so readiness is signalled at once; the map requests tiles
            // only after this completion is raised.
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // The tileLevel from the library is turned into the zoom number that the URL path
            // uses.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            // Replace swaps every occurrence: zoom 5, x 10 and y 12 fill the path as 5/10/12.png.
            var tileUriString = this.tileUriFormat
                .Replace("{zoom}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            // The Uri constructor throws if the assembled string is not a valid absolute URI.
            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }

    public class MapQuestOsmProvider : TiledProvider
    {
        public override ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public MapQuestOsmProvider()
        {
            var mapQuestTileSource = new MapQuestOsmTileSource();
            this.MapSources.Add(mapQuestTileSource.UniqueId, mapQuestTileSource);
            IsTileCachingEnabled = true;
        }
    }

    public class MapQuestOsmTileSource : TiledMapSource
    {
        /// <summary>
        /// Same layout as the aerial template; only the tile path segment differs.
        /// </summary>
        private string tileUriFormat = "http://otile1.mqcdn.com/tiles/1.0.0/map/{zoom}/{x}/{y}.png";

        public MapQuestOsmTileSource()
            : base(1, 20, 256, 256)
        {
        }

        public override void Initialize()
        {
            RaiseInitializeCompleted();
        }

        protected override System.Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY)
        {
            // Same conversion and substitution as the aerial source's GetTile.
            int zoom = ConvertTileToZoomLevel(tileLevel);

            var tileUriString = this.tileUriFormat
                .Replace("{zoom}", zoom.ToString())
                .Replace("{x}", tilePositionX.ToString())
                .Replace("{y}", tilePositionY.ToString());

            System.Uri tileUri = new System.Uri(tileUriString);

            return tileUri;
        }
    }
}
