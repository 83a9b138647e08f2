/*
 * Messenger payload with the sender and an Airport. The Airport is stored by reference and set
 * only in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SetDepartureAirportMessage : MessageBase
    {
        public SetDepartureAirportMessage(object source, Airport airport)
        {
            this.Source = source;
            this.Airport = airport;
        }

        public object Source { get; private set; }

        public Airport Airport { get; private set; }
    }
}
