/*
 * Messenger payload with the sender and a callback that takes a bool. The delegate is stored as
 * given and is not invoked here.
 */
using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestCalculateFuelMessage : MessageBase
    {
        public RequestCalculateFuelMessage(object source, Action<bool> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<bool> Action { get; private set; }
    }
}
