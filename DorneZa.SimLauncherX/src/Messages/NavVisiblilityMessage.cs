/*
 * Messenger payload with the sender, a uint Nav selector and a Show flag. The values are stored
 * without range checks.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class NavVisiblilityMessage : MessageBase
    {
        public NavVisiblilityMessage(object source, uint nav, bool show)
        {
            this.Source = source;
            this.Nav = nav;
            this.Show = show;
        }

        public object Source { get; private set; }

        public uint Nav { get; private set; }

        public bool Show { get; private set; }
    }
}
