/*
 * Messenger payload with the sender and a callback that takes a Telerik RadMap. The delegate is
 * stored unchanged and is not invoked here.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestMapMessage : MessageBase
    {
        public RequestMapMessage(object source, Action<RadMap> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<RadMap> Action { get; private set; }
    }
}
