using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The dirty state of the scenery.cfg file has changed.
/// </summary>
public class SceneryCfgDirtyChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public SceneryCfgDirtyChangedMessage(object source, bool isDirty)
    {
        Source = source;
        IsDirty = isDirty;
    }

    public object Source { get; private set; }
    public bool IsDirty { get; private set; }
}
