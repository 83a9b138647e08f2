/*
 * Holds only the sending object. The constructor assigns it, and nothing else can reassign it.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FlightTitleChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FlightTitleChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
