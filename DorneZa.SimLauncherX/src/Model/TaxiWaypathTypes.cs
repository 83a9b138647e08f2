/*
 * Taxi path kinds coded 1 to 6; zero, the default, has no name.
 */
namespace DorneZa.SimLauncherX.Model
{
    public enum TaxiWaypathTypes
    {
        Taxi = 1,
        Runway = 2,
        Parking = 3,
        Path = 4,
        Closed = 5,
        Vehicle = 6
    }
}
