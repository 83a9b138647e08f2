/*
 * Messenger payload with the sender and a Transition, both fixed at construction. A null
 * Transition is accepted unchecked.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class MapCenterOnTransitionMessage : MessageBase
    {
        public MapCenterOnTransitionMessage(object source, Transition transition)
        {
            this.Source = source;
            this.Transition = transition;
        }

        public object Source { get; private set; }

        public Transition Transition { get; private set; }
    }
}
