/*
 * Messenger payload with the sender, a LaunchEntry held by reference and a TileType value. All
 * three are set once in the constructor and are read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using Telerik.Windows.Controls;

namespace DorneZa.SimLauncherX.Messages
{
    public class TileTypeChangedMessage : MessageBase
    {
        public TileTypeChangedMessage(object source, LaunchEntry entry, TileType tileType)
        {
            this.Source = source;
            this.Entry = entry;
            this.TileType = tileType;
        }

        public object Source { get; private set; }

        public LaunchEntry Entry { get; private set; }

        public TileType TileType { get; private set; }
    }
}
