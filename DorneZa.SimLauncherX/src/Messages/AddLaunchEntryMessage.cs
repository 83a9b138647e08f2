using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Add a launch entry.
/// </summary>
public class AddLaunchEntryMessage : MessageBase
{
    /// <summary>
    /// Add a launch entry.
    /// </summary>
    public AddLaunchEntryMessage(object source, LaunchEntry entry)
    {
        Source = source;
        Entry = entry;
    }

    public object Source { get; private set; }
    public LaunchEntry Entry { get; private set; }
}
