/*
 * Messenger payload with no data beyond the sender reference, fixed at construction time.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class PublishersChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public PublishersChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
