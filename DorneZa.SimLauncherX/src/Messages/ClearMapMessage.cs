using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    /// <summary>
    /// Tells the map that the simulator's objects are gone (the SimConnect connection stopped); it holds only the sender.
    /// </summary>
    public class ClearMapMessage : MessageBase
    {
        public ClearMapMessage(object sender)
            : base(sender)
        {
        }
    }
}
