/*
 * Messenger payload with the sender and an Action<bool> callback, held unchanged. Nothing here
 * invokes or checks it.
 */
using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestSystemsControlFlightMessage : MessageBase
    {
        public RequestSystemsControlFlightMessage(object source, Action<bool> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<bool> Action { get; private set; }
    }
}
