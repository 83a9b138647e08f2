/*
 * Carries the sender and an Entered flag. The same message type signals both true and false, so
 * receivers must read the flag rather than react to arrival alone.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class FpsTrailMouseEnteredMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public FpsTrailMouseEnteredMessage(object source, bool entered)
    {
        Source = source;
        Entered = entered;
    }

    public object Source { get; private set; }
    public bool Entered { get; private set; }
}
