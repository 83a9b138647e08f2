/*
 * Messenger payload with the sender and an Airport. Both are fixed at construction and are not
 * checked for null.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SetDestinationAirportMessage : MessageBase
    {
        public SetDestinationAirportMessage(object source, Airport airport)
        {
            this.Source = source;
            this.Airport = airport;
        }

        public object Source { get; private set; }

        public Airport Airport { get; private set; }
    }
}
