/*
 * Messenger payload with the sender and a LaunchEntry. The LaunchEntry is stored by reference and
 * set only in the constructor.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages
{
    public class UpdateLaunchEntryMessage : MessageBase
    {
        public UpdateLaunchEntryMessage(object source, LaunchEntry entry)
        {
            this.Source = source;
            this.Entry = entry;
        }

        public object Source { get; private set; }

        public LaunchEntry Entry { get; private set; }
    }
}
