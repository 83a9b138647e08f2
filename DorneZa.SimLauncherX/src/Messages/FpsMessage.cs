using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Start or stop the FPS Meter.
/// </summary>
public class FpsMessage : MessageBase
{
    /// <summary>
    /// Start or stop the FPS Meter.
    /// </summary>
    public FpsMessage(object source, bool start)
    {
        Source = source;
        Start = start;
    }

    public object Source { get; private set; }
    public bool Start { get; private set; }
}
