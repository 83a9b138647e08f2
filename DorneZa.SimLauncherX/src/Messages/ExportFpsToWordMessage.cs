/*
 * Payload that holds only its sender, which receivers can read from Source but cannot change.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class ExportFpsToWordMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ExportFpsToWordMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
