/*
 * Messenger payload with the sender and an ILocation. Because it is typed by interface, any
 * implementing location can be sent.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SetAsDepartureLocationMessage : MessageBase
    {
        public SetAsDepartureLocationMessage(object source, ILocation location)
        {
            this.Source = source;
            this.Location = location;
        }

        public object Source { get; private set; }

        public ILocation Location { get; private set; }
    }
}
