using System.Globalization;
using Telerik.Windows.Controls.Map;

namespace DorneZa.Utilities
{
    /// <summary>
    /// Geodesy and output helpers on the map's Location, computed through GeoLocation.
    /// </summary>
    public static class LocationExtensions
    {
        /// <summary>
        /// The location at the given bearing (degrees) and distance from this one, in the units of
        /// GeoLocation.Distance.
        /// </summary>
        public static Location BearingAndDistance(this Location location, double bearing, double distance)
        {
            return ((GeoLocation)location).BearingAndDistance(bearing, distance);
        }

        /// <summary>
        /// True for the empty location, the value an unset Location holds.
        /// </summary>
        public static bool IsNull(this Location location)
        {
            return location.IsEmpty;
        }

        /// <summary>
        /// The location as a KML coordinate: longitude, then latitude, separated by a comma.
        /// </summary>
        public static string ToKmlString(this Location location, CultureInfo culture)
        {
            return string.Format(culture, "{0},{1}", location.Longitude, location.Latitude);
        }
    }
}
