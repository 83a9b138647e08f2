// Stands in for Telerik UI for WPF: RadMap with its layers, shapes, providers, tile sources, shape data and KML reader; the map keeps its center, zoom, providers and layers and reports clicks, nothing is drawn and no tiles are fetched.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace Telerik.Windows.Controls
{
    public class RadMap : ItemsControl
    {
        public static readonly DependencyProperty CenterProperty =
            DependencyProperty.Register("Center", typeof(Map.Location), typeof(RadMap), new FrameworkPropertyMetadata(Map.Location.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnCenterChanged));

        public static readonly DependencyProperty ZoomLevelProperty =
            DependencyProperty.Register("ZoomLevel", typeof(int), typeof(RadMap), new FrameworkPropertyMetadata(1, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnZoomLevelChanged));

        public static readonly DependencyProperty ProviderProperty =
            DependencyProperty.Register("Provider", typeof(Map.MapProviderBase), typeof(RadMap));

        private readonly ObservableCollection<Map.MapProviderBase> providers = new ObservableCollection<Map.MapProviderBase>();
        private bool initialized;

        public RadMap()
        {
            Loaded += (s, e) =>
            {
                // This stub raises InitializeCompleted on the first Loaded that finds a handler,
                // whatever the providers hold. In Telerik it follows the initialization of the map
                // and its provider.
                if (!initialized && InitializeCompleted != null)
                {
                    initialized = true;
                    InitializeCompleted(this, EventArgs.Empty);
                }
            };
        }

        public event EventHandler InitializeCompleted;

        public event EventHandler CenterChanged;

        public event EventHandler ZoomChanging;

        public event EventHandler ZoomChanged;

        public event Map.MapMouseRoutedEventHandler MapMouseClick;

        public event Map.MapMouseRoutedEventHandler MapMouseDoubleClick;

        public Map.Location Center
        {
            get { return (Map.Location)GetValue(CenterProperty); }
            set { SetValue(CenterProperty, value); }
        }

        public int ZoomLevel
        {
            get { return (int)GetValue(ZoomLevelProperty); }
            set
            {
                // Only this setter raises ZoomChanging in this stub, before the value changes, so
                // a binding or SetValue skips it. Telerik raises it for every zoom change.
                // ZoomChanged comes from the property callback, so it fires either way.
                if (value != ZoomLevel && ZoomChanging != null)
                {
                    ZoomChanging(this, EventArgs.Empty);
                }

                SetValue(ZoomLevelProperty, value);
            }
        }

        /// <summary>The base provider: the first of Providers.</summary>
        public Map.MapProviderBase Provider
        {
            get { return (Map.MapProviderBase)GetValue(ProviderProperty) ?? providers.FirstOrDefault(); }
            set { SetValue(ProviderProperty, value); }
        }

        public ObservableCollection<Map.MapProviderBase> Providers
        {
            get { return providers; }
        }

        public bool UseSpringAnimations { get; set; }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            Map.MapMouseRoutedEventHandler handler = e.ClickCount == 2 ? MapMouseDoubleClick : MapMouseClick;
            if (handler != null)
            {
                handler(this, new Map.MapMouseRoutedEventArgs(Map.Location.GetCoordinates(this, e.GetPosition(this))));
            }
        }

        private static void OnCenterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var map = (RadMap)d;
            if (map.CenterChanged != null)
            {
                map.CenterChanged(map, EventArgs.Empty);
            }
        }

        private static void OnZoomLevelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var map = (RadMap)d;
            if (map.ZoomChanged != null)
            {
                map.ZoomChanged(map, EventArgs.Empty);
            }
        }
    }
}

namespace Telerik.Windows.Controls.Map
{
    public delegate void MapMouseRoutedEventHandler(object sender, MapMouseRoutedEventArgs e);

    public class MapMouseRoutedEventArgs : RadRoutedEventArgs
    {
        public MapMouseRoutedEventArgs(Location location)
        {
            Location = location;
        }

        public Location Location { get; private set; }
    }

    public enum MapMode
    {
        Road,
        Aerial
    }

    public enum ArcGisMapMode
    {
        Street,
        Topographic,
        Aerial
    }

    public class InformationLayer : ItemsControl
    {
    }

    public class VirtualizationLayer : ItemsControl, IDisposable
    {
        public void Dispose()
        {
            ItemsSource = null;
            Items.Clear();
        }
    }

    /// <summary>A layer of shapes; its items come from VirtualizationSource when the map asks it for a region.</summary>
    public class VisualizationLayer : ItemsControl
    {
        public event EventHandler<MapShapeOperationEventArgs> MapShapeVisualizationCreated;

        public event EventHandler<MapShapeOperationEventArgs> MapShapeVisualizationRemoved;

        public IMapItemsVirtualizationSource VirtualizationSource { get; set; }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (e.NewItems != null && MapShapeVisualizationCreated != null)
            {
                foreach (object item in e.NewItems)
                {
                    MapShapeVisualizationCreated(this, new MapShapeOperationEventArgs(item as MapShapeData));
                }
            }

            if (e.OldItems != null && MapShapeVisualizationRemoved != null)
            {
                foreach (object item in e.OldItems)
                {
                    MapShapeVisualizationRemoved(this, new MapShapeOperationEventArgs(item as MapShapeData));
                }
            }
        }
    }

    /// <summary>A shape data item of a layer; nothing is drawn, so it has no visualization.</summary>
    public class MapShapeOperationEventArgs : EventArgs
    {
        public MapShapeOperationEventArgs(MapShapeData shapeData)
        {
            ShapeData = shapeData;
        }

        public MapShapeData ShapeData { get; private set; }

        public FrameworkElement Visualization { get; set; }
    }

    public interface IMapItemsVirtualizationSource
    {
        void MapItemsRequest(object sender, MapItemsRequestEventArgs eventArgs);
    }

    /// <summary>Asks a virtualization source for the items of a region; the items it completes with become the layer's items.</summary>
    public class MapItemsRequestEventArgs : EventArgs
    {
        private readonly ItemsControl layer;

        public MapItemsRequestEventArgs(ItemsControl layer, Location upperLeft, Location lowerRight, int minZoom, int maxZoom)
        {
            this.layer = layer;
            UpperLeft = upperLeft;
            LowerRight = lowerRight;
            MinZoom = minZoom;
            MaxZoom = maxZoom;
        }

        public Location UpperLeft { get; private set; }

        public Location LowerRight { get; private set; }

        public int MinZoom { get; private set; }

        public int MaxZoom { get; private set; }

        /// <summary>The items the source completed the request with; the layer shows them.</summary>
        public IList<object> Items { get; private set; }

        public void CompleteItemsRequest(IEnumerable<object> items)
        {
            Items = items.ToList();
            if (layer != null)
            {
                layer.ItemsSource = Items;
            }
        }
    }

    /// <summary>A map shape: WPF Shape properties, map locations, no geometry of its own.</summary>
    public abstract class MapShape : Shape
    {
        /// <summary>
        /// This stub gives every shape an empty geometry, so nothing is drawn. Telerik draws the
        /// shape at its map locations.
        /// </summary>
        protected override Geometry DefiningGeometry
        {
            get { return Geometry.Empty; }
        }
    }

    public class MapLine : MapShape
    {
        public Location Point1 { get; set; }

        public Location Point2 { get; set; }
    }

    public class MapPolyline : MapShape
    {
        public MapPolyline()
        {
            Points = new LocationCollection();
        }

        public LocationCollection Points { get; set; }
    }

    public class MapPolygon : MapPolyline
    {
    }

    public class MapPath : MapShape
    {
        public MapGeometry Data { get; set; }
    }

    public abstract class MapGeometry
    {
    }

    /// <summary>An ellipse around a location; the radii are in the map's distance unit (kilometres).</summary>
    public class MapEllipseGeometry : MapGeometry
    {
        public Location Center { get; set; }

        public double RadiusX { get; set; }

        public double RadiusY { get; set; }
    }

    public class ExtendedPropertySet
    {
        private readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        private readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        public void RegisterProperty(string name, string displayName, Type type, object defaultValue)
        {
            types[name] = type;
            defaults[name] = defaultValue;
        }

        internal object Default(string name)
        {
            Check(name, null);
            return defaults[name];
        }

        internal void Check(string name, object value)
        {
            if (!types.ContainsKey(name))
            {
                throw new ArgumentException("No extended property " + name + " is registered.");
            }

            if (value != null && !types[name].IsInstanceOfType(value))
            {
                throw new ArgumentException("The extended property " + name + " takes " + types[name].Name + ".");
            }
        }
    }

    /// <summary>Values of the properties an ExtendedPropertySet registers.</summary>
    public class ExtendedData
    {
        private readonly ExtendedPropertySet propertySet;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public ExtendedData(ExtendedPropertySet propertySet)
        {
            this.propertySet = propertySet;
        }

        public void SetValue(string name, object value)
        {
            propertySet.Check(name, value);
            values[name] = value;
        }

        public object GetValue(string name)
        {
            object value;
            return values.TryGetValue(name, out value) ? value : propertySet.Default(name);
        }
    }

    public class MapShapeFill
    {
        public Brush Fill { get; set; }

        public Brush Stroke { get; set; }

        public double StrokeThickness { get; set; }

        public DoubleCollection StrokeDashArray { get; set; }
    }

    public abstract class MapShapeData
    {
        public ExtendedData ExtendedData { get; set; }

        public MapShapeFill ShapeFill { get; set; }
    }

    public class LineData : MapShapeData
    {
        public Location Point1 { get; set; }

        public Location Point2 { get; set; }
    }

    public class PolylineData : MapShapeData
    {
        public LocationCollection Points { get; set; }
    }

    public class EllipseData : MapShapeData
    {
        public Location Location { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }
    }

    public class PathData : MapShapeData
    {
        public PathGeometryData Data { get; set; }
    }

    public class PathGeometryData
    {
        private readonly Collection<PathFigureData> figures = new Collection<PathFigureData>();

        public Collection<PathFigureData> Figures
        {
            get { return figures; }
        }
    }

    public class PathFigureData
    {
        private readonly Collection<PathSegmentData> segments = new Collection<PathSegmentData>();

        public Location StartPoint { get; set; }

        public bool IsClosed { get; set; }

        public Collection<PathSegmentData> Segments
        {
            get { return segments; }
        }
    }

    public abstract class PathSegmentData
    {
        public Location Point { get; set; }
    }

    public class LineSegmentData : PathSegmentData
    {
    }

    public class ArcSegmentData : PathSegmentData
    {
        public Size Size { get; set; }

        public SweepDirection SweepDirection { get; set; }

        public bool IsLargeArc { get; set; }
    }

    public abstract class MapSourceBase
    {
        protected MapSourceBase()
        {
            UniqueId = GetType().FullName;
        }

        public event EventHandler InitializeCompleted;

        public string UniqueId { get; protected set; }

        public abstract void Initialize();

        protected void RaiseInitializeCompleted()
        {
            if (InitializeCompleted != null)
            {
                InitializeCompleted(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>A source of map tiles of tileWidth x tileHeight pixels for zoom levels minZoom to maxZoom.</summary>
    public abstract class TiledMapSource : MapSourceBase
    {
        private readonly int tileLevelOffset;

        protected TiledMapSource(int minZoom, int maxZoom, int tileWidth, int tileHeight)
        {
            MinZoom = minZoom;
            MaxZoom = maxZoom;
            TileWidth = tileWidth;
            TileHeight = tileHeight;
            tileLevelOffset = (int)Math.Round(Math.Log(tileWidth, 2));
        }

        public int MinZoom { get; private set; }

        public int MaxZoom { get; private set; }

        public int TileWidth { get; private set; }

        public int TileHeight { get; private set; }

        public bool IsTileCachingEnabled { get; set; }

        /// <summary>Tile levels count the world from one pixel; zoom levels from one tile.</summary>
        protected int ConvertTileToZoomLevel(int tileLevel)
        {
            return tileLevel - tileLevelOffset;
        }

        protected abstract Uri GetTile(int tileLevel, int tilePositionX, int tilePositionY);
    }

    public class MapProviderBase : DependencyObject, IDisposable
    {
        public static readonly DependencyProperty OpacityProperty =
            DependencyProperty.Register("Opacity", typeof(double), typeof(MapProviderBase), new PropertyMetadata(1.0));

        public double Opacity
        {
            get { return (double)GetValue(OpacityProperty); }
            set { SetValue(OpacityProperty, value); }
        }

        public virtual ISpatialReference SpatialReference
        {
            get { return new MercatorProjection(); }
        }

        public virtual void Dispose()
        {
        }
    }

    public class TiledProvider : MapProviderBase
    {
        private readonly Dictionary<string, MapSourceBase> mapSources = new Dictionary<string, MapSourceBase>();

        public Dictionary<string, MapSourceBase> MapSources
        {
            get { return mapSources; }
        }

        public bool IsTileCachingEnabled { get; set; }

        public override void Dispose()
        {
            mapSources.Clear();
        }
    }

    public class OpenStreetMapProvider : TiledProvider
    {
    }

    public class BingMapProvider : TiledProvider
    {
        public BingMapProvider(MapMode mode, bool labelVisible, string applicationId)
        {
            Mode = mode;
            IsLabelVisible = labelVisible;
            ApplicationId = applicationId;
        }

        public MapMode Mode { get; set; }

        public bool IsLabelVisible { get; set; }

        public string ApplicationId { get; set; }
    }

    public class ArcGisMapProvider : TiledProvider
    {
        public ArcGisMapMode Mode { get; set; }
    }

    /// <summary>
    /// Reads the placemarks of a KML document: points become their name as a text at the point (MapLayer.Location), line
    /// strings MapPolylines, polygons (outer boundary) MapPolygons.
    /// </summary>
    public static class KmlReader
    {
        /// <summary>
        /// This stub reads only the coordinates of points, line strings and outer boundaries and
        /// drops any styling, while Telerik's reader also applies the document's KML styles.
        /// </summary>
        public static List<FrameworkElement> Read(Stream stream)
        {
            var elements = new List<FrameworkElement>();
            XDocument kml = XDocument.Load(stream);
            foreach (XElement placemark in kml.Descendants().Where(e => e.Name.LocalName == "Placemark"))
            {
                XElement name = placemark.Elements().FirstOrDefault(e => e.Name.LocalName == "name");
                foreach (XElement geometry in placemark.Descendants().Where(e => e.Name.LocalName == "LineString" || e.Name.LocalName == "outerBoundaryIs" || e.Name.LocalName == "Point"))
                {
                    XElement coordinates = geometry.Descendants().FirstOrDefault(e => e.Name.LocalName == "coordinates");
                    if (coordinates == null)
                    {
                        continue;
                    }

                    if (geometry.Name.LocalName == "Point")
                    {
                        string[] point = coordinates.Value.Trim().Split(',');
                        var text = new TextBlock { Text = "\u2022 " + (name == null ? string.Empty : name.Value) };
                        MapLayer.SetLocation(text, new Location(double.Parse(point[1], CultureInfo.InvariantCulture), double.Parse(point[0], CultureInfo.InvariantCulture)));
                        elements.Add(text);
                        continue;
                    }

                    MapPolyline shape = geometry.Name.LocalName == "LineString" ? new MapPolyline() : new MapPolygon();
                    shape.Tag = name == null ? null : name.Value;
                    foreach (string tuple in coordinates.Value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] parts = tuple.Split(',');
                        shape.Points.Add(new Location(double.Parse(parts[1], CultureInfo.InvariantCulture), double.Parse(parts[0], CultureInfo.InvariantCulture)));
                    }

                    elements.Add(shape);
                }
            }

            return elements;
        }
    }
}
