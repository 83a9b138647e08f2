using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Remove a specific simulator from the launch panel.
/// </summary>
public class DeleteLaunchEntryMessage : MessageBase
{
    /// <summary>
    /// Remove a specific simulator from the launch panel.
    /// </summary>
    public DeleteLaunchEntryMessage(object source, LaunchEntry launchEntry)
    {
        Source = source;
        LaunchEntry = launchEntry;
    }

    public object Source { get; private set; }
    public LaunchEntry LaunchEntry { get; private set; }
}
