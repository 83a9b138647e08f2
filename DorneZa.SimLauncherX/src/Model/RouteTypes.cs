/*
 * Route planning choices with display labels; Direct, labelled as GPS, is zero and the default.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum RouteTypes
    {
        [Description("Direct (GPS)")]
        Direct,
        [Description("VOR to VOR")]
        VOR,
        [Description("Low altitude airways")]
        LowAlt,
        [Description("High altitude airways")]
        HighAlt
    }
}
