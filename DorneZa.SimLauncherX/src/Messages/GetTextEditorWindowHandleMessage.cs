/*
 * The sender supplies an Action taking an IntPtr, so a receiver can hand an IntPtr back to the
 * requester through that callback without holding a direct reference to it.
 */
using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages;

public class GetTextEditorWindowHandleMessage : MessageBase
{
    /// <summary>
    /// Constructor
    /// </summary>
    public GetTextEditorWindowHandleMessage(object source, Action<IntPtr> action)
    {
        Source = source;
        Action = action;
    }

    public object Source { get; private set; }
    public Action<IntPtr> Action { get; private set; }
}
