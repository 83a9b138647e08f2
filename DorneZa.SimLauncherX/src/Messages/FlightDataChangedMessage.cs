using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Altitude, aircraft data, payload and/or fuel has changed.
/// </summary>
public class FlightDataChangedMessage : MessageBase
{
    /// <summary>
    /// Altitude, aircraft data, payload and/or fuel has changed.
    /// </summary>
    public FlightDataChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
