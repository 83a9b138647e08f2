/*
 * Builds a shaded polygon for the night side of a Mercator map at a given moment. DayNightPoints
 * gets the sun's latitude and longitude from CalculateSunCoordinates. It then traces the boundary
 * line one degree of longitude at a time with AddPoint. It closes the shape with one corner point
 * before the trace and two after it, on the polar edge of the hemisphere away from the sun. The
 * shared MercatorProjection only supplies the minimum and maximum latitudes used for clamping and
 * for those corners.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Controls.Map;

namespace DorneZa.Utilities
{
   public static class DayNightExtensions
   {
      private const double DegreesToRadians = Math.PI / 180.0;
      private const double RadiansToDegrees = 180.0 / Math.PI;

      /// <summary>
      /// Static and shared by all calls; it is only read for its latitude limits.
      /// </summary>
      private static ISpatialReference spatialReference = new MercatorProjection();

      /// <summary>
      /// Bepaal polygon-punten
      /// </summary>
      /// <param name="dateTime"></param>
      /// <returns></returns>
      public static PolylineData DayNightPoints(this DateTime dateTime)
      {
         PolylineData polylineData = new PolylineData
         {
            ShapeFill = new MapShapeFill
            {
               StrokeThickness = 1.0,
               Stroke = new SolidColorBrush(Color.FromArgb(95, 31, 31, 31)),
               Fill = new SolidColorBrush(Color.FromArgb(127, 127, 127, 127))
            }
         };
         Location sunLocation = dateTime.CalculateSunCoordinates();
         LocationCollection points = new LocationCollection();
         // True when the sun is north of the equator, so the polygon is closed along the southern
         // map edge; at a sun latitude of exactly 0 the northern edge is used.
         bool southOrientation = sunLocation.Latitude > 0.0;
         AddStartPoint(points, southOrientation);
         // Whole-number steps are exact in double, so the loop runs 361 times and includes both
         // -180 and 180; with the corners the polygon has 364 points.
         for (double longitude = -180.0; longitude <= 180.0; longitude += 1.0)
         {
            AddPoint(points, longitude, sunLocation);
         }
         AddEndPoints(points, southOrientation);
         polylineData.Points = points;
         return polylineData;
      }


      /// <summary>
      /// Bereken locatie van de zon
      /// </summary>
      /// <param name="dateTime"></param>
      /// <returns></returns>
      public static Location CalculateSunCoordinates(this DateTime dateTime)
      {
         // Seconds and smaller units are ignored, so 14:30:59 gives 14.5 hours. The DateTime is
         // used as given, with no conversion to UTC.
         double minute = dateTime.Minute;
         double universalTime = dateTime.Hour + minute / 60.0;
         double julien = GetTime(dateTime, universalTime);
         double M = 357.528 + 35999.05 * julien - 0.0001559 * julien * julien - 4.8E-07 * julien * julien * julien;
         M = AngleTo360(M) * DegreesToRadians;
         double C = 1.915 * Math.Sin(M) + 0.02 * Math.Sin(M * 2.0) + 0.0003 * MathExt.SinD(3.0 * M);
         double L = 280.46 + 36000.77 * julien + C;
         L = AngleTo360(L);
         double obliquity = L - 2.466 * Math.Sin(L * DegreesToRadians * 2.0) + 0.053 * Math.Sin(L * DegreesToRadians * 4.0);
         // The value from SunDec at coordinate 0,0 becomes the returned latitude; Location takes
         // latitude first.
         double declination = DateTimeExtensions.SunDec(dateTime, new System.Device.Location.GeoCoordinate(0,0));
         // Hours times 15, shifted by 180, are adjusted by C, L and obliquity, wrapped to (-180,
         // 180] and then negated in the returned Location.
         double longitude = universalTime * 15.0 - 180.0 - C + L - obliquity;
         longitude = AngleTo180(longitude);
         return new Location(declination, -longitude);
      }

      /// <summary>
      /// Counts days from the date plus the hour fraction uT on a calendar shifted so March is
      /// month 0, then divides by 36525. For 15 January 2020 this gives y = 2019 and m = 10, so
      /// floor(30.6*10+0.5) = 306 and floor(365.25*43) = 15705.
      /// </summary>
      private static double GetTime(DateTime universalTime, double uT)
      {
         double dayU = universalTime.Day;
         double monthU = universalTime.Month;
         double yearU = universalTime.Year;
         double y, m;
         if (monthU > 2.0)
         {
            y = yearU;
            m = monthU - 3.0;
         }
         else
         {
            y = yearU - 1.0;
            m = monthU + 9.0;
         }
         double t = (dayU + Math.Floor(30.6 * m + 0.5) + Math.Floor(365.25 * (y - 1976.0)) - 8707.5 + uT / 24.0) / 36525.0;
         return t;
      }

      /// <summary>
      /// Finds the latitude from the longitude relative to the sun, but stores the point at the
      /// absolute grid longitude.
      /// </summary>
      private static void AddPoint(LocationCollection points, double longitude, Location sunLocation)
      {
         Location point = new Location();
         // For example, grid longitude 170 with the sun at -30 gives 200, which is wrapped to
         // -160.
         point.Longitude = longitude - sunLocation.Longitude;
         if (point.Longitude > 180.0)
         {
            point.Longitude -= 360.0;
         }
         else if (point.Longitude < -180.0)
         {
            point.Longitude += 360.0;
         }
         point.Latitude = MathExt.ATanD(-MathExt.CosD(point.Longitude) / MathExt.TanD(sunLocation.Latitude));
         // Results outside the projection's latitude range are clamped here, as can happen when
         // the sun latitude is near 0 and its tangent approaches 0.
         if (point.Latitude > spatialReference.MaxLatitude)
         {
            point.Latitude = spatialReference.MaxLatitude;
         }
         else if (point.Latitude < spatialReference.MinLatitude)
         {
            point.Latitude = spatialReference.MinLatitude;
         }
         point.Longitude = longitude;
         points.Add(point);
      }

      /// <summary>
      /// Adds the closing corners at 180 and then -180 on the same polar edge as the start point,
      /// so the outline returns to where AddStartPoint began.
      /// </summary>
      private static void AddEndPoints(LocationCollection points, bool southOrientation)
      {
         if (southOrientation)
         {
            points.Add(new Location(spatialReference.MinLatitude, 180.0));
            points.Add(new Location(spatialReference.MinLatitude, -180.0));
            return;
         }
         points.Add(new Location(spatialReference.MaxLatitude, 180.0));
         points.Add(new Location(spatialReference.MaxLatitude, -180.0));
      }

      private static void AddStartPoint(LocationCollection points, bool southOrientation)
      {
         if (southOrientation)
         {
            points.Add(new Location(spatialReference.MinLatitude, -180.0));
            return;
         }
         points.Add(new Location(spatialReference.MaxLatitude, -180.0));
      }

      /// <summary>
      /// Wraps to [0, 360): -30 - floor(-0.083)*360 = 330, and 725 becomes 5.
      /// </summary>
      private static double AngleTo360(double value)
      {
         value -= Math.Floor(value / 360.0) * 360.0;
         return value;
      }

      /// <summary>
      /// Wraps to (-180, 180]: 190 becomes -170, and 180 stays 180.
      /// </summary>
      private static double AngleTo180(double value)
      {
         value = AngleTo360(value);
         if (value > 180.0)
         {
            value -= 360.0;
         }
         return value;
      }
   }
}
