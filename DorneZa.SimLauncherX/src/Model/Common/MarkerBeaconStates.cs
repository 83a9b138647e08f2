/*
 * Marker beacon states numbered 0 to 3; None, at zero, is the default.
 */
namespace DorneZa.SimLauncherX.Model.Common
{
    public enum MarkerBeaconStates
    {
        None = 0,
        Outer = 1,
        Middle = 2,
        Inner = 3
    }
}
