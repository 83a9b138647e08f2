/*
 * Messenger payload carrying only the sender object, assigned once and read-only in Source.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class WeatherUpdatedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public WeatherUpdatedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
