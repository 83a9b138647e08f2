/*
 * Messenger payload with the sender, an integer progress and busy text that defaults to empty.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class BusyProgressUpdateMessage : MessageBase
    {
        public BusyProgressUpdateMessage(object source, int progress, string busyContent = "")
        {
            this.Source = source;
            this.Progress = progress;
            this.BusyContent = busyContent;
        }

        public object Source { get; private set; }

        public int Progress { get; private set; }

        /// <summary>
        /// Unlike its siblings this property has a public setter, so the text can still be changed
        /// after construction.
        /// </summary>
        public string BusyContent { get; set; }
    }
}
