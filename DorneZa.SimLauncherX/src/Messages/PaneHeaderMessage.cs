using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The title of a pane has been updated. Provide the new title.
/// </summary>
public class PaneHeaderMessage : MessageBase
{
    /// <summary>
    /// The title of a pane has been updated. Provide the new title.
    /// </summary>
    public PaneHeaderMessage(object source, PaneTypes paneType, string title)
    {
        Source = source;
        PaneType = paneType;
        Title = title;
    }

    public object Source { get; private set; }
    public PaneTypes PaneType { get; private set; }
    public string Title { get; private set; }
}
