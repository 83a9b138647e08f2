/*
 * Messenger payload with the sender and an AircraftVariation. The AircraftVariation is stored by
 * reference and fixed at construction.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Model;

namespace DorneZa.SimLauncherX.Messages
{
    public class VSpeedsChangedMessage : MessageBase
    {
        public VSpeedsChangedMessage(object source, AircraftVariation variation)
        {
            this.Source = source;
            this.Variation = variation;
        }

        public object Source { get; private set; }

        public AircraftVariation Variation { get; private set; }
    }
}
