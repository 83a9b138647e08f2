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

        /// <summary>
        /// The <see cref="IsConnected" /> property's name.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";

        private bool isConnected;

        /// <summary>
        /// Sets and gets the IsConnected property.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                if (isConnected == value)
                {
                    return;
                }

                RaisePropertyChanging(IsConnectedPropertyName);
                isConnected = value;
                RaisePropertyChanged(IsConnectedPropertyName);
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
            IsConnected = simConnectService != null && simConnectService.Status == SimConnectStatuses.Green;

            Messenger.Default.Register<UserAircraftChangedMessage>(this, message =>
            {
                SelectedAircraft = message.Aircraft;
            });

            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, message =>
            {
                IsConnected = this.simConnectService != null && this.simConnectService.Status == SimConnectStatuses.Green;
            });
        }

        /// <summary>
        /// Sends the selected aircraft's position to the simulator; does nothing when not
        /// connected or without an aircraft.
        /// </summary>
        public async Task SendSimulatorData()
        {
            if (isConnected && selectedAircraft != null)
            {
                logger.Trace("Sending position to the simulator");
                await simConnectService.SetPositionAsync(selectedAircraft.FlightData);
            }
        }
    }
}
