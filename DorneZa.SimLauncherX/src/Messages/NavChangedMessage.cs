/*
 * Messenger payload with the sender, a uint Id, an INavLocation as Radio and an int Obs. All four
 * are stored as passed, with no range or null checks.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class NavChangedMessage : MessageBase
    {
        public NavChangedMessage(object source, uint id, INavLocation radio, int obs)
        {
            this.Source = source;
            this.Id = id;
            this.Radio = radio;
            this.Obs = obs;
        }

        public object Source { get; private set; }

        public uint Id { get; private set; }

        public INavLocation Radio { get; private set; }

        public int Obs { get; private set; }
    }
}
