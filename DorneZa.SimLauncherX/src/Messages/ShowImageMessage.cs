using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Show a particular image in the image viewer pane.
/// </summary>
public class ShowImageMessage : MessageBase
{
    /// <summary>
    /// Show a particular image in the image viewer pane.
    /// </summary>
    public ShowImageMessage(object source, string fileName)
    {
        Source = source;
        FileName = fileName;
    }

    public object Source { get; private set; }
    public string FileName { get; private set; }
}
