using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Show only the instruments in the tab header.
/// </summary>
public class InstrumentsOnlyMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public InstrumentsOnlyMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
