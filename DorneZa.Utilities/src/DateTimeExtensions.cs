/*
 * Computes sun-related times and angles for a calendar date at a GeoCoordinate: equinox and
 * solstice instants, season boundaries and midpoints, solar noon, sunrise, sunset, declination,
 * elevation and heading, plus day-part and season labels. The solar-position methods start from
 * ToJulianDate, which gives a whole day number for the date. SolarNoon, SunDec, TempSunrise and
 * TempSunSet each rebuild the same transit and orbit-angle chain, so a change to that chain must
 * be made in all four. Seasonal dates are VernalEquinox plus an offset derived from
 * GetOrbitalParameters. The label and setter methods only combine these lower-level results, and
 * nothing is shared between calls except the constants.
 */
using System;
using System.Linq;
using System.Device.Location;

namespace DorneZa.Utilities
{
    /// <summary>
    /// Every member is static and recomputes from its arguments. Returned DateTime values are built
    /// from the input's Date or from a 2000-01-01 base, so they are on whatever clock the caller's
    /// DateTime uses; no time-zone conversion takes place.
    /// </summary>
    public static class DateTimeExtensions
    {
        private const double JD20000101 = 2451545.0009; // Jan 1, 2000 noon 0.0009 offset
        private const double Ve2000 = 79.3125; // Vernal Equinox 2000
        /// <summary>
        /// VernalEquinox advances by this many days per calendar year from 2000, and the solstice
        /// and equinox methods scale a fraction of a full orbit (radians over 2π) by it to get
        /// days.
        /// </summary>
        private const double EarthDaysPerYear = 365.2425;

        /// <summary>
        /// True when dateTime is strictly within 1800 seconds (30 minutes) of the sunrise for its
        /// own date. IsDuskTime does the same around sunset, so when sunrise and sunset are less
        /// than an hour apart both can be true; Daytime picks Dawn in that case.
        /// </summary>
        public static bool IsDawnTime(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime sunRise = dateTime.SunRise(geoCoordinate);
            DateTime sunSet = dateTime.SunSet(geoCoordinate);

            return Math.Abs(dateTime.Subtract(sunRise).TotalSeconds) < 1800;
        }

        /// <summary>
        /// Both bounds are strict, so an instant exactly 30 minutes after sunrise or exactly 30
        /// minutes before sunset does not count as day.
        /// </summary>
        public static bool IsDayTime(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime sunRise = dateTime.SunRise(geoCoordinate);
            DateTime sunSet = dateTime.SunSet(geoCoordinate);

            return dateTime.Subtract(sunRise).TotalSeconds > 1800 && dateTime.Subtract(sunSet).TotalSeconds < -1800;
        }

        public static bool IsDuskTime(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime sunRise = dateTime.SunRise(geoCoordinate);
            DateTime sunSet = dateTime.SunSet(geoCoordinate);

            return Math.Abs(dateTime.Subtract(sunSet).TotalSeconds) < 1800;
        }

        /// <summary>
        /// Night is more than 30 minutes after sunset or more than 30 minutes before sunrise, with
        /// both events taken for dateTime's own date as SunRise and SunSet place them.
        /// </summary>
        public static bool IsNightTime(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime sunRise = dateTime.SunRise(geoCoordinate);
            DateTime sunSet = dateTime.SunSet(geoCoordinate);

            return dateTime.Subtract(sunSet).TotalSeconds > 1800 || dateTime.Subtract(sunRise).TotalSeconds < -1800;
        }

        /// <summary>
        /// Evaluates three trigonometric series in t = year − 1950 and returns the angles in
        /// radians. Each table row is {amplitude, rate, phase}, and its argument is rate·t/3600 +
        /// phase in degrees. Obliquity adds the cosine sum, divided by 3600, to a fixed degree
        /// base. Eccentricity is the length of the vector formed by the sine and cosine sums of
        /// termsE. That vector's angle, combined with the termsL sine sum, gives
        /// longitudeOfPerihelion.
        /// </summary>
        public static void GetOrbitalParameters(int year, out double eccentricity, out double obliquity, out double longitudeOfPerihelion)
        {
            double[,] terms = new double[,] {
                {-2462.2214466, 31.609974, 251.9025},   {-857.3232075, 32.620504, 280.8325},
                {-629.3231835, 24.172203, 128.3057},    {-414.2804924, 31.983787, 292.7252},
                {-311.7632587, 44.828336, 15.3747},     {308.9408604, 30.973257, 263.7951},
                {-162.5533601, 43.668246, 308.4258},    {-116.1077911, 32.246691, 240.0099},
                {101.1189923, 30.599444, 222.9725},     {-67.6856209, 42.681324, 268.7809},
                {24.9079067, 43.836462, 316.7998},      {22.5811241, 47.439436, 319.6024},
                {-21.1648355, 63.219948, 143.805},      {-15.6549876, 64.230478, 172.7351},
                {15.3936813, 1.01053, 28.93},           {14.6660938, 7.437771, 123.5968},
                {-11.7273029, 55.782177, 20.2082},      {10.2742696, 0.373813, 40.8226},
                {6.4914588, 13.218362, 123.4722},       {5.8539148, 62.583231, 155.6977},
                {-5.4872205, 63.593761, 184.6277},      {-5.4290191, 76.43831, 267.2772},
                {5.160957, 45.815258, 55.0196},         {5.0786314, 8.448301, 152.5268},
                {-4.0735782, 56.792707, 49.1382},       {3.7227167, 49.747842, 204.6609},
                {3.3971932, 12.058272, 56.5233},        {-2.8347004, 75.27822, 200.3284},
                {-2.6550721, 65.241008, 201.6651},      {-2.5717867, 64.604291, 213.5577},
                {-2.4712188, 1.647247, 17.0374},        {2.462541, 7.811584, 164.4194},
                {2.2464112, 12.207832, 94.5422},        {-2.0755511, 63.856665, 131.9124},
                {-1.9713669, 56.15599, 61.0309},        {-1.8813061, 77.44884, 296.2073},
                {-1.8468785, 6.801054, 135.4894},       {1.8186742, 62.209418, 114.875},
                {1.7601888, 20.656133, 247.0691},       {-1.5428851, 48.344406, 256.6114},
                {1.4738838, 55.14546, 32.1008},         {-1.4593669, 69.000539, 143.6804},
                {1.4192259, 11.07135, 16.8784},         {-1.181898, 74.291298, 160.6835},
                {1.1756474, 11.047742, 27.5932},        {-1.1316126, 0.636717, 348.1074},
                {1.0896928, 12.844549, 82.6496}
            };
            double[,] termsE = new double[,] {
                {0.01860798, 4.207205, 28.620089},      {0.01627522, 7.346091, 193.788772},
                {-0.0130066, 17.857263, 308.307024},    {0.00988829, 17.220546, 320.199637},
                {-0.003367, 16.846733, 279.376984},     {0.00333077, 5.199079, 87.195},
                {-0.002354, 18.231076, 349.129677},     {0.00140015, 26.216758, 128.443387},
                {0.001007, 6.359169, 154.14388},        {0.000857, 16.210016, 291.269597},
                {0.0006499, 3.065181, 114.860583},      {0.000599, 16.583829, 332.092251},
                {0.000378, 18.49398, 296.414411},       {-0.000337, 6.190953, 145.76991},
                {0.000276, 18.867793, 337.237063},      {0.000182, 17.425567, 152.092288},
                {-0.000174, 6.186001, 126.839891},      {-0.000124, 18.417441, 210.667199},
                {0.0000125, 0.667863, 72.108838}
            };
            double[,] termsL = new double[,] {
                {7391.022589, 31.609974, 251.9025},     {2555.1526947, 32.620504, 280.8325},
                {2022.7629188, 24.172203, 128.3057},    {-1973.6517951, 0.636717, 348.1074},
                {1240.2321818, 31.983787, 292.7252},    {953.8679112, 3.138886, 165.1686},
                {-931.7537108, 30.973257, 263.7951},    {872.3795383, 44.828336, 15.3747},
                {606.3544732, 0.991874, 58.5749},       {-496.0274038, 0.373813, 40.8226},
                {456.9608039, 43.668246, 308.4258},     {346.946232, 32.246691, 240.0099},
                {-305.8412902, 30.599444, 222.9725},    {249.6173246, 2.147012, 106.5937},
                {-199.1027200, 10.511172, 114.5182},    {191.0560889, 42.681324, 268.7809},
                {-175.2936572, 13.650058, 279.6869},    {165.9068833, 0.986922, 39.6448},
                {161.1285917, 9.874455, 126.4108},      {139.7878093, 13.013341, 291.5795},
                {-133.5228399, 0.262904, 307.2848},     {117.0673811, 0.004952, 18.9300},
                {104.6907281, 1.142024, 273.7596},      {95.3227476, 63.219948, 143.8050},
                {86.7824524, 0.205021, 191.8927},       {86.0857729, 2.151964, 125.5237},
                {70.5893698, 64.230478, 172.7351},      {-69.9719343, 43.836462, 316.7998},
                {-62.5817473, 47.439436, 319.6024},     {61.5450059, 1.384343, 69.7526},
                {-57.9364011, 7.437771, 123.5968},      {57.1899832, 18.829299, 217.6432},
                {-57.0236109, 9.500642, 85.5882},       {-54.2119253, 0.431696, 156.2147},
                {53.2834147, 1.160090, 66.9489},        {52.1223575, 55.782177, 20.2082},
                {-49.0059908, 12.639528, 250.7568},     {-48.3118757, 1.155138, 48.0188},
                {-45.4191685, 0.168216, 8.3739},        {-42.2357920, 1.647247, 17.0374},
                {-34.7971099, 10.884985, 155.3409},     {34.4623613, 5.610937, 94.1709},
                {-33.8356643, 12.658184, 221.1120},     {33.6689362, 1.010530, 28.9300},
                {-31.2521586, 1.983748, 117.1498},      {-30.8798701, 14.023871, 320.5095},
                {28.4640769, 0.560178, 262.3602},       {-27.1960802, 1.273434, 336.2148},
                {27.0860736, 12.021467, 233.0046},      {-26.3437456, 62.583231, 155.6977},
                {24.7253740, 63.593761, 184.6277},      {24.6732126, 76.438310, 267.2772},
                {24.4272733, 4.280910, 78.9281},        {24.0127327, 13.218362, 123.4722},
                {21.7150294, 17.818769, 188.7132},      {-21.5375347, 8.359495, 180.1364},
                {18.1148363, 56.792707, 49.1382},       {-16.9603104, 8.448301, 152.5268},
                {-16.1765215, 1.978796, 98.2198},       {15.5567653, 8.863925, 97.4808},
                {15.4846529, 0.186365, 221.5376},       {15.2150632, 8.996212, 168.2438},
                {14.5047426, 6.771027, 161.1199},       {-14.3873316, 45.815258, 55.0196},
                {13.1351419, 12.002811, 262.6495},      {12.8776311, 75.278220, 200.3284},
                {11.9867234, 65.241008, 201.6651},      {11.9385578, 18.870667, 294.6547},
                {11.7030822, 22.009553, 99.8233},       {11.6018181, 64.604291, 213.5577},
                {-11.2617293, 11.498094, 154.1631},     {-10.4664199, 0.578834, 232.7153},
                {10.4333970, 9.237738, 138.3034},       {-10.2377466, 49.747842, 204.6609},
                {10.1934446, 2.147012, 106.5938},       {-10.1280191, 1.196895, 250.4676},
                {10.0289441, 2.133898, 332.3345},       {-10.0034259, 0.173168, 27.3039}
            };

            // Only the whole year feeds the series, so every date within one year gets the same
            // parameters; t is negative for years before 1950.
            int t = year - 1950;

            // Obliquity at vernal equinox
            double argObliquity = 0.0, obl = 0.0;
            for (int i = 0; i < terms.GetLength(0) - 1; i++)
            {
                argObliquity = (Math.PI / 180.0) * ((terms[i, 1] * t) / 3600.0 + terms[i, 2]);
                obl = obl + terms[i, 0] * Math.Cos(argObliquity);
            }
            double obliquityDegrees = 23.320556 + obl / 3600.0; // This is the obliquity at vernal equinox
            obliquity = Math.PI * obliquityDegrees / 180.0;

            double ccos = 0.0, ssin = 0.0, argE = 0.0, e = 0.0;
            for (int i = 0; i < termsE.GetLength(0) - 1; i++)
            {
                argE = (Math.PI / 180.0) * ((termsE[i, 1] * t) / 3600 + termsE[i, 2]);
                ssin = ssin + termsE[i, 0] * Math.Sin(argE);
                ccos = ccos + termsE[i, 0] * Math.Cos(argE);
            }
            // The sine and cosine sums are treated as components of one vector: its magnitude is
            // the eccentricity, which is never negative, and Atan2 gives its angle in (−π, π].
            // Example: ssin 0.01 and ccos 0 give eccentricity 0.01 at angle π/2.
            eccentricity = Math.Sqrt(ssin * ssin + ccos * ccos);
            double longitude = (Math.Atan2(ssin, ccos));

            double argL = 0, l = 0; ;
            for (int i = 0; i < termsL.GetLength(0) - 1; i++)
            {
                argL = (Math.PI / 180) * ((termsL[i, 1] * t) / 3600 + termsL[i, 2]);
                l = l + termsL[i, 0] * Math.Sin(argL);
            }
            double tLVd = (Math.PI / 180) * (3.392506 + ((50.439273 * t) + l) / 3600.0);

            // Adds π and reduces modulo 2π. C# % keeps the sign of the dividend, so a negative sum
            // gives a value in (−2π, 0). The callers use this value only inside Sin and Cos, where
            // both forms give the same results.
            longitudeOfPerihelion = (longitude + tLVd + Math.PI) % (2.0 * Math.PI);
        }

        /// <summary>
        /// Uses only dateTime.Year: 79.3125 days after 2000-01-01 00:00, plus 365.2425 days for
        /// each year after 2000 (earlier years subtract). For 2000 this is 20 March 07:30; for 2001
        /// it is 444.555 days on, about 20 March 13:19.
        /// </summary>
        public static DateTime VernalEquinox(this DateTime dateTime)
        {
            DateTime dt01012000 = new DateTime(2000, 1, 1, 0, 0, 0);
            double DaysPast1012000 = Ve2000 + (((double)dateTime.Year - 2000) * EarthDaysPerYear);
            return dt01012000.AddDays(DaysPast1012000);
        }

        /// <summary>
        /// Finds the days from the vernal equinox to the point 90° further along the orbit. The
        /// equinox sits at orbit angle −longitudeOfPerihelion. Atan2(b·sinθ, cosθ + e), with b =
        /// √(1−e²), turns each angle into an eccentric anomaly, and M = E − e·sinE turns that into
        /// a mean anomaly, which advances evenly with time. The mean-anomaly gap divided by 2π and
        /// multiplied by 365.2425 is added to VernalEquinox. With e = 0 the gap is π/2, which is
        /// 91.31 days.
        /// </summary>
        public static DateTime SummerSolstice(this DateTime dateTime)
        {
            double eccentricity;
            double obliquity;
            double longitudeOfPerihelion;

            GetOrbitalParameters(dateTime.Year, out eccentricity, out obliquity, out longitudeOfPerihelion);

            double E1 = 1.0, E2 = eccentricity;
            double b = Math.Sqrt(E1 * E1 - E2 * E2);
            double THd = -longitudeOfPerihelion;
            double opposite = Math.Sin(THd) * b;
            double adjacent = Math.Cos(THd) + E2;
            double T1 = Math.Atan2(opposite, adjacent);
            double M1 = T1 - E2 * Math.Sin(T1);
            // Atan2 returns values in (−π, π], so M1 can be negative. Lifting M1 into [0, 2π), and
            // lifting M2 when the gap is negative, keeps the offset positive so the solstice lands
            // after the equinox.
            if (M1 < 0) { M1 += (2.0 * Math.PI); };
            double THd2 = THd + Math.PI / 2;
            double opposite2 = Math.Sin(THd2) * b;
            double adjacent2 = Math.Cos(THd2) + E2;
            double T2 = Math.Atan2(opposite2, adjacent2);
            double M2 = T2 - E2 * Math.Sin(T2);
            if ((M2 - M1) < 0) { M2 += (2.0 * Math.PI); };
            return dateTime.VernalEquinox().AddDays((M2 - M1) * EarthDaysPerYear / (2.0 * Math.PI));
        }

        /// <summary>
        /// Same steps as SummerSolstice with a target 180° past the equinox; with e = 0 the offset
        /// is 182.62 days.
        /// </summary>
        public static DateTime AutumnalEquinox(this DateTime dateTime)
        {
            double eccentricity;
            double obliquity;
            double longitudeOfPerihelion;

            GetOrbitalParameters(dateTime.Year, out eccentricity, out obliquity, out longitudeOfPerihelion);

            double E1 = 1.0, E2 = eccentricity;
            double b = Math.Sqrt(E1 * E1 - E2 * E2);
            double THd = -longitudeOfPerihelion;
            double opposite = Math.Sin(THd) * b;
            double adjacent = Math.Cos(THd) + E2;
            double T1 = Math.Atan2(opposite, adjacent);
            double M1 = T1 - E2 * Math.Sin(T1);
            if (M1 < 0) { M1 += (2.0 * Math.PI); };
            double THd2 = THd + Math.PI;
            double opposite2 = Math.Sin(THd2) * b;
            double adjacent2 = Math.Cos(THd2) + E2;
            double T2 = Math.Atan2(opposite2, adjacent2);
            double M2 = T2 - E2 * Math.Sin(T2);
            if ((M2 - M1) < 0) { M2 += (2.0 * Math.PI); };
            return dateTime.VernalEquinox().AddDays((M2 - M1) * EarthDaysPerYear / (2.0 * Math.PI));
        }

        /// <summary>
        /// Same steps with a target 270° past the equinox; with e = 0 the offset is 273.93 days.
        /// </summary>
        public static DateTime WinterSolstice(this DateTime dateTime)
        {
            double eccentricity;
            double obliquity;
            double longitudeOfPerihelion;

            GetOrbitalParameters(dateTime.Year, out eccentricity, out obliquity, out longitudeOfPerihelion);

            double E1 = 1.0, E2 = eccentricity;
            double b = Math.Sqrt(E1 * E1 - E2 * E2);
            double THd = -longitudeOfPerihelion;
            double opposite = Math.Sin(THd) * b;
            double adjacent = Math.Cos(THd) + E2;
            double T1 = Math.Atan2(opposite, adjacent);
            double M1 = T1 - E2 * Math.Sin(T1);
            if (M1 < 0) { M1 += (2.0 * Math.PI); };
            double THd2 = THd + 3 * Math.PI / 2;
            double opposite2 = Math.Sin(THd2) * b;
            double adjacent2 = Math.Cos(THd2) + E2;
            double T2 = Math.Atan2(opposite2, adjacent2);
            double M2 = T2 - E2 * Math.Sin(T2);
            if ((M2 - M1) < 0) { M2 += (2.0 * Math.PI); };
            return dateTime.VernalEquinox().AddDays((M2 - M1) * EarthDaysPerYear / (2.0 * Math.PI));
        }

        /// <summary>
        /// The hemisphere test is latitude greater than the sun's declination on dateTime's date,
        /// not latitude greater than zero. Examples: latitude 40 with a declination of 10 gives
        /// WinterSolstice. Latitude 10 when SunDec returns 23 counts as southern and gives
        /// SummerSolstice.
        /// </summary>
        public static DateTime StartOfWinter(this DateTime dateTime, GeoCoordinate location)
        {
            return location.Latitude > dateTime.SunDec(location) ? dateTime.WinterSolstice() : dateTime.SummerSolstice();
        }

        public static DateTime StartOfSummer(this DateTime dateTime, GeoCoordinate location)
        {
            // Same declination test as StartOfWinter, with the two solstices swapped.
            return location.Latitude > dateTime.SunDec(location) ? dateTime.SummerSolstice() : dateTime.WinterSolstice();
        }

        public static DateTime StartOfSpring(this DateTime dateTime, GeoCoordinate location)
        {
            // Same declination test; the northern side gets the vernal equinox and the southern
            // side the autumnal equinox.
            return location.Latitude > dateTime.SunDec(location) ? dateTime.VernalEquinox() : dateTime.AutumnalEquinox();
        }

        public static DateTime StartOfFall(this DateTime dateTime, GeoCoordinate location)
        {
            // Same declination test; the northern side gets the autumnal equinox and the southern
            // side the vernal equinox.
            return location.Latitude > dateTime.SunDec(location) ? dateTime.AutumnalEquinox() : dateTime.VernalEquinox();
        }

        /// <summary>
        /// A latitude below zero is mirrored to the northern hemisphere and handled by MidSummer.
        /// MidSummer's own branch does not recurse again because the mirrored latitude is positive.
        /// Latitude 0 takes the northern branch.
        /// </summary>
        public static DateTime MidWinter(this DateTime dateTime, GeoCoordinate location)
        {
            if (location.Latitude < 0)
            {
                return dateTime.MidSummer(new GeoCoordinate(-location.Latitude, location.Longitude));
            }
            else
            {
                // Northern winter runs from the previous year's winter solstice to this year's
                // vernal equinox, and the result is their midpoint in whole ticks; the integer
                // division drops an odd tick.
                DateTime start = dateTime.AddYears(-1).WinterSolstice();
                return start.AddTicks((dateTime.VernalEquinox().Ticks - start.Ticks) / 2);
            }
        }

        /// <summary>
        /// Southern latitudes become northern MidWinter. The northern midpoint lies halfway from
        /// the summer solstice to the autumnal equinox of the same year, 45.66 days after the
        /// solstice when e = 0.
        /// </summary>
        public static DateTime MidSummer(this DateTime dateTime, GeoCoordinate location)
        {
            if (location.Latitude < 0)
            {
                return dateTime.MidWinter(new GeoCoordinate(-location.Latitude, location.Longitude));
            }
            else
            {
                DateTime start = dateTime.SummerSolstice();
                return start.AddTicks((dateTime.AutumnalEquinox().Ticks - start.Ticks) / 2);
            }
        }

        /// <summary>
        /// Halfway from the vernal equinox to the summer solstice; southern latitudes use northern
        /// MidFall.
        /// </summary>
        public static DateTime MidSpring(this DateTime dateTime, GeoCoordinate location)
        {
            if (location.Latitude < 0)
            {
                return dateTime.MidFall(new GeoCoordinate(-location.Latitude, location.Longitude));
            }
            else
            {
                DateTime start = dateTime.VernalEquinox();
                return start.AddTicks((dateTime.SummerSolstice().Ticks - start.Ticks) / 2);
            }
        }

        /// <summary>
        /// Halfway from the autumnal equinox to the winter solstice; southern latitudes use
        /// northern MidSpring.
        /// </summary>
        public static DateTime MidFall(this DateTime dateTime, GeoCoordinate location)
        {
            if (location.Latitude < 0)
            {
                return dateTime.MidSpring(new GeoCoordinate(-location.Latitude, location.Longitude));
            }
            else
            {
                DateTime start = dateTime.AutumnalEquinox();
                return start.AddTicks((dateTime.WinterSolstice().Ticks - start.Ticks) / 2);
            }
        }

        /// <summary>
        /// Compares dateTime with the four events of its own year in calendar order. In the north,
        /// dates before the vernal equinox and dates on or after the winter solstice both map to
        /// Winter. An instant equal to an event already belongs to the following season because
        /// each test is strict. Latitude exactly 0 gets the southern labels here, unlike StartOf*,
        /// which compare latitude with declination.
        /// </summary>
        public static Seasons Season(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime vernil = dateTime.VernalEquinox();
            DateTime summer = dateTime.SummerSolstice();
            DateTime fall = dateTime.AutumnalEquinox();
            DateTime winter = dateTime.WinterSolstice();

            if (dateTime.CompareTo(vernil) < 0)
            {
                return (geoCoordinate.Latitude > 0) ? Seasons.Winter : Seasons.Summer;
            }
            else if (dateTime.CompareTo(summer) < 0)
            {
                return (geoCoordinate.Latitude > 0) ? Seasons.Spring : Seasons.Fall;
            }
            else if (dateTime.CompareTo(fall) < 0)
            {
                return (geoCoordinate.Latitude > 0) ? Seasons.Summer : Seasons.Winter;
            }
            else if (dateTime.CompareTo(winter) < 0)
            {
                return (geoCoordinate.Latitude > 0) ? Seasons.Fall : Seasons.Spring;
            }
            else
            {
                return (geoCoordinate.Latitude > 0) ? Seasons.Winter : Seasons.Summer;
            }
        }

        /// <summary>
        /// Tests run in the order Dawn, Dusk, Day, Night with 30-minute windows. Example with
        /// sunrise 06:00 and sunset 18:00: 06:29 is Dawn, 12:00 is Day and 18:10 is Dusk. Exactly
        /// 06:30 fails every strict bound and falls through to Night.
        /// </summary>
        public static Daytimes Daytime(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime sunrise = dateTime.SunRise(geoCoordinate);
            DateTime sunset = dateTime.SunSet(geoCoordinate);

            if (Math.Abs(dateTime.Subtract(sunrise).TotalMinutes) < 30)
            {
                return Daytimes.Dawn;
            }
            else if (Math.Abs(dateTime.Subtract(sunset).TotalMinutes) < 30)
            {
                return Daytimes.Dusk;
            }
            else if (dateTime.Subtract(sunrise).TotalMinutes > 30 && dateTime.Subtract(sunset).TotalMinutes < -30)
            {
                return Daytimes.Day;
            }
            else
            {
                return Daytimes.Night;
            }
        }

        /// <summary>
        /// Returns a representative instant for the requested part of dateTime's day: sunrise for
        /// Dawn, solar noon for Day, sunset for Dusk, and solar noon plus 12 hours for Night.
        /// Values outside the four cases fall back to sunrise.
        /// </summary>
        public static DateTime SetDaytime(this DateTime dateTime, Daytimes daytime, GeoCoordinate location)
        {
            switch (daytime)
            {
                case Daytimes.Dawn:
                    return dateTime.SunRise(location);
                case Daytimes.Day:
                    return dateTime.SolarNoon(location);
                case Daytimes.Dusk:
                    return dateTime.SunSet(location);
                case Daytimes.Night:
                    return dateTime.SolarNoon(location).AddHours(12);
                default:
                    return dateTime.SunRise(location);
            }
        }

        /// <summary>
        /// Returns the mid-season instant from the Mid* methods, so the hemisphere choice follows
        /// their latitude-sign test; values outside the four cases fall back to MidSummer.
        /// </summary>
        public static DateTime SetSeason(this DateTime dateTime, Seasons season, GeoCoordinate location)
        {
            switch (season)
            {
                case Seasons.Spring:
                    return dateTime.MidSpring(location);
                case Seasons.Summer:
                    return dateTime.MidSummer(location);
                case Seasons.Fall:
                    return dateTime.MidFall(location);
                case Seasons.Winter:
                    return dateTime.MidWinter(location);
                default:
                    return dateTime.MidSummer(location); ;
            }
        }

        public static double SolarAzimuth(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            // Solar Azimut
            // The azimut is the angle to the South, to be calculated as from the North, the sign must be reversed or 
            // 360 degrees added to obtain the heading.
            double hourDiffToNoon = dateTime.Subtract(dateTime.SolarNoon(geoCoordinate)).TotalHours;
            // Wraps the hours from solar noon into [−12, 12] so that the sign separates morning
            // from afternoon; for example 13 becomes −11 and −14 becomes 10.
            hourDiffToNoon = hourDiffToNoon > 12 ? hourDiffToNoon - 24 : (hourDiffToNoon < -12 ? hourDiffToNoon + 24 : hourDiffToNoon);
            double hourAngle = hourDiffToNoon * 15; // number of degrees the sun has moved from noon
            double declination = dateTime.SunDec(geoCoordinate);
            double elevation = dateTime.SolarElevation(geoCoordinate);
            // The arc-cosine gives an unsigned angle from declination, elevation and latitude, all
            // passed as degrees. It cannot tell east from west; the hour-angle sign on the next
            // line settles that.
            double result = MathExt.ACosD((MathExt.SinD(declination) - MathExt.SinD(elevation) * MathExt.SinD(geoCoordinate.Latitude)) / (MathExt.CosD(elevation) * MathExt.CosD(geoCoordinate.Latitude)));
            // A positive hour angle (afternoon) negates the angle, then +360 and % 360 bring it
            // into [0, 360). Example: 120 in the afternoon becomes 240, while 120 in the morning
            // stays 120.
            double heading = (((hourAngle > 0 ? -result : result) + 360) % 360);
            return heading;
        }

        /// <summary>
        /// Keeps the azimuth when latitude is above the declination. Otherwise it subtracts 180 and
        /// applies %, which in C# can return a negative value: 90 becomes −90 and 270 becomes 90.
        /// </summary>
        public static double SolarHeading(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            double result = dateTime.SolarAzimuth(geoCoordinate);
            return geoCoordinate.Latitude > dateTime.SunDec(geoCoordinate) ? result : ((result - 180) % 360);
        }

        /// <summary>
        /// The hour angle is 15 degrees per hour from solar noon. Unlike in SolarAzimuth it is not
        /// wrapped, because only its cosine is used and that repeats every 360. At noon the
        /// expression reduces to cos(latitude − declination), so latitude 40 with declination 10
        /// gives 60.
        /// </summary>
        public static double SolarElevation(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            // Solar Elevation
            double elapsedSecondsSinceSolarNoon = dateTime.Subtract(dateTime.SolarNoon(geoCoordinate)).TotalSeconds;
            double hourAngle = (elapsedSecondsSinceSolarNoon * 15) / 3600;
            double declination = dateTime.SunDec(geoCoordinate);
            return MathExt.AsinD(MathExt.CosD(hourAngle) * MathExt.CosD(declination) * MathExt.CosD(geoCoordinate.Latitude) + MathExt.SinD(declination) * MathExt.SinD(geoCoordinate.Latitude));
        }

        /// <summary>
        /// Rounds the days since the JD20000101 epoch, shifted by longitude/360, to a whole day
        /// count n. The transit is the epoch minus longitude/360 plus n, plus two small sine
        /// corrections, so longitude 90 moves noon 6 hours earlier. The code treats
        /// ToJulianDate(date) as 12:00 of that date, and the transit's offset from it becomes
        /// hours. For longitude 0 on 2000-01-01 this gives roughly 12:04.
        /// </summary>
        public static DateTime SolarNoon(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            double julianDatePreviousSolarNoon = Math.Round(dateTime.ToJulianDate() - JD20000101 + (geoCoordinate.Longitude / 360));
            double numberOfJulianDatesSinceJD20000101 = JD20000101 - (geoCoordinate.Longitude / 360) + julianDatePreviousSolarNoon;
            // numberOfJulianDatesSinceJD20000101 holds a full Julian date near 2451545, so
            // subtracting 2451545 gives the days from the epoch that scale the linear term.
            double meanAnomalyInOrbit = (357.5291 + 0.98560028 * (numberOfJulianDatesSinceJD20000101 - 2451545)) % 360;
            double equationOfCenterVariable = 1.9148 * MathExt.SinD(meanAnomalyInOrbit) + 0.02 * MathExt.SinD(2 * meanAnomalyInOrbit) + 0.0003 * MathExt.SinD(3 * meanAnomalyInOrbit);
            double eclipticLongitude = (meanAnomalyInOrbit + 102.9372 + equationOfCenterVariable + 180) % 360;
            // Both corrections are fractions of a day: 0.0053 days is about 7.6 minutes and 0.0069
            // days about 9.9 minutes at most.
            double julianDateAtSolarNoon = numberOfJulianDatesSinceJD20000101 + 0.0053 * MathExt.SinD(meanAnomalyInOrbit) - 0.0069 * MathExt.SinD(2 * eclipticLongitude);
            return dateTime.Date.AddHours(12 + ((julianDateAtSolarNoon - dateTime.ToJulianDate()) * 24));
        }

        /// <summary>
        /// Repeats SolarNoon's day-count and orbit-angle steps, so the result describes the transit
        /// on dateTime's date, not the exact instant. It returns the arc-sine of
        /// sin(eclipticLongitude)·sin(MeanObliquity), a value that other methods compare directly
        /// with latitude.
        /// </summary>
        public static double SunDec(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            double julianDatePreviousSolarNoon = Math.Round(dateTime.ToJulianDate() - JD20000101 + (geoCoordinate.Longitude / 360));
            double numberOfJulianDatesSinceJD20000101 = JD20000101 - (geoCoordinate.Longitude / 360) + julianDatePreviousSolarNoon;
            double meanAnomalyInOrbit = (357.5291 + 0.98560028 * (numberOfJulianDatesSinceJD20000101 - 2451545)) % 360;
            double equationOfCenterVariable = 1.9148 * MathExt.SinD(meanAnomalyInOrbit) + 0.02 * MathExt.SinD(2 * meanAnomalyInOrbit) + 0.0003 * MathExt.SinD(3 * meanAnomalyInOrbit);
            double eclipticLongitude = (meanAnomalyInOrbit + 102.9372 + equationOfCenterVariable + 180) % 360;
            return MathExt.AsinD(MathExt.SinD(eclipticLongitude) * MathExt.SinD(dateTime.MeanObliquity()));
        }

        /// <summary>
        /// Pairs the raw sunrise with the raw sunset so both describe one day. If sunset comes
        /// before sunrise, sunset moves a day later; if that puts it more than 24 hours past
        /// dateTime, both move back a day. SunSet repeats the same steps and returns the other half
        /// of the pair.
        /// </summary>
        public static DateTime SunRise(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime result = dateTime.TempSunrise(geoCoordinate);
            DateTime ntempSunSet = dateTime.TempSunSet(geoCoordinate);
            if (ntempSunSet.Subtract(result).TotalSeconds < 0)
            {
                ntempSunSet = ntempSunSet.AddHours(24);
                // Example: raw sunrise 05:00, raw sunset 04:00 and dateTime 03:00 on the same
                // date. Sunset becomes 04:00 the next day, 25 hours ahead, so the returned sunrise
                // is 05:00 on the previous day.
                if (ntempSunSet.Subtract(dateTime).TotalHours > 24)
                {
                    result = result.AddHours(-24);
                    ntempSunSet = ntempSunSet.AddHours(-24);
                }
            }
            return result;
        }

        /// <summary>
        /// Same pairing as SunRise, returning the adjusted sunset.
        /// </summary>
        public static DateTime SunSet(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            DateTime tempSunrise = dateTime.TempSunrise(geoCoordinate);
            DateTime result = dateTime.TempSunSet(geoCoordinate);
            if (result.Subtract(tempSunrise).TotalSeconds < 0)
            {
                result = result.AddHours(24);
                if (result.Subtract(dateTime).TotalHours > 24)
                {
                    tempSunrise = tempSunrise.AddHours(-24);
                    result = result.AddHours(-24);
                }
            }
            return result;
        }

        /// <summary>
        /// Computes the transit for dateTime's date as SolarNoon does, then the half-day arc omega0
        /// in degrees from latitude and declination. Sunrise is the transit minus omega0/360 of a
        /// day; for example omega0 = 90 puts sunrise 6 hours before the transit.
        /// </summary>
        private static DateTime TempSunrise(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            double julianDatePreviousSolarNoon;
            double julianDateAtSolarNoon = dateTime.ToJulianDate();
            julianDatePreviousSolarNoon = Math.Round(julianDateAtSolarNoon - JD20000101 + (geoCoordinate.Longitude / 360));
            double julianDateOfPreviousSolarNoon = JD20000101 - (geoCoordinate.Longitude / 360) + julianDatePreviousSolarNoon;
            double meanAnomalyInOrbit = (357.5291 + (0.98560028 * (julianDateOfPreviousSolarNoon - 2451545))) % 360;  // M
            double equationOfCenter = 1.9148 * MathExt.SinD(meanAnomalyInOrbit) + 0.02 * MathExt.SinD(2 * meanAnomalyInOrbit) + 0.0003 * MathExt.SinD(3 * meanAnomalyInOrbit);      // C
            double eclipticLongitude = (meanAnomalyInOrbit + 102.9372 + equationOfCenter + 180) % 360; // path of sun, L
            double solarTransit = julianDateOfPreviousSolarNoon + (0.0053 * MathExt.SinD(meanAnomalyInOrbit)) - 0.0069 * MathExt.SinD(2 * eclipticLongitude);    // Jtransit
            // Holds the sine of the declination, not the angle itself; the next line turns it into
            // the declination's cosine.
            double solarDeclination = MathExt.SinD(eclipticLongitude) * MathExt.SinD(dateTime.MeanObliquity());
            double hourAngle = MathExt.CosD(MathExt.AsinD(solarDeclination));
            // The ratio is clamped to [−1, 1] so the arc-cosine is always defined. A ratio below
            // −1 gives omega0 = 180, which puts sunrise 12 hours before the transit and sunset 12
            // hours after. A ratio above 1 gives 0, which puts both at the transit.
            double omega0 = MathExt.ACosD(Math.Max(Math.Min((MathExt.SinD(-0.83) - MathExt.SinD(geoCoordinate.Latitude) * solarDeclination) / (MathExt.CosD(geoCoordinate.Latitude) * hourAngle), 1.0), -1.0));
            // Equals solarTransit + omega0/360, the sunset-side date; the next line mirrors it
            // about the transit to get sunrise.
            double julianDateSunrise = JD20000101 + (omega0 - geoCoordinate.Longitude) / 360 + julianDatePreviousSolarNoon + (0.0053 * MathExt.SinD(meanAnomalyInOrbit) - 0.0069 * MathExt.SinD(2 * eclipticLongitude));
            double result = solarTransit - (julianDateSunrise - solarTransit);
            DateTime resultDateTime = dateTime.Date.AddHours(12 + ((result - julianDateAtSolarNoon) * 24));

            // A single ±24-hour step pulls the result back toward dateTime when it lands more than
            // a day away.
            if (dateTime.Subtract(resultDateTime).TotalHours > 24)
            {
                return resultDateTime.AddHours(24);
            }
            else if (dateTime.Subtract(resultDateTime).TotalHours < -24)
            {
                return resultDateTime.AddHours(-24);
            }
            return resultDateTime;
        }

        /// <summary>
        /// Same steps as TempSunrise, but the transit-plus-omega0/360 date is used directly, giving
        /// the sunset for dateTime's date.
        /// </summary>
        private static DateTime TempSunSet(this DateTime dateTime, GeoCoordinate geoCoordinate)
        {
            double julianDatePreviousSolarNoon;
            double julianDateAtSolarNoon = dateTime.ToJulianDate();
            julianDatePreviousSolarNoon = Math.Round(julianDateAtSolarNoon - JD20000101 + (geoCoordinate.Longitude / 360));
            double julianDateOfPreviousSolarNoon = JD20000101 - (geoCoordinate.Longitude / 360) + julianDatePreviousSolarNoon;
            double meanAnomalyInOrbit = (357.5291 + (0.98560028 * (julianDateOfPreviousSolarNoon - 2451545))) % 360;  // M
            double equationOfCenter = 1.9148 * MathExt.SinD(meanAnomalyInOrbit) + 0.02 * MathExt.SinD(2 * meanAnomalyInOrbit) + 0.0003 * MathExt.SinD(3 * meanAnomalyInOrbit);      // C
            double eclipticLongitude = (meanAnomalyInOrbit + 102.9372 + equationOfCenter + 180) % 360; // path of sun, L
            double solarDeclination = MathExt.SinD(eclipticLongitude) * MathExt.SinD(dateTime.MeanObliquity());
            double hourAngle = MathExt.CosD(MathExt.AsinD(solarDeclination));
            double omega0 = MathExt.ACosD(Math.Max(Math.Min((MathExt.SinD(-0.83) - MathExt.SinD(geoCoordinate.Latitude) * solarDeclination) / (MathExt.CosD(geoCoordinate.Latitude) * hourAngle), 1.0), -1.0));
            double julianDateSunset = JD20000101 + (omega0 - geoCoordinate.Longitude) / 360 + julianDatePreviousSolarNoon + (0.0053 * MathExt.SinD(meanAnomalyInOrbit) - 0.0069 * MathExt.SinD(2 * eclipticLongitude));
            DateTime resultDateTime = dateTime.Date.AddHours(12 + ((julianDateSunset - julianDateAtSolarNoon) * 24));

            if (dateTime.Subtract(resultDateTime).TotalHours > 24)
            {
                return resultDateTime.AddHours(24);
            }
            else if (dateTime.Subtract(resultDateTime).TotalHours < -24)
            {
                return resultDateTime.AddHours(-24);
            }
            return resultDateTime;
        }

        /// <summary>
        /// Whole Julian day number for the Gregorian date; the time of day is ignored. For January
        /// and February a = 1, so they count as months 11 and 12 of the previous year. Example:
        /// 2000-01-01 gives a = 1, y = 6799, m = 10, and 1 + 306 + 2481635 + 1699 − 67 + 16 − 32045
        /// = 2451545.
        /// </summary>
        public static double ToJulianDate(this DateTime dateTime)
        {
            double a = Math.Floor((14 - dateTime.Month) / 12.0);
            double y = dateTime.Year + 4800d - a;
            double m = dateTime.Month + 12 * a - 3;
            return dateTime.Day + Math.Floor((153 * m + 2) / 5d) + 365 * y + Math.Floor(y / 4) - Math.Floor(y / 100) + Math.Floor(y / 400) - 32045;
        }

        /// <summary>
        /// Builds T from the day count relative to 2451545, divided by 3652500; the (Hour − 12)/24
        /// term is added because ToJulianDate ignores the time of day. The sum takes t through T¹
        /// to T¹⁰ and is divided by 3600. At T = 0 the result is 84381.448/3600 ≈ 23.4393, which
        /// SunDec and the sunrise methods pass to SinD as an angle.
        /// </summary>
        public static double MeanObliquity(this DateTime dateTime)
        {
            double T = ((dateTime.ToJulianDate() + (((dateTime.Hour - 12) + (dateTime.Minute / 60) + (dateTime.Second / 3600)) / 24)) - 2451545) / 3652500;
            double result = 84381.448;
            double t = T;
            result -= 4680.93 * t; t *= T;
            result -= 1.55 * t; t *= T;
            result += 1999.25 * t; t *= T;
            result -= 51.38 * t; t *= T;
            result -= 249.67 * t; t *= T;
            result -= 39.05 * t; t *= T;
            result += 7.12 * t; t *= T;
            result += 27.87 * t; t *= T;
            result += 5.79 * t; t *= T;
            result += 2.45 * t;

            return (result / 3600);
        }
    }
}
