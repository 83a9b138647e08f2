/*
 * Messenger payload with the sender and a callback that takes a double. The class stores the
 * delegate and never calls it.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestRangeRingRangeMessage : MessageBase
    {
        public RequestRangeRingRangeMessage(object source, Action<double> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<double> Action { get; private set; }
    }
}
