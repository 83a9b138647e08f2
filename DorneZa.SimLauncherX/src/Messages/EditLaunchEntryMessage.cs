using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Edit a specific simulator from the launch panel.
/// </summary>
public class EditLaunchEntryMessage : MessageBase
{
    /// <summary>
    /// Edit a specific simulator from the launch panel.
    /// </summary>
    public EditLaunchEntryMessage(object source, LaunchEntry launchEntry)
    {
        Source = source;
        LaunchEntry = launchEntry;
    }

    public object Source { get; private set; }
    public LaunchEntry LaunchEntry { get; private set; }
}
