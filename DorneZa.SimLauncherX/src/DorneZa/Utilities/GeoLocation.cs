using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Device.Location;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Services;
using System.Windows.Controls;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using NLog;
using Telerik.Windows.Controls;
using System.Globalization;
using DorneZa.SimLauncherX.Messages;

namespace DorneZa.Utilities
{
    /// <summary>
    /// A geographic position that clamps its coordinates on construction and converts to and from
    /// degree text, Telerik map locations and flight-plan strings. Altitude is stored in meters.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(DorneZa.SimLauncherX.Common.GeoLocationConverter))]
    public class GeoLocation : System.Device.Location.GeoCoordinate
    {
        #region static
        /// <summary>
        /// Maps NaN to 0 and infinities to the poles, so the base setter, which rejects values
        /// outside -90 to 90, never throws.
        /// </summary>
        private static double CorrectLatitude(double latitude)
        {
            if (double.IsNaN(latitude))
            {
                return 0;
            }
            else if (double.IsPositiveInfinity(latitude))
            {
                return 90;
            }
            else if (double.IsNegativeInfinity(latitude))
            {
                return -90;
            }

            return MathExt.Limit(latitude, -90, 90);
        }

        private static double CorrectLongitude(double longitude)
        {
            if (double.IsNaN(longitude))
            {
                return 0;
            }
            else if (double.IsPositiveInfinity(longitude))
            {
                // Positive infinity maps to 179.999, not 180.
                return 179.999;
            }
            else if (double.IsNegativeInfinity(longitude))
            {
                return -180;
            }

            return MathExt.Limit(longitude, -180, 180);
        }

        public static GeoLocation FromDecimalString(string s)
        {
            if (string.IsNullOrWhiteSpace(s))
            {
                return new GeoLocation();
            }

            string[] decimals = s.Split(',');
            if (decimals.Length != 3)
            {
                return new GeoLocation();
            }

            return new GeoLocation(decimals[0].ToDouble(), decimals[1].ToDouble(), decimals[2].ToDouble());
        }

        public static GeoLocation FromDecimalStrings(string latitude, string longitude, string altitude)
        {
            if (latitude == null || longitude == null || altitude == null)
            {
                return new GeoLocation();
            }

            return new GeoLocation(latitude.ToDouble(), longitude.ToDouble(), altitude.ToDouble());
        }
        #endregion

        #region Constructors
        public GeoLocation()
            : base(0.0, 0.0, 0.0)
        {
        }

        public GeoLocation(double latitude, double longitude, double altitude = 0)
            : base(CorrectLatitude(latitude), CorrectLongitude(longitude), altitude)
        {
        }

        /// <summary>
        /// Sets the properties after base construction, so a null altitude becomes 0.
        /// </summary>
        public GeoLocation(double latitude, double longitude, double? altitude)
           : base(0.0, 0.0, 0.0)
        {
            Latitude = CorrectLatitude(latitude);
            Longitude = CorrectLongitude(longitude);
            Altitude = altitude ?? 0d;
        }

        /// <summary>
        /// String inputs take a degree-text latitude and longitude and an altitude in feet, which
        /// is converted to meters in Init.
        /// </summary>
        public GeoLocation(string latitude, string longitude, string altitude)
        {
            Init(latitude, longitude, altitude);
        }

        public GeoLocation(string position)
        {
            // A null position throws here. Fewer than three comma-separated parts give the origin.
            string[] split = position.Split(',');
            if (split.Length < 3)
            {
                Init("0", "0", "0");
                return;
            }

            Init(split[0].Trim(), split[1].Trim(), split[2].Trim());
        }

        public GeoLocation(GeoLocation a, double bearing, double distance, bool greatCircle = false)
            : base(0.0, 0.0, 0.0)
        {
            // Zero distance copies the start point and returns early, which also avoids a 0/0 in
            // the rhumb-line branch; Altitude then stays 0 and is not taken from a.
            if (distance == 0)
            {
                this.Latitude = a.Latitude;
                this.Longitude = a.Longitude;
                return;
            }

            // Adding 360 before the modulo keeps bearings between -360 and 0 positive; for
            // example, -90 becomes 270.
            double cosine = MathExt.CosD(((bearing + 360) % 360));
            double sine = MathExt.SinD(((bearing + 360) % 360));

            double sinephi1 = MathExt.SinD(a.Latitude);
            double cosinephi1 = MathExt.CosD(a.Latitude);
            // Distance is in meters, divided by a mean earth radius of 6371000 to give the angular
            // distance in radians; for example, 6371 km gives 0.001 rad.
            double t = distance / 6371000.0;

            if (greatCircle)
            {
                double c2phi1 = Math.Cos(t);
                double s2phi1 = Math.Sin(t);

                this.Latitude = MathExt.AsinD(sinephi1 * c2phi1 + cosinephi1 * s2phi1 * cosine);
                double l = a.Longitude + MathExt.ATan2D(sine * s2phi1 * cosinephi1, c2phi1 - sinephi1 * MathExt.SinD(this.Latitude));

                // Wraps longitude into [-180, 180); for example, 185 becomes -175 and 180 becomes
                // -180.
                if (l < -180)
                {
                    this.Longitude = l + 360;
                }
                else if (l >= 180)
                {
                    this.Longitude = l - 360;
                }
                else
                {
                    this.Longitude = l;
                }
            }
            else
            {
                double u = t * cosine;
                double newPhi = a.Latitude + u * (180 / Math.PI);
                if (Math.Abs(newPhi) > 90)
                {
                    // Reflects a latitude that passes a pole back into range, for example 95
                    // becomes 85 and -95 becomes 5.
                    newPhi = newPhi > 0 ? 180 - newPhi : -90 - newPhi;
                }

                double r = 0;
                // At the exact pole, tan(90) makes dPsi infinite, so the east-west offset r is
                // left at zero.
                if (newPhi != 90)
                {
                    double dPsi = Math.Log(MathExt.TanD(newPhi / 2 + 45) / MathExt.TanD((a.Latitude / 2 + 45)));
                    // When the displacement is purely east-west (dPsi is zero or the ratio is
                    // undefined), the stretched-latitude ratio degenerates, so the cosine of the
                    // start latitude is used instead; without this, r would be infinite or NaN on
                    // an east or west course.
                    double q = (double.IsInfinity(u / dPsi) || (dPsi == 0) || double.IsNaN(dPsi) || Math.Round(u * (180 / Math.PI), 4) == 0) ? MathExt.CosD(a.Latitude) : u / dPsi;
                    r = t * sine / q;
                }

                this.Latitude = CorrectLatitude(newPhi);
                // Normalizes longitude through a shift by 180 and a modulo 360; the C# % keeps the
                // sign of its dividend, so values below -180 can remain and are then clamped by
                // CorrectLongitude.
                this.Longitude = CorrectLongitude(((a.Longitude + r * (180 / Math.PI) + 180) % 360) - 180);
            }

            this.Altitude = a.Altitude;
        }

        public GeoLocation(GeoLocation a, GeoLocation b, double distance)
            : this(a, a.BearingTo(b), distance)
        {
        }

        public GeoLocation(Telerik.Windows.Controls.Map.Location location)
            : base(CorrectLatitude(location.Latitude), CorrectLongitude(location.Longitude), 0)
        {
        }

        public GeoLocation Clone()
        {
            return new GeoLocation(this.Latitude, this.Longitude, this.Altitude);
        }

        /// <summary>
        /// Finds the point where a course out of a meets a radial out of b on the sphere. All
        /// angles are in degrees, and both lines are treated as great circles.
        /// </summary>
        public GeoLocation(GeoLocation a, double course, GeoLocation b, double radial)
        {
            double lat1 = (a.Latitude) * Math.PI / 180.0;
            double lon1 = (a.Longitude) * Math.PI / 180.0;
            double lat2 = (b.Latitude) * Math.PI / 180.0;
            double lon2 = (b.Longitude) * Math.PI / 180.0;
            double brngA13 = course * Math.PI / 180.0;
            double brngA23 = radial * Math.PI / 180.0;

            // angular distance
            double deltaAB = 2.0 * Math.Asin(Math.Sqrt(Math.Pow(Math.Sin((lat1 - lat2) / 2.0), 2.0) + Math.Cos(lat1) * Math.Cos(lat2) * Math.Pow(Math.Sin((lon1 - lon2) / 2.0), 2.0)));

            // initial bearings
            double brngAB1 = Math.Acos((Math.Sin(lat2) - Math.Sin(lat1) * Math.Cos(deltaAB)) / (Math.Sin(deltaAB) * Math.Cos(lat1)));
            double brngBA1 = Math.Acos((Math.Sin(lat1) - Math.Sin(lat2) * Math.Cos(deltaAB)) / (Math.Sin(deltaAB) * Math.Cos(lat2)));

            double brngAB2;
            double brngBA2;

            // The sign of sin(lon2 - lon1) tells whether b lies east of a, which decides which
            // acos result is the true bearing in each direction.
            if (Math.Sin(lon2 - lon1) > 0)
            {
                brngAB2 = brngAB1;
                brngBA2 = 2 * Math.PI - brngBA1;
            }
            else
            {
                // Initial bearings
                brngAB2 = 2 * Math.PI - brngAB1;
                brngBA2 = brngBA1;
            }

            // Calculate difference
            double diff1 = (brngA13 - brngAB2 + Math.PI) % (2 * Math.PI) - Math.PI;
            double diff2 = (brngBA2 - brngA23 + Math.PI) % (2 * Math.PI) - Math.PI;

            // If no intersection
            if ((Math.Sin(diff1) == 0.0 && Math.Sin(diff2) == 0.0) || Math.Sin(diff1) * Math.Sin(diff2) < 0)
            {
                this.Latitude = 0;
                this.Longitude = 0;
                return;
            }

            double A = Math.Acos(-Math.Cos(diff1) * Math.Cos(diff2) + Math.Sin(diff1) * Math.Sin(diff2) * Math.Cos(deltaAB));
            double distA = Math.Atan2(Math.Sin(deltaAB) * Math.Sin(diff1) * Math.Sin(diff2), (Math.Cos(diff2) + Math.Cos(diff1) * Math.Cos(A)));

            double lat3 = MathExt.AsinD(Math.Sin(lat1) * Math.Cos(distA) + Math.Cos(lat1) * Math.Sin(distA) * Math.Cos(brngA13));

            double dlon13 = Math.Atan2(Math.Sin(brngA13) * Math.Sin(distA) * Math.Cos(lat1), (Math.Cos(distA) - Math.Sin(lat1) * MathExt.SinD( lat3)));
            // Wraps the longitude into about [-pi, pi) before converting it to degrees.
            double lon3 = ((lon1 + dlon13 + Math.PI) % (2 * Math.PI) - Math.PI) * 180 / Math.PI;

            // Unlike the other constructors, the result is not passed through CorrectLatitude or
            // CorrectLongitude, and Altitude stays 0.
            this.Latitude = lat3;
            this.Longitude = lon3;
        }

        public GeoLocation Intercept(double course, GeoLocation fix, double radial)
        {
            return new GeoLocation(this, course, fix, radial);
        }

        private void Init(string latitude, string longitude, string altitude)
        {
            this.SetLatitudeFromString(latitude);
            this.SetLongitudeFromString(longitude);
            // Text altitude is in feet; 3.2808399 feet equal one meter, so "1000" becomes about
            // 304.8 m.
            this.Altitude = altitude.ToDouble() / 3.2808399;
        }
        #endregion

        public bool IsZero()
        {
            return (Latitude == 0 && Longitude == 0 && Altitude == 0);
        }

        public double AltitudeInFeet
        {
            get { return Altitude * 3.2808399; }
            set { Altitude = value / 3.2808399; }
        }

        public string LatitudeToString(string format = "F0")
        {
            string s = (Latitude >= 0) ? "N" : "S";
            s += GeoLocation.DegrMinSecFromDouble(Latitude, format);
            return s;
        }

        public string LongitudeToString(string format = "F0")
        {
            string s = (Longitude >= 0) ? "E" : "W";
            s += GeoLocation.DegrMinSecFromDouble(Longitude, format);
            return s;
        }

        public string AltitudeInFeetToString()
        {
            return (Altitude * 3.2808399).ToString("# ft");
        }

        public string AltitudeToString()
        {
            return Altitude.ToString("# m");
        }

        public void SetLatitudeFromString(string s)
        {
            Latitude = GeoLocation.DegrMinSecToDouble(s);
        }

        public void SetLongitudeFromString(string s)
        {
            Longitude = GeoLocation.DegrMinSecToDouble(s);
        }

        public override string ToString()
        {
            return LatitudeToString("F0") + ", " + LongitudeToString("F0") + ", " + AltitudeToString();
        }

        public string ToDecimalString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:F15},{1:F15},{2:F1}", Latitude, Longitude, Altitude);
        }

        public string ToFlightPlanString()
        {
            return LatitudeToString("F2") + ", " + LongitudeToString("F2") + ", " + string.Format(CultureInfo.InvariantCulture, "{0:F2}", AltitudeInFeet);
        }

        #region static methods
        /// <summary>
        /// Only the magnitude is formatted; callers add the hemisphere letter. Rounding can carry
        /// over, so 59.999 seconds becomes 1 minute 0 seconds.
        /// </summary>
        public static string DegrMinSecFromDouble(double ll, string format = "F0")
        {
            ll = Math.Abs(ll);
            double deg = Math.Floor(ll);
            double min = Math.Floor((ll - deg) * 60);
            double sec = Math.Round(((ll - deg) * 60 - min) * 60, 2);

            if (sec >= 60)
            {
                min++;
                sec -= 60;
            }

            if (min >= 60)
            {
                deg++;
                min -= 60;
            }

            return (int)deg + "°" + " " + (int)min + "' " + sec.ToString(format, CultureInfo.InvariantCulture) + @"""";
        }

        public static string DegrMinFromDouble(double ll)
        {
            ll = Math.Abs(ll);
            double deg = Math.Floor(ll);
            double min = Math.Round((ll - deg) * 60, 2);

            return (int)deg + "°" + " " + min.ToString(CultureInfo.InvariantCulture) + "' ";
        }

        public static double DegrMinSecToDouble(string ll)
        {
            if (string.IsNullOrEmpty(ll))
            {
                return 0d;
            }

            ll = ll.Trim();
            // The degrees are expected directly after the hemisphere letter, as in "N47° 30'
            // 15.5"".
            string ns = Regex.Match(ll, @"(W|E|N|S)\d+", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Value;

            string m = Regex.Match(ll, @"[\d\.]+'", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Value;
            string s = Regex.Match(ll, @"[\d\.]+""", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Value;

            double d = string.IsNullOrWhiteSpace(ns) ? 0 : ns.Substring(1).ToDouble();
            double min = string.IsNullOrWhiteSpace(m) ? 0 : m.TrimEnd('\'').ToDouble();
            double sec = string.IsNullOrWhiteSpace(s) ? 0 : s.TrimEnd('"').ToDouble();

            // The sign comes from the first character, compared case-sensitively, so a lowercase
            // "n" yields a negative value.
            return (d + (min / 60) + (sec / 3600)) * (((ll.Substring(0, 1) == "E") || (ll.Substring(0, 1) == "N")) ? 1 : -1);
        }

        public static double DegrMinToDouble(string ll)
        {
            if (string.IsNullOrEmpty(ll))
            {
                return 0d;
            }

            ll = ll.Trim();
            string ns = Regex.Match(ll, @"(W|E|N|S)\d+", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Value;
            string d = Regex.Match(ll, @"[\s.]+[\d\.]+", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture).Value;
            
            // A missing hemisphere match makes Substring(1) throw on the empty string.
            double dbl = ns.Substring(1).ToDouble();
            double min = d.TrimEnd('\'').ToDouble();

            string hemisphere = ll.Substring(0, 1).ToUpperInvariant();
            return (dbl + (min / 60)) * (((hemisphere == "E") || (hemisphere == "N")) ? 1 : -1);
        }

        public static bool TryGoogleLatitudeToDouble(string googleString, out double latitude)
        {
            bool success = false;
            latitude = 0d;
            double dbl = 0d;
            try
            {
                // Latitude must begin with exactly two digits of degrees, followed by minutes and
                // then seconds ending in N or S; any failure leaves the result 0 and returns
                // false.
                string s = Regex.Match(googleString, @"^[0-9]{2}°").Value;
                if (!string.IsNullOrWhiteSpace(s) && double.TryParse(s.TrimEnd('°'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl) && dbl >= -90 && dbl <= 90)
                {
                    latitude = dbl;
                    s = Regex.Match(googleString, @"°[0-9]{1,2}'").Value;
                    if (!string.IsNullOrWhiteSpace(s) && double.TryParse(s.Substring(1, s.Length - 2), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl) && dbl >= 0 && dbl < 60)
                    {
                        latitude += dbl / 60;
                        // The match starts at the minute mark, so Substring(1, Length - 3) strips
                        // the leading ' and the trailing " and the letter.
                        s = Regex.Match(googleString, @"'.+""[NS]").Value;
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            double polarity = s.EndsWith("N") ? 1 : -1;
                            if (double.TryParse(s.Substring(1, s.Length - 3), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl) && dbl >= 0 && dbl < 60)
                            {
                                latitude += dbl / 3600;
                                latitude = latitude * polarity;
                                success = true;
                            }
                        }
                    }
                }
            }
            catch { }

            return success;
        }

        /// <summary>
        /// The out parameter holds a longitude; it takes two or three degree digits and a W or E
        /// suffix.
        /// </summary>
        public static bool TryGoogleLongitudeToDouble(string googleString, out double longitude)
        {
            bool success = false;
            longitude = 0d;
            double dbl = 0d;
            try
            {
                string s = Regex.Match(googleString, @"^[0-9]{2,3}°").Value;
                if (!string.IsNullOrWhiteSpace(s) && double.TryParse(s.TrimEnd('°'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl) && dbl >= -180 && dbl <= 180)
                {
                    longitude = dbl;
                    s = Regex.Match(googleString, @"°[0-9]{1,2}'").Value;
                    if (!string.IsNullOrWhiteSpace(s) && double.TryParse(s.Substring(1, s.Length - 2), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl) && dbl >= 0 && dbl < 60)
                    {
                        longitude += dbl / 60;
                        s = Regex.Match(googleString, @"'.+""[WE]").Value;
                        if (!string.IsNullOrWhiteSpace(s))
                        {
                            double polarity = s.EndsWith("E") ? 1 : -1;
                            if (double.TryParse(s.Substring(1, s.Length - 3), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out dbl) && dbl >= 0 && dbl < 60)
                            {
                                longitude += dbl / 3600;
                                longitude = longitude * polarity;
                                success = true;
                            }
                        }
                    }
                }
            }
            catch { }

            return success;
        }
        #endregion

        #region Map
        public bool IsContainedWithin(Telerik.Windows.Controls.Map.LocationRect rect)
        {
            return rect.Contains(this);
        }

        public Telerik.Windows.Controls.Map.Location ToTelerikLocation()
        {
            return new Telerik.Windows.Controls.Map.Location(Latitude, Longitude);
        }

        public void AssignFromTelerikLocation(Telerik.Windows.Controls.Map.Location location)
        {
            this.Latitude = location.Latitude;
            this.Longitude = location.Longitude;
        }
        #endregion

        #region Distances-Bearings
        public static double Distance(Telerik.Windows.Controls.Map.Location a, Telerik.Windows.Controls.Map.Location b)
        {
            return Distance(a.Latitude, a.Longitude, b.Latitude, b.Longitude);
        }

        public static double Distance(double lata, double longa, double latb, double longb)
        {
            // Clamps the inputs because the GeoCoordinate constructor throws outside the valid
            // ranges. The result is in meters.
            var A = new System.Device.Location.GeoCoordinate(MathExt.Limit(lata, -90, 90), MathExt.Limit(longa, -180, 180));
            var B = new System.Device.Location.GeoCoordinate(MathExt.Limit(latb, -90, 90), MathExt.Limit(longb, -180, 180));
            return A.GetDistanceTo(B);
        }

        public static double Bearing(GeoLocation a, GeoLocation b)
        {
            return Bearing(a.Latitude, a.Longitude, b.Latitude, b.Longitude, false);
        }

        public static double Bearing(double lata, double longa, double latb, double longb, bool greatCircle = false)
        {
            if (greatCircle)
            {
                return (MathExt.ATan2D(MathExt.SinD(longb - longa) * MathExt.CosD(latb), MathExt.CosD(lata) * MathExt.SinD(latb) - MathExt.SinD(lata) * MathExt.CosD(latb) * MathExt.CosD(longb - longa)) + 360) % 360;
            }

            // The rhumb-line bearing uses the stretched-latitude difference of the Mercator
            // projection.
            var dsl = Math.Log(MathExt.TanD((latb / 2) + 45) / MathExt.TanD((lata / 2) + 45));
            var dl = longb - longa;

            // Takes the shorter way across the antimeridian; for example, dl = 350 becomes -10.
            if (Math.Abs(dl) > 180)
            {
                dl = dl > 0 ? -(360 - dl) : 360 + dl;
            }

            return (MathExt.ATan2D(dl * Math.PI / 180, dsl) + 360) % 360;
        }

        public double BearingTo(GeoLocation b)
        {
            return GeoLocation.Bearing(this, b);
        }

        public GeoLocation BearingAndDistance(double bearing, double distance)
        {
            return new GeoLocation(this, bearing, distance);
        }

        public static GeoLocation MidPoint(GeoLocation a, GeoLocation b, bool greatCircle = false)
        {
            double lat1 = a.Latitude;
            double lat2 = b.Latitude;
            double lon1 = a.Longitude;
            double lon2 = b.Longitude;
            double lat3,lon3;
            if (greatCircle)
            {
                double dlon = lon2 - lon1;
                double Bx = MathExt.CosD(lat2) * MathExt.CosD(dlon);
                double By = MathExt.CosD(lat2) * MathExt.SinD(dlon);
                lat3 = MathExt.ATan2D(MathExt.SinD(lat1) + MathExt.SinD(lat2), Math.Sqrt((MathExt.CosD(lat1) + Bx) * (MathExt.CosD(lat1) + Bx) + By * By));
                lon3 = lon1 + MathExt.ATan2D(By, MathExt.CosD(lat1) + Bx);

                if (lon3 > 180)
                {
                    lon3 = lon3 - 360;
                }

                if (lon3 < -180)
                {
                    lon3 = lon3 + 360;
                }
            }
            else
            {
                lat1 = lat1 * Math.PI / 180.0;
                lat2 = lat2 * Math.PI / 180.0;
                lon1 = lon1 * Math.PI / 180.0;
                lon2 = lon2 * Math.PI / 180.0;

                // Shifts one longitude by 2pi when the points straddle the antimeridian, so the
                // rhumb midpoint is found the short way.
                if (Math.Abs(lon2 - lon1) > Math.PI)
                {
                    lon1 = lon1 + 2 * Math.PI;
                }

                lat3 = (lat1 + lat2) / 2;
                double f1 = Math.Tan(Math.PI / 4 + lat1 / 2);
                double f2 = Math.Tan(Math.PI / 4 + lat2 / 2);
                double f3 = Math.Tan(Math.PI / 4 + lat3 / 2);
                lon3 = ((lon2 - lon1) * Math.Log(f3) + lon1 * Math.Log(f2) - lon2 * Math.Log(f1)) / Math.Log(f2 / f1);
                // When the latitudes are equal, Log(f2/f1) is 0 and the division gives infinity
                // or NaN, so the plain longitude mean is used instead.
                if (Double.IsInfinity(lon3) || Double.IsNaN(lon3))
                {
                    lon3 = (lon1 + lon2) / 2;
                }

                lon3 = (lon3 * 180 / Math.PI + 180) % 360 - 180;

                lat3 = lat3 * 180 / Math.PI;
            }

            return new GeoLocation(lat3, lon3, (a.Altitude + b.Altitude) / 2);
        }
        #endregion

        #region Userinterface related
        public DorneZa.SimLauncherX.Model.Airport ClosestAirport()
        {
            if (closestAirport == null)
            {
                // Loads every airport and caches the nearest one per instance; moving this
                // location later does not refresh the cache.
                closestAirport = DatabaseService.GetContext().Airports.ToList().OrderBy(x => GeoLocation.Distance(x.Location, this)).FirstOrDefault();
            }

            return closestAirport;
        }

        /// <summary>
        /// Reads the time zones of the current database again, e.g. after another profile's
        /// database was loaded.
        /// </summary>
        public static void LoadTimeZones()
        {
            timeZones = DatabaseService.GetContext().TimeZones.ToList();
        }

        public DorneZa.SimLauncherX.Model.TimeZone GetTimeZone()
        {
            if (timeZones == null)
            {
                // The time-zone list is cached statically for all instances after the first load.
                // An empty table makes First throw.
                timeZones = DatabaseService.GetContext().TimeZones.ToList();
            }

            return timeZones.OrderBy(x => x.Location.GetDistanceTo(this)).First();
        }

        /// <summary>
        /// Distance is in nautical miles along the plan. A point past the last waypoint returns the
        /// last waypoint's location.
        /// </summary>
        public static GeoLocation GetLocation(FlightPlan flightPlan, double distance)
        {
            if (flightPlan == null || flightPlan.Waypoints == null || flightPlan.Waypoints.Count < 2 || distance < 0)
            {
                return new GeoLocation();
            }

            var a = flightPlan.Waypoints.OrderBy(x => x.TotalDistance);
            // The index is taken in the original list order while a is sorted, so the two agree
            // only when the waypoints are already ordered by TotalDistance.
            var i = flightPlan.Waypoints.IndexOf(flightPlan.Waypoints.FirstOrDefault(x => x.TotalDistance > distance));
            if (i < 1)
            {
                return a.Last().Location;
            }

            return new GeoLocation(a.ElementAt(i - 1).Location, a.ElementAt(i).Location, (distance - a.ElementAt(i - 1).TotalDistance) * Constants.NMILE_TO_METER);
        }

        public static double XtDistance(GeoLocation a, GeoLocation b, GeoLocation c)
        {
            if (a == null)
            {
                return 0;
            }

            double d = a.BearingTo(b) % 360;
            double e = a.BearingTo(c) % 360;

            // This is cross-track distance: the angular distance from a to c times the sine of the
            // bearing difference, scaled back to meters.
            return MathExt.AsinD(MathExt.SinD(a.GetDistanceTo(c) / 6371000.0) * MathExt.SinD((e - d))) * 6371000.0;
        }

        public static Tuple<int, double> XtDistance(IEnumerable<GeoLocation> points, GeoLocation l)
        {
            Tuple<int, double> t = new Tuple<int, double>(0, double.MaxValue);

            if (points == null || points.Count() < 2)
            {
                return t;
            }

            double d = points.ElementAt(0).GetDistanceTo(l);
            double m = d;
            int pos = 0;

            // The last point is never compared, so pos never reaches Count - 1 here.
            for (int i = 1; i < points.Count() - 1; i++)
            {
                m = points.ElementAt(i).GetDistanceTo(l);
                if (m < d)
                {
                    d = m;
                    pos = i;
                }
            }

            // Steps back one leg when l lies beyond the next point, so pos names the start of the
            // leg that l is on.
            if ((pos == points.Count() - 1) || (pos > 0 && l.GetDistanceTo(points.ElementAt(pos + 1)) > points.ElementAt(pos).GetDistanceTo(points.ElementAt(pos + 1))))
            {
                pos--;
            }

            d = GeoLocation.XtDistance(points.ElementAt(pos), points.ElementAt(pos + 1), l);
            t = new Tuple<int, double>(pos, d);

            return t;
        }
        #endregion

        #region operator conversions
        public static implicit operator Telerik.Windows.Controls.Map.Location(GeoLocation value)
        {
            return value.ToTelerikLocation();
        }

        public static implicit operator GeoLocation(Telerik.Windows.Controls.Map.Location value)
        {
            return new GeoLocation(value);
        }
        #endregion

        #region Private methods
        private static double AddToHeading(double course, double increment)
        {
            return (course + increment + 360) % 360;
        }

        public Grid GetUserAircraftToolTip()
        {
            // simConnected is true whenever the status is not Red, and in that case the live user
            // aircraft is read.
            bool simConnected = SimConnectService.simConnectService.Status != SimConnectStatuses.Red;

            DorneZa.SimLauncherX.Model.Aircraft aircraft = null;
            if (simConnected)
            {
                aircraft = SimConnectService.simConnectService.UserAircraft;
            }
            else
            {
                // The aircraft is set by the callback only if the receiver answers synchronously
                // during Send.
                Messenger.Default.Send(new RequestCurrentFlightMessage(this, (flight) => { aircraft = flight != null ? flight.Aircraft : null; }));
            }

            if (aircraft == null)
            {
                return null;
            }

            Grid tt = new Grid();

            for (int i = 0; i < 2; i++)
            {
                tt.ColumnDefinitions.Add(new ColumnDefinition()
                {
                    Width = new GridLength(1, GridUnitType.Auto),
                    SharedSizeGroup = string.Format("ToolTipColumn_{0}", i.ToString())
                });
            }

            for (int i = 0; i < 5; i++)
            {
                tt.RowDefinitions.Add(new RowDefinition()
                {
                    Height = new GridLength(1, GridUnitType.Auto)
                });
            }

            int r = 0;
            GeoLocation loc = aircraft.FlightData.DateTimeLocation.Location;
            var tas = aircraft.FlightData.AirspeedTrue;
            var magvar = aircraft.FlightData.DateTimeLocation.MagneticVariation;
            var windspd = aircraft.FlightData.WindSpeed;
            var dist = GeoLocation.Distance(this, loc) / Constants.NMILE_TO_METER;
            var bearing = GeoLocation.Bearing(loc, this);
            // This is the angle between the wind direction and the bearing to this point, used for
            // the headwind and crosswind parts.
            var deltaCourse = AddToHeading(aircraft.FlightData.WindDirection, -bearing);

            // Groundspeed equals true airspeed plus the wind along the track; for example, 100 kt
            // with 20 kt at 0 degrees gives 120 kt.
            var gs = tas + windspd * MathExt.CosD(deltaCourse);
            TimeSpan timeTrk;
            
            // Capped at TimeSpan.MaxValue because a groundspeed near zero would overflow
            // FromSeconds.
            timeTrk = TimeSpan.FromSeconds((gs == 0) ? 0 : Math.Min(Math.Round(dist * 3600 / gs), TimeSpan.MaxValue.TotalSeconds));

            // Converts true bearing to magnetic; the result is not wrapped, so it can fall below
            // 0.
            var course = bearing - magvar;
            var heading = course - ((tas > 0) ? MathExt.ATan2D(windspd * MathExt.SinD(deltaCourse), tas) : 0);

            RadMenuItem sep = new RadMenuItem() { IsSeparator = true };
            Grid.SetRow(sep, r);
            Grid.SetColumnSpan(sep, 2);
            tt.Children.Add(sep);
            r++;

            TextBlock lbl = new TextBlock() { Text = "Distance:", HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 5, 0) };
            Grid.SetRow(lbl, r);
            tt.Children.Add(lbl);

            lbl = new TextBlock() { Text = string.Format("{0:F1} nm", dist), HorizontalAlignment = HorizontalAlignment.Right };
            Grid.SetRow(lbl, r);
            Grid.SetColumn(lbl, 1);
            tt.Children.Add(lbl);
            r++;

            lbl = new TextBlock() { Text = string.Format("ETE @{0:F0} knots:", gs), HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 5, 0) };
            Grid.SetRow(lbl, r);
            tt.Children.Add(lbl);

            lbl = new TextBlock() { Text = timeTrk.ToString(), HorizontalAlignment = HorizontalAlignment.Right };
            Grid.SetRow(lbl, r);
            Grid.SetColumn(lbl, 1);
            tt.Children.Add(lbl);
            r++;

            lbl = new TextBlock() { Text = "Course (M):", HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 5, 0) };
            Grid.SetRow(lbl, r);
            tt.Children.Add(lbl);

            lbl = new TextBlock() { Text = string.Format("{0:000}", course) + Convert.ToChar(176), HorizontalAlignment = HorizontalAlignment.Right };
            Grid.SetRow(lbl, r);
            Grid.SetColumn(lbl, 1);
            tt.Children.Add(lbl);
            r++;

            lbl = new TextBlock() { Text = "Heading (M):", HorizontalAlignment = HorizontalAlignment.Left, Padding = new Thickness(0, 0, 5, 0) };
            Grid.SetRow(lbl, r);
            tt.Children.Add(lbl);

            lbl = new TextBlock() { Text = string.Format("{0:000}", heading) + Convert.ToChar(176), HorizontalAlignment = HorizontalAlignment.Right };
            Grid.SetRow(lbl, r);
            Grid.SetColumn(lbl, 1);
            tt.Children.Add(lbl);            

            return tt;
        }
        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            GeoLocation other = obj as GeoLocation;
            if (other == null)
            {
                return false;
            }

            // Exact floating-point comparison on all three values; GetHashCode is not overridden
            // here.
            return (other.Latitude == this.Latitude && other.Longitude == this.Longitude && other.Altitude == this.Altitude);
        }

        public static bool operator ==(GeoLocation a1, GeoLocation a2)
        {
            if ((object)a1 == null && (object)a2 == null)
            {
                return true;
            }

            if ((object)a1 == null || (object)a2 == null)
            {
                return false;
            }

            return (a1.Latitude == a2.Latitude && a1.Longitude == a2.Longitude && a1.Altitude == a2.Altitude);
        }

        public static bool operator !=(GeoLocation a1, GeoLocation a2)
        {
            if ((object)a1 == null && (object)a2 == null)
            {
                return false;
            }

            if ((object)a1 == null || (object)a2 == null)
            {
                return true;
            }

            return (a1.Latitude != a2.Latitude || a1.Longitude != a2.Longitude || (a1.Altitude != a2.Altitude));
        }

        private const double Ra = 6378137.0;                    // earth semimajor axis in meters
        private const double Rb = 6356752.3142;                 // earth semiminor axis in meters
        private const double Ra2 = Ra * Ra;                     // square of semimajor
        private const double Rb2 = Rb * Rb;                     // square of semiminor        
        private Airport closestAirport;
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static List<DorneZa.SimLauncherX.Model.TimeZone> timeZones = null;
    }
}
