using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Whatever is selected has been deleted.
/// </summary>
public class SelectionDeletedMessage : MessageBase
{
    /// <summary>
    /// Whatever is selected has been deleted.
    /// </summary>
    public SelectionDeletedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
