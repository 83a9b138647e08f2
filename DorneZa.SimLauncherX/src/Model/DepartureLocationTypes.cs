/*
 * Departure location kinds with fixed codes 0 to 2; Parking is the default.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum DepartureLocationTypes
    {
        Parking = 0,
        Runway = 1,
        ActiveRunway = 2
    }
}
