/*
 * Messenger payload with the sender and an Action<IntPtr> callback. This class only stores the
 * delegate and never invokes it itself.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class GetMinimumZoomLevelsDialogWindowHandleMessage : MessageBase
    {
        public GetMinimumZoomLevelsDialogWindowHandleMessage(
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
