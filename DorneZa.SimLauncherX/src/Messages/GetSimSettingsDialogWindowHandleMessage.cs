/*
 * Messenger payload with the sender and a callback that accepts an IntPtr window handle. The
 * delegate is kept as given.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class GetSimSettingsDialogWindowHandleMessage : MessageBase
    {
        public GetSimSettingsDialogWindowHandleMessage(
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
