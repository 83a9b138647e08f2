using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Get the window handle of the WorldCameraDialogView.
/// </summary>
public class GetWorldCameraDialogViewWindowHandleMessage : MessageBase
{
    /// <summary>
    /// Get the window handle of the WorldCameraDialogView.
    /// </summary>
    public GetWorldCameraDialogViewWindowHandleMessage(object source, Action<IntPtr> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<IntPtr> Action { get; private set; }
}
