using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Get the window handle of the dllExe window.
/// </summary>
public class GetDllExeWindowHandleMessage : MessageBase
{
    /// <summary>
    /// Get the window handle of the dllExe window.
    /// </summary>
    public GetDllExeWindowHandleMessage(object source, Action<IntPtr> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<IntPtr> Action { get; private set; }
}
