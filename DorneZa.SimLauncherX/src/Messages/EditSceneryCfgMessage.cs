/*
 * Messenger payload with no data besides the sender object, which is held read-only in Source.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class EditSceneryCfgMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public EditSceneryCfgMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
