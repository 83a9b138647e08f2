/*
 * Messenger payload with the sender and a callback that takes a WeightUnits value. The class
 * stores the callback but never calls it.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using System;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestWeightUnitMessage : MessageBase
    {
        public RequestWeightUnitMessage(object source, Action<WeightUnits> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<WeightUnits> Action { get; private set; }
    }
}
