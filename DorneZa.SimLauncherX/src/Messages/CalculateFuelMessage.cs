/*
 * Messenger payload with the sender and a CalculateFuel flag. Both are set once in the constructor
 * and are read-only afterwards.
 */
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    public class CalculateFuelMessage : MessageBase
    {
        public CalculateFuelMessage(object source, bool calculateFuel)
        {
            this.Source = source;
            this.CalculateFuel = calculateFuel;
        }

        public object Source { get; private set; }

        public bool CalculateFuel { get; private set; }
    }
}
