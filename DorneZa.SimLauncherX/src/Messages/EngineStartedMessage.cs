using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The engines have started or stopped.
/// </summary>
public class EngineStartedMessage : MessageBase
{
    /// <summary>
    /// The engines have started or stopped.
    /// </summary>
    public EngineStartedMessage(object source, bool start)
    {
        Source = source;
        Start = start;
    }

    public object Source { get; private set; }
    public bool Start { get; private set; }
}
