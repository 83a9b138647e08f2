using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Delete all entries in the launch panel.
/// </summary>
public class DeleteAllLaunchEntriesMessage : MessageBase
{
    /// <summary>
    /// Delete all entries in the launch panel.
    /// </summary>
    public DeleteAllLaunchEntriesMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
