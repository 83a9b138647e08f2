/*
 * Holds only the sending object. Receivers get no location data from it, only the Source
 * reference.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class LocationChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public LocationChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
