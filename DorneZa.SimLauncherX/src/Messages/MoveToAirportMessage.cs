/*
 * Messenger payload with the sender and an Airport. Both are set once by the constructor and are
 * read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class MoveToAirportMessage : MessageBase
    {
        public MoveToAirportMessage(object source, Airport airport)
        {
            this.Source = source;
            this.Airport = airport;
        }

        public object Source { get; private set; }

        public Airport Airport { get; private set; }
    }
}
