/*
 * Messenger payload with the sender and a callback that takes an AircraftVariation. The delegate
 * is stored unchanged and is never invoked here.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;
using System;

namespace DorneZa.SimLauncherX.Messages
{
    public class RequestUserAircraftVariationMessage : MessageBase
    {
        public RequestUserAircraftVariationMessage(object source, Action<AircraftVariation> action)
        {
            this.Source = source;
            this.Action = action;
        }

        public object Source { get; private set; }

        public Action<AircraftVariation> Action { get; private set; }
    }
}
