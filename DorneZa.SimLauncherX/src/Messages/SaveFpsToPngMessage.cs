using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Save the FPS Pane as a PNG file.
/// </summary>
public class SaveFpsToPngMessage : MessageBase
{
    /// <summary>
    /// Save the FPS Pane as a PNG file.
    /// </summary>
    public SaveFpsToPngMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
