/*
 * Beacon power classes whose Description gives the wattage band; they are numbered from zero, so
 * CompassPoint is the default.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum NdbTypes
    {
        [Description("Compass locator: < 25 Watts")]
        CompassPoint,
        [Description("Medium power: < 50 Watts")]
        MH,
        [Description("High power: < 2000 Watts")]
        H,
        [Description("Very high power: >= 2000 Watts")]
        HH
    }
}
