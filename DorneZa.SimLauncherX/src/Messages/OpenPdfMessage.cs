/*
 * Internal messenger payload with no data, not even a sender.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    internal class OpenPdfMessage : MessageBase
    {
        public OpenPdfMessage()
        {

        }
    }
}
