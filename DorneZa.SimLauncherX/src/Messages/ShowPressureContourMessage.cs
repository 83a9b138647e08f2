/*
 * Holds the sender and a Show flag. Both are stored as passed and are readable but not settable
 * afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class ShowPressureContourMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ShowPressureContourMessage(object source, bool show)
    {
        Source = source;
        Show = show;
    }

    public object Source { get; private set; }
    public bool Show { get; private set; }
}
