using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// A particular flight plan has been changed.
/// </summary>
public class FlightPlanModifiedMessage : MessageBase
{
    /// <summary>
    /// A particular flight plan has been changed.
    /// </summary>
    public FlightPlanModifiedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
