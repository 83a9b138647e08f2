/*
 * Holds just the sender reference, fixed in the constructor and exposed without a public setter.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class ExportFpsToPdfMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ExportFpsToPdfMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
