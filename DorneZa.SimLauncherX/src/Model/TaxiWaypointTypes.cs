/*
 * Taxi point kinds with explicit codes that skip 3; zero is unnamed.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum TaxiWaypointTypes
    {
        Normal = 1,
        HoldShort = 2,
        IlsHoldShort = 4,
        HoldShortNoDraw = 5,
        IlsHoldShortNoDraw = 6
    }
}
