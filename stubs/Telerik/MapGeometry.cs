// Stands in for Telerik UI for WPF: the map's value types (Location, LocationRect, LocationCollection, ZoomRange, HotSpot), MapLayer's attached properties and the Mercator projection.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Telerik.Windows.Controls
{
    /// <summary>The point of an element, in fractions of its size, that sits on its map location.</summary>
    public class HotSpot
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}

namespace Telerik.Windows.Controls.Map
{
    /// <summary>A latitude and longitude in degrees; the default (0, 0) is the empty location.</summary>
    public struct Location : IEquatable<Location>
    {
        public Location(double latitude, double longitude)
            : this()
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public static Location Empty
        {
            get { return new Location(); }
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public bool IsEmpty
        {
            get { return Equals(Empty); }
        }

        public static bool operator ==(Location a, Location b)
        {
            return a.Equals(b);
        }

        public static bool operator !=(Location a, Location b)
        {
            return !a.Equals(b);
        }

        /// <summary>The location under a point of the map element (pixels from its top left corner).</summary>
        public static Location GetCoordinates(FrameworkElement map, Point point)
        {
            RadMap radMap = (RadMap)map;
            Point center = Mercator.ToPixel(radMap.Center, radMap.ZoomLevel);
            return Mercator.ToLocation(new Point(center.X + point.X - map.ActualWidth / 2, center.Y + point.Y - map.ActualHeight / 2), radMap.ZoomLevel);
        }

        /// <summary>The point of the map element (pixels from its top left corner) this location is shown at.</summary>
        public Point GetPoint(FrameworkElement map)
        {
            RadMap radMap = (RadMap)map;
            Point center = Mercator.ToPixel(radMap.Center, radMap.ZoomLevel);
            Point point = Mercator.ToPixel(this, radMap.ZoomLevel);
            return new Point(point.X - center.X + map.ActualWidth / 2, point.Y - center.Y + map.ActualHeight / 2);
        }

        public bool Equals(Location other)
        {
            return Latitude.Equals(other.Latitude) && Longitude.Equals(other.Longitude);
        }

        public override bool Equals(object obj)
        {
            return obj is Location && Equals((Location)obj);
        }

        public override int GetHashCode()
        {
            return Latitude.GetHashCode() ^ (Longitude.GetHashCode() * 397);
        }

        public string ToString(IFormatProvider provider)
        {
            return Latitude.ToString(provider) + "," + Longitude.ToString(provider);
        }

        public override string ToString()
        {
            return ToString(null);
        }
    }

    /// <summary>A latitude/longitude box given by its north-west and south-east corners.</summary>
    public struct LocationRect
    {
        public LocationRect(Location northwest, Location southeast)
            : this()
        {
            North = northwest.Latitude;
            West = northwest.Longitude;
            South = southeast.Latitude;
            East = southeast.Longitude;
        }

        /// <summary>A box from its north-west corner, its width in degrees of longitude and its height in degrees of latitude.</summary>
        public LocationRect(double north, double west, double width, double height)
            : this()
        {
            North = north;
            West = west;
            South = north - height;
            East = west + width;
        }

        public double North { get; private set; }

        public double South { get; private set; }

        public double West { get; private set; }

        public double East { get; private set; }

        public bool Contains(Location location)
        {
            return location.Latitude <= North && location.Latitude >= South && location.Longitude >= West && location.Longitude <= East;
        }
    }

    public class LocationCollection : ObservableCollection<Location>
    {
        /// <summary>The locations separated by spaces; with longitudeFirst each is "longitude,latitude" (the KML order).</summary>
        public string ToString(IFormatProvider provider, bool longitudeFirst)
        {
            return string.Join(" ", this.Select(l => longitudeFirst
                ? l.Longitude.ToString(provider) + "," + l.Latitude.ToString(provider)
                : l.Latitude.ToString(provider) + "," + l.Longitude.ToString(provider)));
        }
    }

    public struct ZoomRange
    {
        public double Min { get; set; }

        public double Max { get; set; }
    }

    /// <summary>Where map elements are placed: attached location, hot spot and zoom range.</summary>
    public static class MapLayer
    {
        public static readonly DependencyProperty LocationProperty =
            DependencyProperty.RegisterAttached("Location", typeof(Location), typeof(MapLayer), new PropertyMetadata(Location.Empty));

        public static readonly DependencyProperty HotSpotProperty =
            DependencyProperty.RegisterAttached("HotSpot", typeof(HotSpot), typeof(MapLayer));

        public static readonly DependencyProperty ZoomRangeProperty =
            DependencyProperty.RegisterAttached("ZoomRange", typeof(ZoomRange), typeof(MapLayer));

        public static Location GetLocation(DependencyObject element)
        {
            return (Location)element.GetValue(LocationProperty);
        }

        public static void SetLocation(DependencyObject element, Location value)
        {
            element.SetValue(LocationProperty, value);
        }
    }

    public interface ISpatialReference
    {
        double MinLatitude { get; }

        double MaxLatitude { get; }
    }

    public class MercatorProjection : ISpatialReference
    {
        public double MinLatitude
        {
            get { return -Mercator.MaxLatitude; }
        }

        public double MaxLatitude
        {
            get { return Mercator.MaxLatitude; }
        }
    }

    /// <summary>The spherical Mercator projection onto 256-pixel tiles.</summary>
    internal static class Mercator
    {
        /// <summary>The latitude at which the projected world is square.</summary>
        public static readonly double MaxLatitude = Math.Atan(Math.Sinh(Math.PI)) * 180 / Math.PI;

        public static Point ToPixel(Location location, int zoomLevel)
        {
            double size = 256 * Math.Pow(2, zoomLevel);
            double latitude = Math.Max(-MaxLatitude, Math.Min(MaxLatitude, location.Latitude)) * Math.PI / 180;
            double x = (location.Longitude + 180) / 360 * size;
            double y = (1 - Math.Log(Math.Tan(latitude) + 1 / Math.Cos(latitude)) / Math.PI) / 2 * size;
            return new Point(x, y);
        }

        public static Location ToLocation(Point pixel, int zoomLevel)
        {
            double size = 256 * Math.Pow(2, zoomLevel);
            double longitude = pixel.X / size * 360 - 180;
            double latitude = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * pixel.Y / size))) * 180 / Math.PI;
            return new Location(latitude, longitude);
        }
    }
}
