using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Messages
{
    /// <summary>
    /// Sent when the flight plan data has loaded
    /// </summary>
    public class FlightPlansDataLoadedMessage : MessageBase
    {
        /// <summary>
        /// The source argument is never stored, and this class exposes no Source property.
        /// </summary>
        public FlightPlansDataLoadedMessage(object source)
        {

        }
    }
}
