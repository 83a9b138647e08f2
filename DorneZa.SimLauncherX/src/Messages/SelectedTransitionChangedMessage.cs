/*
 * Messenger payload with the sender and the new Transition. The Transition is stored without a
 * null check.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class SelectedTransitionChangedMessage : MessageBase
    {
        public SelectedTransitionChangedMessage(object source, Transition newTransition)
        {
            this.Source = source;
            this.NewTransition = newTransition;
        }

        public object Source { get; private set; }

        public Transition NewTransition { get; private set; }
    }
}
