using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The publisher of the scenery.cfg file has been changed or introduced.
/// </summary>
public class PublisherChangedMessage : MessageBase
{
    /// <summary>
    /// The publisher of the scenery.cfg file has been changed or introduced.
    /// </summary>
    public PublisherChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
