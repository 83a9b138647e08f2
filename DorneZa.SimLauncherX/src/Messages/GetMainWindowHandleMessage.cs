/*
 * Messenger payload carrying the sender and a callback that takes a window handle as IntPtr. The
 * constructor stores the delegate without a null check and does not invoke it.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class GetMainWindowHandleMessage : MessageBase
    {
        public GetMainWindowHandleMessage(
            object source,
            Action<IntPtr>
                action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<IntPtr> Action { get; private set; }
    }
}
