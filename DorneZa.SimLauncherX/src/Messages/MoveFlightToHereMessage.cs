/*
 * Carries the sender and a GeoLocation from DorneZa.Utilities. The location is stored as passed,
 * without validation, and is exposed read-only alongside Source.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Messages;

public class MoveFlightToHereMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public MoveFlightToHereMessage(object source, GeoLocation location)
    {
        Source = source;
        Location = location;
    }

    public object Source { get; private set; }
    public GeoLocation Location { get; private set; }
}
