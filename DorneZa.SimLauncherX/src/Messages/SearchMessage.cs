/*
 * Carries only the sender reference, which is set in the constructor and cannot be reassigned.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class SearchMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public SearchMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
