/*
 * Event identifiers are uint values numbered from zero in declaration order.
 */
namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Simulator Event Identifiers
    /// </summary>
    public enum SYSTEMEVENTS : uint
    {
        /// <summary>
        /// Reordering members renumbers every later identifier.
        /// </summary>
        SIM_RUNNING = 0,
        AI_ADDED,
        AI_REMOVED,
        ONE_SEC,
        FOUR_SECS,
        SIX_HZ,
        PAUSE,
        PAUSED,
        UNPAUSED,
        PAUSE_FRAME,
        FRAME,
        FLIGHTLOADED,
        FLIGHTSAVED
    }
}
