/*
 * Messenger payload with the sender and a DocumentLoaded flag. Both are fixed in the constructor
 * and read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class PdfDocumentChangedMessage : MessageBase
    {
        public PdfDocumentChangedMessage(object source, bool documentLoaded)
        {
            this.Source = source;
            this.DocumentLoaded = documentLoaded;
        }

        public object Source { get; private set; }

        public bool DocumentLoaded { get; private set; }
    }
}
