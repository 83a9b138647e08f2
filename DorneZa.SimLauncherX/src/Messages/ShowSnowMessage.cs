/*
 * Carries the sender and a Show flag. The private setters keep both values fixed once the message
 * is built.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class ShowSnowMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ShowSnowMessage(object source, bool show)
    {
        Source = source;
        Show = show;
    }

    public object Source { get; private set; }

    public bool Show { get; private set; }
}
