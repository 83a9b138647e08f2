/*
 * Messenger payload with only the sender object, kept read-only in Source after construction.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class SceneryCfgChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public SceneryCfgChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
