using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Clear all airport filters.
/// </summary>
public class ClearAirportFiltersMessage : MessageBase
{
    /// <summary>
    /// Clear all airport filters.
    /// </summary>
    public ClearAirportFiltersMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
