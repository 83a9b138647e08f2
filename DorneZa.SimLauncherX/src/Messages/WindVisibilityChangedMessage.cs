/*
 * Pairs the sender with an int VisibleLayer. The integer is kept as passed, and no range or sign
 * check is done here.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class WindVisibilityChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public WindVisibilityChangedMessage(object source, int visibleLayer)
    {
        Source = source;
        VisibleLayer = visibleLayer;
    }

    public object Source { get; private set; }

    public int VisibleLayer { get; private set; }
}
