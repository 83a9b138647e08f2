using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Defines various values for the SimWindowMode setting
    /// </summary>
    public enum SimWindowModes
    {
        /// <summary>
        /// DoNotReset is declared first but has the value three; the others are zero to two.
        /// </summary>
        [Description("Do not reset")]
        DoNotReset = 3,
        [Description("Windowed")]
        Windowed = 0,
        [Description("Windowed & maximized")]
        WindowedMaximized = 2,
        [Description("Full screen")]
        FullScreen = 1
    }
}
