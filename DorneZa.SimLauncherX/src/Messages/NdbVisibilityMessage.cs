/*
 * Messenger payload with the sender, a uint Ndb selector and a Show flag, stored without any range
 * check.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class NdbVisibilityMessage : MessageBase
    {
        public NdbVisibilityMessage(object source, uint ndb, bool show)
        {
            this.Source = source;
            this.Ndb = ndb;
            this.Show = show;
        }

        public object Source { get; private set; }

        public uint Ndb { get; private set; }

        public bool Show { get; private set; }
    }
}
