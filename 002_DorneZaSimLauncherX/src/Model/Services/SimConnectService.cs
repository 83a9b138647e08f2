using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Common.ExtensionMethods;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Interfaces;
using DorneZa.SimLauncherX.MonthCalendar.Enums;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.ViewModel;
using DorneZa.SimLauncherX.ViewModel.SimConnect;
using MivoVik.SimConnect;
using NLog;
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Media;
using System.Text.RegularExpressions;
using System.Timers;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model.Services
{
	public partial class SimConnectService : ServiceBase, ISimConnectService, IDisposable
	{
		#region Variables and constants
		/// <summary>
		/// Set by the constructor, so the last instance created is the one static code sees.
		/// </summary>
		public static SimConnectService simConnectService;
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Updated by SimConnectOnRecvEventFrame. Both values are reset to 0 by StopFpsMeasurement.
		/// </summary>
		public static double Fps = 0;
		public static volatile int FpsCount = 0;
		private bool fpsMeasurementRunning;
		/// <summary>
		/// Overwritten from settings by every constructor call. It decides whether the watchdog
		/// reconnects or gives up.
		/// </summary>
		public static bool AutoConnect = true;

		private Profile profile;
		private Dictionary<uint, Aircraft> aiAircraftDictionary = new Dictionary<uint, Aircraft>();
		/// <summary>
		/// Volatile because the watchdog timer thread reads and clears it while SimConnect
		/// callbacks set it.
		/// </summary>
		private volatile bool isAlive;
		/// <summary>
		/// A single instance is reused: Start opens it and Stop closes it.
		/// </summary>
		private volatile SimConnect simConnect = new SimConnect(null, true);
		private System.Timers.Timer simConnectWatchDogTimer = new System.Timers.Timer {Interval = WatchDogInterval};
		private System.Timers.Timer simConnectRequestTimer = new System.Timers.Timer {Interval = RequestInterval};
		private object sync = new object();
		private string randomString = new Random().Next().ToString();
		private PlaneData planeData;
		/// <summary>
		/// Being const, these can be used by the timer initializers above.
		/// </summary>
		private const double WatchDogInterval = 6000;
		private const double RequestInterval = 100;
		private bool hasStarted;
		private bool starting;
		private bool stopping;
		/// <summary>
		/// Radius passed to the aircraft data request. Start sets it from AiRange * 1000, so
		/// AiRange 100 gives the default 100000.
		/// </summary>
		public uint MONITOR_RADIUS {
			get {return mONITOR_RADIUS;}
			set {mONITOR_RADIUS = value;}
		}
		private uint mONITOR_RADIUS = 100000;
		/// <summary>
		/// Static, so it is shared by all instances and outlives Stop, which clears only
		/// aiAircraftDictionary.
		/// </summary>
		private static ObservableCollection<Aircraft> aiAircraft = new ObservableCollection<Aircraft>();
		public static ObservableCollection<Aircraft> AiAircraft {
			get {return aiAircraft;}
			set {aiAircraft = value;}
		}
		
		public const string StatusPropertyName = "Status";
		private SimConnectStatuses status = SimConnectStatuses.Red;
		public SimConnectStatuses Status {
			get {return status;}
			set {
				// Equal values return early, so listeners get one message per actual change.
				if (status == value) { return; }
				RaisePropertyChanging(StatusPropertyName);
				status = value;
                logger.Trace("Sim status changed to {0}", status.ToString());
				// The message is sent on the UI thread. The setter itself may run on a timer or
				// SimConnect thread.
				DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send(new SimConnectStatusChangedMessage(this, status)); });
				RaisePropertyChanged(StatusPropertyName);
			}
		}

		public const string UserAircraftPropertyName = "UserAircraft";
		private Aircraft userAircraft;
		public Aircraft UserAircraft {
			get { return userAircraft; }
			set {
				if (userAircraft == value) { return; }
				RaisePropertyChanging(UserAircraftPropertyName);
				userAircraft = value;
				logger.Trace("Simulator aircraft: {0}", userAircraft == null ? "none" : userAircraft.Title);
				DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send(new UserAircraftChangedMessage(this, userAircraft)); });
				RaisePropertyChanged(UserAircraftPropertyName);
			}
		}
		
        public const string IsConnectedPropertyName = "IsConnected";
		private bool isConnected;
		public bool IsConnected {
			get {return isConnected;}
			set {
				RaisePropertyChanging(IsConnectedPropertyName);
				isConnected = value;
				// Losing the connection also leaves dialog mode and clears isAlive, so the next
				// watchdog tick treats the link as lost. There is no equality check, so every set
				// raises change notifications.
				if (!isConnected) {
					IsInDialogMode = false;
					isAlive = false;
				}
				SetStatus();
				RaisePropertyChanged(IsConnectedPropertyName);
			}
		}
		
        public const string IsInDialogModePropertyName = "IsInDialogMode";
		private bool isInDialogMode;
		public bool IsInDialogMode {
			get {return isInDialogMode;}
			set {
				RaisePropertyChanging(IsInDialogModePropertyName);
				isInDialogMode = value;
				SetStatus();
				RaisePropertyChanged(IsInDialogModePropertyName);
			}
		}
		
		/// <summary>
		/// Red whenever disconnected, whatever the dialog mode. Connected in dialog mode is Yellow;
		/// connected in flight is Green.
		/// </summary>
		private void SetStatus() {
			Status = isConnected ? (isInDialogMode ? SimConnectStatuses.Yellow : SimConnectStatuses.Green) : SimConnectStatuses.Red;
		}
		
		private bool initialized;
		public bool Initialized {
			get {return initialized;}
			set {initialized = value;}
		}

        private string nextWaypointId = String.Empty;
        public string NextWaypointId {
            get { return nextWaypointId; }
            set { 
				// Beeps only when the id actually changes. A missing sound file is skipped, and
				// load or play errors are swallowed.
				if (nextWaypointId != value) {
					nextWaypointId = value;
					if (BeepOnWaypointPassed) {
						SoundPlayer audio = new System.Media.SoundPlayer ();
						audio.SoundLocation = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows), @"Media\Windows Notify.wav");
						if (File.Exists (audio.SoundLocation)) {
							try {
								audio.Load ();
								audio.Play ();
							} catch {}
						}
					}
				}
			}
        }
		public static bool BeepOnWaypointPassed = false;
		
        private bool disposed;
		#region Message windows
		private bool dataErrorMessageLogged;
        #endregion
		#endregion
		
		#region Main functions
		public SimConnectService()
		{
			// Save reference for static methods
			simConnectService = this;
			
			// Set watchdog timers
			simConnectWatchDogTimer.Elapsed += SimConnectWatchDogTimerTick;
			simConnectRequestTimer.Elapsed += SimConnectRequestTimerTimerTick;

			// Answers with null when no user aircraft is known or the link is down, so the
			// requester can tell "no data" from a value.
			Messenger.Default.Register<RequestUserAircraftVariationMessage>(this, message => {
				if ((userAircraft != null) && isConnected) {
					message.Action(userAircraft.Variation);
				} else {
					message.Action(null);
				}
			});

			AutoConnect = DorneZa.SimLauncherX.Properties.Settings.Default.AutoConnect;
			BeepOnWaypointPassed = DorneZa.SimLauncherX.Properties.Settings.Default.BeepOnWaypointPassed;
		}
		
		#region Can be called async
		/// <summary>
		/// Initialize the class
		/// </summary>
		public async Task InitializeAsync(Profile profile)
		{
            // Start
            this.profile = profile;
		}
		
		/// <summary>
		/// hasStarted is set before the re-entry guard, so a later Restart or watchdog tick will
		/// call Stop even if this Open fails.
		/// </summary>
		public void Start()
		{
			hasStarted = true;
			// The watchdog is started here only without AutoConnect.
			if (!AutoConnect) {
				simConnectWatchDogTimer.Start();
			}
			if (starting) { return; }
			starting = true;
			logger.Trace(String.Format("Starting SimConnect {0} service", profile.Sim.ToString()));
            MONITOR_RADIUS = (uint) (Settings.Default.AiRange * 1000);
			try {
				if (!profile.IsRemote) {
					// Three ways to open: local, remote over a named pipe, or remote over IP with
					// an IPv6 flag. The client name carries randomString so that two instances do
					// not collide.
					simConnect.Open(String.Format("SimLauncherX_{0}", randomString));
				} else if (profile.NetworkModus == SimConnectNetworkModi.NamedPipe) {
					simConnect.Open(String.Format("SimLauncherX_{0}", randomString), profile.ServerIpAddress, profile.PipeName);
				} else {
					simConnect.Open(String.Format("SimLauncherX_{0}", randomString), profile.ServerIpAddress, profile.ServerPort, profile.NetworkModus == SimConnectNetworkModi.Ipv6);
				}
				// The handler is attached only after Open succeeds. An exception from Open is
				// swallowed, and the handler stays detached.
				simConnect.OnRecvOpen += SimConnectOnRecvOpen;
			} catch {
            } finally {
    			// Reset in finally, so a failed Open does not block the next Start.
    			starting = false;
			}
		}
		
		public void Stop()
		{
			// Re-entry guard. A Stop called from inside Stop, for example through a property
			// change, returns at once.
			if (stopping) { return; }
			stopping = true;
			try {
				simConnect.OnRecvOpen -= SimConnectOnRecvOpen;
				if (isConnected) {
					simConnectRequestTimer.Stop();
					
					// Unsubscribe from system events
					foreach (SYSTEMEVENTS systemEvent in Enum.GetValues(typeof(SYSTEMEVENTS))) {
						simConnect.UnsubscribeFromSystemEvent(systemEvent);
					}

					// Stop FPS measurement
					StopFpsMeasurement();

					// Unregister event handlers
					simConnect.OnRecvSystemState -= SimConnectOnRecvSystemState;
					simConnect.OnRecvEvent -= SimConnectOnRecvEvent;
					simConnect.OnRecvEventFrame -= SimConnectOnRecvEventFrame;
					simConnect.OnRecvException -= SimconnectOnRecvException;
					simConnect.OnRecvQuit -= SimConnectOnRecvQuit;
					simConnect.OnRecvSimobjectDataBytype -= SimConnectOnRecvSimobjectDataByType;
					simConnect.OnRecvEventObjectAddremove -= SimConnectOnRecvEventObjectAddremove;
					
					// IsConnected is cleared only after StopFpsMeasurement has run. Clearing it
					// turns the status Red, and StopFpsMeasurement does nothing while the status
					// is Red, which would leave the FRAME subscription and the FPS counters in
					// place.
					IsConnected = false;
				}
				// Close runs whether or not the connection was up. After that, AI tracking starts
				// empty on the next connect.
				simConnect.Close();
				DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send(new ClearMapMessage(this)); });
				aiAircraftDictionary.Clear();
			} catch (Exception e) {
				logger.Trace(String.Format("Error stopping SimConnect {0} service", profile.Sim.ToString()), e);
			} finally {
    			stopping = false;
			}
		}
        public void Restart(bool showMessage = true)
        {
			try {
	            if (showMessage) { DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "SimConnect restarted", 3), 5); }); }
	            // Stop is skipped when Start never ran.
	            if (hasStarted) { Stop(); }
	            Start();
			} catch (Exception e) {
				logger.Trace("Exception when restarting SimConnect service", e);
			}
        }

        /// <summary>
        /// When no message arrived since the last tick, there are two paths. With AutoConnect, the
        /// service restarts while a simulator process is found on profile.Server, and stops once
        /// none is found. Without AutoConnect, the watchdog stops itself and the service stops, so
        /// monitoring ends until Start runs again.
        /// </summary>
        private void SimConnectWatchDogTimerTick(object sender, EventArgs e)
		{
			if (!isAlive) {
				if (hasStarted && IsConnected) { logger.Trace("Connection to {0} is lost", profile.Sim.ToString()); }
				if (AutoConnect) {
					// The process name is "fsx" for FSX and "Prepar3D" for any other simulator.
					// Passing profile.Server makes the lookup run on that machine.
					if ((Process.GetProcessesByName(profile.Sim == Simulator.FSX ? "fsx" : "Prepar3D", profile.Server)).Length > 0) {
						// false suppresses the "restarted" notification, which would otherwise pop
						// up on every 6 s tick while reconnecting.
						Restart(false);
					} else if (isConnected) {
						Stop();
					}
					return;
				} else {
					simConnectWatchDogTimer.Stop();
					if (hasStarted) { Stop(); }
					return;
				}
			}
			// Each tick clears isAlive, and every message handler sets it again, so any message
			// from the simulator within one interval keeps the link counted as alive. In dialog
			// mode the flag is never cleared, so a simulator sitting in its menus is never treated
			// as lost.
			if (!isInDialogMode) { isAlive = false; }
		}
		#endregion
		
		#region Can't be called async
		/// <summary>
		/// Subscribes only once, and only while the status is not Red. On failure the flag stays
		/// false, so a later call tries again.
		/// </summary>
		public void StartFpsMeasurement()
		{
			if (!fpsMeasurementRunning && (simConnect != null) && (status != SimConnectStatuses.Red)) {
				try {
					simConnect.SubscribeToSystemEvent(SYSTEMEVENTS.FRAME, "Frame");
					fpsMeasurementRunning = true;
				} catch (Exception e) {
					logger.Trace("Error starting FPS measurement", e);
					fpsMeasurementRunning = false;
				}
			}
		}
		/// <summary>
		/// The flag and counters are cleared even when the unsubscribe throws, but only when
		/// running and not Red.
		/// </summary>
		public void StopFpsMeasurement()
		{
			if (fpsMeasurementRunning && (simConnect != null) && (status != SimConnectStatuses.Red)) {
				try {
					simConnect.UnsubscribeFromSystemEvent(SYSTEMEVENTS.FRAME);
				} catch (Exception e) {
					logger.Trace("Error stopping FPS measurement", e);
				}
				fpsMeasurementRunning = false;
				Fps = 0;
				FpsCount = 0;
			}
		}
		#endregion

        #region Disposing
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Standard dispose pattern. Managed cleanup runs once, and only from Dispose(). Stop comes
        /// first, so the request timer is halted before it is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    try
                    {
						Stop();
                        simConnectRequestTimer.Dispose();
						simConnectWatchDogTimer.Stop();
                    }
                    catch (Exception ex) { logger.Error("Error disposing SimConnectService", ex); }
                }
                disposed = true;
            }
        }

        ~SimConnectService()
        {
            // false skips the managed branch, so the finalizer only marks the object disposed.
            Dispose(false);
        }
        #endregion
		#endregion

		#region SimConnect functions
		/// <summary>
		/// There is no await in these methods, so each runs synchronously and returns an already
		/// completed task.
		/// </summary>
		public async Task FlightLoadAsync(string flight)
		{
			if (simConnect == null) { return; }
			simConnect.FlightLoad(flight);
		}
		
		public async Task FlightLoadAsync(Flight flight)
		{
			if (simConnect == null) { return; }
			simConnect.FlightLoad(flight.FileName);
		}
		
		public async Task FlightSaveAsync(string fileName)
		{
			Console.WriteLine("SimConnectService.FlightSaveAsync(" + fileName + ")");
			if (simConnect == null) { return; }
			simConnect.FlightSave(fileName);
		}
		
		public async Task FlightPlanLoadAsync(string flightPlan)
		{
			if (simConnect == null) { return; }
			// A missing plan file is logged at Trace level and nothing is sent.
			if (System.IO.File.Exists(flightPlan)) {
				simConnect.FlightPlanLoad(flightPlan);
			} else {
				logger.Trace("Flight plan file can't be loaded because it doesn't exist");
			}
		}
		
		public async Task FlightPlanLoadAsync(FlightPlan flightPlan)
		{
			if (simConnect == null) { return; }
			if (System.IO.File.Exists(flightPlan.Filename)) {
				simConnect.FlightPlanLoad(flightPlan.Filename);
			} else {
				logger.Trace("Flight plan file can't be loaded because it doesn't exist");
			}
		}
		
		public async Task WeatherLoadAsync(Weather weather)
		{
			if (simConnect == null) { return; }
			simConnect.WeatherLoadWeatherFile(weather.WeatherTheme.Title, weather.WeatherTheme.FileName);
		}
		
		/// <summary>
		/// Moves the user aircraft, which is object id 0 in SimConnect, to the map point. Altitude
		/// is the variation's Altitude plus AltitudeAboveGround, or plus StartingHeight when that
		/// is 0. For example, 500 + 1500 = 2000. With no user aircraft it is 10000.
		/// </summary>
		public async Task SetPositionAsync(Telerik.Windows.Controls.Map.Location location)
		{
			if (simConnect == null) { return; }
			PlaneData planeData = new PlaneData();
			planeData.Latitude = location.Latitude;
			planeData.Longitude = location.Longitude;
			if (userAircraft != null) {
			 	planeData.Altitude = userAircraft.Variation.Altitude + (double)(userAircraft.Variation.AltitudeAboveGround == 0 ?
				                                   	userAircraft.Variation.StartingHeight :
				                                   	userAircraft.Variation.AltitudeAboveGround);
			} else {
				planeData.Altitude = 10000;
			}
			
			// Speeds, pitch and bank are zeroed, so the aircraft is placed airborne, level and at
			// rest.
			planeData.OnGround = 0;
            planeData.AirspeedIndicated = 0;
            planeData.AirspeedTrue = 0;
            planeData.Pitch = 0;
            planeData.Bank = 0;
            planeData.Heading = 0; // Reset heading north
			
			simConnect.SetDataOnSimObject(REQUESTS.PLANE_DATA, 0, planeData);
		}
		
		public async Task SetPositionAsync(ILocation location)
		{
			if (simConnect == null) { return; }
			
			PlaneData planeData = new PlaneData();
			planeData.Latitude = location.Latitude;
			planeData.Longitude = location.Longitude;
			
			if (userAircraft != null) {
			 	planeData.Altitude = userAircraft.Variation.Altitude + (double)(userAircraft.Variation.AltitudeAboveGround == 0 ?
				                                   	userAircraft.Variation.StartingHeight :
				                                   	userAircraft.Variation.AltitudeAboveGround);
			} else {
				planeData.Altitude = 10000;
			}
			
			planeData.OnGround = 0;
            planeData.AirspeedIndicated = 0;
            planeData.AirspeedTrue = 0;
            planeData.Pitch = 0;
            planeData.Bank = 0;
            // The heading follows location.Direction mirrored, not always north. Direction 0 gives
            // 2π (north), and Direction 90 gives 270° (4.712 rad).
            planeData.Heading = 3.14159265358979 / 180 * (360 - location.Direction); // Reset heading north
			
			simConnect.SetDataOnSimObject(REQUESTS.PLANE_DATA, 0, planeData);
		}
		
		/// <summary>
		/// Copies every field unchanged, so FlightData must already be in the units the PlaneData
		/// definition expects, for example radians for heading.
		/// </summary>
		public async Task SetPositionAsync(FlightData flightData)
		{
			if (simConnect == null) { return; }
			PlaneData planeData = new PlaneData();
			planeData.Latitude = flightData.Latitude;
			planeData.Longitude = flightData.Longitude;
			planeData.Altitude = flightData.Altitude;
			planeData.OnGround = flightData.OnGround;
            planeData.AirspeedIndicated = flightData.AirspeedIndicated;
            planeData.AirspeedTrue = flightData.AirspeedTrue;
            planeData.Heading = flightData.Heading;
            planeData.Pitch = flightData.Pitch;
            planeData.Bank = flightData.Bank;

			simConnect.SetDataOnSimObject(REQUESTS.PLANE_DATA, 0, planeData);
		}
		
		public async Task SetHeadingAsync(double heading)
		{
			if (simConnect == null) { return; }
			// Degrees to radians: 180 gives 3.14159.
			simConnect.SetDataOnSimObject(REQUESTS.PLANE_HEADING, 0, 3.14159265358979 / 180 * heading);
		}
		
		public async Task SetKollsmanSettingAsync(double kollsmansetting)
		{
			if (simConnect == null) { return; }
			simConnect.SetDataOnSimObject(REQUESTS.KOLLSMAN_SETTING, 0, kollsmansetting);
		}
		
		public async Task SetGpsDrivesNav1Async(bool gpsDrivesNav1)
		{
			if (simConnect == null) { return; }
			simConnect.SetDataOnSimObject(REQUESTS.GPS_DRIVES_NAV1, 0, gpsDrivesNav1 ? 1 : 0);
		}
		
		public async Task SetAltitudeAsync(double altitude)
		{
			if (simConnect == null) { return; }
			simConnect.SetDataOnSimObject(REQUESTS.PLANE_ALTITUDE, 0, altitude);
		}
		
		// Sets the systems of the aircraft
		public async Task SetSystemsAsync(AircraftSystemsStatus systems, IList<EngineParameters> engineSettings)
		{
			if (simConnect == null) { return; }

			// Aircraft whose Types contain ";JAB" or ";IOW" get the FUELMIXTURE events instead of
			// MIXTURE.
			string mixture = "MIXTURE1";
			// A stopped aircraft gets a single zeroed stop block. None of the throttle, mixture or
			// flap steps below run.
			if (systems.Stopped) {
				// Just in case events didn't work for some reason
				StopMessage stopMessage = new StopMessage();
				stopMessage.AcType = "DIAMONDDA42";
				stopMessage.EngineN1 = 0;
				stopMessage.EngineN2 = 0;
				stopMessage.EngineRpm = 0;
				stopMessage.GeneratorSwitch = false;
				stopMessage.FuelValve1 = 0;
				stopMessage.FuelValve2 = 0;
				stopMessage.FuelMixture1 = 0;
				stopMessage.FuelMixture2 = 0;
				simConnect.SetDataOnSimObject(REQUESTS.STOP, 0, stopMessage);
            } else {
				if (systems.Types.Contains(";JAB")) mixture = "FUELMIXTURE1";    // AS330 Mixture doesn't work
				if (systems.Types.Contains(";IOW")) mixture = "FUELMIXTURE1";    // ActiveSky CRJ Mixture don't work
				simConnect.SetDataOnSimObject(REQUESTS.GENERATORSWITCH, 0, systems.Generator);
				simConnect.SetDataOnSimObject(REQUESTS.ANTISKIDBRAKE, 0, systems.AntiSkidBrake);
				// Release sends 0; any other brake setting sends 100.
				simConnect.SetDataOnSimObject(REQUESTS.PARKINGBRAKE, 0, systems.ParkingBrake == BrakeSetting.Release ? 0 : 100);
				
				// Engine count picks the path. A count of 1 uses the single-engine block. Counts
				// above 4 drive engines 1 to 4 and need at least four entries in engineSettings.
				// Every other count, including 3 and 4, takes the two-engine block and needs at
				// least two entries. A short list throws here, and nothing in this method catches
				// it.
				if (systems.Engines == 1) {
					simConnect.SetDataOnSimObject(REQUESTS.FUELVALVE1, 0, systems.Fuel ? 1 : 0);
					simConnect.SetDataOnSimObject(REQUESTS.HYDRAULIC1SWITCH, 0, systems.Hydraulics ? 1 : 0);
					double engineValue;
					// Stop and Idle send the same SET_MIN event. They differ only in the
					// engineSettings value written just after.
					if (systems.Throttle == ThrottleSetting.Stop) {
						engineValue = engineSettings[0].Stop;
						simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MIN, 0);
					} else if (systems.Throttle == ThrottleSetting.Idle) {
						engineValue = engineSettings[0].Idle;
						simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MIN, 0);
					} else if (systems.Throttle == ThrottleSetting.Decollage) {
						engineValue = engineSettings[0].TakeOff;
						simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MAX, 0);
					} else {
						engineValue = engineSettings[0].Maximum;
						simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_CRUISE, 0);
					}
					simConnect.SetDataOnSimObject(REQUESTS.THROTTLE1, 0, engineValue);	// Not all aircraft support this!
					logger.Trace("Throttle setting " + systems.Throttle.ToString() + " set to " + engineValue);

					simConnect.SetDataOnSimObject(REQUESTS.PROP1, 0, engineSettings[0].Propeller);

					// Aileron trim is divided by 13 before sending, so 26 sends 2. Elevator trim
					// is sent as given.
					simConnect.SetDataOnSimObject(REQUESTS.AILERONTRIM, 0, systems.AileronTrim / 13);
					simConnect.SetDataOnSimObject(REQUESTS.ELEVATORTRIM, 0, systems.ElevatorTrim);
					logger.Trace("Elevator trim is set to " + systems.ElevatorTrim);

					// Mixture is sent only when StartStatus is 1, and only on this single-engine
					// path.
					if (engineSettings[0].StartStatus == 1) {
			            if (mixture == "MIXTURE1") {
				            if (engineSettings[0].StartMixture > 0) {
					            // The cast binds to StartMixture before the multiplication, so the
					            // fraction is dropped first: 1.0 sends 16384 and 0.5 sends 0. The
					            // event goes out twice, the first time with an on-screen text.
					            simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint)engineSettings[0].StartMixture * 16384, "Mixture " + (double)(100 - (engineSettings[0].StartMixture * 100) / 16384) + "%");
					            simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint)engineSettings[0].StartMixture * 16384);
				            } else {
					            simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint)engineSettings[0].StartMixture * 16384, "Mixture " + (double)(100 - (engineSettings[0].StartMixture * 100) / 16384) + "%");
					            simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint)engineSettings[0].StartMixture * 16384);
				            }
			            } else {		// FUELMIXTURE1
				            if (engineSettings[0].StartFuelMixture > 0) {
					            simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint)engineSettings[0].StartFuelMixture * 16384, "Mixture " + (double)(100 - (engineSettings[0].StartFuelMixture * 100) / 16384) + "%");
					            simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint)engineSettings[0].StartFuelMixture * 16384);
				            } else {
					            simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint)engineSettings[0].StartFuelMixture * 16384, "Mixture " + (double)(100 - (engineSettings[0].StartFuelMixture * 100) / 16384) + "%");
					            simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint)engineSettings[0].StartFuelMixture * 16384);
				            }
			            }
					}
				} else {
					simConnect.SetDataOnSimObject(REQUESTS.FUELVALVE1, 0, systems.Fuel ? 1 : 0);
					// Valve numbering is offset from engine count: 3 engines open valve 2, 4 open
					// valve 3, and only more than 4 reach valve 4. Valve 1 is always set on this
					// path.
					if (systems.Engines > 2) { simConnect.SetDataOnSimObject(REQUESTS.FUELVALVE2, 0, systems.Fuel ? 1 : 0); }
					if (systems.Engines > 3) { simConnect.SetDataOnSimObject(REQUESTS.FUELVALVE3, 0, systems.Fuel ? 1 : 0); }
					if (systems.Engines > 4) { simConnect.SetDataOnSimObject(REQUESTS.FUELVALVE4, 0, systems.Fuel ? 1 : 0); }
					
					if (systems.Engines > 4) {
						if (systems.Throttle == ThrottleSetting.Stop) {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE3_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE4_SET_MIN, 0);
						} else if (systems.Throttle == ThrottleSetting.Idle) {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE3_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE4_SET_MIN, 0);
						} else if (systems.Throttle == ThrottleSetting.Decollage) {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MAX, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_MAX, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE3_SET_MAX, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE4_SET_MAX, 0);
						} else {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_CRUISE, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_CRUISE, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE3_SET_CRUISE, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE4_SET_CRUISE, 0);
						}
						
						if (systems.Throttle == ThrottleSetting.Stop) {
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].Stop);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].Stop);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE3, 0, engineSettings[2].Stop);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE4, 0, engineSettings[3].Stop);
						} else if (systems.Throttle == ThrottleSetting.Idle) {
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].Idle);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].Idle);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE3, 0, engineSettings[2].Idle);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE4, 0, engineSettings[3].Idle);
						} else if (systems.Throttle == ThrottleSetting.Decollage) {
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].TakeOff);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].TakeOff);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE3, 0, engineSettings[2].TakeOff);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE4, 0, engineSettings[3].TakeOff);
						} else {
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].Maximum);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].Maximum);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE3, 0, engineSettings[2].Maximum);
							simConnect.QueueDataOnSimObject(REQUESTS.THROTTLE4, 0, engineSettings[3].Maximum);
						}

						simConnect.QueueDataOnSimObject(REQUESTS.PROP1, 0, engineSettings[0].Propeller);
						simConnect.QueueDataOnSimObject(REQUESTS.PROP2, 0, engineSettings[1].Propeller);
						simConnect.QueueDataOnSimObject(REQUESTS.PROP3, 0, engineSettings[2].Propeller);
						simConnect.QueueDataOnSimObject(REQUESTS.PROP4, 0, engineSettings[3].Propeller);

						if (engineSettings[0].StartStatus == 1) {
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE3_SET, (uint) engineSettings[2].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[2].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE3_SET, (uint) engineSettings[2].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE3_SET, (uint) engineSettings[2].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[2].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE3_SET, (uint) engineSettings[2].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE4_SET, (uint) engineSettings[3].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[3].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE4_SET, (uint) engineSettings[3].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE4_SET, (uint) engineSettings[3].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[3].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE4_SET, (uint) engineSettings[3].StartFuelMixture * 16384);
							}
						} else {
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE3_SET, (uint) engineSettings[2].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[2].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE3_SET, (uint) engineSettings[2].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE3_SET, (uint) engineSettings[2].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[2].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE3_SET, (uint) engineSettings[2].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE4_SET, (uint) engineSettings[3].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[3].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE4_SET, (uint) engineSettings[3].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE4_SET, (uint) engineSettings[3].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[3].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE4_SET, (uint) engineSettings[3].StartFuelMixture * 16384);
							}
						}

						// Only magneto 1 is set on this path: 1 when Stop is chosen, 3 otherwise.
						simConnect.TransmitEvent(EVENTS.MAGNETO1_SET, systems.Throttle == ThrottleSetting.Stop ? (uint) 1 : 3);
						
						// One decrement, then one increment per flap notch, so Flaps 2 sends DECR,
						// INCR, INCR. Flaps 0 or less sends only the DECR. The single-engine path
						// leaves flaps alone.
						simConnect.TransmitEvent(EVENTS.FLAPS_DECR, 0, "Flaps up");
						for (int i = 1; i <= systems.Flaps; i++) {
							simConnect.TransmitEvent(EVENTS.FLAPS_INCR, 0, "Flaps to " + systems.Flaps);
						}
					} else {
						simConnect.SetDataOnSimObject(REQUESTS.FUELVALVE2, 0, systems.Fuel ? 1 : 0);

						if (systems.Throttle == ThrottleSetting.Stop) {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_MIN, 0);
				        } else if (systems.Throttle == ThrottleSetting.Idle) {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MIN, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_MIN, 0);
				        } else if (systems.Throttle == ThrottleSetting.Decollage) {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_MAX, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_MAX, 0);
				        } else {
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE1_SET_CRUISE, 0);
							simConnect.TransmitEvent(EVENTS.AXIS_THROTTLE2_SET_CRUISE, 0);
				        }
						
				        if (systems.Throttle == ThrottleSetting.Stop) {
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].Stop);
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].Stop);
				        } else if (systems.Throttle == ThrottleSetting.Idle) {
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].Idle);
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].Idle);
				        } else if (systems.Throttle == ThrottleSetting.Decollage) {
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].TakeOff);
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].TakeOff);
				        } else {
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE1, 0, engineSettings[0].Maximum);
							simConnect.SetDataOnSimObject(REQUESTS.THROTTLE2, 0, engineSettings[1].Maximum);
				        }

						simConnect.SetDataOnSimObject(REQUESTS.PROP1, 0, engineSettings[0].Propeller);
						simConnect.SetDataOnSimObject(REQUESTS.PROP2, 0, engineSettings[1].Propeller);
						
						if (engineSettings[0].StartStatus == 1) {
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384);
							}
						} else {
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE1_SET, (uint) engineSettings[0].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[0].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE1_SET, (uint) engineSettings[0].StartFuelMixture * 16384);
							}
							if (mixture == "MIXTURE1") {
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.MIXTURE2_SET, (uint) engineSettings[1].StartMixture * 16384);
							} else {
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384, "Mixture " + (double) (100 - (engineSettings[1].StartFuelMixture * 100 / 16384)) + "%");
								simConnect.TransmitEvent(EVENTS.FUELMIXTURE2_SET, (uint) engineSettings[1].StartFuelMixture * 16384);
							}
						}
						
						// Both magnetos: 1 for Stop, 3 for every other throttle setting.
						if (systems.Throttle == ThrottleSetting.Stop) {
							simConnect.TransmitEvent(EVENTS.MAGNETO1_SET, 1);
							simConnect.TransmitEvent(EVENTS.MAGNETO2_SET, 1);
					    } else {
							simConnect.TransmitEvent(EVENTS.MAGNETO1_SET, 3);
							simConnect.TransmitEvent(EVENTS.MAGNETO2_SET, 3);
					    }
						
						simConnect.TransmitEvent(EVENTS.FLAPS_DECR, 0, "Flaps up");
						for (int i = 1; i <= systems.Flaps; i++) {
							simConnect.TransmitEvent(EVENTS.FLAPS_INCR, 0, "Flaps to " + systems.Flaps);
						}
					}
				}
			}
		}
		
		// Transmits events
		public async Task TransmitEventAsync(EVENTS e, uint data, string message = "", bool showMessage = false)
		{
			if (simConnect == null) { return; }
			logger.Trace("Transmitting SimConnect event: {0}", message);
			simConnect.TransmitEvent(e, data, message, showMessage);
		}
		
		/// <summary>
		/// The input scale is picked by magnitude. Above 500000 is the first scale, for example COM
		/// 118250000, which is shown as 118.25. From 100 up to 500000 is the second, for example
		/// COM 118250, NAV 110.5 or ADF 350. Values of 100 or less are ignored. All errors are
		/// logged, not rethrown.
		/// </summary>
		public async Task TuneRadioAsync(RadioType radio, double frequency, bool showMessage = true)
		{
			if (simConnect != null) {
				try {
					if (frequency > 500000) {
						switch (radio) {
							case RadioType.Com1Active:
								logger.Trace("Tuning radio active COM1 to {0}", frequency);
								// Whole part example: 118250000 / 1000000 = 118, times 100 gives
								// 11800, sent as 0x11800. INC and DEC both carry the target value,
								// so either one sets the whole part.
								simConnect.TransmitEvent(EVENTS.COM1_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM1_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000000), showMessage);
								// The cast covers only (frequency + 500), then the modulo and the
								// division apply. For example, 118250000 gives 118250500 % 1000000
								// = 250500, then / 1000 = 250.
								simConnect.TransmitEvent(EVENTS.COM1_RADIO_SET, (uint) (frequency + 500) % 1000000 / 1000, String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.COM1RADIO, 0, frequency / 1000000);
								break;
							case RadioType.Com1Standby:
								logger.Trace("Tuning radio standby COM1 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_SET, (uint) (frequency + 500) % 1000000 / 1000, String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.COM1RADIOSTANDBY, 0, frequency / 1000000);
								break;
							case RadioType.Com2Active:
								logger.Trace("Tuning radio active COM2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM2_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM2_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM2_RADIO_SET, (uint) (frequency + 500) % 1000000 / 1000, String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.COM2RADIO, 0, frequency / 1000000);
								break;
							case RadioType.Com2Standby:
								logger.Trace("Tuning radio standby COM2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 1000000) * 100 + 0000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_SET, (uint) (frequency + 500) % 1000000 / 1000, String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.COM2RADIOSTANDBY, 0, frequency / 1000000);
								break;
							case RadioType.NavigationActive:
								logger.Trace("Tuning radio active NAV1 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 10000)), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency / 10000), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 10000)), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency / 10000), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 500) % 10000 / 50) * 5), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency / 10000), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 500) % 10000 / 50) * 5), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency / 10000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.NAV1RADIO, 0, frequency / 10000);
								break;
							case RadioType.NavigationStandby:
								logger.Trace("Tuning radio standby NAV1 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.NAV1_STBY_SET, frequency, String.Format(Resources.RadioComSet, Resources.RadioNav1StandBy, frequency / 10000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.NAV1RADIOSTANDBY, 0, frequency / 10000);
								break;
							case RadioType.Navigation2Active:
								logger.Trace("Tuning radio active NAV2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 10000)), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency / 10000), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 10000)), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency / 10000), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 500) % 10000 / 50) * 5), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency / 10000), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 500) % 10000 / 50) * 5), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency / 10000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.NAV2RADIO, 0, frequency / 10000);
								break;
							case RadioType.Navigation2Standby:
								logger.Trace("Tuning radio standby NAV2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.NAV2_STBY_SET, frequency, String.Format(Resources.RadioComSet, Resources.RadioNav2StandBy, frequency / 10000), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.NAV2RADIOSTANDBY, 0, frequency / 10000);
								break;
							case RadioType.AdfActive:
								logger.Trace("Tuning radio active ADF to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_INC, FrequencyToBcd(((int) (frequency + 5) % 10000)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_DEC, FrequencyToBcd(((int) (frequency + 5) % 10000)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_10000_SWAP, 0, String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_1000_INC, FrequencyToBcd((int) ((frequency + 5) / 10000)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_1000_DEC, FrequencyToBcd((int) ((frequency + 5) / 10000)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.ADFRADIO, 0, frequency / 1000);
								break;
							case RadioType.AdfStandby:
								logger.Trace("Tuning radio standby ADF to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.ADF_STBY_RADIO_SET, FrequencyToBcd((int) frequency), String.Format(Resources.RadioAdfSet, Resources.RadioAdfStandBy, frequency), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.ADFRADIOSTANDBY, 0, frequency / 1000);
								break;
							// The transponder is handled only in this branch. In the second branch
							// the case is absent and falls through to "Radio not found".
							case RadioType.TransponderCode:
								logger.Trace("Setting transponder code to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.XPNDR_set, FrequencyToBcd((int) frequency), String.Format(Resources.RadioTransponderSet, frequency), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.TRANSPONDERCODE, 0, frequency / 1000);
								break;
							default:
								logger.Trace("Radio not found");
								break;
						}
					} else if (frequency > 100) {
						switch (radio) {
							case RadioType.Com1Active:
								logger.Trace("Tuning radio active COM1 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM1_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 1000) * 1000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM1_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 1000) * 1000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000), showMessage);
								if (frequency % 1000 >= 500) {
									simConnect.TransmitEvent(EVENTS.COM1_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency - 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM1_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency - 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000), showMessage);
								} else {
									simConnect.TransmitEvent(EVENTS.COM1_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency - 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM1_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency - 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioActive, frequency / 1000), showMessage);
								}
								simConnect.SetDataOnSimObject(REQUESTS.COM1RADIO, 0, frequency);
								break;
							case RadioType.Com1Standby:
								logger.Trace("Tuning radio standby COM1 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_WHOLE_INC, FrequencyToBcd(((int) (frequency + 0.01) / 1000) * 1000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_WHOLE_DEC, FrequencyToBcd(((int) (frequency + 0.01) / 1000) * 1000), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								// The fraction events run in a fixed order: INC before DEC when
								// the kHz part is 500 or more, and DEC first below that. The +0.01
								// guards against values such as 118249.9999. For example, 118250
								// gives 250 / 25 = 10, times 25 = 250, sent as 0x250.
								if (frequency % 1000 >= 500) {
									simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								} else {
									simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM_STBY_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "1/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								}
								simConnect.SetDataOnSimObject(REQUESTS.COM1RADIOSTANDBY, 0, frequency);
								break;
							case RadioType.Com2Active:
								logger.Trace("Tuning radio active COM2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM2_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency / 1000) * 1000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM2_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency / 1000) * 1000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000), showMessage);
								if (frequency % 1000 >= 500) {
									simConnect.TransmitEvent(EVENTS.COM2_RADIO_FRACT_INC, FrequencyToBcd(((int) frequency % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM2_RADIO_FRACT_DEC, FrequencyToBcd(((int) frequency % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000), showMessage);
								} else {
									simConnect.TransmitEvent(EVENTS.COM2_RADIO_FRACT_DEC, FrequencyToBcd(((int) frequency % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM2_RADIO_FRACT_INC, FrequencyToBcd(((int) frequency % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioActive, frequency / 1000), showMessage);
								}
								simConnect.SetDataOnSimObject(REQUESTS.COM2RADIO, 0, frequency);
								break;
							case RadioType.Com2Standby:
								logger.Trace("Tuning radio standby COM2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_WHOLE_INC, FrequencyToBcd(((int) (frequency + 0.01) / 1000) * 1000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_WHOLE_DEC, FrequencyToBcd(((int) (frequency + 0.01) / 1000) * 1000), String.Format(Resources.RadioComSet, "2/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								if (frequency % 1000 >= 500) {
									simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioStandBy, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								} else {
									simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioStandBy, frequency / 1000), showMessage);
									simConnect.TransmitEvent(EVENTS.COM2_STBY_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 0.01) % 1000 / 25) * 25), String.Format(Resources.RadioComSet, "2/" + Resources.RadioStandBy, frequency / 1000), showMessage);
								}
								simConnect.SetDataOnSimObject(REQUESTS.COM2RADIOSTANDBY, 0, frequency);
								break;
							case RadioType.NavigationActive:
								logger.Trace("Tuning radio active NAV1 to {0}", frequency);
								// Whole MHz only: 110.5 is truncated to 110 and sent as 0x110. The
								// data write below uses frequency * 100, so 110.5 gives 11050.
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency)), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency)), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 0.01) % 1 * 100)), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 0.01) % 1 * 100)), String.Format(Resources.RadioComSet, Resources.RadioNav1Active, frequency), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.NAV1RADIO, 0, frequency * 100);
								break;
							case RadioType.NavigationStandby:
								logger.Trace("Tuning radio standby NAV1 to {0}", frequency);
								// The standby value is sent and then swapped, so it ends up on the
								// active side of the radio.
								simConnect.TransmitEvent(EVENTS.NAV1_STBY_SET, frequency * 100, String.Format(Resources.RadioComSet, Resources.RadioNav1StandBy, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV1_RADIO_SWAP, 0);
								simConnect.SetDataOnSimObject(REQUESTS.NAV1RADIOSTANDBY, 0, frequency * 100);
								break;
							case RadioType.Navigation2Active:
								logger.Trace("Tuning radio active NAV2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_WHOLE_INC, FrequencyToBcd(((int) frequency)), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_WHOLE_DEC, FrequencyToBcd(((int) frequency)), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_FRACT_INC, FrequencyToBcd(((int) (frequency + 0.01) % 1 * 100)), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_FRACT_DEC, FrequencyToBcd(((int) (frequency + 0.01) % 1 * 100)), String.Format(Resources.RadioComSet, Resources.RadioNav2Active, frequency), showMessage);
								simConnect.SetDataOnSimObject(REQUESTS.NAV2RADIO, 0, frequency * 100);
								break;
							case RadioType.Navigation2Standby:
								logger.Trace("Tuning radio standby NAV2 to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.NAV2_STBY_SET, frequency * 100, String.Format(Resources.RadioComSet, Resources.RadioNav2StandBy, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.NAV2_RADIO_SWAP, 0);
								simConnect.SetDataOnSimObject(REQUESTS.NAV2RADIOSTANDBY, 0, frequency * 100);
								break;
							case RadioType.AdfActive:
								logger.Trace("Tuning radio active ADF to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_10000_SWAP, 0, String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_INC, FrequencyToBcd(((int) (frequency + 0.005) % 10000)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_DEC, FrequencyToBcd(((int) (frequency + 0.005) % 10000)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_1000_INC, FrequencyToBcd((int) (frequency + 0.005) / 10000), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_1000_DEC, FrequencyToBcd((int) (frequency + 0.005) / 10000), String.Format(Resources.RadioAdfSet, Resources.RadioAdfActive, frequency), showMessage);
								// The second-scale ADF value is written as frequency * 10, so 350
								// gives 3500. The first scale divides by 1000 instead.
								simConnect.SetDataOnSimObject(REQUESTS.ADFRADIO, 0, frequency * 10);
								break;
							case RadioType.AdfStandby:
								logger.Trace("Tuning radio standby ADF to {0}", frequency);
								simConnect.TransmitEvent(EVENTS.ADF_STBY_RADIO_SET, FrequencyToBcd((int) (frequency + 0.005)), String.Format(Resources.RadioAdfSet, Resources.RadioAdfStandBy, frequency), showMessage);
								// As with NAV standby, the swap moves the value just set into the
								// active ADF.
								simConnect.TransmitEvent(EVENTS.ADF_RADIO_SWAP, 0);
								simConnect.SetDataOnSimObject(REQUESTS.ADFRADIOSTANDBY, 0, frequency * 10);
								break;
							default:
								logger.Trace("Radio not found");
								break;
						}
					}
				} catch (Exception e) {
					logger.Error("Exception setting the transponder: ", e);
				}
			}
		}

        public async Task ShowMessageAsync(String message) {
            simConnect.ShowMessage(message, 10);
        }
		#endregion

		#region Support functions
		/// <summary>
		/// Writes the decimal digits out and reads them back as hexadecimal, so each decimal digit
		/// becomes one nibble. For example, 11800 becomes 0x11800 (71680). A negative input carries
		/// a sign that the hex parse rejects, and TryParse then leaves 0.
		/// </summary>
		private uint FrequencyToBcd(int frequency)
		{
			uint frequencyBcd;
			UInt32.TryParse(frequency.ToString(), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out frequencyBcd);
			return frequencyBcd;
		}
		/// <summary>
		/// The reverse of FrequencyToBcd. For example, 0x1200 formats as "1200" and parses to 1200.
		/// "X4" pads to at least four digits, and a nibble from A to F makes the parse fail and
		/// return 0.
		/// </summary>
		private int BcdToFrequency(uint bcd)
		{
			int frequency;
			int.TryParse(bcd.ToString("X4"), out frequency);
			return frequency;
		}
		#endregion
		
		#region Event handlers
		private async void SimConnectOnRecvOpen(SimConnect sender, SIMCONNECT_RECV_OPEN data)
		{
		}

        /// <summary>
        /// Any system-state reply proves the link is alive. For REQUESTS.SIM, 1 means flying and
        /// anything else means dialog mode.
        /// </summary>
        private void SimConnectOnRecvSystemState(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data)
        {
			isAlive = true;
			switch (data.dwRequestID) {
				case (int) REQUESTS.SIM:
					IsInDialogMode = (data.dwInteger != 1);
					break;
				default:
					break;
			}
        }
		
		private void SimConnectOnRecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT data)
		{
			isAlive = true;
			switch ((EVENTS) data.uEventID) {
				case EVENTS.SIMSTART:
					// 0 In dialog mode, 1 Flight
					IsInDialogMode = (data.dwData == 0);
					break;
				// After a load or save, the Sim state is requested again. The reply arrives in
				// SimConnectOnRecvSystemState and refreshes dialog mode.
				case EVENTS.FLIGHTLOADED:
				case EVENTS.FLIGHTSAVED:
					try {
						simConnect.RequestSystemState(REQUESTS.SIM, "Sim");
					} catch (Exception e) {
						logger.Trace("Error requesting system state", e);
					}
					break;
				default:
					break;
			}
		}
		
		private void SimConnectOnRecvEventFrame(SimConnect sender, SIMCONNECT_RECV_EVENT_FRAME data)
		{
			isAlive = true;
			// Fps holds a running sum, not an average. The first frame after a reset replaces
			// whatever was left over; later frames add to it. For example, frames at 30 and 32
			// leave Fps = 62 and FpsCount = 2, and the average is Fps / FpsCount.
			Fps = data.fFrameRate + (FpsCount == 0 ? 0 : Fps);
			FpsCount++;
		}
		
		private void SimconnectOnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
		{
			// Exception replies count as liveness too. Code 9 is not logged.
			isAlive = true;
			if (data != null && data.dwException != 9) {
				logger.Trace(String.Format("Exception received: {0}", (SIMCONNECT_EXCEPTION) data.dwException).ToString());
			}
		}
		
		private void SimConnectOnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
		{
			logger.Trace("{0} terminated", profile.Sim.ToString());
			// Clearing isAlive leaves the reconnect decision to the next watchdog tick. The
			// message is sent on the callback thread, not through the dispatcher.
			isAlive = false;
			Messenger.Default.Send(new SimTerminatedMessage(this));
		}

		private void SimConnectRequestTimerTimerTick(object sender, ElapsedEventArgs e)
		{
			try {
	            // Asks for every aircraft within MONITOR_RADIUS. Replies arrive in
	            // SimConnectOnRecvSimobjectDataByType. Errors are logged and the next 100 ms tick
	            // tries again.
	            simConnect.RequestDataOnSimObjectType(
	                REQUESTS.PLANE_DATA,
	                MONITOR_RADIUS, 
	                SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT, 
	                typeof(PlaneData)
	            );
			} catch (Exception ex) {
				logger.Error("Error requesting data on sim objects", ex);
			}
		}

        private void SimConnectOnRecvSimobjectDataByType(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
			isAlive = true;
			try {
				switch (data.dwRequestID) {
					case (int) REQUESTS.PLANE_DATA:
						// The field is overwritten by every reply, so it always holds the most
						// recent object's data, not necessarily the user aircraft's.
						planeData = (PlaneData) data.dwData;
						uint id = data.dwObjectID;
						Aircraft aircraft;
						bool found = aiAircraftDictionary.TryGetValue(id, out aircraft);
						
						if (!found) {
							aircraft = new Aircraft(CultureInfo.CurrentCulture);
							aircraft.Id = id;
							// Object id 1 counts as the user aircraft. Aircraft flagged as the
							// user are neither updated nor added to the collections below, so they
							// are built anew on every reply.
							aircraft.IsUserAircraft = (id == 1) || (UserAircraft != null && (aircraft.Cam == UserAircraft.Cam));
						}
						
						if (!aircraft.IsUserAircraft) {
							aircraft.Title = planeData.Title;
							aircraft.AtcType = planeData.AtcType;
							aircraft.AtcModel = planeData.AtcModel;
							aircraft.AtcId = planeData.AtcId;
							aircraft.AtcAirline = planeData.AtcAirline;
							aircraft.AtcFlightNumber = planeData.AtcFlightNumber;
							// Strips every non-alphanumeric run and uppercases, so "ab-12 c"
							// becomes "AB12C". A null Cam becomes an empty string rather than
							// throwing.
							aircraft.Cam = Regex.Replace(planeData.Cam ?? "", @"[^0-9a-zA-Z]+", "").ToUpper();
							
							// Latitude and longitude are rounded to 5 decimals. The longitude
							// passes through GeoMath.MoveLongitude first.
							Model.Common.Location location = new Model.Common.Location(Math.Round(planeData.Latitude, 5), Math.Round(GeoMath.MoveLongitude(planeData.Longitude), 5), "Aircraft");
							aircraft.Location = location;
							aircraft.GroundSpeed = planeData.GroundSpeed;
							// Radians to whole degrees, wrapped with %. For example, 6.2832 rad
							// gives 360, which wraps to 0. C# % keeps the sign, so -0.5 rad gives
							// -29, not 331.
							aircraft.Heading = (int) (Math.Round(planeData.Heading * 180 / 3.14159265358979)) % 360;
							aircraft.Track = (int) (Math.Round(planeData.GroundHeading * 180 / 3.14159265358979)) % 360;
							aircraft.Pitch = Math.Round(planeData.Pitch * 180 / 3.14159265358979, 1);
							aircraft.Bank = Math.Round(planeData.Bank * 180 / 3.14159265358979, 1);
							aircraft.VerticalSpeed = (int) Math.Round(-60.0 * GeoMath.FeetToM(planeData.VerticalSpeed));

							try {
                                double altitude = ElevationService.GetAltitudeGeoNamesAsync(location.Latitude, location.Longitude);
                                
                                double a1 = double.IsNaN(planeData.AltitudeAboveGround) ? 0 : Math.Round(planeData.AltitudeAboveGround);
								// The altitude below uses a2 only when it is above the looked-up
								// ground elevation, and a1 otherwise. For example, a2 1200 over
								// ground 300 uses 1200, while a2 250 over ground 300 uses a1.
								double a2 = double.IsNaN(planeData.Altitude) ? 0 : Math.Round(planeData.Altitude);
								
								// Ground
								int a3 = (int) Math.Round(altitude, MidpointRounding.AwayFromZero);
								aircraft.Ground = a3;

								// Altitude
	                            int a4 = (int) Math.Round(GeoMath.Distance(0, a2 > altitude ? a2 : a1));
	                            aircraft.Altitude = a4;
							} catch (Exception ex) {
								// Any failure in the elevation lookup or the rounding zeroes both
								// ground and altitude rather than keeping stale values.
								aircraft.Ground = 0;
								aircraft.Altitude = 0;
							}
							
                            // LEGACY definitions carry OnGround. All others carry OnGroundN, which
                            // is truncated to int.
                            if (data.dwDefineID == (uint) DEFINITIONS.LEGACY) {
                            	aircraft.OnGround = planeData.OnGround;
                            } else {
	                            aircraft.OnGround = (int) planeData.OnGroundN;
							}
							
							// Checked only on first sighting, so a later change of AtcType does
							// not set the flag.
							if (!found && (aircraft.AtcType == "BALLOON")) {
								aircraft.TransparentAtcType = true;
							}
							
							// Scaled by 100, so 0.5 is stored as 50.
							aircraft.Spoilers = planeData.Spoilers * 100;
							aircraft.Flaps = (int) planeData.Flaps;
							aircraft.TrailingEdgeFlaps = (int) planeData.TrailingEdgeFlaps;
							aircraft.GearHandlePosition = (GearHandlePositions) planeData.GearHandlePosition;
							aircraft.LightStrobe = planeData.LightStrobe != 0;
							aircraft.LightPanel = planeData.LightPanel != 0;
							aircraft.LightLanding = planeData.LightLanding != 0;
							aircraft.LightTaxi = planeData.LightTaxi != 0;
							aircraft.LightBeacon = planeData.LightBeacon != 0;
							aircraft.LightNav = planeData.LightNav != 0;
							aircraft.LightLogo = planeData.LightLogo != 0;
							aircraft.LightWing = planeData.LightWing != 0;
							aircraft.LightCabin = planeData.LightCabin != 0;
							aircraft.LightGlareshield = planeData.LightGlareshield != 0;
							aircraft.LightTurnOverride = planeData.LightTurnOverride != 0;
							aircraft.LightTaxiOverride = planeData.LightTaxiOverride != 0;
							aircraft.LightStrobeOverride = planeData.LightStrobeOverride != 0;
							aircraft.LightPanelOverride = planeData.LightPanelOverride != 0;
							aircraft.LightLandingOverride = planeData.LightLandingOverride != 0;
							aircraft.LightBeaconOverride = planeData.LightBeaconOverride != 0;
							aircraft.LightNavOverride = planeData.LightNavOverride != 0;
							aircraft.LightLogoOverride = planeData.LightLogoOverride != 0;
							aircraft.LightWingOverride = planeData.LightWingOverride != 0;
							aircraft.LightCabinOverride = planeData.LightCabinOverride != 0;
							aircraft.LightGlareshieldOverride = planeData.LightGlareshieldOverride != 0;

							aircraft.Engine1TimeBetweenOverhaul = planeData.Engine1TimeBetweenOverhaul;
							aircraft.Engine1CooledJetThrust = planeData.Engine1CooledJetThrust;
							aircraft.Engine1ExhaustGasTemperature = planeData.Engine1ExhaustGasTemperature;
							aircraft.Engine1CoreIdleSpeedMin = planeData.Engine1CoreIdleSpeedMin;
							aircraft.Engine1CoreIdleSpeedMax = planeData.Engine1CoreIdleSpeedMax;
							aircraft.Engine1VibrationsLevel = planeData.Engine1VibrationsLevel;
							aircraft.Engine1PropellerSpeedMin = planeData.Engine1PropellerSpeedMin;
							aircraft.Engine1PropellerSpeedMax = planeData.Engine1PropellerSpeedMax;
							
							// Engine 2 values are copied only for multi-engine aircraft. A
							// single-engine aircraft keeps whatever the Aircraft object already
							// holds.
							if (planeData.NumberOfEngines > 1) {
								aircraft.Engine2TimeBetweenOverhaul = planeData.Engine2TimeBetweenOverhaul;
								aircraft.Engine2CooledJetThrust = planeData.Engine2CooledJetThrust;
								aircraft.Engine2ExhaustGasTemperature = planeData.Engine2ExhaustGasTemperature;
								aircraft.Engine2CoreIdleSpeedMin = planeData.Engine2CoreIdleSpeedMin;
								aircraft.Engine2CoreIdleSpeedMax = planeData.Engine2CoreIdleSpeedMax;
								aircraft.Engine2VibrationsLevel = planeData.Engine2VibrationsLevel;
								aircraft.Engine2PropellerSpeedMin = planeData.Engine2PropellerSpeedMin;
								aircraft.Engine2PropellerSpeedMax = planeData.Engine2PropellerSpeedMax;
							}

                            if (AutoConnect && !aircraft.IsUserAircraft) {
                                double distanceToUserAircraft = GeoMath.getDistanceTo(location, userAircraft.Location);
		                        double bearingToUserAircraft = GeoMath.getBearingTo(location, userAircraft.Location);
		
		                        // These are opposite just because I calculate it the wrong way around
		                        double horizontalDistance = GeoMath.getDistanceTo(location, userAircraft.Location, false);
		                        double verticalDistance = userAircraft.Altitude - aircraft.Altitude;
								// Pythagoras on the two offsets: horizontal 3 and vertical 4 give
								// 5.
								double absoluteDistance = Math.Sqrt(Math.Pow(horizontalDistance, 2) + Math.Pow(verticalDistance, 2));
                                // This has the opposite sign of verticalDistance: positive means
                                // the AI aircraft is above the user.
                                double relativeAltitude = aircraft.Altitude - userAircraft.Altitude;
                                // Atan2 gives -180..180 degrees, so the result lies in 0..360. For
                                // example, vertical 0 with horizontal greater than 0 gives atan2 =
                                // 90, so 270.
                                double absoluteBearing = 180 + 180 / Math.PI * Math.Atan2(GeoMath.NmToM(horizontalDistance), verticalDistance);
		
		                        aircraft.UserDistance = distanceToUserAircraft;
		                        aircraft.UserBearing = bearingToUserAircraft;
		                        aircraft.UserRelativeAltitude = relativeAltitude;
		
		                        aircraft.UserHorizontalDistance = horizontalDistance;
		                        aircraft.UserVerticalDistance = verticalDistance;
                                aircraft.UserAbsoluteDistance = absoluteDistance;
		                        aircraft.UserAbsoluteBearing = absoluteBearing;
                            }
							
							// The dictionary and AiAircraft gain an entry only together, and only
							// on first sighting. Later replies update the same object in place
							// without another message.
							if (!found) {
								aiAircraftDictionary.Add(id, aircraft);
								AiAircraft.Add(aircraft);
								DispatcherHelper.CheckBeginInvokeOnUI(() => { Messenger.Default.Send(new AircraftUpdateMessage(this, aircraft)); });
							}
						}
						
						// NextWaypointId is taken from every reply, whether the object is AI or
						// the user. A null id leaves the previous value, so no beep is triggered.
						if (planeData.NextWaypointId != null) {
							NextWaypointId = planeData.NextWaypointId.Trim();
						}
						break;
				}
			} catch (Exception e) {
				logger.Error("Error setting data on type", e);
			}
		}
        
		private void SimConnectOnRecvEventObjectAddremove(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE data)
        {
        	try {
        		// The aircraft leaves AiAircraft before its dictionary entry. An id that is not in
        		// the dictionary makes the indexer throw; the catch logs it and nothing is
        		// removed.
        		AiAircraft.Remove(aiAircraftDictionary[data.dwData]);
        		aiAircraftDictionary.Remove(data.dwData);
        	} catch (Exception e) {
                logger.Error("An error occured in SimConnectOnRecvEventObjectAddremove", e);
            }
        }

        #endregion
	}
}
