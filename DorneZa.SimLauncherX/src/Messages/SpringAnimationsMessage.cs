/*
 * Messenger payload with the sender and a SpringAnimations flag. Both are set once and exposed
 * read-only.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class SpringAnimationsMessage : MessageBase
    {
        public SpringAnimationsMessage(object source, bool springAnimations)
        {
            this.Source = source;
            this.SpringAnimations = springAnimations;
        }

        public object Source { get; private set; }

        public bool SpringAnimations { get; private set; }
    }
}
