// Stand-in for System.Device.Location.GeoCoordinate of the .NET Framework's System.Device, which Mono lacks.
using System;

namespace System.Device.Location
{
    public class GeoCoordinate
    {
        private const double EarthRadiusInMeters = 6376500.0;

        private double latitude;
        private double longitude;

        /// <summary>
        /// Latitude and Longitude start at 0 here, unlike the .NET Framework class, whose
        /// parameterless constructor leaves them NaN, as in GeoCoordinate.Unknown.
        /// </summary>
        public GeoCoordinate()
        {
        }

        public GeoCoordinate(double latitude, double longitude)
            : this(latitude, longitude, 0.0)
        {
        }

        public GeoCoordinate(double latitude, double longitude, double altitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Altitude = altitude;
        }

        public double Latitude
        {
            get { return latitude; }
            set
            {
                if (value > 90.0 || value < -90.0)
                {
                    throw new ArgumentOutOfRangeException("Latitude", "Latitude must be between -90 and 90.");
                }
                latitude = value;
            }
        }

        public double Longitude
        {
            get { return longitude; }
            set
            {
                if (value > 180.0 || value < -180.0)
                {
                    throw new ArgumentOutOfRangeException("Longitude", "Longitude must be between -180 and 180.");
                }
                longitude = value;
            }
        }

        public double Altitude { get; set; }

        /// <summary>
        /// Great-circle distance in metres (haversine).
        /// </summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            double lat1 = latitude * Math.PI / 180.0;
            double lat2 = other.latitude * Math.PI / 180.0;
            double dLat = lat2 - lat1;
            double dLon = (other.longitude - longitude) * Math.PI / 180.0;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return EarthRadiusInMeters * 2.0 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1.0 - a));
        }
    }
}
