using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Services;
using NLog;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// View model for the position pane: shows the simulator's user aircraft and sends the
    /// position edited there back to the simulator.
    /// </summary>
    public class PositionViewModel : ViewModelBase
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The <see cref="SelectedAircraft" /> property's name.
        /// </summary>
        public const string SelectedAircraftPropertyName = "SelectedAircraft";

        private Aircraft selectedAircraft;

        /// <summary>
        /// Sets and gets the SelectedAircraft property.
        /// </summary>
        public Aircraft SelectedAircraft
        {
            get
            {
                return selectedAircraft;
            }
            set
            {
                if (selectedAircraft == value)
                {
                    return;
                }

                RaisePropertyChanging(SelectedAircraftPropertyName);
                selectedAircraft = value;
                RaisePropertyChanged(SelectedAircraftPropertyName);
            }
        }

        private ISimConnectService simConnectService;

        /// <summary>
        /// Initializes a new instance of the PositionViewModel class.
        /// </summary>
        public PositionViewModel(ISimConnectService simConnectService)
        {
            this.simConnectService = simConnectService;
            SelectedAircraft = simConnectService?.UserAircraft;

            Messenger.Default.Register<UserAircraftChangedMessage>(this, message =>
            {
                SelectedAircraft = message.Aircraft;
            });
        }

        /// <summary>
        /// Sends the selected aircraft's position to the simulator; does nothing when not
        /// connected or without an aircraft.
        /// </summary>
        public async Task SendSimulatorData()
        {
            if (simConnectService != null && simConnectService.Status == SimConnectStatuses.Green && selectedAircraft != null)
            {
                logger.Trace("Sending position to the simulator");
                await simConnectService.SetPositionAsync(selectedAircraft.FlightData);
            }
        }
    }
}
