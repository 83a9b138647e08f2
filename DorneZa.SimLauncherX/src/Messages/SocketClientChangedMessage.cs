/*
 * Hands an AsynchronousSocketClient reference to receivers along with the sender. The client is
 * passed by reference, not copied, and may be null since nothing checks it.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages;

public class SocketClientChangedMessage : MessageBase
{
    public SocketClientChangedMessage(object source, AsynchronousSocketClient client)
    {
        Source = source;
        Client = client;
    }

    public object Source { get; private set; }
    public AsynchronousSocketClient Client { get; private set; }
}
