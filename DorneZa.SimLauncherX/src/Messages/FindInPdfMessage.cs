/*
 * Carries only the sender object, stored once and read-only through Source.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FindInPdfMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FindInPdfMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
