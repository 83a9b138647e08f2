/*
 * Payload with no fields beyond the sender, which the constructor stores without any null check.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FlightPlanTitleChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FlightPlanTitleChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
