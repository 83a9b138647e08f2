using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using System.Collections.ObjectModel;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The set of simulators to be launched has changed.
/// </summary>
public class LaunchEntriesChangedMessage : MessageBase
{
    /// <summary>
    /// The set of simulators to be launched has changed.
    /// </summary>
    public LaunchEntriesChangedMessage(object source, ObservableCollection<LaunchEntry> entries)
    {
        Source = source;
        Entries = entries;
    }

    public object Source { get; private set; }
    public ObservableCollection<LaunchEntry> Entries { get; private set; }
}
