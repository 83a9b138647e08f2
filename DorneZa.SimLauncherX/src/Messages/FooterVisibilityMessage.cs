using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Show or hide the footer of the main screen including the engine control button.
/// </summary>
public class FooterVisibilityMessage : MessageBase
{
    /// <summary>
    /// Show or hide the footer of the main screen including the engine control button.
    /// </summary>
    public FooterVisibilityMessage(object source, bool show)
    {
        Source = source;
        Show = show;
    }

    public object Source { get; private set; }
    public bool Show { get; private set; }
}
