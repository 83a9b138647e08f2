/*
 * Carries the sender and a string in Message. Both are stored unchanged and are read-only after
 * construction.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class SendStringToServerMessage : MessageBase
{
    public SendStringToServerMessage(object source, string message)
    {
        Source = source;
        Message = message;
    }

    public object Source { get; private set; }
    public string Message { get; private set; }
}
