/*
 * Inner is 0 and Outer is 2 here, while MarkerBeaconStates numbers Outer 1 and Inner 3, so a raw
 * cast between them mismatches.
 */
using System.ComponentModel;

namespace DorneZa.SimLauncherX.Model
{
    public enum MarkerTypes
    {
        [Description("Inner marker")]
        Inner = 0,
        [Description("Middle marker")]
        Middle = 1,
        [Description("Outer marker")]
        Outer = 2,
        [Description("Back course marker")]
        Backcourse = 3
    }
}
