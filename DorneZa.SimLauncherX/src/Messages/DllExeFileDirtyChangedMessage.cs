using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// The dirty state of the dllExe file has changed.
/// </summary>
public class DllExeFileDirtyChangedMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public DllExeFileDirtyChangedMessage(object source, bool isDirty)
    {
        Source = source;
        IsDirty = isDirty;
    }

    public object Source { get; private set; }
    public bool IsDirty { get; private set; }
}
