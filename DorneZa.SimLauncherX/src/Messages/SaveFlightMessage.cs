using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Save the flight plan screen.
/// </summary>
public class SaveFlightMessage : MessageBase
{
    /// <summary>
    /// Save the flight plan screen.
    /// </summary>
    public SaveFlightMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
