/*
 * Carries only the sending object, assigned in the constructor and never reassigned.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class ReloadPdfMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public ReloadPdfMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
