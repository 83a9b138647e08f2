/*
 * Payload carrying only its sender, with no data beyond the read-only Source property.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FtxAirportsSetMessage : MessageBase
{
    /// <summary>
    /// Constructor.
    /// </summary>
    public FtxAirportsSetMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
