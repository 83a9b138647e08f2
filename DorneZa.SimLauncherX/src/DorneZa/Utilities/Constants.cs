namespace DorneZa.Utilities
{
    public static class Constants
    {
        /// <summary>
        /// Metres in one nautical mile.
        /// </summary>
        public const double NMILE_TO_METER = 1852.0;
    }
}
