using System;
using System.Linq;

namespace DorneZa.Utilities
{
    /// <summary>
    /// Trigonometry in degrees and small numeric helpers.
    /// </summary>
    public static class MathExt
    {
        private const double DegreesToRadians = Math.PI / 180.0;
        private const double RadiansToDegrees = 180.0 / Math.PI;

        public static double SinD(double degrees)
        {
            return Math.Sin(degrees * DegreesToRadians);
        }

        public static double CosD(double degrees)
        {
            return Math.Cos(degrees * DegreesToRadians);
        }

        public static double TanD(double degrees)
        {
            return Math.Tan(degrees * DegreesToRadians);
        }

        public static double AsinD(double value)
        {
            return Math.Asin(value) * RadiansToDegrees;
        }

        public static double ACosD(double value)
        {
            return Math.Acos(value) * RadiansToDegrees;
        }

        public static double ATanD(double value)
        {
            return Math.Atan(value) * RadiansToDegrees;
        }

        public static double ATan2D(double y, double x)
        {
            return Math.Atan2(y, x) * RadiansToDegrees;
        }

        public static double Max(params double[] values)
        {
            return values.Max();
        }

        /// <summary>
        /// Clamps the value to the range from min to max. Not an extension method, so that
        /// "using static DorneZa.Utilities.MathExt;" brings it in as a plain name; the extension
        /// form is NumberExtensions.Limit.
        /// </summary>
        public static double Limit(double value, double min, double max)
        {
            return Math.Max(min, Math.Min(max, value));
        }
    }
}
