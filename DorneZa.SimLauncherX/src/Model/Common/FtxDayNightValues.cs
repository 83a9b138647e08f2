using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Defines various values for the FtxDayNight setting
    /// </summary>
    public enum FtxDayNightValues
    {
        /// <summary>
        /// Implicit values from zero; DoNotChange is zero and is the default.
        /// </summary>
        [Description("Do not change")]
        DoNotChange,
        [Description("Day")]
        Day, 
        [Description("Night")]
        Night, 
        [Description("Auto")] 
        Auto
    }
}
