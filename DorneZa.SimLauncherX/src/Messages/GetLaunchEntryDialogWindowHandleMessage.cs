using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages;

/// <summary>
/// Get the window handle of the Launch Entry dialog.
/// </summary>
internal class GetLaunchEntryDialogWindowHandleMessage
{
    /// <summary>
    /// Get the window handle of the Launch Entry dialog.
    /// </summary>
    public GetLaunchEntryDialogWindowHandleMessage(object source, Action<IntPtr> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<IntPtr> Action { get; private set; }
}
