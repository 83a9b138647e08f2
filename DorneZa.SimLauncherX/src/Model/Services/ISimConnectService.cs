using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// Exposes a Flight Simulator service
    /// </summary>
    public interface ISimConnectService : IDisposable
    {
        /// <summary>
        /// A radius in a uint; the unit is not given here.
        /// </summary>
        uint MONITOR_RADIUS { get; set; }

        /// <summary>
        /// The currently active aircraft
        /// </summary>
        Aircraft UserAircraft { get; set; }

        /// <summary>
        /// The current SimConnect status
        /// </summary>                    
        SimConnectStatuses Status { get; set; }

        /// <summary>
        /// Initialized and IsConnected are separate settable flags.
        /// </summary>
        bool Initialized { get; set; }

        /// <summary>
        /// Initializes a SimConnectService
        /// </summary>
        /// <param name="profile">The profile to load</param>
        /// <returns>An awaitable task</returns>
        Task InitializeAsync(Profile profile);

        /// <summary>
        /// Establishes and maintains connection with the loaded Simulator
        /// </summary>
        void Start();

        /// <summary>
        /// Stops monitoring the connection with the simulator
        /// </summary>
        void Stop();

        /// <summary>
        /// Initializes and (re)establishes the connection with the SimConnect
        /// </summary>
        void Restart(bool showMessage = true);

        /// <summary>
        /// Releases all resources
        /// </summary>
        new void Dispose();

        /// <summary>
        /// Transmits an event to the simulator
        /// </summary>
        /// <param name="e">The event to transmit</param>
        /// <param name="data">A numeric parameter</param>
        /// <param name="message">A message to display</param>
        /// <returns>An awaitable task</returns>
        Task TransmitEventAsync(EVENTS e, uint data, string message = "", bool showMessage = false);

        /// <summary>
        /// Tunes a radio by setting its frequency
        /// </summary>
        /// <param name="radio">The radio to tune</param>
        /// <param name="frequency">The frequency</param>
        /// <returns>An awaitable task</returns>
        Task TuneRadioAsync(RadioType radio, double frequency, bool showMessage = true);

        /// <summary>
        /// Loads a flight
        /// </summary>
        /// <param name="flight">The flight to load</param>
        Task FlightLoadAsync(string flight);

        /// <summary>
        /// Loads a flight
        /// </summary>
        /// <param name="flight">The flight to load</param>
        Task FlightLoadAsync(Flight flight);

        /// <summary>
        /// Saves a flight
        /// </summary>
        /// <param name="fileName">The file to save the flight to</param>
        Task FlightSaveAsync(string fileName);

        /// <summary>
        /// Loads a flight plan
        /// </summary>
        /// <param name="flightPlan">The flight plan to load</param>
        Task FlightPlanLoadAsync(string flightPlan);

        /// <summary>
        /// Loads a flight plan
        /// </summary>
        /// <param name="flightPlan">The flight plan to load</param>
        Task FlightPlanLoadAsync(FlightPlan flightPlan);

        /// <summary>
        /// Loads a custom weather theme
        /// </summary>
        /// <param name="weather">The weather to load</param>
        Task WeatherLoadAsync(Weather weather);

        /// <summary>
        /// Sets the user aircraft position
        /// </summary>
        /// <param name="location">The new location</param>
        /// <returns>An awaitable task</returns>
        Task SetPositionAsync(Telerik.Windows.Controls.Map.Location location);

        /// <summary>
        /// Sets the position of the user's aircraft
        /// </summary>
        /// <param name="location">The position to set</param>
        Task SetPositionAsync(ILocation location);

        /// <summary>
        /// Sets the position of the user's aircraft
        /// </summary>
        /// <param name="flightData">The flight data</param>
        Task SetPositionAsync(FlightData flightData);

        /// <summary>
        /// Sets the heading of the user's aircraft
        /// </summary>
        /// <param name="heading">The heading in degrees</param>
        Task SetHeadingAsync(double heading);

        /// <summary>
        /// Sets the altimeter Kollsman setting of the user's aircraft.
        /// </summary>
        Task SetKollsmanSettingAsync(double kollsmanSetting);

        /// <summary>
        /// Sets the setting of the GPS Drives NAV1 setting
        /// </summary>
        /// <param name="gpsDrivesNav1">Whether the GPS drives NAV1</param> 
        Task SetGpsDrivesNav1Async(bool gpsDrivesNav1);

        /// <summary>
        /// Sets the altitude of the user's aircraft.
        /// </summary>
        Task SetAltitudeAsync(double altitude);

        /// <summary>
        /// Applies aircraft systems status and a list of engine parameters in one call.
        /// </summary>
        Task SetSystemsAsync(AircraftSystemsStatus systems, IList<EngineParameters> engineSettings);

        /// <summary>
        /// Start and Stop are paired calls that bound a frames-per-second measurement.
        /// </summary>
        void StartFpsMeasurement();
        void StopFpsMeasurement();

        bool IsConnected { get; set; }

        /// <summary>
        /// A settable flag on the service for dialog mode.
        /// </summary>
        bool IsInDialogMode { get; set; }
    }
}
