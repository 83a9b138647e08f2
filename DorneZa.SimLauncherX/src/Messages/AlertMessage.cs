/*
 * Carries the sender and a message string over the messenger. Both are stored unchecked in the
 * constructor and can be read but not set afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class AlertMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public AlertMessage(object source, string message)
    {
        Source = source;
        Message = message;
    }

    public object Source { get; private set; }
    public string Message { get; private set; }
}
