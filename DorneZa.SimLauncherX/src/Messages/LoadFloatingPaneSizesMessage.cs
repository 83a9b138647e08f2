using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Asks for the saved sizes of the floating panes to be loaded.
/// </summary>
public class LoadFloatingPaneSizesMessage : MessageBase
{
    /// <summary>
    /// Asks for the saved sizes of the floating panes to be loaded.
    /// </summary>
    public LoadFloatingPaneSizesMessage(object source, bool load)
    {
        Source = source;
        Load = load;
    }

    public object Source { get; private set; }
    public bool Load { get; private set; }
}
