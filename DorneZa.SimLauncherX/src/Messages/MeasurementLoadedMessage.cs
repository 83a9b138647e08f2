/*
 * Carries only the sender, which the constructor stores and the private setter keeps fixed.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class MeasurementLoadedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public MeasurementLoadedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
