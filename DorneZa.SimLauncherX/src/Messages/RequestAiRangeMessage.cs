/*
 * Messenger payload with the sender and a callback that takes a uint. The class only stores the
 * delegate and never calls it.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestAiRangeMessage : MessageBase
    {
        public RequestAiRangeMessage(object source, Action<uint> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<uint> Action { get; private set; }
    }
}
