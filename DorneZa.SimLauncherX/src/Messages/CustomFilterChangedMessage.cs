/*
 * Messenger payload with the sender, a Telerik RadGridView and a filter string. The grid is held
 * by reference, so receivers act on that same control instance.
 */
using GalaSoft.MvvmLight.Messaging;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Messages
{
    public class CustomFilterChangedMessage : MessageBase
    {
        public CustomFilterChangedMessage(object source, RadGridView grid, string filterValue)
        {
            this.Source = source;
            this.Grid = grid;
            this.FilterValue = filterValue;
        }

        public object Source { get; private set; }

        public RadGridView Grid { get; private set; }

        public string FilterValue { get; private set; }
    }
}
