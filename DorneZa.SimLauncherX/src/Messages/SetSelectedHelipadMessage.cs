/*
 * Messenger payload with the sender and a Helipad. The Helipad is stored as passed, with no null
 * check.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SetSelectedHelipadMessage : MessageBase
    {
        public SetSelectedHelipadMessage(object source, Helipad selectedHelipad)
        {
            this.Source = source;
            this.SelectedHelipad = selectedHelipad;
        }

        public object Source { get; private set; }

        public Helipad SelectedHelipad { get; private set; }
    }
}
