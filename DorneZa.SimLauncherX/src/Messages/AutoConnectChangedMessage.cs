/*
 * Messenger payload carrying nothing but its sender, which is stored once in the read-only Source
 * property.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class AutoConnectChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public AutoConnectChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
