/*
 * Payload that holds only its sender, stored once and read-only through Source.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class PrintFpsMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public PrintFpsMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
