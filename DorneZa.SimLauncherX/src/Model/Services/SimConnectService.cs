/*
 * Manages a SimConnect session with FSX or Prepar3D and publishes its state to the rest of the
 * application. Start opens the connection in one of three ways: locally, over a named pipe or over
 * TCP, depending on the profile. Stop undoes the subscriptions and handlers and closes the
 * session. A 6-second watchdog timer checks an isAlive flag that most event handlers set and each
 * tick clears, and it restarts or stops the session when the flag stays false. A 100 ms request
 * timer asks for aircraft data within MONITOR_RADIUS. Connection and dialog-mode flags combine
 * into a Red/Yellow/Green status, which is sent through the MVVM Light messenger on the UI thread.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Properties;
using DorneZa.SimLauncherX.ViewModel;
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
		/// Points to the most recently constructed instance; the constructor assigns it.
		/// </summary>
		public static SimConnectService simConnectService;
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		/// <summary>
		/// Fps is a sum of reported frame rates, not an average, and FpsCount counts the frames
		/// added to it, so the mean frame rate is Fps / FpsCount.
		/// </summary>
		public static double Fps = 0;
		public static volatile int FpsCount = 0;
		private bool fpsMeasurementRunning;
		public static bool AutoConnect = true;

		private Profile profile;
		private Dictionary<uint, Aircraft> aiAircraftDictionary = new Dictionary<uint, Aircraft>();
		/// <summary>
		/// The event handlers set this and the watchdog tick, a quit or a disconnect clear it; the
		/// watchdog treats a false value as a lost connection.
		/// </summary>
		private volatile bool isAlive;
		private volatile SimConnect simConnect = new SimConnect(null, true);
		private System.Timers.Timer simConnectWatchDogTimer = new System.Timers.Timer {Interval = WatchDogInterval};
		private System.Timers.Timer simConnectRequestTimer = new System.Timers.Timer {Interval = RequestInterval};
		private object sync = new object();
		/// <summary>
		/// The random number gives this client the application name "SimLauncherX_" plus a
		/// per-instance suffix.
		/// </summary>
		private string randomString = new Random().Next().ToString();
		private PlaneData planeData;
		/// <summary>
		/// Watchdog interval in milliseconds: a connection must produce at least one message within
		/// each 6000 ms window or it counts as lost.
		/// </summary>
		private const double WatchDogInterval = 6000;
		private const double RequestInterval = 100;
		/// <summary>
		/// hasStarted records that Start has run at least once; starting and stopping make a nested
		/// or repeated call return early while one is in progress.
		/// </summary>
		private bool hasStarted;
		private bool starting;
		private bool stopping;
		public uint MONITOR_RADIUS {
			get {return mONITOR_RADIUS;}
			set {mONITOR_RADIUS = value;}
		}
		/// <summary>
		/// Radius in meters used by the aircraft data request. Start overwrites it from the AiRange
		/// setting, which is in kilometers, so 100 km gives 100000.
		/// </summary>
		private uint mONITOR_RADIUS = 100000;
		private static ObservableCollection<Aircraft> aiAircraft = new ObservableCollection<Aircraft>();
		public static ObservableCollection<Aircraft> AiAircraft {
			get {return aiAircraft;}
			set {aiAircraft = value;}
		}
		
		public const string StatusPropertyName = "Status";
		private SimConnectStatuses status = SimConnectStatuses.Red;
		/// <summary>
		/// Assigning the current value does nothing; a change is logged and its message is
		/// dispatched to the UI thread, so subscribers run there.
		/// </summary>
		public SimConnectStatuses Status {
			get {return status;}
			set {
				if (status == value) { return; }
				RaisePropertyChanging(StatusPropertyName);
				status = value;
                logger.Trace("Sim status changed to {0}", status.ToString());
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
		/// <summary>
		/// Unlike Status, this setter raises its notifications even when the value is unchanged.
		/// Clearing it also leaves dialog mode and clears isAlive.
		/// </summary>
		public bool IsConnected {
			get {return isConnected;}
			set {
				RaisePropertyChanging(IsConnectedPropertyName);
				isConnected = value;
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
		/// Disconnected is always Red whatever the dialog flag; connected in dialog mode is Yellow,
		/// and connected in flight is Green.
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
				// The sound plays only on an actual change of id. A missing sound file means
				// silence, and load or play errors are swallowed.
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

			// Replies with null when there is no user aircraft or no connection, so the
			// requester's callback must accept null.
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
		public void Start()
		{
			hasStarted = true;
			// Without AutoConnect the watchdog is started on every Start call, even one that
			// returns early below.
			if (!AutoConnect) {
				simConnectWatchDogTimer.Start();
			}
			if (starting) { return; }
			starting = true;
			logger.Trace(String.Format("Starting SimConnect {0} service", profile.Sim.ToString()));
            MONITOR_RADIUS = (uint) (Settings.Default.AiRange * 1000);
			try {
				if (!profile.IsRemote) {
					// A local profile opens by name only; a remote one uses a named pipe or a TCP
					// address and port, with IPv6 chosen by the network mode.
					simConnect.Open(String.Format("SimLauncherX_{0}", randomString));
				} else if (profile.NetworkModus == SimConnectNetworkModi.NamedPipe) {
					simConnect.Open(String.Format("SimLauncherX_{0}", randomString), profile.ServerIpAddress, profile.PipeName);
				} else {
					simConnect.Open(String.Format("SimLauncherX_{0}", randomString), profile.ServerIpAddress, profile.ServerPort, profile.NetworkModus == SimConnectNetworkModi.Ipv6);
				}
				// The open handler is attached only after Open returns normally. A failure to open
				// is swallowed silently, and starting is cleared anyway, so a later call can try
				// again.
				simConnect.OnRecvOpen += SimConnectOnRecvOpen;
			} catch {
            } finally {
    			starting = false;
			}
		}
		
		public void Stop()
		{
			if (stopping) { return; }
			stopping = true;
			try {
				simConnect.OnRecvOpen -= SimConnectOnRecvOpen;
				// Subscriptions and handlers are undone only when a connection had been
				// established; Close, the map clear and the dictionary clear happen either way.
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
					
					// This assignment also drops dialog mode and isAlive and sets the status to
					// Red.
					IsConnected = false;
				}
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
	            // Stop is skipped before the first Start, so Restart can also serve as the initial
	            // start.
	            if (hasStarted) { Stop(); }
	            Start();
			} catch (Exception e) {
				logger.Trace("Exception when restarting SimConnect service", e);
			}
        }

        private void SimConnectWatchDogTimerTick(object sender, EventArgs e)
		{
			// While messages keep arriving the flag is true, so the tick only resets it and the
			// next window needs a fresh message.
			if (!isAlive) {
				if (hasStarted && IsConnected) { logger.Trace("Connection to {0} is lost", profile.Sim.ToString()); }
				if (AutoConnect) {
					// With AutoConnect, the session restarts when a process named fsx or Prepar3D
					// runs on the profile's server, and this repeats every tick while the sim
					// stays silent. Without such a process, a connected session is stopped.
					if ((Process.GetProcessesByName(profile.Sim == Simulator.FSX ? "fsx" : "Prepar3D", profile.Server)).Length > 0) {
						Restart(false);
					} else if (isConnected) {
						Stop();
					}
					return;
				} else {
					// Without AutoConnect, a silent connection stops both the watchdog and the
					// session, and nothing reconnects until Start is called again.
					simConnectWatchDogTimer.Stop();
					if (hasStarted) { Stop(); }
					return;
				}
			}
			// In dialog mode the flag is not reset, so the connection stays counted as alive for
			// as long as dialog mode lasts.
			if (!isInDialogMode) { isAlive = false; }
		}
		#endregion
		
		#region Can't be called async
		public void StartFpsMeasurement()
		{
			// Subscribes to FRAME only once, and only while connected (status not Red); a failed
			// subscription leaves the flag false so it can be retried.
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
		public void StopFpsMeasurement()
		{
			if (fpsMeasurementRunning && (simConnect != null) && (status != SimConnectStatuses.Red)) {
				try {
					simConnect.UnsubscribeFromSystemEvent(SYSTEMEVENTS.FRAME);
				} catch (Exception e) {
					logger.Trace("Error stopping FPS measurement", e);
				}
				fpsMeasurementRunning = false;
				// Resets the sum and the count so the next frame event starts a fresh total.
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
        /// The finalizer path (disposing false) only marks the object disposed; Stop and the timer
        /// cleanup run only from Dispose().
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
            Dispose(false);
        }
        #endregion
		#endregion

		#region SimConnect functions
		#endregion

		#region Support functions
		/// <summary>
		/// Reads the decimal digits as hex. For example, 12345 becomes 0x12345 (74565). Any parse
		/// failure, such as a negative number, yields 0.
		/// </summary>
		private uint FrequencyToBcd(int frequency)
		{
			uint frequencyBcd;
			UInt32.TryParse(frequency.ToString(), System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out frequencyBcd);
			return frequencyBcd;
		}
		/// <summary>
		/// The reverse mapping: 0x2345 formats as "2345" and gives 2345, and X4 pads to four
		/// digits, so 0x0123 gives "0123" and then 123. Hex digits A to F make the parse fail and
		/// yield 0.
		/// </summary>
		private int BcdToFrequency(uint bcd)
		{
			int frequency;
			int.TryParse(bcd.ToString("X4"), out frequency);
			return frequency;
		}
		#endregion
		
		#region Event handlers
        private void SimConnectOnRecvSystemState(SimConnect sender, SIMCONNECT_RECV_SYSTEM_STATE data)
        {
			isAlive = true;
			switch (data.dwRequestID) {
				case (int) REQUESTS.SIM:
					// A "Sim" state of 1 means a flight is running; any other value is treated as
					// dialog mode.
					IsInDialogMode = (data.dwInteger != 1);
					break;
				default:
					break;
			}
        }
		
		private void SimConnectOnRecvEvent(SimConnect sender, SIMCONNECT_RECV_EVENT data)
		{
			isAlive = true;
			switch ((SYSTEMEVENTS) data.uEventID) {
				case SYSTEMEVENTS.SIM_RUNNING:
					// 0 In dialog mode, 1 Flight
					IsInDialogMode = (data.dwData == 0);
					break;
				case SYSTEMEVENTS.FLIGHTLOADED:
				// After a flight is loaded or saved, the "Sim" state is queried again, and its
				// answer arrives in SimConnectOnRecvSystemState.
				case SYSTEMEVENTS.FLIGHTSAVED:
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
			// The first frame after a reset replaces any leftover Fps and later frames add to it.
			// For example, rates 30 then 32 give Fps 62 and FpsCount 2.
			Fps = data.fFrameRate + (FpsCount == 0 ? 0 : Fps);
			FpsCount++;
		}
		
		private void SimconnectOnRecvException(SimConnect sender, SIMCONNECT_RECV_EXCEPTION data)
		{
			isAlive = true;
			// Exceptions with code 9 are not logged; the others are logged under their
			// SIMCONNECT_EXCEPTION name.
			if (data != null && data.dwException != 9) {
				logger.Trace(String.Format("Exception received: {0}", (SIMCONNECT_EXCEPTION) data.dwException).ToString());
			}
		}
		
		private void SimConnectOnRecvQuit(SimConnect sender, SIMCONNECT_RECV data)
		{
			logger.Trace("{0} terminated", profile.Sim.ToString());
			// A quit only clears isAlive and notifies subscribers; the next watchdog tick then
			// restarts or stops the session.
			isAlive = false;
			Messenger.Default.Send(new SimTerminatedMessage(this));
		}

		private void SimConnectRequestTimerTimerTick(object sender, ElapsedEventArgs e)
		{
			try {
	            // Each tick requests every aircraft within MONITOR_RADIUS as a PlaneData struct;
	            // the answers come back as by-type object data events.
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

        #endregion
	}
}
