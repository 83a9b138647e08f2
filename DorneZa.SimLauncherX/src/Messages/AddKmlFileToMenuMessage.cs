using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

public class AddKmlFileToMenuMessage : MessageBase
{
    /// <summary>
    /// IsFtx travels with the file name, so receivers can tell FTX files apart from other KML files
    /// without opening them.
    /// </summary>
    public AddKmlFileToMenuMessage(object source, string fileName, bool isFtx)
    {
        Source = source;
        FileName = fileName;
        IsFtx = isFtx;
    }

    /// <summary>
    /// View model sending the message
    /// </summary>
    public object Source { get; private set; }

    /// <summary>
    /// Name of the file that has to be displayed.
    /// </summary>
    public string FileName { get; private set; }

    /// <summary>
    /// True if the file is in FTX format.
    /// </summary>
    public bool IsFtx { get; private set; }
}
