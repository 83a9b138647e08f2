using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The prioriries of the layers have changed in the scenery.cfg file.
/// </summary>
public class PrioritiesChangedMessage : MessageBase
{
    /// <summary>
    /// The prioriries of the layers have changed in the scenery.cfg file.
    /// </summary>
    public PrioritiesChangedMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
