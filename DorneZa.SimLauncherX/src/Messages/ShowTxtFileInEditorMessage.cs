/*
 * Internal messenger payload with the sender and a file name string. It is usable only within this
 * assembly.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    internal class ShowTxtFileInEditorMessage : MessageBase
    {
        public ShowTxtFileInEditorMessage(object source, string fileName)
        {
            this.Source = source;
            this.FileName = fileName;
        }

        public object Source { get; private set; }

        public string FileName { get; private set; }
    }
}
