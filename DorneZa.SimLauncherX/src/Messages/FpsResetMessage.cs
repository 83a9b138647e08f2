/*
 * Messenger payload holding just the sender, fixed at construction in Source.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FpsResetMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FpsResetMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
