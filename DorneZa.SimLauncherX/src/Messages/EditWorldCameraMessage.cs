using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Edit a World Camera.
/// </summary>
public class EditWorldCameraMessage : MessageBase
{
    /// <summary>
    /// Edit a World Camera.
    /// </summary>
    public EditWorldCameraMessage(object source, WorldCamera camera)
    {
        Source = source;
        Camera = camera;
    }

    public object Source { get; private set; }
    public WorldCamera Camera { get; private set; }
}
