/*
 * Start location kinds numbered 1 to 3; zero, the default, has no name.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum StartTypes
    {
        Runway = 1,
        Water = 2,
        Helipad = 3
    }
}
