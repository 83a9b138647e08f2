/*
 * Supplies a design-time implementation of ISimConnectService that talks to no simulator, so views
 * bound to the service can be built without one running. Each command method finishes at once
 * without acting on its arguments, and the status properties are plain settable values.
 * InitializeAsync only keeps the profile it is given, and disposal only flips a flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;
using unsigned = System.UInt32;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// Status, connection and aircraft properties hold whatever a caller sets; UserAircraft and
    /// AiAircraft start as null.
    /// </summary>
    public class DesignSimConnectService : ServiceBase, ISimConnectService
    {
        #region Fields

        private bool disposed = false;
        private Profile profile = null;
        private Aircraft userAircraft = new Aircraft();

        #endregion

        #region Properties

        /// <summary>
        /// The getter and setter pass values through unchanged, with a default of 100000 and no
        /// range check.
        /// </summary>
        public uint MONITOR_RADIUS { get { return mONITOR_RADIUS; } set { mONITOR_RADIUS = value; } }
        private uint mONITOR_RADIUS = 100000;
        public Aircraft UserAircraft { get; set; }
        public ObservableCollection<Aircraft> AiAircraft { get; set; }
        public SimConnectStatuses Status { get; set; }
        public bool Initialized { get; set; }

        #endregion

        #region Constructor

        public DesignSimConnectService()
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// The method completes synchronously because it has no await, and Initialized keeps its
        /// current value.
        /// </summary>
        public async Task InitializeAsync(Profile profile)
        {
            this.profile = profile;
        }

        public bool IsConnected { get; set; }
        public bool IsInDialogMode { get; set; }
        public void Start() { /* does nothing ... just used to design the GUI */ }
        public void Stop() { /* does nothing ... just used to design the GUI */ }
        public void Restart(bool showMessage) { /* does nothing ... just used to design the GUI */ }


        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// The disposed flag makes a second call return early; there are no resources to release in
        /// either the disposing or the finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
        }

        /// <summary>
        /// Like every async command below, this returns an already-completed task and ignores data,
        /// message and showMessage.
        /// </summary>
        public async Task TransmitEventAsync(EVENTS e, unsigned data, string message = "", bool showMessage = false) { }
        public async Task TuneRadioAsync(RadioType radio, double frequency, bool showMessage = true) { }
        public async Task FlightLoadAsync(string flight) { }
        public async Task FlightLoadAsync(Flight flight) { }
        public async Task FlightSaveAsync(string fileName) { }
        public async Task FlightPlanLoadAsync(string flightPlan) { }
        public async Task FlightPlanLoadAsync(FlightPlan flightPlan) { }
        public async Task WeatherLoadAsync(Weather weather) { }
        public async Task SetPositionAsync(Location location) { }
        public async Task SetPositionAsync(ILocation location) { }
        public async Task SetHeadingAsync(double heading) { }
        public async Task SetKollsmanSettingAsync(double kollsmanSetting) { }
        public async Task SetGpsDrivesNav1Async(bool gpsDrivesNav1) { }
        public async Task SetAltitudeAsync(double altitude) { }
        public async Task SetSystemsAsync(AircraftSystemsStatus systems, IList<EngineParameters> engineSettings) { }

        public void StartFpsMeasurement() { /* does nothing ... just used to design the GUI */ }
        public void StopFpsMeasurement() { /* does nothing ... just used to design the GUI */ }

        /// <summary>
        /// This is a third SetPositionAsync overload, taking FlightData, and it also does nothing.
        /// </summary>
        public async Task SetPositionAsync(FlightData flightData) { }

        #endregion
    }
}
