using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Show the ribbon again after it was hidden with SHIFT+ESC.
/// </summary>
public class ShowRibbonMessage : MessageBase
{
    /// <summary>
    /// Show the ribbon again after it was hidden with SHIFT+ESC.
    /// </summary>
    public ShowRibbonMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
