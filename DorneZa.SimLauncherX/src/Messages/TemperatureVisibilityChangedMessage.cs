/*
 * Carries the sender and an int VisibleLayer. The value is stored without any range check, so
 * receivers see exactly what the sender passed, including negatives.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class TemperatureVisibilityChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public TemperatureVisibilityChangedMessage(object source, int visibleLayer)
    {
        Source = source;
        VisibleLayer = visibleLayer;
    }

    public object Source { get; private set; }

    public int VisibleLayer { get; private set; }
}
