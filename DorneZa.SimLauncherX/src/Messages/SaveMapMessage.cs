/*
 * Messenger payload with the sender and a Profile from the model's Common namespace. The Profile
 * is held by reference and set only in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Messages
{
    public class SaveMapMessage : MessageBase
    {
        public SaveMapMessage(object source, Profile profile)
        {
            this.Source = source;
            this.Profile = profile;
        }

        public object Source { get; private set; }

        public Profile Profile { get; private set; }
    }
}
