/*
 * Messenger payload reporting a Flight and its dirty flag together with the sender. The
 * constructor sets the properties in reverse order, which changes nothing since each is a plain
 * assignment.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class FlightIsDirtyChangedMessage : MessageBase
    {
        public FlightIsDirtyChangedMessage(object source, Flight flight, bool isDirty)
        {
            this.IsDirty = isDirty;
            this.Flight = flight;
            this.Source = source;
        }

        public object Source { get; private set; }

        public Flight Flight { get; private set; }

        public bool IsDirty { get; private set; }
    }
}
