using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Delete a World Camera.
/// </summary>
public class DeleteWorldCameraMessage : MessageBase
{
    /// <summary>
    /// Delete a World Camera.
    /// </summary>
    public DeleteWorldCameraMessage(object source, WorldCamera camera)
    {
        Source = source;
        Camera = camera;
    }

    public object Source { get; private set; }
    public WorldCamera Camera { get; private set; }
}
