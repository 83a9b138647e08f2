using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Delete a placemark.
/// </summary>
public class DeletePlacemarkMessage : MessageBase
{
    /// <summary>
    /// Delete a placemark.
    /// </summary>
    public DeletePlacemarkMessage(object source, Placemark placemark)
    {
        Source = source;
        Placemark = placemark;
    }

    public object Source { get; private set; }
    public Placemark Placemark { get; private set; }
}
