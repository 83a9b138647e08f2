/*
 * Messenger payload with the sender and an object to add. ObjectToAdd is typed object, so any
 * value, null included, passes unchecked.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class AddToFlightPlanMessage : MessageBase
    {
        public AddToFlightPlanMessage(object source, object objectToAdd)
        {
            this.Source = source;
            this.ObjectToAdd = objectToAdd;
        }

        public object Source { get; private set; }

        public object ObjectToAdd { get; private set; }
    }
}
