using GalaSoft.MvvmLight.Messaging;
using DorneZa.Utilities;

namespace DorneZa.SimLauncherX.Messages;

public class AddEzDokWorldCameraMessage : MessageBase
{
    /// <summary>
    /// Source and Location can be set only here, so the location the receiver gets is the one given
    /// at construction.
    /// </summary>
    public AddEzDokWorldCameraMessage(object source, GeoLocation location)
    {
        Source = source;
        Location = location;
    }

    /// <summary>
    /// View model sending the message
    /// </summary>
    public object Source { get; private set; }

    /// <summary>
    /// The location of the EzDok World Camera that has to be added.
    /// </summary>
    public GeoLocation Location { get; private set; }
}
