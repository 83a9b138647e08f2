using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Get the window handle of the FPS window.
/// </summary>
public class GetFpsWindowHandleMessage : MessageBase
{
    /// <summary>
    /// Get the window handle of the FPS window.
    /// </summary>
    public GetFpsWindowHandleMessage(object source, Action<IntPtr> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<IntPtr> Action { get; private set; }
}
