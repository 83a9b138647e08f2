/*
 * Passed to LoadDatabaseAsync as recreate; None is the zero default.
 */
namespace DorneZa.SimLauncherX.Model.Common
{
    public enum DatabaseRebuild
    {
        None,
        AircraftOnly,
        All
    }
}
