/*
 * Messenger payload with the sender and a PaneTypes value. Both are fixed by the constructor.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages
{
    public class UndoMessage : MessageBase
    {
        public UndoMessage(object source, PaneTypes pane)
        {
            this.Source = source;
            this.Pane = pane;
        }

        public object Source { get; private set; }

        public PaneTypes Pane { get; private set; }
    }
}
