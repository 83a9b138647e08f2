/*
 * Describes simulator data blocks and runs flight, flight-plan and startup actions on the UI
 * dispatcher. Each property's DataItem attribute ties it to a simulation variable name and a unit.
 * The async methods share the connection fields simConnect, isConnected and isInDialogMode with
 * the rest of the service. Each load or save first checks those fields and does nothing unless
 * there is a live connection and no dialog is open. InitializeAsync stores the profile and sends
 * the startup status messages. The TRACE symbol defined here applies only to this file and enables
 * calls to methods marked Conditional("TRACE").
 */
#define TRACE
using System;
using System.Threading.Tasks;
using MivoVik.SimConnect;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using NLog;
using Profile = DorneZa.SimLauncherX.Model.Common.Profile;

namespace DorneZa.SimLauncherX.Model.Services
{
    public partial class SimConnectService : ServiceBase, ISimConnectService, System.IDisposable
    {
        // System settings structs (Propeller, Mixture, Cowl Flap, Magnetos, Generator)
        partial class SystemSettings
        {
            // Engine 3
            [DataItem("General Eng Propeller Lever Position:3", "percent")]
            public double Propeller3 { get; set; }
            /// <summary>
            /// The number after the colon in each variable name selects the engine, so these blocks
            /// cover engines 3 through 8. Levers and cowl flaps are exchanged in percent, and
            /// magnetos and generators as bools.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:3", "percent")]
            public double Mixture3 { get; set; }
            [DataItem("Recip Eng Cowl Flap Position:3", "percent")]
            public double Cowl3 { get; set; }
            [DataItem("Recip Eng Left Magneto:3", "bool")]
            public bool LeftMagneto3 { get; set; }
            [DataItem("Recip Eng Right Magneto:3", "bool")]
            public bool RightMagneto3 { get; set; }
            [DataItem("General Eng Generator Active:3", "bool")]
            public bool Generator3 { get; set; }

            // Engine 4
            [DataItem("General Eng Throttle Lever Position:4", "percent")]
            public double Throttle4 { get; set; }
            [DataItem("General Eng Propeller Lever Position:4", "percent")]
            public double Propeller4 { get; set; }
            [DataItem("General Eng Mixture Lever Position:4", "percent")]
            public double Mixture4 { get; set; }
            [DataItem("Recip Eng Cowl Flap Position:4", "percent")]
            public double Cowl4 { get; set; }
            [DataItem("Recip Eng Left Magneto:4", "bool")]
            public bool LeftMagneto4 { get; set; }
            [DataItem("Recip Eng Right Magneto:4", "bool")]
            public bool RightMagneto4 { get; set; }
            [DataItem("General Eng Generator Active:4", "bool")]
            public bool Generator4 { get; set; }

            // Engine 5
            [DataItem("General Eng Throttle Lever Position:5", "percent")]
            public double Throttle5 { get; set; }
            [DataItem("General Eng Propeller Lever Position:5", "percent")]
            public double Propeller5 { get; set; }
            [DataItem("General Eng Mixture Lever Position:5", "percent")]
            public double Mixture5 { get; set; }
            [DataItem("Recip Eng Cowl Flap Position:5", "percent")]
            public double Cowl5 { get; set; }
            [DataItem("Recip Eng Left Magneto:5", "bool")]
            public bool LeftMagneto5 { get; set; }
            [DataItem("Recip Eng Right Magneto:5", "bool")]
            public bool RightMagneto5 { get; set; }
            [DataItem("General Eng Generator Active:5", "bool")]
            public bool Generator5 { get; set; }

            // Engine 6
            [DataItem("General Eng Throttle Lever Position:6", "percent")]
            public double Throttle6 { get; set; }
            [DataItem("General Eng Propeller Lever Position:6", "percent")]
            public double Propeller6 { get; set; }
            [DataItem("General Eng Mixture Lever Position:6", "percent")]
            public double Mixture6 { get; set; }
            [DataItem("Recip Eng Cowl Flap Position:6", "percent")]
            public double Cowl6 { get; set; }
            [DataItem("Recip Eng Left Magneto:6", "bool")]
            public bool LeftMagneto6 { get; set; }
            [DataItem("Recip Eng Right Magneto:6", "bool")]
            public bool RightMagneto6 { get; set; }
            [DataItem("General Eng Generator Active:6", "bool")]
            public bool Generator6 { get; set; }

            // Engine 7
            [DataItem("General Eng Throttle Lever Position:7", "percent")]
            public double Throttle7 { get; set; }
            [DataItem("General Eng Propeller Lever Position:7", "percent")]
            public double Propeller7 { get; set; }
            [DataItem("General Eng Mixture Lever Position:7", "percent")]
            public double Mixture7 { get; set; }
            [DataItem("Recip Eng Cowl Flap Position:7", "percent")]
            public double Cowl7 { get; set; }
            [DataItem("Recip Eng Left Magneto:7", "bool")]
            public bool LeftMagneto7 { get; set; }
            [DataItem("Recip Eng Right Magneto:7", "bool")]
            public bool RightMagneto7 { get; set; }
            [DataItem("General Eng Generator Active:7", "bool")]
            public bool Generator7 { get; set; }

            // Engine 8
            [DataItem("General Eng Throttle Lever Position:8", "percent")]
            public double Throttle8 { get; set; }
            [DataItem("General Eng Propeller Lever Position:8", "percent")]
            public double Propeller8 { get; set; }
            [DataItem("General Eng Mixture Lever Position:8", "percent")]
            public double Mixture8 { get; set; }
            [DataItem("Recip Eng Cowl Flap Position:8", "percent")]
            public double Cowl8 { get; set; }
            [DataItem("Recip Eng Left Magneto:8", "bool")]
            public bool LeftMagneto8 { get; set; }
            [DataItem("Recip Eng Right Magneto:8", "bool")]
            public bool RightMagneto8 { get; set; }
            [DataItem("General Eng Generator Active:8", "bool")]
            public bool Generator8 { get; set; }
        }

        // Position struct
        [DataStruct]
        class Position
        {
            /// <summary>
            /// Position bundles location and attitude so that one data block carries all six values
            /// together.
            /// </summary>
            [DataItem("Plane Latitude", "degrees")]
            public double Latitude { get; set; }

            [DataItem("Plane Longitude", "degrees")]
            public double Longitude { get; set; }

            /// <summary>
            /// Altitude here is in meters, while the Altitude block reads the same variable in
            /// feet, so the two values are not interchangeable. For example, 1000 here corresponds
            /// to about 3281 there.
            /// </summary>
            [DataItem("Plane Altitude", "meters")]
            public double Altitude { get; set; }

            [DataItem("Plane Pitch Degrees", "degrees")]
            public double Pitch { get; set; }

            [DataItem("Plane Bank Degrees", "degrees")]
            public double Bank { get; set; }

            [DataItem("Plane Heading Degrees True", "degrees")]
            public double Heading { get; set; }
        }

        // Location struct
        [DataStruct]
        class Location
        {
            /// <summary>
            /// Location has only latitude and longitude, so a transfer of this block involves only
            /// those two variables.
            /// </summary>
            [DataItem("Plane Latitude", "degrees")]
            public double Latitude { get; set; }

            [DataItem("Plane Longitude", "degrees")]
            public double Longitude { get; set; }
        }

        // Heading struct
        [DataStruct]
        class Heading
        {
            /// <summary>
            /// This heading is true, not magnetic.
            /// </summary>
            [DataItem("Plane Heading Degrees True", "degrees")]
            public double Hdg { get; set; }
        }

        // Altitude struct
        [DataStruct]
        class Altitude
        {
            /// <summary>
            /// The unit is feet, unlike Position.Altitude, which uses meters.
            /// </summary>
            [DataItem("Plane Altitude", "feet")]
            public double Alt { get; set; }
        }

        // Kollsman struct
        [DataStruct]
        class Kollsman
        {
            /// <summary>
            /// The altimeter setting is in inches of mercury, so standard pressure appears as about
            /// 29.92.
            /// </summary>
            [DataItem("Kohlsman Setting HG", "inHg")]
            public double KollsmanSetting { get; set; }
        }

        // GpsDrivesNav struct
        [DataStruct]
        class Gps_DrivesNav1
        {
            /// <summary>
            /// No unit is given, and the value is a plain bool.
            /// </summary>
            [DataItem("Gps Drives Nav1")]
            public bool GpsDrivesNav1 { get; set; }
        }

        /// <summary>
        /// Sends its messages and sets the initialized flag, all from inside a single UI dispatcher
        /// call. A null profile fails at the first trace line, before anything is stored.
        /// </summary>
        public async Task InitializeAsync(Model.Common.Profile profile)
        {
            // Running this on the UI thread means message receivers and the watchdog timer see
            // these changes on the dispatcher thread. The await finishes once the block has run.
            await DispatcherHelper.UIDispatcher.InvokeAsync(() =>
            {
                // Start initializing
                logger.Trace("Initializing SimConnect {0} service", profile.Sim.ToString());

                // Profile
                this.profile = profile;

                // Send AI collection started message (empty collection)
                Messenger.Default.Send<AiCollectionStartedMessage>(new AiCollectionStartedMessage(this, aiAircraft));

                // Inform SimConnectStatus tracker about red status
                Messenger.Default.Send<SimConnectStatusChangedMessage>(new SimConnectStatusChangedMessage(this, SimConnectStatuses.Red));

                // Start SimConnectWatchDogTimer
                if (AutoConnect)
                {
                    // The watchdog starts only when AutoConnect is set. Otherwise no connection
                    // attempt begins from here.
                    simConnectWatchDogTimer.Start();
                }

                // Done initializing
                initialized = true;
                // initialized becomes true only after the messages are sent and the timer has
                // started. This log line then confirms the whole block completed.
                logger.Trace("SimConnect {0} service initialized", profile.Sim.ToString());
            });
        }

        public async Task FlightLoadAsync(string flight)
        {
            // The whole load runs on the UI dispatcher. Because the delegate is async, awaiting
            // InvokeAsync hands back its inner task, which is awaited as well, so the caller
            // resumes only after FlightLoad has run.
            await await DispatcherHelper.UIDispatcher.InvokeAsync(async delegate()
            {
                // If there is no connection object, no connection, or a dialog is open, the call
                // completes quietly. No message is shown and nothing is logged.
                if ((simConnect != null) && isConnected && !isInDialogMode)
                {
                    // Show flight load message
                    await ShowMessageAsync(String.Format("Loading flight: {0}", flight));

                    // The status message has already been awaited, so it appears even if the load
                    // then fails.
                    try
                    {
                        // Any exception is logged and not rethrown, so the caller's task completes
                        // normally on failure too.
                        simConnect.FlightLoad(flight);
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Error loading flight", exc);
                    }
                }
            });
        }

        /// <summary>
        /// Only the Flight object's FileName is passed on. A null flight throws here before any
        /// dispatcher work starts.
        /// </summary>
        public async Task FlightLoadAsync(Flight flight)
        {
            await FlightLoadAsync(flight.FileName);
        }

        public async Task FlightSaveAsync(string fileName)
        {
            // The delegate is synchronous, so one await is enough. It finishes when the save has
            // run or been skipped.
            await DispatcherHelper.UIDispatcher.InvokeAsync(delegate ()
            {
                // This uses the same connection and dialog-mode guard as the load methods. If the
                // guard fails, no file is written and no error is raised.
                if ((simConnect != null) && isConnected && !isInDialogMode)
                {
                    try
                    {
                        // The same fixed text is passed for the flight title and the description.
                        // Only fileName varies between calls.
                        simConnect.FlightSave(fileName, "Temporary flight", "Temporary flight", 0);
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Error saving flight", exc);
                    }
                }
            });
        }

        public async Task FlightPlanLoadAsync(string flightPlan)
        {
            // The double await works as in FlightLoadAsync. The outer await yields the async
            // delegate's task, and awaiting that task waits for the message and the plan load.
            await await DispatcherHelper.UIDispatcher.InvokeAsync(async delegate()
            {
                if ((simConnect != null) && isConnected && !isInDialogMode)
                {
                    // Show flight plan load message
                    await ShowMessageAsync(String.Format("Loading flightplan: {0}", flightPlan));

                    try
                    {
                        // Failures are logged and swallowed, just as they are for flight loads.
                        simConnect.FlightPlanLoad(flightPlan);
                    }
                    catch (Exception exc)
                    {
                        logger.Error("Error loading flight plan", exc);
                    }
                }
            });
        }

        public async Task FlightPlanLoadAsync(FlightPlan flightPlan)
        {
            // Only the FileName of flightPlan is used. A null flightPlan throws before anything is
            // dispatched.
            await FlightPlanLoadAsync(flightPlan.FileName);
        }
    }
}
