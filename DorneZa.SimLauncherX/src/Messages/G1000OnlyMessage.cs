using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Show only the G1000 ribbon tab.
/// </summary>
public class G1000OnlyMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public G1000OnlyMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
