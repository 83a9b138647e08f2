/*
 * Payload for the MVVM Light messenger that holds only the sender object, fixed at construction
 * and exposed read-only as Source.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class AddAnnotationMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public AddAnnotationMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
