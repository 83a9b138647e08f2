using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Show only the COMM stacks in the radio tab header.
/// </summary>
public class RadioStackOnlyMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public RadioStackOnlyMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
