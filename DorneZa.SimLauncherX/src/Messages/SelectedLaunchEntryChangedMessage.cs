using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The selected launch entry has changed.
/// </summary>
public class SelectedLaunchEntryChangedMessage : MessageBase
{
    /// <summary>
    /// The selected launch entry has changed.
    /// </summary>
    public SelectedLaunchEntryChangedMessage(object source, LaunchEntry selectedLaunchEntry)
    {
        Source = source;
        SelectedLaunchEntry = selectedLaunchEntry;
    }

    public object Source { get; private set; }
    public LaunchEntry SelectedLaunchEntry { get; private set; }
}
