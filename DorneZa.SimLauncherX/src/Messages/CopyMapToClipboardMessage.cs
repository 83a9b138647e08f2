using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Copy the map to the clipboard.
/// </summary>
public class CopyMapToClipboardMessage : MessageBase
{
    /// <summary>
    /// Copy the map to the clipboard.
    /// </summary>
    public CopyMapToClipboardMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
