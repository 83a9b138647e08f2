/*
 * Messenger payload pairing the sending object with a PaneTypes value. Both are fixed by the
 * constructor because the setters are private.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;

namespace DorneZa.SimLauncherX.Messages
{
    public class ActivatePaneMessage : MessageBase
    {
        public ActivatePaneMessage(object source, PaneTypes pane)
        {
            this.Source = source;
            this.Pane = pane;
        }

        public object Source { get; private set; }

        public PaneTypes Pane { get; private set; }
    }
}
