/*
 * Messenger payload whose only content is the sender object, assigned once in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class GpsDrivesNav1ChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GpsDrivesNav1ChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
