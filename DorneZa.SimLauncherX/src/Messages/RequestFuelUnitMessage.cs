/*
 * Messenger payload with the sender and a callback that takes a FuelUnits value. This class stores
 * the delegate but never invokes it.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;
using System;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestFuelUnitMessage : MessageBase
    {
        public RequestFuelUnitMessage(object source, Action<FuelUnits> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<FuelUnits> Action { get; private set; }
    }
}
