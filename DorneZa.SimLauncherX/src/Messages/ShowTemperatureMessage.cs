/*
 * Messenger payload with the sender and a Show flag. Both are set once by the constructor.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class ShowTemperatureMessage : MessageBase
    {
        public ShowTemperatureMessage(object source, bool show)
        {
            this.Source = source;
            this.Show = show;
        }

        public object Source { get; private set; }

        public bool Show { get; private set; }
    }
}
