/*
 * Messenger payload with no data, not even a sender.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ProfileChangingMessage : MessageBase
    {
        public ProfileChangingMessage()
        {

        }
    }
}
