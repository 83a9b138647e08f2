using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Edit a placemark.
/// </summary>
public class EditPlacemarkMessage : MessageBase
{
    /// <summary>
    /// Edit a placemark.
    /// </summary>
    public EditPlacemarkMessage(object source, Placemark placemark)
    {
        Source = source;
        Placemark = placemark;
    }

    public object Source { get; private set; }
    public Placemark Placemark { get; private set; }
}
