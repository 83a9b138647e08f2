using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Turn pause on or off while we are busy
/// </summary>
public class BusyPauseMessage : MessageBase
{
    /// <summary>
    /// Turn pause on or off while we are busy
    /// </summary>
    public BusyPauseMessage(object source, bool pauseOn)
    {
        Source = source;
        PauseOn = pauseOn;
    }

    public object Source { get; private set; }
    public bool PauseOn { get; private set; }
}
