using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Save the launch entries.
/// </summary>
public class SaveLaunchEntriesMessage : MessageBase
{
    /// <summary>
    /// Save the launch entries.
    /// </summary>
    public SaveLaunchEntriesMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
