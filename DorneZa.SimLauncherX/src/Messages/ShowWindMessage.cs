/*
 * Messenger payload with the sender and a Show flag. Both are fixed at construction.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ShowWindMessage : MessageBase
    {
        public ShowWindMessage(object source, bool show)
        {
            this.Source = source;
            this.Show = show;
        }

        public object Source { get; private set; }

        public bool Show { get; private set; }
    }
}
