/*
 * Messenger payload with the sender and a Telerik RadGridView held by reference. No filter value
 * is carried.
 */
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Messages
{
    public class UpdateCustomFilterMessage : MessageBase
    {
        public UpdateCustomFilterMessage(object source, RadGridView grid)
        {
            this.Source = source;
            this.Grid = grid;
        }

        public object Source { get; private set; }

        public RadGridView Grid { get; private set; }
    }
}
