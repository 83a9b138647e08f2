using MivoVik.SimConnect;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;
using NLog;
using System;
using System.Diagnostics;
using System.Management;
using System.Threading.Tasks;
using System.Timers;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// Service to manage the SimConnect connection to Flightsim
    /// </summary>
    public partial class SimConnectService : ServiceBase, ISimConnectService, IDisposable
    {
        /// <summary>
        /// SimConnect Group IDs
        /// </summary>
        private enum GROUP_PRIORITIES : uint
        {
            SIMCONNECT_GROUP_PRIORITY_HIGHEST = 1
        }

        /// <summary>
        /// Different SimConnect request identifiers
        /// </summary>
        private enum REQUESTS : int
        {
            PLANE_DATA = 0,
            HEADING,
            AI_DATA,
            DISPLAY_SETDATA,
            FLIGHT,
            DIALOG_MODE,
            SIM
        }

        /// <summary>
        /// Tune the frequency on the required radio.
        /// Sends the required SimConnect event to the simulator.
        /// </summary>
        /// <param name="frequency">Frequency to set</param>
        /// <param name="radio">Radio to set</param>
        /// <param name="showMessage">Indicates whether a message must be shown in Flightsim</param>
        /// <returns>Task for use with async</returns>
        public async Task TuneRadioAsync(RadioType radio, Double frequency, Boolean showMessage = true)
        {
            // All SimConnect calls run on the UI dispatcher. InvokeAsync hands back the lambda's
            // task, which is awaited as well, so this waits for the event to be transmitted.
            await await DispatcherHelper.UIDispatcher.InvokeAsync(async () =>
            {
                // Do not try to set anything if requirements are not met
                if (this.simConnect == null || !this.isConnected || this.isInDialogMode || Double.IsNaN(frequency))
                {
                    return;
                }

                // Determine which frequency to set, convert to hz and set it
                Int32 hz;

                // A RadioType value not listed below falls through and sends nothing.
                switch (radio)
                {
                    case RadioType.Com1:
                        // The leading 100 MHz is dropped, the rest is rounded to the nearest
                        // 25 kHz step, then each step is scaled by 2.5 so the result feeds
                        // FrequencyToBcd: for example, 118.30 becomes 1830.
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.025) * 2.5));
                        await this.TransmitEventAsync(EVENTS.COM_RADIO_SET, this.FrequencyToBcd(hz), String.Format("Tuning COM 1 to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Com1Standby:
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.025) * 2.5));
                        await this.TransmitEventAsync(EVENTS.COM_STBY_RADIO_SET, this.FrequencyToBcd(hz), String.Format("Tuning COM 1 standby to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Com2:
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.025) * 2.5));
                        await this.TransmitEventAsync(EVENTS.COM2_RADIO_SET, this.FrequencyToBcd(hz), String.Format("Tuning COM 2 to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Com2Standby:
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.025) * 2.5));
                        await this.TransmitEventAsync(EVENTS.COM2_STBY_RADIO_SET, this.FrequencyToBcd(hz), String.Format("Tuning COM 2 standby to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Nav1:
                        // NAV radios use 50 kHz steps, so the divisor is 0.05 and each step is
                        // scaled by 5, twice the COM factor.
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.05) * 5));
                        await this.TransmitEventAsync(EVENTS.NAV1_RADIO_SET, this.FrequencyToBcd(hz), String.Format("Tuning NAV 1 to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Nav1Standby:
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.05) * 5));
                        await this.TransmitEventAsync(EVENTS.NAV1_STBY_SET, this.FrequencyToBcd(hz), String.Format("Tuning NAV 1 standby to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Nav2:
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.05) * 5));
                        await this.TransmitEventAsync(EVENTS.NAV2_RADIO_SET, this.FrequencyToBcd(hz), String.Format("Tuning NAV 2 to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Nav2Standby:
                        hz = Convert.ToInt32(Math.Floor(Math.Round((frequency - 100) / 0.05) * 5));
                        await this.TransmitEventAsync(EVENTS.NAV2_STBY_SET, this.FrequencyToBcd(hz), String.Format("Tuning NAV 2 standby to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Vor1:
                        // A VOR course is sent as a plain unsigned value, not BCD.
                        // Convert.ToUInt32 rounds to the nearest integer and throws
                        // OverflowException on a negative input.
                        await this.TransmitEventAsync(EVENTS.VOR1_SET, Convert.ToUInt32(frequency), String.Format("Course on VOR 1 will be set to: {0}", Convert.ToUInt32(frequency).ToString()), showMessage);
                        break;
                    case RadioType.Vor2:
                        await this.TransmitEventAsync(EVENTS.VOR2_SET, Convert.ToUInt32(frequency), String.Format("Course on VOR 2 will be set to: {0}", Convert.ToUInt32(frequency).ToString()), showMessage);
                        break;
                    case RadioType.Adf1:
                        // ADF keeps one decimal: for example, 352.5 becomes 3525 and then 3525000
                        // before the BCD conversion. Nothing in this step drops 100 MHz.
                        hz = Convert.ToInt32(frequency * 10) * 1000;
                        await this.TransmitEventAsync(EVENTS.ADF_COMPLETE_SET, this.FrequencyToBcd(hz), String.Format("Tuning ADF 1 to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Adf2:
                        hz = Convert.ToInt32(frequency * 10) * 1000;
                        await this.TransmitEventAsync(EVENTS.ADF2_COMPLETE_SET, this.FrequencyToBcd(hz), String.Format("Tuning ADF 2 to: {0}", frequency.ToString()), showMessage);
                        break;
                    case RadioType.Xpndr:
                        // The transponder code goes to FrequencyToBcd without scaling, and the
                        // message shows it without decimals.
                        await this.TransmitEventAsync(EVENTS.XPNDR_SET, this.FrequencyToBcd(Convert.ToInt32(frequency)), String.Format("Set Transponder to: {0}", String.Format("{0:F0}", frequency)), showMessage);
                        break;
                }
            });
        }

        /// <summary>
        /// Send a text to the Display Message Line in the Flightsim window
        /// </summary>
        /// <param name="message">Message to show</param>
        /// <returns>Task for use with async</returns>
        private async Task ShowMessageAsync(String message)
        {
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                // The state is checked again on the dispatcher because the connection may have
                // closed or a dialog may have opened since the caller checked it.
                if (this.simConnect != null && this.isConnected && !this.isInDialogMode)
                {
                    try
                    {
                        // The text stays on the simulator screen for 5 seconds. Errors are only
                        // logged, so a failed message never reaches the caller.
                        this.simConnect.Text(SIMCONNECT_TEXT_TYPE.PRINT_WHITE, 5f, REQUESTS.DISPLAY_SETDATA, message);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Error showing message", ex);
                    }
                }
            });
        }

        /// <summary>
        /// Handle the response when SimConnect connects
        /// </summary>
        /// <param name="data">Response parameters</param>
        private async void SimConnectOnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
        {
            try
            {
                // Confirm we are connected
                this.IsConnected = true;

                // Check we are connected to the right sim
                Simulator sim = (data.szApplicationName.Contains("Lockheed")) ? Simulator.Prepar3D : Simulator.FSX;
                if (sim != this.profile.Sim)
                {
                    logger.Trace(String.Format("Connected to {0} with an {1} profile", sim.ToString(), this.profile.Sim.ToString()));
                    AlertDialog.Alert(String.Format("Current profile is targetting {0}, but you are connected to {1}", this.profile.Sim.ToString(), sim.ToString()));
                    // On a simulator mismatch the connection is disposed before any handlers are
                    // attached or events subscribed, so nothing further is received from it.
                    this.Dispose();
                    return;
                }
                logger.Trace("Connected to {0}", sim.ToString());

                // Log simulator version
                logger.Trace("{0} version: {1}.{2}.{3}.{4}", sim.ToString(), data.dwApplicationVersionMajor, data.dwApplicationVersionMinor, data.dwApplicationBuildMajor, data.dwApplicationBuildMinor);
                logger.Trace("SimConnect version: {0}.{1}.{2}.{3}", data.dwSimConnectVersionMajor, data.dwSimConnectVersionMinor, data.dwSimConnectBuildMajor, data.dwSimConnectBuildMinor);

                // Show connect message
                await this.ShowMessageAsync("Connected to SimLauncherX");

                // Store status
                isAlive = true;

                // Attach event handlers
                simConnect.OnRecvSystemState += new SimConnect.RecvSystemStateEventHandler(SimConnectOnRecvSystemState);
                // Handlers are attached only after the simulator check passes and the welcome
                // message has been sent.
                simConnect.OnRecvEvent += new SimConnect.RecvEventEventHandler(SimConnectOnRecvEvent);
                simConnect.OnRecvEventFrame += new SimConnect.RecvEventFrameEventHandler(SimConnectOnRecvEventFrame);
                simConnect.OnRecvException += new SimConnect.RecvExceptionEventHandler(SimconnectOnRecvException);
                simConnect.OnRecvQuit += new SimConnect.RecvQuitEventHandler(SimConnectOnRecvQuit);
                simConnect.OnRecvSimobjectDataBytype += new SimConnect.RecvSimobjectDataBytypeEventHandler(SimConnectOnRecvSimobjectDataByType);
                simConnect.OnRecvEventObjectAddremove += new SimConnect.RecvEventObjectAddremoveEventHandler(SimConnectOnRecvEventObjectAddremove);

                // Subscribe to required events
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.SIM_RUNNING, "Sim");
                // Each system event is registered under its SYSTEMEVENTS identifier. The string
                // must be the simulator's own event name.
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.ONE_SEC, "1sec");
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FOUR_SECS, "4sec");
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.PAUSE, "Pause");
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.AI_ADDED, "ObjectAdded");
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.AI_REMOVED, "ObjectRemoved");
                simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FRAME, "Frame");

                // Map required events
                foreach (EVENTS eventItem in Enum.GetValues(typeof(EVENTS)))
                {
                    // Every EVENTS member is mapped by its enum name, so the member names must
                    // match simulator event names exactly. Adding a member maps it automatically.
                    this.simConnect.MapClientEventToSimEvent(eventItem, eventItem.ToString());
                }

                // The request timer starts only after every handler is attached and every event
                // mapped, so requests never arrive before the replies can be handled.
                this.simConnectRequestTimer.Start();
            }
            catch (Exception ex)
            {
                // The exception is logged at Trace level and then rethrown.
                logger.Trace("SimConnect error", ex);
                throw;
            }
        }
    }
}
