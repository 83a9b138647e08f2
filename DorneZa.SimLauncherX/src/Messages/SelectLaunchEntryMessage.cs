/*
 * Pairs the sender with one LaunchEntry reference. Both are stored unchecked, so a null entry
 * passes through to receivers unchanged.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

public class SelectLaunchEntryMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public SelectLaunchEntryMessage(object source, LaunchEntry launchEntry)
    {
        Source = source;
        LaunchEntry = launchEntry;
    }

    public object Source { get; private set; }
    public LaunchEntry LaunchEntry { get; private set; }
}
