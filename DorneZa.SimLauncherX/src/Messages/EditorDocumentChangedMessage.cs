using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The editor document has changed.
/// </summary>
public class EditorDocumentChangedMessage : MessageBase
{
    /// <summary>
    /// The editor document has changed.
    /// </summary>
    public EditorDocumentChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
