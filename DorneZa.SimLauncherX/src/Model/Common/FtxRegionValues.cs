using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Defines various values for the FtxRegion setting
    /// </summary>
    public enum FtxRegionValues
    {
        /// <summary>
        /// None is zero, so DoNotChange is one; None has no description and shows as its name.
        /// </summary>
        None, 
        [Description("Do not change")]
        DoNotChange,
        Europe,
        Global,
        [Description("North America"), ]
        NorthAmerica,
        Oceania,
        Other
    }
}
