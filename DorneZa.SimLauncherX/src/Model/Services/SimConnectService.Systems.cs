/*
 * Pushes a requested aircraft configuration to the simulator, and sends single events to the user
 * aircraft, with all work run on the UI dispatcher. SetSystemsAsync compares each requested
 * switch, light and handle with the last known state held in userAircraft. It sends a toggle event
 * only where the two differ. It then writes lever, cowl flap, magneto and generator values for
 * eight engines as one data block. It stops simConnectRequestTimer before these writes and
 * restarts it in a finally block, so the timer runs again whether or not they succeed.
 * TransmitEventAsync forwards one caller-chosen event, optionally after awaiting a message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MivoVik.SimConnect;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Model.Services
{
    public partial class SimConnectService : ServiceBase, ISimConnectService, IDisposable
    {
        #region Public methods
        #region Aircraft management
        /// <summary>
        /// The returned task completes once the delegate has run on the UI thread. engineSettings
        /// needs at least eight entries, because the settings block reads indexes 0 to 7. With
        /// fewer entries, indexing throws inside the try, the error is logged and the timer
        /// restarts. Any toggle events sent before that point have already reached the simulator
        /// and are not undone. Exceptions inside the try are logged rather than rethrown, so the
        /// returned task still completes normally.
        /// </summary>
        public async Task SetSystemsAsync(AircraftSystemsStatus systems, IList<EngineParameters> engineSettings)
        {
            // InvokeAsync is given a synchronous delegate, so awaiting the operation's Task waits
            // until the whole block below has executed on the dispatcher thread. The
            // compare-and-toggle sequence therefore runs as one uninterrupted step on that thread.
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                // With no connection object, or with a Red status, the call does nothing at all.
                // No events are sent, no data is written, and the timer is left in whatever state
                // it was in.
                if (simConnect != null && status != SimConnectStatuses.Red)
                {
                    // A null argument also returns early. This check comes before the timer is
                    // stopped, so returning here never leaves the timer stopped without the
                    // matching restart in the finally block.
                    if (systems == null || engineSettings == null)
                        return;

                    //Stop the SimConnect request timer to prevent interference
                    simConnectRequestTimer.Stop();

                    // Set the initial systems to the SimConnect service, start the data request afterwards

                    try
                    {


                        //General systems
                        if (systems.BatterySwitch != userAircraft.Systems.BatterySwitch)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_MASTER_BATTERY, 1, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Each switch here is handled as a toggle: an event is sent only when the
                        // requested value differs from the cached one, so a single flip brings the
                        // simulator to the requested state. For example, requested true against
                        // cached false sends one event, while true against true sends nothing. The
                        // avionics event carries 1 when the target is on and 0 when off; the
                        // battery toggle above always carries 1.
                        if (systems.AvionicsSwitch != userAircraft.Systems.AvionicsSwitch)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_AVIONICS_MASTER, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Propeller deice, propeller sync, auto-feather, structural deice, standby
                        // vacuum and pitot heat use the same compare-then-toggle pattern. Each is
                        // checked on its own, so any number of them may be sent in one call.
                        if (systems.PropDeiceSwitch != userAircraft.Systems.PropDeiceSwitch)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_PROPELLER_DEICE, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.PropSync != userAircraft.Systems.PropSync)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_PROPELLER_SYNC, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.AutoFeatherSwitch != userAircraft.Systems.AutoFeatherSwitch)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_FEATHER_SWITCHES, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.StructuralDeiceSwitch != userAircraft.Systems.StructuralDeiceSwitch)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_STRUCTURAL_DEICE, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.StandbyVacuum != userAircraft.Systems.StandbyVacuum)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_ELECTRIC_VACUUM_PUMP, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.PitotHeat != userAircraft.Systems.PitotHeat)
                            simConnect.TransmitClientEventToUser(EVENTS.PITOT_HEAT_TOGGLE, (uint)(systems.AvionicsSwitch ? 1 : 0), GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                        //Lights
                        if (systems.BeaconLights != userAircraft.Systems.BeaconLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_BEACON_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Light and handle toggles carry 0 as data; only the comparison decides
                        // whether an event is sent. Correctness therefore depends on
                        // userAircraft.Systems matching the simulator at the moment of the call:
                        // if the cached value is stale, the toggle moves the switch away from the
                        // requested state.
                        if (systems.NavLights != userAircraft.Systems.NavLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_NAV_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.StrobeLights != userAircraft.Systems.StrobeLights)
                            simConnect.TransmitClientEventToUser(EVENTS.STROBES_TOGGLE, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.RecognitionLights != userAircraft.Systems.RecognitionLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_RECOGNITION_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.TaxiLights != userAircraft.Systems.TaxiLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_TAXI_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.LandingLights != userAircraft.Systems.LandingLights)
                            simConnect.TransmitClientEventToUser(EVENTS.LANDING_LIGHTS_TOGGLE, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.LogoLights != userAircraft.Systems.LogoLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_LOGO_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.WingLights != userAircraft.Systems.WingLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_WING_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.CabinLights != userAircraft.Systems.CabinLights)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_CABIN_LIGHTS, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.PanelLights != userAircraft.Systems.PanelLights)
                            simConnect.TransmitClientEventToUser(EVENTS.PANEL_LIGHTS_TOGGLE, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // The launch bar, tail hook and wing fold handles are grouped with the
                        // lights but follow the same rule. One toggle is sent per mismatching
                        // handle, with 0 as data.
                        if (systems.LaunchBarSwitch != userAircraft.Systems.LaunchBarSwitch)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_LAUNCH_BAR_SWITCH, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.TailHookHandle != userAircraft.Systems.TailHookHandle)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_TAIL_HOOK_HANDLE, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        if (systems.FoldingWingsHandle != userAircraft.Systems.FoldingWingsHandle)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_WING_FOLD, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                        //Engines
                        //General
                        ////Engine 1
                        if (engineSettings[0].FuelPump != userAircraft.EngineSettings[0].FuelPump)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_ELECT_FUEL_PUMP1, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Fuel pump and engine anti-ice toggles are sent only for engines 1 to 4,
                        // which are indexes 0 to 3. userAircraft.EngineSettings must also have at
                        // least four entries for these comparisons to run.
                        if (engineSettings[0].CarbHeat != userAircraft.EngineSettings[0].CarbHeat)
                            simConnect.TransmitClientEventToUser(EVENTS.ANTI_ICE_TOGGLE_ENG1, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        ////Engine 2
                        if (engineSettings[1].FuelPump != userAircraft.EngineSettings[1].FuelPump)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_ELECT_FUEL_PUMP2, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Engine 2 repeats the engine 1 pair with the pump-2 and anti-ice-2
                        // events. The comparison still uses the cached state at index 1 of both
                        // lists.
                        if (engineSettings[1].CarbHeat != userAircraft.EngineSettings[1].CarbHeat)
                            simConnect.TransmitClientEventToUser(EVENTS.ANTI_ICE_TOGGLE_ENG2, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        ////Engine 3
                        if (engineSettings[2].FuelPump != userAircraft.EngineSettings[2].FuelPump)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_ELECT_FUEL_PUMP3, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Engine 3 uses index 2 of both lists and the pump-3 and anti-ice-3
                        // events. Each check is independent, so a mismatch on engine 3 alone sends
                        // exactly one event.
                        if (engineSettings[2].CarbHeat != userAircraft.EngineSettings[2].CarbHeat)
                            simConnect.TransmitClientEventToUser(EVENTS.ANTI_ICE_TOGGLE_ENG3, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        ////Engine 4
                        if (engineSettings[3].FuelPump != userAircraft.EngineSettings[3].FuelPump)
                            simConnect.TransmitClientEventToUser(EVENTS.TOGGLE_ELECT_FUEL_PUMP4, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
                        // Engine 4 is the last engine with toggle events. Engines 5 to 8 receive
                        // only the absolute values written in the data block below.
                        if (engineSettings[3].CarbHeat != userAircraft.EngineSettings[3].CarbHeat)
                            simConnect.TransmitClientEventToUser(EVENTS.ANTI_ICE_TOGGLE_ENG4, 0, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);

                        //Set the systems
                        SystemSettings systemSettings = new SystemSettings
                        {
                            Throttle1 = engineSettings[0].ThrottleLeverPercentage,
                            Propeller1 = engineSettings[0].PropellerLeverPercentage,
                            Mixture1 = engineSettings[0].MixtureLeverPercentage,
                            Cowl1 = engineSettings[0].CowlFlapPercentage,
                            LeftMagneto1 = engineSettings[0].LeftMagneto,
                            RightMagneto1 = engineSettings[0].RightMagneto,
                            Generator1 = engineSettings[0].Generator,
                            Throttle2 = engineSettings[1].ThrottleLeverPercentage,
                            Propeller2 = engineSettings[1].PropellerLeverPercentage,
                            Mixture2 = engineSettings[1].MixtureLeverPercentage,
                            Cowl2 = engineSettings[1].CowlFlapPercentage,
                            LeftMagneto2 = engineSettings[1].LeftMagneto,
                            RightMagneto2 = engineSettings[1].RightMagneto,
                            Generator2 = engineSettings[1].Generator,
                            Throttle3 = engineSettings[2].ThrottleLeverPercentage,
                            Propeller3 = engineSettings[2].PropellerLeverPercentage,
                            Mixture3 = engineSettings[2].MixtureLeverPercentage,
                            Cowl3 = engineSettings[2].CowlFlapPercentage,
                            LeftMagneto3 = engineSettings[2].LeftMagneto,
                            RightMagneto3 = engineSettings[2].RightMagneto,
                            Generator3 = engineSettings[2].Generator,
                            Throttle4 = engineSettings[3].ThrottleLeverPercentage,
                            Propeller4 = engineSettings[3].PropellerLeverPercentage,
                            Mixture4 = engineSettings[3].MixtureLeverPercentage,
                            Cowl4 = engineSettings[3].CowlFlapPercentage,
                            LeftMagneto4 = engineSettings[3].LeftMagneto,
                            RightMagneto4 = engineSettings[3].RightMagneto,
                            Generator4 = engineSettings[3].Generator,
                            Throttle5 = engineSettings[4].ThrottleLeverPercentage,
                            Propeller5 = engineSettings[4].PropellerLeverPercentage,
                            Mixture5 = engineSettings[4].MixtureLeverPercentage,
                            Cowl5 = engineSettings[4].CowlFlapPercentage,
                            LeftMagneto5 = engineSettings[4].LeftMagneto,
                            RightMagneto5 = engineSettings[4].RightMagneto,
                            Generator5 = engineSettings[4].Generator,
                            Throttle6 = engineSettings[5].ThrottleLeverPercentage,
                            Propeller6 = engineSettings[5].PropellerLeverPercentage,
                            Mixture6 = engineSettings[5].MixtureLeverPercentage,
                            Cowl6 = engineSettings[5].CowlFlapPercentage,
                            LeftMagneto6 = engineSettings[5].LeftMagneto,
                            RightMagneto6 = engineSettings[5].RightMagneto,
                            Generator6 = engineSettings[5].Generator,
                            Throttle7 = engineSettings[6].ThrottleLeverPercentage,
                            Propeller7 = engineSettings[6].PropellerLeverPercentage,
                            Mixture7 = engineSettings[6].MixtureLeverPercentage,
                            Cowl7 = engineSettings[6].CowlFlapPercentage,
                            LeftMagneto7 = engineSettings[6].LeftMagneto,
                            RightMagneto7 = engineSettings[6].RightMagneto,
                            Generator7 = engineSettings[6].Generator,
                            Throttle8 = engineSettings[7].ThrottleLeverPercentage,
                            Propeller8 = engineSettings[7].PropellerLeverPercentage,
                            Mixture8 = engineSettings[7].MixtureLeverPercentage,
                            Cowl8 = engineSettings[7].CowlFlapPercentage,
                            LeftMagneto8 = engineSettings[7].LeftMagneto,
                            RightMagneto8 = engineSettings[7].RightMagneto,
                            Generator8 = engineSettings[7].Generator
                        };

                        // Entry n of engineSettings fills the fields suffixed n+1, so index 0
                        // becomes Throttle1 through Generator1 and index 7 becomes Throttle8
                        // through Generator8. These values are written as absolutes in one call,
                        // so unlike the toggles they need no comparison with the cached state and
                        // are sent even when unchanged.
                        simConnect.SetDataOnUserSimObject(systemSettings);
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and not rethrown, so callers awaiting
                        // SetSystemsAsync cannot tell from the task whether the events or the data
                        // write succeeded.
                        logger.Error("Error setting systems", e);
                    }
                    finally
                    {
                        // This runs on success and on failure alike, so a throwing event call or
                        // data write never leaves the timer stopped. It runs only on the path that
                        // passed the earlier checks, because only that path stopped the timer.
                        simConnectRequestTimer.Start();
                    }
                }
            }).Task;
        }
        #endregion Aircraft management

        #region Event methods
        /// <summary>
        /// Sends a single event to the user aircraft, optionally showing a message first. Unlike
        /// SetSystemsAsync, there is no connection check here before simConnect is
        /// used.
        /// </summary>
        public async Task TransmitEventAsync(EVENTS e, uint data, string message = "", bool showMessage = false)
        {
            // The delegate is async, so InvokeAsync yields an operation whose result is the
            // delegate's inner Task. The inner Task is unwrapped and awaited, so this finishes
            // once the event has been sent, and any exception reaches the caller.
            await DispatcherHelper.UIDispatcher.InvokeAsync(async () =>
            {
                // The message is awaited before the event goes out, so it is shown first. When
                // showMessage is false, the message text is ignored even if one is supplied.
                if (showMessage)
                    await ShowMessageAsync(message);
                // The data value is passed through unchanged, with the same highest group priority
                // and flag that SetSystemsAsync uses. No comparison with userAircraft is made, so
                // every call sends the event once.
                simConnect.TransmitClientEventToUser(e, data, GROUP_PRIORITIES.SIMCONNECT_GROUP_PRIORITY_HIGHEST, SIMCONNECT_EVENT_FLAG.GROUPID_IS_PRIORITY);
            }).Task.Unwrap();
        }
        #endregion Event methods
        #endregion Public methods
    }
}
