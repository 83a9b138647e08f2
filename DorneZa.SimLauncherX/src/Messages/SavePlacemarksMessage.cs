using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Save the Placemarks.
/// </summary>
public class SavePlacemarksMessage : MessageBase
{
    /// <summary>
    /// Save the Placemarks.
    /// </summary>
    public SavePlacemarksMessage(object source)
    {
        Source = source;
    }

    public object Source { get; private set; }
}
