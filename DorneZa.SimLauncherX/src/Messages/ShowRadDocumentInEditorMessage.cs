/*
 * Messenger payload with the sender, a Telerik RadDocument held by reference, and a Name. Name
 * defaults to an empty string when the argument is omitted.
 */
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Documents.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class ShowRadDocumentInEditorMessage : MessageBase
    {
        public ShowRadDocumentInEditorMessage(object source, RadDocument document, string name = "")
        {
            this.Source = source;
            this.Document = document;
            this.Name = name;
        }

        public object Source { get; private set; }

        public RadDocument Document { get; private set; }

        public string Name { get; private set; }
    }
}
