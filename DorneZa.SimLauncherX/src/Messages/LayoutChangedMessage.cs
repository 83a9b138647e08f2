using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Reset layout message.
/// </summary>
public class LayoutChangedMessage : MessageBase
{
    /// <summary>
    /// Reset layout message.
    /// </summary>
    public LayoutChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
