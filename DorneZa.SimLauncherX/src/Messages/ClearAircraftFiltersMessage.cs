using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Clear all aircraft filters.
/// </summary>
public class ClearAircraftFiltersMessage : MessageBase
{
    /// <summary>
    /// Clear all aircraft filters.
    /// </summary>
    public ClearAircraftFiltersMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
