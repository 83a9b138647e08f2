namespace DorneZa.Utilities
{
    public static class NumberExtensions
    {
        /// <summary>
        /// Clamps the value to the range from min to max (see MathExt.Limit).
        /// </summary>
        public static double Limit(this double value, double min, double max)
        {
            return MathExt.Limit(value, min, max);
        }

        /// <summary>
        /// True when the value lies between min and max, both included; never when min exceeds max.
        /// </summary>
        public static bool IsInRange(this int value, int min, int max)
        {
            return value >= min && value <= max;
        }
    }
}
