/*
 * Messenger payload with the sender and a bool callback. This class stores the delegate without a
 * null check and never invokes it.
 */
using GalaSoft.MvvmLight.Messaging;
using System;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestPositionControlsFlightMessage : MessageBase
    {
        public RequestPositionControlsFlightMessage(object source, Action<bool> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<bool> Action { get; private set; }
    }
}
