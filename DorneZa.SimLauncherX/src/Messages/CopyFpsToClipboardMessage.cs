using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Copy the FPS Pane to the clipboard.
/// </summary>
public class CopyFpsToClipboardMessage : MessageBase
{
    /// <summary>
    /// Copy the FPS Pane to the clipboard.
    /// </summary>
    public CopyFpsToClipboardMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
