/*
 * Runs a frame-rate monitor window for a flight simulator. It finds the simulator process, samples
 * FPS, CPU, GPU and virtual memory on a dispatcher timer while a measurement runs, and turns the
 * samples into statistics, per-FPS histogram buckets, red/orange/green shares and a coloured map
 * trail. Messenger messages bring in connection, profile, flight and socket-client changes, and
 * messages sent out ask views to draw, export or print. A measurement moves Reset → Running →
 * Stopped → Reset through the commands, and each export, load or edit command is enabled only in
 * the states it checks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Device.Location;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.WindowsAPICodePack.Dialogs;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.Model.Services;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using NLog;
using Telerik.Windows.Controls.Map;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;
using DorneZa.SimLauncherX.Views;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DorneZa.Utilities;


namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// The window model for the FPS window
    /// </summary>
    public class FpsViewModel : ViewModelBase
    {
        /// <summary>
        /// Logger
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// To protect UI from multi threaded updates
        /// </summary>
        private Object sync = new Object();

        /// <summary>
        /// Last folder that user loaded a CSV file from
        /// </summary>
        private string lastUsedFolder = string.Empty;

        /// <summary>
        /// Timer for updating VAS
        /// </summary>
        private DispatcherTimer vasTimer = new DispatcherTimer() { Interval = TimeSpan.FromSeconds(1) };

        /// <summary>
        /// Red record
        /// </summary>
        private FpsColorRecord redRecord = new FpsColorRecord() { Color = "Red", Percentage = 0 };

        /// <summary>
        /// Orange record
        /// </summary>
        private FpsColorRecord orangeRecord = new FpsColorRecord() { Color = "Orange", Percentage = 0 };

        /// <summary>
        /// Green record
        /// </summary>
        private FpsColorRecord greenRecord = new FpsColorRecord() { Color = "Green", Percentage = 0 };

        /// <summary>
        /// Title for window
        /// </summary>
        private string title = "Process info";

        /// <summary>
        /// Text to show if not connected to FSX
        /// </summary>
        private string notConnectedText = "Not connected";

        /// <summary>
        /// Indicates if window should be always on top
        /// </summary>
        private bool alwaysOnTop = true;

        /// <summary>
        /// Indicates currently used aircraft image
        /// </summary>
        private string fpsAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FpsAircraft.png";

        /// <summary>
        /// Indicates if show color bands button is enabled
        /// </summary>
        private bool isShowColorBandsButtonEnabled = true;

        /// <summary>
        /// Measurement interval in ms
        /// </summary>
        private int interval = 500;

        /// <summary>
        /// Indicates if user can still update interval
        /// </summary>
        private bool canUpdateInterval = true;

        /// <summary>
        /// List of FPS measurement points
        /// </summary>
        private ObservableCollection<FpsRecord> fpsPoints = new ObservableCollection<FpsRecord>();

        /// <summary>
        /// Collection of FpsColorRecords
        /// </summary>
        private ObservableCollection<FpsColorRecord> fpsColorRecords = new ObservableCollection<FpsColorRecord>();
        
        /// <summary>
        /// List of FPS buckets
        /// </summary>
        private ObservableCollection<FpsBucket> fpsBuckets = new ObservableCollection<FpsBucket>();

        /// <summary>
        /// Collection of mapline to follow track
        /// </summary>
        private ObservableCollection<MapLine> fpsTrail = new ObservableCollection<MapLine>();

        /// <summary>
        /// Collection of mapline to follow track
        /// </summary>
        private ObservableCollection<MapLine> toolTipFpsTrail = new ObservableCollection<MapLine>();

        /// <summary>
        /// FPS below which gauge turns red
        /// </summary>
        private double meterRed = 12;

        /// <summary>
        /// FPS above which gauge turns green
        /// </summary>
        private double meterGreen = 27;

        /// <summary>
        /// Max FPS to show on gauge
        /// </summary>
        private double meterMax = 40;

        /// <summary>
        /// Value to show on gauge
        /// </summary>
        private double meterValue = 30;

        /// <summary>
        /// Target frame rate
        /// </summary>
        private double target = -1;

        /// <summary>
        /// Indicates if colored bands to illustrate desired FPS should be shown
        /// </summary>
        private bool showFpsBands = true;

        /// <summary>
        /// Indicates if user wants to see an FPS series
        /// </summary>
        private bool showFpsSeries = true;

        /// <summary>
        /// Indicates if FPS measurement is empty
        /// </summary>
        private bool isEmpty = true;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="simConnectService">SimConnect service</param>
        /// <param name="profileService">Profile service</param>
        public FpsViewModel(ISimConnectService simConnectService, IProfileService profileService)
        {
            // Both services are kept for the lifetime of the view model. The timer handlers,
            // commands and cfg-file access all reach them through these fields.
            this.simConnectService = simConnectService;
            this.profileService = profileService;

            Messenger.Default.Register<ProfileChangedMessage>(this, message =>
                {
                    // Set view mode (Bar / Scatter / Raw) for current profile
                    loadingViewModeFromSettings = true;
                    // The flag is raised around this assignment so the ViewMode setter does not
                    // write the value back to settings. The setter still sends FpsViewModeMessage
                    // and updates the colour-band button, so views switch to the mode stored for
                    // the profile. The stored string has to match an FpsViewModes name or
                    // Enum.Parse throws.
                    ViewMode = (FpsViewModes)System.Enum.Parse(typeof(FpsViewModes), Properties.Settings.Default.FpsViewMode);
                    loadingViewModeFromSettings = false;
                });

            Messenger.Default.Register<FlightChangedMessage>(this, message =>
                {
                    // The flight is only stored here. MoveFlightToHereCommand later moves it to a
                    // trail point, and LoadFromCsv uses its aircraft to pick the image when not
                    // connected.
                    selectedFlight = message.NewFlight;
                });

            Messenger.Default.Register<AircraftVariationChangedMessage>(this, message =>
                {
                    // Set aircraft image
                    if (!isConnected && !message.IsSimAircraft)
                    {
                        // The image follows a variation chosen in the launcher only while
                        // disconnected, and only when the change does not come from the
                        // simulator's own aircraft. While connected, StartCommand and LoadFromCsv
                        // take the image from the simulator's user aircraft instead.
                        SetFpsAircraftImage(message.NewVariation);
                    }
                });

            // Runs on every SimConnect status change. Process detection is redone only when the
            // monitor window is open and the status crosses between disconnected and connected, in
            // either direction. IsConnected is assigned last: Red maps to false, and Green or
            // Orange map to true.
            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, async message =>
                {
                    // SimConnect service status has changed
                    if (fpsDialog != null && fpsDialog.IsOpen)
                    {
                        // If not connected before, check process
                        if ((!isConnected && message.SimStatus == SimConnectStatuses.Green) ||
                            (isConnected && message.SimStatus == SimConnectStatuses.Red))
                        {
                            // SetSimProcess first clears Process, and the Process setter then
                            // stops and resets any measurement that exists. So after a reconnect,
                            // measuring starts again from an empty state.
                            await SetSimProcess();
                        }

                        if (isConnected)
                        {
                            // Pause tracking applies only while a measurement is running. Orange
                            // sets Paused and any other status clears it, and FpsTimerTick takes
                            // no samples while Paused is true.
                            if (RunningState == RunningStates.Running)
                            {
                                // Orange means we are paused, regardless where the pause is coming from
                                Paused = message.SimStatus == SimConnectStatuses.Orange;
                            }
                        }
                    }

                    // Set connection status
                    IsConnected = !(message.SimStatus == SimConnectStatuses.Red);
                });

            // The socket client serves remote profiles. SetSimProcess asks it to start remote
            // process monitoring, and ShowFpsWindowCommand stays disabled for a remote profile
            // until it reports Connected.
            Messenger.Default.Register<SocketClientChangedMessage>(this, message => client = message.Client);

            // The measurement interval and band visibility are restored from application settings.
            // The Interval and ShowFpsBands setters save them back.
            interval = Properties.Settings.Default.FpsInterval;
            showFpsBands = Properties.Settings.Default.ShowFpsBands;

            // The timer interval comes from settings here. Later Interval changes are saved to
            // settings and applied to this timer when a measurement starts.
            fpsTimer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(interval) };
            // Two dispatcher timers run side by side. fpsTimer records measurement points while a
            // measurement runs. vasTimer refreshes process data and the live FPS readout once a
            // second whenever a process is being monitored.
            fpsTimer.Tick += FpsTimerTick;
            vasTimer.Tick += VasTimerTick;

            // Each point added to fpsPoints updates statistics, gauge, buckets and trail through
            // this handler, except while LoadFromCsv has the loading flag set.
            fpsPoints.CollectionChanged += FpsPointsCollectionChanged;
        }

        /// <summary>
        /// Event when VAS timer ticks
        /// </summary>
        /// <param name="sender">Timer</param>
        /// <param name="e">Event arguments</param>
        private async void VasTimerTick(object sender, EventArgs e)
        {
            // Update Sim process data
            await process.Update();

            // The process snapshot is refreshed every second whether or not a measurement runs.
            // vasTimer is started by SetSimProcess only after Process is assigned, and clearing
            // Process stops it. While connected, the readout is SimConnectService.Fps divided by
            // SimConnectService.FpsCount, or 0 when the count is 0; for example, 90 over a count
            // of 3 shows 30.
            if (isConnected)
            {
                // Update FPS
                Fps = DorneZa.SimLauncherX.Model.Services.SimConnectService.FpsCount > 0 ? DorneZa.SimLauncherX.Model.Services.SimConnectService.Fps / DorneZa.SimLauncherX.Model.Services.SimConnectService.FpsCount : 0;

                // If not running, reset FPS frame counter
                if (RunningState != RunningStates.Running)
                {
                    // Outside a running measurement, FpsCount is reset here every tick. During a
                    // measurement, FpsTimerTick resets it after each record instead.
                    DorneZa.SimLauncherX.Model.Services.SimConnectService.FpsCount = 0;
                }
            }
        }

        /// <summary>
        /// Event when FPS timer ticks
        /// </summary>
        /// <param name="sender">Timer</param>
        /// <param name="e">Event arguments</param>
        private async void FpsTimerTick(object sender, EventArgs e)
        {
            // A sample is taken only when a process, the user aircraft and a positive frame rate
            // exist and the measurement is not paused. Otherwise the tick does nothing, and the
            // elapsed time does not advance, so pauses leave no gap on the time axis.
            if (process != null && simConnectService != null && simConnectService.UserAircraft != null && SimConnectService.Fps > 0 && !paused)
            {
                // Update elapsed secs
                fpsTimerElapsedSeconds += interval / 1000.0;

                // Elapsed time has already grown by the interval at this point (500 ms adds 0.5
                // s). A tick skipped because the previous one is still awaiting process data
                // therefore still moves the time axis forward. The flag stops overlapping async
                // ticks from building two records at once.
                if (!updatingFpsRecord)
                {
                    updatingFpsRecord = true;
                    
                    // Update Sim process data (and get a new snapshot)
                    await process.Update();

                    // Add an FPS record and add it to the list
                    FpsRecord fpsRecord = new FpsRecord()
                        {
                            Time = fpsTimerElapsedSeconds,
                            Fps = DorneZa.SimLauncherX.Model.Services.SimConnectService.FpsCount > 0 ? DorneZa.SimLauncherX.Model.Services.SimConnectService.Fps / DorneZa.SimLauncherX.Model.Services.SimConnectService.FpsCount : 0,
                            VirtualMemory = process.VirtualMemory,
                            CpuUsage = process.CpuUsage,
                            GpuLoad = process.GpuLoad,
                            GpuMemoryLoad = process.GpuMemoryLoad,
                            Location = simConnectService.UserAircraft.FlightData.DateTimeLocation.Location,
                            Heading = simConnectService.UserAircraft.FlightData.Heading,
                            GroundSpeed = simConnectService.UserAircraft.FlightData.GroundSpeed
                        };

                    // Reset FPS frame counter
                    DorneZa.SimLauncherX.Model.Services.SimConnectService.FpsCount = 0;

                    // The record captures FPS, process load and the aircraft's position, heading
                    // and ground speed, and FpsCount was just reset for the next record. The trail
                    // is updated before the point is added, so fpsPoints.Last() is still the
                    // previous point and the new segment joins the previous position to this one.
                    try
                    {
                        // Update map lines
                        UpdateFpsTrail(fpsRecord);
                    }
                    catch (Exception ex)
                    {
                        logger.Trace("Exception while updating FPS trail", ex);
                    }

                    // Each step has its own try block: a failure is logged at trace level and the
                    // following steps still run. Adding the point raises
                    // FpsPointsCollectionChanged, which updates the statistics and the gauge
                    // value.
                    try
                    {
                        // Add FPS record to measurement
                        fpsPoints.Add(fpsRecord);
                    }
                    catch (Exception ex)
                    {
                        logger.Trace("Exception while adding FPS measurement point", ex);
                    }

                    try
                    {
                        // Add new record to buckets
                        UpdateFpsBuckets(fpsRecord);
                    }
                    catch (Exception ex)
                    {
                        logger.Trace("Exception while updating FPS buckets", ex);
                    }

                    // The first point of a measurement re-centres the map on the aircraft. The
                    // message is dispatched on the UI thread.
                    if (FpsPoints.Count == 1)
                    {
                        // Set initial map center
                        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new MapCenterChangedMessage(this, fpsRecord.Location)));
                    }
                    
                    // The chart axis maximum is the largest of the target and the maxima of the
                    // visible FPS, CPU, GPU and GPU-memory series, plus 5, capped at 100. Example:
                    // target 30, FPS max 42 and a visible CPU max of 85 give 90; a CPU max of 97
                    // gives 102, capped to 100. The same expression is recomputed when the target,
                    // a series toggle or loaded data changes.
                    FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);

                    // The guard is cleared only after all steps above have run, so the next tick
                    // can add a record.
                    updatingFpsRecord = false;
                }
            }
        }

        #region Properties

        /// <summary>
        /// View mode (bar, scatter, raw)
        /// </summary>
        public FpsViewModes ViewMode
        {
            get
            {
                return viewMode;
            }
            set
            {
                // This setter has no equality check. Assigning the current mode again still
                // re-sends FpsViewModeMessage and raises both change notifications.
                RaisePropertyChanging(ViewModePropertyName);
                viewMode = value;                

                // Show color bands button is only available in bar- and scatter-mode
                IsShowColorBandsButtonEnabled = viewMode == FpsViewModes.Bar || viewMode == FpsViewModes.Scatter;

                // Settings are written only for changes that do not come from the profile-change
                // handler, which sets loadingViewModeFromSettings while it applies the stored
                // mode.
                if (!loadingViewModeFromSettings)
                {
                    Properties.Settings.Default.FpsViewMode = value.ToString();
                    Properties.Settings.Default.Save();    
                }

                Messenger.Default.Send(new FpsViewModeMessage(this, value));

                RaisePropertyChanged(ViewModePropertyName);
            }
        }

        /// <summary>
        /// Indicates if view mode is currently changing
        /// </summary>
        public bool ViewModeChanging
        {
            get
            {
                return viewModeChanging;
            }
            set
            {
                if (viewModeChanging == value)
                {
                    return;
                }

                // Only a real change raises notifications. The flag is meant for views that switch
                // chart layouts.
                RaisePropertyChanging(ViewModeChangingPropertyName);
                viewModeChanging = value;
                RaisePropertyChanged(ViewModeChangingPropertyName);
            }
        }

        /// <summary>
        /// Sim process info and utilization
        /// </summary>
        public SimProcess Process
        {
            get
            {
                return process;
            }
            set
            {
                if (process == value)
                {
                    return;
                }

                // Clearing the process ends the whole session. The VAS timer stops, and a running
                // measurement is stopped and then reset (Stop moves to Stopped, the state
                // ResetCommand requires). The old process's monitoring stops, and SimConnect FPS
                // measurement stops unless the service is already Red. The equality check above
                // means clearing twice runs this only once.
                RaisePropertyChanging(ProcessPropertyName);
                
                if (value == null)
                {
                    // Stop on null
                    vasTimer.Stop();
                    StopCommand.Execute(null);
                    ResetCommand.Execute(null);            

                    // Stop measurement of old process
                    if (process != null)
                    {
                        process.Stop();    
                    }

                    // Stop SimConnect measurement of FPS
                    if (simConnectService != null && simConnectService.Status != SimConnectStatuses.Red)
                    {
                        simConnectService.StopFpsMeasurement();
                    }
                }

                // A non-null process is only stored. SetSimProcess starts vasTimer itself right
                // after assigning it.
                process = value;
                RaisePropertyChanged(ProcessPropertyName);
            }
        }

        /// <summary>
        /// Indicates if process is available
        /// </summary>
        public bool ProcessFound
        {
            get
            {
                return processFound;
            }
            set
            {
                if (processFound == value)
                {
                    return;
                }

                RaisePropertyChanging(ProcessFoundPropertyName);
                // Set by SetSimProcess: cleared at the start of each detection, and set true when
                // a local or remote process is found.
                processFound = value;
                RaisePropertyChanged(ProcessFoundPropertyName);
            }
        }

        /// <summary>
        /// Title for window
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                if (title == value)
                {
                    return;
                }

                RaisePropertyChanging(TitlePropertyName);
                title = value;
                RaisePropertyChanged(TitlePropertyName);
            }
        }

        /// <summary>
        /// Title to show when not connected to Sim
        /// </summary>
        public string NotConnectedText
        {
            get
            {
                return notConnectedText;
            }
            set
            {
                if (notConnectedText == value)
                {
                    return;
                }

                RaisePropertyChanging(NotConnectedTextPropertyName);
                notConnectedText = value;
                RaisePropertyChanged(NotConnectedTextPropertyName);
            }
        }

        /// <summary>
        /// Indicates if FPS window should be always on top
        /// </summary>
        public bool AlwaysOnTop
        {
            get
            {
                return alwaysOnTop;
            }
            set
            {
                if (alwaysOnTop == value)
                {
                    return;
                }

                RaisePropertyChanging(AlwaysOnTopPropertyName);
                alwaysOnTop = value;
                // The open window's Topmost follows the property at once. When no window exists
                // only the field changes, and a new FpsDialog is not given this value by this
                // code.
                if (fpsDialog != null && fpsDialog.Window != null)
                {
                    fpsDialog.Window.Topmost = alwaysOnTop;
                }
                RaisePropertyChanged(AlwaysOnTopPropertyName);
            }
        }

        /// <summary>
        /// Aircraft image to use in FPS windows
        /// </summary>
        public string FpsAircraftImage
        {
            get
            {
                return fpsAircraftImage;
            }
            set
            {
                if (fpsAircraftImage == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsAircraftImagePropertyName);
                fpsAircraftImage = value;
                RaisePropertyChanged(FpsAircraftImagePropertyName);
            }
        }

        /// <summary>
        /// Indicates if show color bands button is enabled
        /// </summary>
        public bool IsShowColorBandsButtonEnabled
        {
            get
            {
                return isShowColorBandsButtonEnabled;
            }
            set
            {
                if (isShowColorBandsButtonEnabled == value)
                {
                    return;
                }

                RaisePropertyChanging(IsShowColorBandsButtonEnabledPropertyName);
                isShowColorBandsButtonEnabled = value;
                RaisePropertyChanged(IsShowColorBandsButtonEnabledPropertyName);
            }
        }

        /// <summary>
        /// Indicates if there is any selection
        /// </summary>
        public bool HasSelection
        {
            get
            {
                return hasSelection;
            }
            set
            {
                if (hasSelection == value)
                {
                    return;
                }

                RaisePropertyChanging(HasSelectionPropertyName);
                hasSelection = value;
                RaisePropertyChanged(HasSelectionPropertyName);
            }
        }

        #region Measurement properties

        /// <summary>
        /// Indicates if connected to FSX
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
                // Connection changes trigger side effects here rather than in the message handler,
                // so any code that assigns IsConnected gets the same start and stop behaviour.
                isConnected = value;

                // Actions that need to be performed if connection status changed
                if (isConnected)
                {
                    GetTargetFrameRate();
                    // SimConnect FPS measurement starts on connect only when the service is not
                    // Red and the monitor window is open. ShowFpsWindowCommand starts it when the
                    // window opens.
                    if (simConnectService != null && simConnectService.Status != SimConnectStatuses.Red && fpsDialog != null && fpsDialog.IsOpen)
                    {
                        simConnectService.StartFpsMeasurement();
                    }
                }
                                
                if (!isConnected)
                {
                    // On disconnect, a running measurement is stopped so its points stay available
                    // in the Stopped state for export. The service is told to stop unless its
                    // status is Red.
                    if (RunningState == RunningStates.Running)
                    {
                        StopCommand.Execute(null);                        
                    }
                    
                    // Stop recording FPS
                    if (simConnectService != null && simConnectService.Status != SimConnectStatuses.Red)
                    {
                        simConnectService.Stop();
                    }
                }

                RaisePropertyChanged(IsConnectedPropertyName);
            }
        }
        
        /// <summary>
        /// Indicates if FPS measurement is running
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return isRunning;
            }
            set
            {
                if (isRunning == value)
                {
                    return;
                }

                RaisePropertyChanging(IsRunningPropertyName);
                // IsRunning becomes true on Start or after a load, stays true through Stop, and
                // returns to false only on Reset.
                isRunning = value;
                RaisePropertyChanged(IsRunningPropertyName);
            }
        }

        /// <summary>
        /// Indicates visibility of tooltip indicating that measurement is paused
        /// </summary>
        public Visibility ToolTipVisibility
        {
            get
            {
                return toolTipVisibility;
            }
            set
            {
                if (toolTipVisibility == value)
                {
                    return;
                }

                RaisePropertyChanging(ToolTipVisibilityPropertyName);
                toolTipVisibility = value;
                RaisePropertyChanged(ToolTipVisibilityPropertyName);
            }
        }

        /// <summary>
        /// Indicates if FPS measurement is paused
        /// </summary>
        public bool Paused
        {
            get
            {
                return paused;
            }
            set
            {
                if (paused == value)
                {
                    return;
                }

                RaisePropertyChanging(PausedPropertyName);
                paused = value;
                // The paused tooltip follows Paused. StartCommand and StopCommand also set
                // ToolTipVisibility directly: Start hides it and Stop shows it.
                ToolTipVisibility = paused ? Visibility.Visible : Visibility.Collapsed;
                RaisePropertyChanged(PausedPropertyName);
            }
        }

        /// <summary>
        /// Indicates if FPS measurement can be paused
        /// </summary>
        public bool PauseEnabled
        {
            get
            {
                return pauseEnabled;
            }
            set
            {
                if (pauseEnabled == value)
                {
                    return;
                }

                RaisePropertyChanging(PauseEnabledPropertyName);
                pauseEnabled = value;
                // Start enables pausing; Stop and Reset disable it.
                RaisePropertyChanged(PauseEnabledPropertyName);
            }
        }

        /// <summary>
        /// Interval for FPS measurement
        /// </summary>
        public int Interval
        {
            get
            {
                return interval;
            }
            set
            {
                if (interval == value)
                {
                    return;
                }

                RaisePropertyChanging(IntervalPropertyName);
                // Each change is saved to settings immediately. fpsTimer keeps its current
                // interval until StartCommand applies the new value. LoadFromCsv also assigns this
                // property from the spacing of the loaded points.
                interval = value;

                // Save to application settings
                Properties.Settings.Default.FpsInterval = interval;
                Properties.Settings.Default.Save();

                RaisePropertyChanged(IntervalPropertyName);
            }
        }

        /// <summary>
        /// Indicates if user can still update interval
        /// </summary>
        public bool CanUpdateInterval
        {
            get
            {
                return canUpdateInterval;
            }
            set
            {
                if (canUpdateInterval == value)
                {
                    return;
                }

                RaisePropertyChanging(CanUpdateIntervalPropertyName);
                // StopCommand clears this flag and ResetCommand sets it again. The interval can
                // therefore be changed only from a reset until the next stop.
                canUpdateInterval = value;
                RaisePropertyChanged(CanUpdateIntervalPropertyName);
            }
        }

        /// <summary>
        /// List of FPS measurement points
        /// </summary>
        public ObservableCollection<FpsRecord> FpsPoints
        {
            get
            {
                return fpsPoints;
            }
            set
            {
                if (fpsPoints == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsPointsPropertyName);
                fpsPoints = value;

                // Refresh IsEmpty
                IsEmpty = !fpsPoints.Any();

                RaisePropertyChanged(FpsPointsPropertyName);
            }
        }

        /// <summary>
        /// List of FPS color records
        /// </summary>
        public ObservableCollection<FpsColorRecord> FpsColorRecords
        {
            get
            {
                return fpsColorRecords;
            }
            set
            {
                if (fpsColorRecords == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsColorRecordsPropertyName);
                fpsColorRecords = value;
                // UpdateColorPercentages fills this collection with the three shared colour
                // records; resets and bucket rebuilds clear it.
                RaisePropertyChanged(FpsColorRecordsPropertyName);
            }
        }

        /// <summary>
        /// List of FPS buckets
        /// </summary>
        public ObservableCollection<FpsBucket> FpsBuckets
        {
            get
            {
                return fpsBuckets;
            }
            set
            {
                if (fpsBuckets == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsBucketsPropertyName);
                // The buckets themselves are changed in place by the UpdateFpsBuckets overloads,
                // so views see those changes through the collection's own notifications.
                fpsBuckets = value;
                RaisePropertyChanged(FpsBucketsPropertyName);
            }
        }

        /// <summary>
        /// List of MapLines containing the FPS track
        /// </summary>
        public ObservableCollection<MapLine> FpsTrail
        {
            get
            {
                return fpsTrail;
            }
            set
            {
                if (fpsTrail == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsTrailPropertyName);
                // The main trail carries mouse handlers that set TrackedFpsRecord. ToKmlCommand
                // and ZoomFpsCommand read it too.
                fpsTrail = value;
                RaisePropertyChanged(FpsTrailPropertyName);
            }
        }
                /// <summary>
        /// List of MapLines containing the FPS track
        /// </summary>
        public ObservableCollection<MapLine> ToolTipFpsTrail
        {
            get
            {
                return toolTipFpsTrail;
            }
            set
            {
                if (toolTipFpsTrail == value)
                {
                    return;
                }

                RaisePropertyChanging(ToolTipFpsTrailPropertyName);
                // Holds separate line objects with the same points and colours as FpsTrail, built
                // alongside it in AddMapLineToTrail.
                toolTipFpsTrail = value;
                RaisePropertyChanged(ToolTipFpsTrailPropertyName);
            }
        }

        /// <summary>
        /// The record under the mouse on the trail. MapLineMouseEnter sets it, and so does
        /// LoadFromCsv (to the first point). MoveFlightToHereCommand and MoveAircraftToHereCommand
        /// use its location as their destination.
        /// </summary>
        public FpsRecord TrackedFpsRecord
        {
            get
            {
                return trackedFpsRecord;
            }
            set
            {
                if (trackedFpsRecord == value)
                {
                    return;
                }

                RaisePropertyChanging(TrackedFpsRecordPropertyName);
                trackedFpsRecord = value;
                RaisePropertyChanged(TrackedFpsRecordPropertyName);
            }
        }

        /// <summary>
        /// Indicates if trail track annotation is visible
        /// </summary>
        public bool TrailTrackAnnotationVisible
        {
            get
            {
                return trailTrackAnnotationVisible;
            }
            set
            {
                if (trailTrackAnnotationVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(TrailTrackAnnotationVisiblePropertyName);
                // Shown while the mouse is over a trail line and hidden when it leaves; see the
                // map-line mouse handlers.
                trailTrackAnnotationVisible = value;
                RaisePropertyChanged(TrailTrackAnnotationVisiblePropertyName);
            }
        }

        #endregion

        #region Statistics properties

        /// <summary>
        /// Average FPS
        /// </summary>
        public double Average
        {
            get
            {
                return average;
            }
            set
            {
                if (average == value)
                {
                    return;
                }

                RaisePropertyChanging(AveragePropertyName);
                // Set by SetAggregates, rounded to one decimal.
                average = value;
                RaisePropertyChanged(AveragePropertyName);
            }
        }

        /// <summary>
        /// Maximum FPS
        /// </summary>
        public double Maximum
        {
            get
            {
                return maximum;
            }
            set
            {
                if (maximum == value)
                {
                    return;
                }

                RaisePropertyChanging(MaximumPropertyName);
                maximum = value;
                RaisePropertyChanged(MaximumPropertyName);
            }
        }

        /// <summary>
        /// Minimum FPS
        /// </summary>
        public double Minimum
        {
            get
            {
                return minimum;
            }
            set
            {
                if (minimum == value)
                {
                    return;
                }

                RaisePropertyChanging(MinimumPropertyName);
                minimum = value;
                RaisePropertyChanged(MinimumPropertyName);
            }
        }

        /// <summary>
        /// FPS below which gauge turns red
        /// </summary>
        public double MeterRed
        {
            get
            {
                return meterRed;
            }
            set
            {
                if (meterRed == value)
                {
                    return;
                }

                RaisePropertyChanging(MeterRedPropertyName);
                // Derived from the target in the Target setter as floor(0.4 × target). The trail
                // colours and colour percentages use it as an inclusive upper bound for red.
                meterRed = value;
                RaisePropertyChanged(MeterRedPropertyName);
            }
        }

        /// <summary>
        /// FPS above which gauge turns green
        /// </summary>
        public double MeterGreen
        {
            get
            {
                return meterGreen;
            }
            set
            {
                if (meterGreen == value)
                {
                    return;
                }

                RaisePropertyChanging(MeterGreenPropertyName);
                // Derived from the target as floor(0.9 × target). Values at or above it count as
                // green; values above MeterRed and below it count as orange.
                meterGreen = value;
                RaisePropertyChanged(MeterGreenPropertyName);
            }
        }

        /// <summary>
        /// Percentage of FPS that is greater than or equal to the green setting
        /// </summary>
        public double PercentageGreen
        {
            get
            {
                return percentageGreen;
            }
            set
            {
                if (percentageGreen == value)
                {
                    return;
                }

                RaisePropertyChanging(PercentageGreenPropertyName);
                percentageGreen = value;
                RaisePropertyChanged(PercentageGreenPropertyName);
            }
        }

        /// <summary>
        /// Percentage of FPS that is lower than the green setting, and greater than the red setting
        /// </summary>
        public double PercentageOrange
        {
            get
            {
                return percentageOrange;
            }
            set
            {
                if (percentageOrange == value)
                {
                    return;
                }

                RaisePropertyChanging(PercentageOrangePropertyName);
                percentageOrange = value;
                RaisePropertyChanged(PercentageOrangePropertyName);
            }
        }

        /// <summary>
        /// Percentage of FPS that is lower than or equal to the red setting
        /// </summary>
        public double PercentageRed
        {
            get
            {
                return percentageRed;
            }
            set
            {
                if (percentageRed == value)
                {
                    return;
                }

                RaisePropertyChanging(PercentageRedPropertyName);
                percentageRed = value;
                RaisePropertyChanged(PercentageRedPropertyName);
            }
        }

        /// <summary>
        /// fps level exceeded 80% of the time
        /// </summary>
        public double Fps80
        {
            get
            {
                return fps80;
            }
            set
            {
                if (fps80 == value)
                {
                    return;
                }

                RaisePropertyChanging(Fps80PropertyName);
                // Computed in UpdateColorPercentages from the points sorted by descending FPS.
                fps80 = value;
                RaisePropertyChanged(Fps80PropertyName);
            }
        }
        #endregion

        #region Chart properties

        /// <summary>
        /// Max FPS to show on gauge
        /// </summary>
        public double MeterMax
        {
            get
            {
                return meterMax;
            }
            set
            {
                RaisePropertyChanging(MeterMaxPropertyName);
                // The stored maximum is never below the value passed, the measured Maximum or the
                // target, and 5 is always added. Example: setting 33 with Maximum 35 and target 30
                // stores 40. There is no equality check, so every assignment raises notifications.
                meterMax = Math.Max(Math.Max(value, maximum), target) + 5;
                RaisePropertyChanged(MeterMaxPropertyName);
            }
        }

        /// <summary>
        /// FPS vertical axis maximum
        /// </summary>
        public double FpsChartMax
        {
            get
            {
                return fpsChartMax;
            }
            set
            {
                if (fpsChartMax == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsChartMaxPropertyName);
                fpsChartMax = value;
                RaisePropertyChanged(FpsChartMaxPropertyName);
            }
        }

        /// <summary>
        /// Value to show on gauge
        /// </summary>
        public double MeterValue
        {
            get
            {
                // The needle value is clamped to MeterMax for display only. For example, a stored
                // 48 with MeterMax 45 reads as 45, while the field keeps 48.
                return Math.Min(meterValue, meterMax);
            }
            set
            {
                if (meterValue == value)
                {
                    return;
                }

                RaisePropertyChanging(MeterValuePropertyName);
                meterValue = value;
                RaisePropertyChanged(MeterValuePropertyName);
            }
        }

        /// <summary>
        /// Target frame rate
        /// </summary>
        public double Target
        {
            get
            {
                return target;
            }
            set
            {
                if (target == value)
                {
                    return;
                }

                // The setter acts only while disconnected and for non-negative values. Otherwise
                // the field keeps its old value, but change notifications are still raised, so
                // bindings read back the unchanged target.
                RaisePropertyChanging(TargetPropertyName);

                // Target 
                if (!isConnected && value >= 0)
                {
                    try
                    {
                        // When the value comes from the cfg file itself, it is not written back:
                        // ShowFpsWindowCommand sets readingTargetFromCfgFile while it assigns it.
                        // Otherwise the rounded value is written to UPPER_FRAMERATE_LIMIT in the
                        // Display section of the profile's simulator cfg file.
                        if (!readingTargetFromCfgFile)
                        {
                            SimIniData.IniWrite(profileService.CurrentProfile.SimCfgFile, "Display", "UPPER_FRAMERATE_LIMIT", Math.Round(value).ToString("F0"), "(;|//|^_|^-)");    
                        }
                        // The target is rounded, and the gauge bands follow from it. Example: 29.6
                        // becomes 30, so MeterGreen is floor(27.0) = 27 and MeterRed is
                        // floor(12.0) = 12, the same as the field defaults. If IniWrite throws,
                        // the target and everything derived from it stay as they were and only a
                        // trace entry is written.
                        target = Math.Round(value);
                        MeterMax = target;
                        FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);
                        MeterGreen = Math.Floor(0.9 * target);
                        MeterRed = Math.Floor(0.4 * target);
                        // The int overload resizes the buckets around the new target and
                        // recomputes the colour shares. It does nothing when there are no points.
                        // UpdateFpsTrail then recolours existing segments against the new
                        // thresholds.
                        UpdateFpsBuckets((int)target);
                        UpdateFpsTrail();
                    }
                    catch (Exception ex)
                    {
                        logger.Trace(String.Format("Error writing FPS target {0} to {1}", value, profileService.CurrentProfile.SimCfgFile), ex);
                    }
                }               

                RaisePropertyChanged(TargetPropertyName);
            }
        }

        /// <summary>
        /// Indicates if colored bands to illustrate desired FPS should be shown
        /// </summary>
        public bool ShowFpsBands
        {
            get
            {
                return showFpsBands;
            }
            set
            {
                // This setter has no equality check, so every assignment saves the settings file.
                RaisePropertyChanging(ShowFpsBandsPropertyName);
                showFpsBands = value;

                Properties.Settings.Default.ShowFpsBands = value;
                Properties.Settings.Default.Save();

                RaisePropertyChanged(ShowFpsBandsPropertyName);
            }
        }

        /// <summary>
        /// Indicates if user wants to see an FPS series
        /// </summary>
        public bool ShowFpsSeries
        {
            get
            {
                return showFpsSeries;
            }
            set
            {
                if (showFpsSeries == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowFpsSeriesPropertyName);
                showFpsSeries = value;

                // Showing or hiding a series changes which maxima count toward the chart axis, so
                // FpsChartMax is recomputed with the expression used in FpsTimerTick.
                FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);

                RaisePropertyChanged(ShowFpsSeriesPropertyName);
            }
        }

        /// <summary>
        /// Indicates if user wants to see a CPU Load series
        /// </summary>
        public bool ShowCpuLoadSeries
        {
            get
            {
                return showCpuLoadSeries;
            }
            set
            {
                if (showCpuLoadSeries == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowCpuLoadSeriesPropertyName);
                showCpuLoadSeries = value;

                // The CPU maximum enters the axis only while this series is visible, which can
                // lift the axis up to its cap of 100.
                FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);

                RaisePropertyChanged(ShowCpuLoadSeriesPropertyName);
            }
        }

        /// <summary>
        /// Indicates if user wants to see a VAS series
        /// </summary>
        public bool ShowVasSeries
        {
            get
            {
                return showVasSeries;
            }
            set
            {
                if (showVasSeries == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowVasSeriesPropertyName);
                // Unlike the other series toggles, this one leaves FpsChartMax alone: virtual
                // memory is not part of the axis expression.
                showVasSeries = value;

                RaisePropertyChanged(ShowVasSeriesPropertyName);
            }
        }

        /// <summary>
        /// Indicates if user wants to see a GPU Load series
        /// </summary>
        public bool ShowGpuLoadSeries
        {
            get
            {
                return showGpuLoadSeries;
            }
            set
            {
                if (showGpuLoadSeries == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowGpuLoadSeriesPropertyName);
                showGpuLoadSeries = value;

                FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);

                RaisePropertyChanged(ShowGpuLoadSeriesPropertyName);
            }
        }

        /// <summary>
        /// Indicates if user wants to see a GPU Memory series
        /// </summary>
        public bool ShowGpuMemorySeries
        {
            get
            {
                return showGpuMemorySeries;
            }
            set
            {
                if (showGpuMemorySeries == value)
                {
                    return;
                }

                RaisePropertyChanging(ShowGpuMemorySeriesPropertyName);
                showGpuMemorySeries = value;

                FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);

                RaisePropertyChanged(ShowGpuMemorySeriesPropertyName);
            }
        }

        /// <summary>
        /// Indicates if FPS measurement is empty
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
            set
            {
                if (isEmpty == value)
                {
                    return;
                }

                RaisePropertyChanging(IsEmptyPropertyName);
                isEmpty = value;
                RaisePropertyChanged(IsEmptyPropertyName);
            }
        }

        /// <summary>
        /// Current FPS
        /// </summary>
        public double Fps
        {
            get
            {
                return fps;
            }
            set
            {
                if (fps == value)
                {
                    return;
                }

                RaisePropertyChanging(FpsPropertyName);
                fps = value;
                RaisePropertyChanged(FpsPropertyName);
            }
        }
        #endregion

        #endregion

        #region Commands

        /// <summary>
        /// Command for starting FPS measurement
        /// </summary>
        public RelayCommand StartCommand
        {
            get
            {
                // Start is enabled only from Reset while connected, so a stopped or loaded
                // measurement has to be reset before a new one begins. Elapsed time restarts at 0,
                // and the timer takes the current Interval, which may have changed since
                // construction.
                return startCommand ?? (startCommand = new RelayCommand(() =>
                {
                    RunningState = RunningStates.Running;
                    IsRunning = true;
                    Paused = false;
                    PauseEnabled = true;
                    fpsTimerElapsedSeconds = 0;
                    // Views are told to show the trail; ResetCommand hides it again.
                    Messenger.Default.Send(new ShowFpsTrailMessage(this, true));
                    
                    // Set aircraft image according to current variation
                    if (simConnectService.UserAircraft != null)
                    {
                        // The aircraft image is taken from the simulator's current aircraft
                        // variation when the user aircraft is known.
                        SetFpsAircraftImage(simConnectService.UserAircraft.Variation);
                    }

                    // Notify that measurement is running
                    Messenger.Default.Send(new FpsMeasurementRunningMessage(this, true));
                    // The interval is applied at every start, so an Interval change made after a
                    // reset takes effect here.
                    fpsTimer.Interval = TimeSpan.FromMilliseconds(interval);
                    fpsTimer.Start();
                    ToolTipVisibility = Visibility.Collapsed;
                },
                    () => simConnectService != null && RunningState == RunningStates.Reset && isConnected));
            }
        }

        /// <summary>
        /// Command for stopping FPS measurement
        /// </summary>
        public RelayCommand StopCommand
        {
            get
            {
                // Only a running measurement can be stopped. Stopping keeps every point, disables
                // pausing and locks the interval until the next reset. The paused tooltip becomes
                // visible.
                return stopCommand ?? (stopCommand = new RelayCommand(() =>
                {
                    // Stop measurement
                    RunningState = RunningStates.Stopped;
                    Paused = false;
                    PauseEnabled = false;
                    CanUpdateInterval = false;
                    fpsTimer.Stop();
                    ToolTipVisibility = Visibility.Visible;

                    // Notify that measurement is stopped
                    Messenger.Default.Send(new FpsMeasurementRunningMessage(this, false));

                },
                    () => (simConnectService != null) && RunningState == RunningStates.Running));
            }
        }

        /// <summary>
        /// Command for resetting FPS measurement
        /// </summary>
        public RelayCommand ResetCommand
        {
            get
            {
                // Reset is enabled only from Stopped. Clearing fpsPoints raises a collection
                // change with no new items, which FpsPointsCollectionChanged ignores, so this
                // command clears the derived collections and IsEmpty itself. The colour records
                // are re-added by UpdateColorPercentages on the next point.
                return resetCommand ?? (resetCommand = new RelayCommand(() =>
                {
                    RunningState = RunningStates.Reset;
                    IsRunning = false;
                    Paused = false;
                    PauseEnabled = false;
                    CanUpdateInterval = true;
                    fpsPoints.Clear();
                    fpsBuckets.Clear();
                    fpsTrail.Clear();
                    toolTipFpsTrail.Clear();
                    fpsColorRecords.Clear();
                    IsEmpty = true;

                    // Views that keep their own copies of the measurement, such as annotations and
                    // charts, clear them on these messages.
                    Messenger.Default.Send(new FpsResetMessage(this));
                    Messenger.Default.Send(new ShowFpsTrailMessage(this, false));
                    
                },
                    () => RunningState == RunningStates.Stopped));
            }
        }

        /// <summary>
        /// Command for saving FPS measurement
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                // Save is enabled once stopped or while paused. The default file name is
                // SimLauncherX_FPS_ followed by the current time in yy-MM-dd HH-mm-ss form, in the
                // user's Documents folder.
                return saveCommand ?? (saveCommand = new RelayCommand(() =>
                {
                    // Ask user for a location to save the report to
                    CommonSaveFileDialog saveFileDialog = new CommonSaveFileDialog();
                    saveFileDialog.Filters.Add(new CommonFileDialogFilter("CSV file", "*.csv"));

                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.DefaultFileName = Path.Combine(saveFileDialog.InitialDirectory, String.Format("SimLauncherX_FPS_{0:yy-MM-dd HH-mm-ss}", DateTime.Now));
                    saveFileDialog.DefaultExtension = ".csv";
                    saveFileDialog.Title = "Save FPS measurement to CSV";

                    // The FPS window handle is requested by message, and the callback assigns it
                    // during Send before ShowDialog reads it. With no recipient the handle stays
                    // IntPtr.Zero, the value of new IntPtr().
                    IntPtr wndHandle = new IntPtr();
                    Messenger.Default.Send(new GetFpsWindowHandleMessage(this, handle =>
                        {
                            wndHandle = handle;
                        }));
                    
                    // Only a confirmed dialog writes the file. SaveToCsv overwrites an existing
                    // file rather than appending to it.
                    if (saveFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                    {
                        SaveToCsv(saveFileDialog.FileName);
                    }
                },
                    () => (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for saving FPS measurement as PNG
        /// </summary>
        public RelayCommand ToPngCommand
        {
            get
            {
                // The image is produced by whichever view handles SaveFpsToPngMessage. Like the
                // PDF, Word, clipboard and print commands, this one is disabled in Raw view mode
                // and needs a stopped or paused measurement.
                return toPngCommand ?? (toPngCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new SaveFpsToPngMessage(this));
                },
                    () => viewMode != FpsViewModes.Raw && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for saving FPS trail as KML
        /// </summary>
        public RelayCommand ToKmlCommand
        {
            get
            {
                // KML export is enabled only when the trail has at least two lines and the
                // measurement is stopped or paused. The dialog setup and window-handle lookup
                // follow the same pattern as SaveCommand.
                return toKmlCommand ?? (toKmlCommand = new RelayCommand(() =>
                {
                    // Ask user for a location to save the KML to
                    CommonSaveFileDialog saveFileDialog = new CommonSaveFileDialog();
                    saveFileDialog.Filters.Add(new CommonFileDialogFilter("Kml", "*.kml"));
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.DefaultFileName = Path.Combine(saveFileDialog.InitialDirectory, String.Format("SimLauncherX_FPS_{0:yy-MM-dd HH-mm-ss}", DateTime.Now));
                    saveFileDialog.DefaultExtension = ".kml";
                    saveFileDialog.Title = "Save FPS trail to KML";

                    IntPtr wndHandle = new IntPtr();
                    Messenger.Default.Send(new GetFpsWindowHandleMessage(this, handle =>
                    {
                        wndHandle = handle;
                    }));

                    if (saveFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                    {
                        // One KML Placemark is written per trail line. Its style is picked by the
                        // FPS of the record at the line's end, using the same thresholds as the
                        // on-screen trail: at or below MeterRed is red, below MeterGreen is
                        // orange, and anything else is green. The three styles are declared once,
                        // and each Placemark refers to one by its #id.
                        try
                        {
                            //Create xml document
                            var red = new XElement("Style",
                              new XAttribute("id", "redStyle"),
                              new XElement("LineStyle",
                                  new XElement("color", "ff0000ff"),
                                  new XElement("width", "3")));
                            var orange = new XElement("Style",
                              new XAttribute("id", "orangeStyle"),
                              new XElement("LineStyle",
                                  new XElement("color", "ff00a5ff"),
                                  new XElement("width", "3")));
                            var green = new XElement("Style",
                              new XAttribute("id", "greenStyle"),
                              new XElement("LineStyle",
                                  new XElement("color", "ff00ff00"),
                                  new XElement("width", "3")));

                            XDocument kmlDocument = new XDocument(
                                new XElement("Document",
                                    new XElement("Name", Path.GetFileNameWithoutExtension(saveFileDialog.FileName)),
                                    red,
                                    orange,
                                    green,
                                    from line in FpsTrail
                                    select ((Func<XElement>)(() =>
                                    {
                                        // Lines without a record in Tag yield null, which LINQ to
                                        // XML skips as content, so they produce no Placemark.
                                        FpsRecord fpsRecord = line.Tag as FpsRecord;
                                        if (fpsRecord != null)
                                        {
                                            double fps = fpsRecord.Fps;
                                            // Determine colour
                                            string style = fps <= meterRed ? "#redStyle": fps < meterGreen ? "#orangeStyle" : "#greenStyle";

                                            // Create coordinates
                                            StringBuilder sb = new StringBuilder();
                                            // Coordinates are formatted with the en-US culture so
                                            // decimals use a dot whatever the user's locale. The
                                            // two end points are separated by a space, which KML
                                            // uses between coordinate tuples.
                                            sb.Append(line.Point1.ToKmlString(new CultureInfo("En-US")));
                                            sb.Append(" ");
                                            sb.Append(line.Point2.ToKmlString(new CultureInfo("En-US")));

                                            return new XElement("Placemark",
                                                new XElement("styleUrl", style),
                                                new XElement("LineString",
                                                    new XElement("coordinates", sb.ToString())));
                                        }
                                        return null;
                                    }))()
                                )
                            );

                            // Save to Kml
                            kmlDocument.Save(saveFileDialog.FileName);
                        }
                        catch (Exception ex)
                        {
                            // A failure to build or write the file is logged and also shown to the
                            // user in an alert.
                            logger.Trace(String.Format("Unable to save trail to {0}", saveFileDialog.FileName), ex);
                            AlertDialog.Alert(String.Format("Unable to save trail to {0}", saveFileDialog.FileName));
                        }
                    }
                },
                    () => fpsTrail.Count > 1 && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for saving FPS measurement as Excel file
        /// </summary>
        public RelayCommand ToExcelCommand
        {
            get
            {
                // Excel export is enabled only when points exist and the measurement is stopped or
                // paused.
                return toExcelCommand ?? (toExcelCommand = new RelayCommand(() =>
                {
                    // Ask user for a location to save the file to
                    CommonSaveFileDialog saveFileDialog = new CommonSaveFileDialog();
                    saveFileDialog.Filters.Add(new CommonFileDialogFilter("Excel file", "*.xlsx"));
                    
                    saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    saveFileDialog.DefaultFileName = Path.Combine(saveFileDialog.InitialDirectory, String.Format("SimLauncherX_FPS_{0:yy-MM-dd HH-mm-ss}", DateTime.Now));
                    saveFileDialog.DefaultExtension = ".xlsx";
                    saveFileDialog.Title = "Save FPS measurement to Excel";

                    IntPtr wndHandle = new IntPtr();
                    Messenger.Default.Send(new GetFpsWindowHandleMessage(this, handle =>
                    {
                        wndHandle = handle;
                    }));

                    if (saveFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                    {                                                
                        // The xlsx is produced by writing a temporary CSV with a header, importing
                        // it through the CSV provider, and exporting the workbook. The temporary
                        // file is deleted whether or not that succeeds.
                        string fileName = Path.GetTempFileName();

                        try
                        {
                            // Write temporary .csv file
                            using (StreamWriter sw = new StreamWriter(fileName, false))
                            {
                                // The busy indicator covers the writing of the temporary CSV only,
                                // not the import and xlsx export that follow.
                                Messenger.Default.Send(new BusyChangedMessage(this, true, "Saving FPS measurement. Please wait ..."));

                                // The header names the twelve columns of the rows written below.
                                // The CSV provider uses it as the sheet's header row because
                                // HasHeaderRow is set.
                                sw.WriteLine("Time,FPS,VAS,CPU,GPU,GPU Memory,Latitude,Longitude,Altitude,Heading,Ground speed, Annotation");
                                foreach (FpsRecord fpsRecord in fpsPoints)
                                {
                                    string data = String.Format(CultureInfo.InvariantCulture, "{0:F1},{1:F1},{2:F2},{3:F1},{4:F1},{5:F1}",
                                        fpsRecord.Time,
                                        fpsRecord.Fps, 
                                        fpsRecord.VirtualMemory,
                                        fpsRecord.CpuUsage,
                                        fpsRecord.GpuLoad,
                                        fpsRecord.GpuMemoryLoad);
                                    // Records without a location, or whose location reports
                                    // IsZero, get "0,0,0". This keeps the latitude, longitude and
                                    // altitude columns aligned for heading and ground speed.
                                    if (fpsRecord.Location != null && !fpsRecord.Location.IsZero())
                                    {
                                        data = String.Join(",", data,
                                        fpsRecord.Location.ToDecimalString());
                                    }
                                    else
                                    {
                                        data = String.Join(",", data, "0,0,0");
                                    }
                                
                                    data = String.Join(",", data,
                                        fpsRecord.Heading.ToString("F0"), fpsRecord.GroundSpeed.ToString("F0"));

                                    // The annotation is appended only when present, so rows
                                    // without one have eleven fields.
                                    if (fpsRecord.Annotation != null)
                                    {
                                        data = String.Join(",", data, fpsRecord.Annotation);
                                    }

                                    sw.WriteLine(data);
                                }

                                Messenger.Default.Send(new BusyChangedMessage(this, false));
                            }

                            // The CSV is read back with a comma delimiter into a Telerik workbook,
                            // which the xlsx provider then writes to the chosen file.
                            IWorkbookFormatProvider formatProvider = new CsvFormatProvider() { Settings = { Delimiter = ',', HasHeaderRow = true } };

                            Workbook wb;

                            using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
                            {
                                wb = formatProvider.Import(fileStream);
                            }

                            formatProvider = new XlsxFormatProvider();
                            using (Stream output = new FileStream(saveFileDialog.FileName, FileMode.Create))
                            {
                                formatProvider.Export(wb, output);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are only logged at error level here; the user gets no
                            // alert, unlike the KML export.
                            logger.Error($"Saving FPS measurement to Excel failed: {ex}");
                        }
                        finally
                        {
                            // Runs after success or failure, removing the temporary file that
                            // Path.GetTempFileName created.
                            File.Delete(fileName);
                        }
                    }
                },
                    () => fpsPoints.Any() && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for exporting FPS measurement to PDF
        /// </summary>
        public RelayCommand ToPdfCommand
        {
            get
            {
                return toPdfCommand ?? (toPdfCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new ExportFpsToPdfMessage(this));
                },
                    () => viewMode != FpsViewModes.Raw && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for exporting FPS measurement to Word
        /// </summary>
        public RelayCommand ToWordCommand
        {
            get
            {
                return toWordCommand ?? (toWordCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new ExportFpsToWordMessage(this));
                },
                    () => viewMode != FpsViewModes.Raw && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for copying FPS measurement to clipboard
        /// </summary>
        public RelayCommand CopyFpsToClipboardCommand
        {
            get
            {
                return copyFpsToClipboardCommand ?? (copyFpsToClipboardCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new CopyFpsToClipboardMessage(this));
                },
                    () => viewMode != FpsViewModes.Raw && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for printing FPS measurement
        /// </summary>
        public RelayCommand PrintFpsCommand
        {
            get
            {
                return printFpsCommand ?? (printFpsCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new PrintFpsMessage(this));
                },
                    () => viewMode != FpsViewModes.Raw && (RunningState == RunningStates.Stopped || paused)));
            }
        }

        /// <summary>
        /// Command for loading FPS measurement
        /// </summary>
        public RelayCommand LoadCommand
        {
            get
            {
                // Loading is allowed from Reset, Stopped or while paused; LoadFromCsv stops and
                // resets an existing measurement first. The dialog opens in the folder of the last
                // loaded file, or in Documents before any load.
                return loadCommand ?? (loadCommand = new RelayCommand(() =>
                {
                    // Ask user for an input file
                    CommonOpenFileDialog openFileDialog = new CommonOpenFileDialog();

                    openFileDialog.ShowPlacesList = true;
                    openFileDialog.EnsurePathExists = true;
                    openFileDialog.Multiselect = false;
                    openFileDialog.Title = "Load FPS measurement";
                    openFileDialog.ShowHiddenItems = false;
                    openFileDialog.InitialDirectory = (string.IsNullOrWhiteSpace(lastUsedFolder) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : lastUsedFolder);
                    openFileDialog.EnsureFileExists = true;
                    openFileDialog.IsFolderPicker = false;
                    openFileDialog.Filters.Clear();
                    openFileDialog.Filters.Add(new CommonFileDialogFilter("CSV Files", "*.csv"));

                    IntPtr wndHandle = new IntPtr();
                    Messenger.Default.Send(new GetFpsWindowHandleMessage(this, handle =>
                    {
                        wndHandle = handle;
                    }));

                    if (openFileDialog.ShowDialog(wndHandle) == CommonFileDialogResult.Ok)
                    {
                        // Only a confirmed single CSV selection is loaded; the dialog already
                        // ensures that the file exists.
                        LoadFromCsv(openFileDialog.FileName);
                    }
                },
                    () => RunningState == RunningStates.Reset || RunningState == RunningStates.Stopped || paused));
            }
        }
        #region Button Commands

        /// <summary>
        /// Command for add annotation button
        /// </summary>
        public RelayCommand AddAnnotationCommand
        {
            get
            {
                // Enabled once a measurement has started or been loaded. The annotation itself is
                // created by whichever view handles AddAnnotationMessage.
                return addAnnotationCommand ?? (addAnnotationCommand = new RelayCommand(() =>
                {
                    Messenger.Default.Send(new AddAnnotationMessage(this));
                },
                    () => RunningState != RunningStates.Reset));
            }
        }

        /// <summary>
        /// Command for delete selection button
        /// </summary>
        public RelayCommand DeleteSelectionCommand
        {
            get
            {
                // Removes every point whose Time lies within the selection, both ends inclusive,
                // iterating from the end so removals do not shift indices not yet visited.
                // Example: a 10–12 s selection with a 0.5 s interval removes the five points from
                // 10.0 to 12.0. Removals carry no new items, so aggregates, buckets and trail are
                // rebuilt explicitly afterwards. The command needs a selection whose start and end
                // are both above 0.
                return deleteSelectionCommand ?? (deleteSelectionCommand = new RelayCommand(() =>
                {
                    // Delete FPS measurements within range
                    for (int i = fpsPoints.Count - 1; i >= 0; i--)
                    {
                        FpsRecord fpsRecord = fpsPoints.ElementAt(i);

                        if (fpsRecord.Time >= SelectionStart && fpsRecord.Time <= SelectionEnd)
                        {
                            fpsPoints.Remove(fpsRecord);
                        }
                    }

                    // Update aggregates
                    SetAggregates();
                    
                    // Update buckets with new data
                    UpdateFpsBuckets(fpsPoints);
                    
                    // Update FPS trail points
                    UpdateFpsTrail(fpsPoints);

                    // Send measurement deleted message
                    Messenger.Default.Send(new SelectionDeletedMessage(this));
                },
                    () => hasSelection && SelectionStart > 0 && SelectionEnd > 0));
            }
        }

        /// <summary>
        /// Command for zoom FPS button
        /// </summary>
        public RelayCommand ZoomFpsCommand
        {
            get
            {
                return zoomFpsCommand ?? (zoomFpsCommand = new RelayCommand(() =>
                {
                    // The whole trail collection is sent so the map view can fit its extent.
                    Messenger.Default.Send(new MapCenterOnFpsTrailMessage(this, fpsTrail));
                },
                    () => RunningState != RunningStates.Reset));
            }
        }

        /// <summary>
        /// Command for move flight here button
        /// </summary>
        public RelayCommand MoveFlightToHereCommand
        {
            get
            {
                return moveFlightToHereCommand ?? (moveFlightToHereCommand = new RelayCommand(() =>
                {
                    // The tracked point's latitude, longitude and altitude are copied into a new
                    // GeoLocation on the selected flight's aircraft, and the flight is marked
                    // dirty. This is enabled only in Scatter view with a flight selected.
                    selectedFlight.Aircraft.FlightData.DateTimeLocation.Location = new GeoLocation(trackedFpsRecord.Location.Latitude, trackedFpsRecord.Location.Longitude, trackedFpsRecord.Location.Altitude);
                    selectedFlight.IsDirty = true;
                },
                    () => selectedFlight != null && viewMode == FpsViewModes.Scatter));
            }
        }

        /// <summary>
        /// Command for move aircraft here button
        /// </summary>
        public RelayCommand MoveAircraftToHereCommand
        {
            get
            {
                return moveAircraftToHereCommand ?? (moveAircraftToHereCommand = new RelayCommand(async () =>
                {
                    // Enabled only while SimConnect is Green and the measurement is stopped. The
                    // tracked record is passed to the service to reposition the simulator's
                    // aircraft.
                    await simConnectService.SetPositionAsync(trackedFpsRecord);
                },
                    () => simConnectService.Status == SimConnectStatuses.Green && RunningState == RunningStates.Stopped));
            }
        }

        /// <summary>
        /// Raw chart points were changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FpsPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are handled: Clear and Remove carry no new items. While LoadFromCsv
            // runs, the loading flag suppresses this handler and the loader rebuilds everything
            // once at the end. Only the first new item is read, which fits callers that add one
            // point per Add.
            if (!loading && e.NewItems != null && e.NewItems.Count > 0 )
            {
                // Update statistics
                SetAggregates();

                FpsRecord fpsRecord = e.NewItems[0] as FpsRecord;
                // The gauge shows the newest point's FPS, clamped to MeterMax by the MeterValue
                // getter.
                MeterValue = fpsRecord.Fps;

                // Update buckets with new data
                UpdateFpsBuckets(fpsRecord);

                // Update FPS trail points
                UpdateFpsTrail(fpsRecord);

                IsEmpty = !fpsPoints.Any();
            }
        }

        /// <summary>
        /// Update statistics
        /// </summary>
        private void SetAggregates()
        {
            // Statistics cover the FPS of every point, rounded to one decimal. For example, 29.95,
            // 30.0 and 30.1 average 30.0166, shown as 30.0. With no points, only Average is set to
            // 0 here.
            if (fpsPoints.Any())
            {
                Average = Math.Round(fpsPoints.Average(x => x.Fps), 1);
                Maximum = Math.Round(FpsPoints.Max(x => x.Fps), 1);
                Minimum = Math.Round(FpsPoints.Min(x => x.Fps), 1);
            }
            else
            {
                Average = 0;
            }
        }

        /// <summary>
        /// Get target frame rate at startup
        /// </summary>
        /// <returns></returns>
        private double GetTargetFrameRate()
        {
            // Reads UPPER_FRAMERATE_LIMIT from the Display section of the current profile's
            // simulator cfg file. Without a profile service or current profile it returns 30.
            if (profileService != null && profileService.CurrentProfile != null)
            {
                return SimIniData.IniRead<double>(profileService.CurrentProfile.SimCfgFile, "Display", "UPPER_FRAMERATE_LIMIT", "");
            }

            return 30;
        }

        /// <summary>
        /// Command for showing FPS window button
        /// </summary>
        public RelayCommand ShowFpsWindowCommand
        {
            get
            {
                // A new FpsDialog is created each time. It is owned by and centred on the main
                // window when that is visible, and centred on the screen otherwise. The command is
                // enabled only when no FPS dialog is open and, for remote profiles, when the
                // socket client is connected.
                return showFpsWindowCommand ?? (showFpsWindowCommand = new RelayCommand(async () =>
                {
                    fpsDialog = new FpsDialog();
                    Window mainWindow = null;
                    WindowStartupLocation startupLocation;
                    if (System.Windows.Application.Current.MainWindow != null && System.Windows.Application.Current.MainWindow.IsVisible)
                    {
                        mainWindow = System.Windows.Application.Current.MainWindow;
                        startupLocation = WindowStartupLocation.CenterOwner;
                    }
                    else
                    {
                        startupLocation = WindowStartupLocation.CenterScreen;
                    }
                    fpsDialog.Owner = mainWindow;
                    fpsDialog.WindowStartupLocation = startupLocation;
                    
                    // Title and not-connected text name the simulator of the current profile: FSX,
                    // or P3D/Prepar3D for any other simulator.
                    Title = (profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "P3D") + " process monitor";
                    NotConnectedText = String.Format("No data to display.\nNot connected to {0}", (profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "Prepar3D"));
                    
                    // Get target frame rate from cfg file
                    readingTargetFromCfgFile = true;
                    // While readingTargetFromCfgFile is set, the Target setter does not write the
                    // value back to the cfg file. The setter also applies the value only while
                    // disconnected.
                    Target = GetTargetFrameRate();
                    readingTargetFromCfgFile = false;

                    // Start SimConnect measurement
                    if (simConnectService.Status != SimConnectStatuses.Red)
                    {
                        // SimConnect FPS measurement starts unless the service is Red. Process
                        // detection is then awaited before the dialog is shown, so the window
                        // opens with ProcessFound and Process already set.
                        simConnectService.StartFpsMeasurement();
                    }

                    // Initial FPS periodic update on window
                    await SetSimProcess();

                    // Show dialog
                    fpsDialog.Show();
                },
                    () => profileService != null && profileService.CurrentProfile != null && simConnectService != null && (fpsDialog == null || !fpsDialog.IsOpen) && (!profileService.CurrentProfile.IsRemote || (client != null && client.Connected))));
            }
        }

        /// <summary>
        /// Start or stop VAS measurement depending on connection status with simulator
        /// </summary>
        private async Task SetSimProcess()
        {
            // Detection always starts from nothing. The VAS timer stops and Process is cleared,
            // and the Process setter then stops and resets any measurement. The process name is
            // fsx for FSX profiles and Prepar3D otherwise. While the service is Red, nothing
            // further is done and ProcessFound stays false.
            vasTimer.Stop();
            
            if (simConnectService != null)
            {
                ProcessFound = false;
                Process = null;
                if (simConnectService.Status != SimConnectStatuses.Red && profileService != null && profileService.CurrentProfile != null)
                {
                    string process = profileService.CurrentProfile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "fsx" : "Prepar3D";

                    if(!profileService.CurrentProfile.IsRemote)
                    {
                        // A local profile looks processes up by name on the machine named by the
                        // profile's Server. Only the first match is monitored. With no match the
                        // method returns, leaving ProcessFound false and the VAS timer off.
                        Process[] runningSimInstance = System.Diagnostics.Process.GetProcessesByName(process, profileService.CurrentProfile.Server);
                        if (runningSimInstance.Length == 0)
                        {
                            // Not running
                            return;
                        }

                        ProcessFound = true;
                        Process = new SimProcess(runningSimInstance[0]);
                        vasTimer.Start();
                    }
                    else
                    {
                        if(client != null && client.Connected)
                        {
                            // A remote profile asks the socket client to start monitoring, for
                            // example with "simprocess start,fsx". Only the exact reply
                            // "simprocess start,1" creates a client-backed SimProcess and restarts
                            // the VAS timer.
                            string result = await client.SendString(string.Format("simprocess start,{0}", process), 5);
                            if (result == "simprocess start,1")
                            {
                                ProcessFound = true;
                                Process = new SimProcess(client);
                                vasTimer.Start();
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Save FPS measurement to a CSV file
        /// </summary>
        /// <param name="fileName">CSV file</param>
        private void SaveToCsv(string fileName)
        {
            // Write .csv file
            using (StreamWriter sw = new StreamWriter(fileName, false))
            {
                // SaveToCsv writes the same columns as the Excel export but without a header row,
                // using invariant culture for the first six numbers. Time, FPS, CPU and GPU
                // figures get one decimal and VAS two; for example, a point at 12.5 s and 29.96
                // FPS begins "12.5,30.0". LoadFromCsv reads this layout back.
                Messenger.Default.Send(new BusyChangedMessage(this, true, "Saving FPS measurement. Please wait ..."));

                foreach (FpsRecord fpsRecord in fpsPoints)
                {
                    string data = String.Format(CultureInfo.InvariantCulture, "{0:F1},{1:F1},{2:F2},{3:F1},{4:F1},{5:F1}",
                        fpsRecord.Time,
                        fpsRecord.Fps, 
                        fpsRecord.VirtualMemory,
                        fpsRecord.CpuUsage,
                        fpsRecord.GpuLoad,
                        fpsRecord.GpuMemoryLoad);
                    if (fpsRecord.Location != null && !fpsRecord.Location.IsZero())
                    {
                        data = String.Join(",", data,
                        fpsRecord.Location.ToDecimalString());
                    }
                    else
                    {
                        data = String.Join(",", data, "0,0,0");
                    }
                                
                    data = String.Join(",", data,
                        fpsRecord.Heading.ToString("F0"), fpsRecord.GroundSpeed.ToString("F0"));

                    if (fpsRecord.Annotation != null)
                    {
                        data = String.Join(",", data, fpsRecord.Annotation);
                    }

                    sw.WriteLine(data);
                }

                // The busy indicator is cleared inside the using block, after the last row is
                // written.
                Messenger.Default.Send(new BusyChangedMessage(this, false));
            }
        }

        /// <summary>
        /// Load FPS measurement from a CSV file
        /// </summary>
        /// <param name="fileName">CSV file</param>
        private void LoadFromCsv(string fileName)
        {
            // A path that does not exist is ignored without a message. The loading flag keeps
            // FpsPointsCollectionChanged from processing each point as it is added.
            if (File.Exists(fileName))
            {
                loading = true;
                // Remembered so the next LoadCommand dialog opens in this folder.
                lastUsedFolder = Path.GetDirectoryName(fileName);

                Messenger.Default.Send(new BusyChangedMessage(this, true, "Loading FPS measurement. Please wait ..."));

                try
                {
                    // A paused measurement is stopped first, and a stopped one is then reset, so
                    // the loaded points replace the previous measurement. Stop moves Running to
                    // Stopped, the state ResetCommand requires.
                    if (paused)
                    {
                        StopCommand.Execute(null);
                    }

                    if (RunningState == RunningStates.Stopped)
                    {
                        ResetCommand.Execute(null);
                    }

                    using (StreamReader sr = new StreamReader(fileName))
                    {
                        while (!sr.EndOfStream)
                        {
                            // Lines with fewer than two fields, or whose time or FPS is not above
                            // 0, are skipped.
                            string[] data = sr.ReadLine().Split(',');
                                            
                            int i = data.Length;                                              
                            if (i >= 2)
                            {
                                // time, fps[, virtualmemory, cpuusage, gpuusage, location, heading, groundspeed][, annotation]
                                double time = data[0].ToDouble();
                                double fps = data[1].ToDouble();
                                if (time > 0 && fps > 0)
                                {
                                    FpsRecord fpsRecord = new FpsRecord
                                    {
                                        Time = time, 
                                        Fps = fps
                                    };
                                                
                                    // The field count decides the layout. Twelve or more fields
                                    // mean the full layout with the annotation in field 11, and
                                    // exactly eleven mean the full layout without one. Three to
                                    // ten fields are read as time, FPS and an annotation in field
                                    // 2, and two fields give time and FPS only. A SaveToCsv row
                                    // with an annotation has twelve fields.
                                    if (i > 11)
                                    {
                                        fpsRecord.Annotation = data[11];
                                    }

                                    if(i > 10)
                                    {
                                        fpsRecord.VirtualMemory = data[2].ToDouble();
                                        fpsRecord.CpuUsage = data[3].ToDouble();
                                        fpsRecord.GpuLoad = data[4].ToDouble();
                                        fpsRecord.GpuMemoryLoad = data[5].ToDouble();
                                        // Latitude, longitude and altitude come from fields 6 to
                                        // 8, where SaveToCsv writes the location or three zeros.
                                        fpsRecord.Location = GeoLocation.FromDecimalStrings(data[6], data[7], data[8]);
                                        fpsRecord.Heading = data[9].ToDouble();
                                        fpsRecord.GroundSpeed = data[10].ToDouble();
                                    }
                                    else if (i > 2)
                                    {
                                        fpsRecord.Annotation = data[2];
                                    }

                                    fpsPoints.Add(fpsRecord);
                                }
                            }
                        }
                    }

                    // With no valid points the user is alerted and the method returns here. This
                    // branch therefore clears the busy indicator and the loading flag itself, and
                    // skips the aggregate and map messages below.
                    if (!fpsPoints.Any())
                    {
                        logger.Trace("No FPS measurement points found in {0}", fileName);

                        Messenger.Default.Send(new AlertMessage(this, String.Format("No FPS measurement points found in {0}", fileName)));
                        Messenger.Default.Send(new BusyChangedMessage(this, false));
                        loading = false;
                        return;
                    }

                    // Try to find interval
                    // Use difference of times in measurement
                    if (fpsPoints.Count > 1)
                    {
                        // The interval is estimated from the last two points in whole tenths of a
                        // second, times 100 ms. Example: times 20.0 and 20.5 give floor(0.5 × 10)
                        // × 100 = 500 ms. Setting Interval also saves it to settings. A single
                        // point leaves the interval unchanged.
                        Interval = (int)Math.Floor(Math.Abs(fpsPoints.ElementAt(fpsPoints.Count - 1).Time - fpsPoints.ElementAt(fpsPoints.Count - 2).Time) * 10) * 100;
                    }
                                
                    // Evaluate measurement
                    UpdateFpsBuckets(fpsPoints);
                    // Buckets and both trails are rebuilt once from all the loaded points, in
                    // place of the per-point updates that loading suppressed.
                    UpdateFpsTrail(fpsPoints);

                    // Same axis formula as in FpsTimerTick, applied once over all loaded points.
                    FpsChartMax = Math.Min(DorneZa.Utilities.MathExt.Max(target, (showFpsSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.Fps) : 0, (showCpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.CpuUsage) : 0, (showGpuLoadSeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuLoad) : 0, (showGpuMemorySeries && fpsPoints.Any()) ? fpsPoints.Max(x => x.GpuMemoryLoad) : 0) + 5, 100);
                    IsEmpty = !fpsPoints.Any();
                    // RunningState is set to Running so that StopCommand's condition holds.
                    // Executing Stop then moves the loaded measurement to Stopped, where export,
                    // reset and the move commands are enabled. IsRunning is set true afterwards.
                    RunningState = RunningStates.Running;
                    // Points that carry annotations are sent so views can place them on the chart.
                    Messenger.Default.Send(new AddAnnotationsMessage(this, fpsPoints.Where(x => x.Annotation != null)));
                    TrackedFpsRecord = FpsPoints.FirstOrDefault();

                    // The aircraft image comes from the simulator's aircraft when connected,
                    // otherwise from the selected flight's aircraft. With neither available, the
                    // image is left unchanged.
                    if (isConnected && simConnectService != null && simConnectService.UserAircraft != null)
                    {
                        SetFpsAircraftImage(simConnectService.UserAircraft.Variation);
                    }
                    else if (selectedFlight != null && selectedFlight.Aircraft != null)
                    {
                        SetFpsAircraftImage(selectedFlight.Aircraft.Variation);
                    } 

                    Messenger.Default.Send(new ShowFpsTrailMessage(this, true));

                    // The map is centred on the trail only when at least one line has a non-empty
                    // end point.
                    if (fpsTrail.Any(x => !x.Point1.IsEmpty || !x.Point2.IsEmpty))
                    {
                        Messenger.Default.Send(new MapCenterOnFpsTrailMessage(this, fpsTrail));
                    }

                    StopCommand.Execute(null);
                    IsRunning = true;
                }
                catch (Exception ex)
                {
                    // Read or parse failures are logged at trace level only. The busy indicator,
                    // aggregates and map messages below still follow.
                    logger.Trace(String.Format("Unable to load FPS measurement from {0}", fileName), ex);
                }

                Messenger.Default.Send(new BusyChangedMessage(this, false));
                // Aggregates are computed once here for all loaded points, because the per-point
                // handler was suppressed.
                SetAggregates();

                // Update map image for direct saving
                Messenger.Default.Send(new UpdateMapImage(this));

                // Measurement loaded
                Messenger.Default.Send(new MeasurementLoadedMessage(this));

                // The flag is cleared only after every message has been sent, so point handling
                // stays suppressed until the load has finished.
                loading = false;
            }
        }

        /// <summary>
        /// Update buckets when a new FPS record comes in
        /// </summary>
        /// <param name="fpsRecord">FPS measurement point</param>
        private void UpdateFpsBuckets(FpsRecord fpsRecord)
        {
            // Buckets hold one entry per whole FPS value from 0, with bucket i at index i, and
            // reach 5 above the highest rounded FPS seen. Example: with buckets 0–35 and a new
            // 37.6 FPS, the value rounds to 38, buckets 36–43 are added and bucket 38's count
            // rises by one. Math.Round sends halves to the even neighbour, so 36.5 counts in
            // bucket 36.
            int fps = (int)Math.Round(fpsRecord.Fps);

            // Add buckets as needed
            for (int i = fpsBuckets.Any() ? fpsBuckets.Max(x => x.Fps) + 1 : 0; i <= fps + 5; i++)
            {
                fpsBuckets.Add(new FpsBucket() { Fps = i });
            }
            
            // Update relevant bucket
            FpsBucket bucket = fpsBuckets.FirstOrDefault(x => x.Fps == fps);
            if(bucket != null)
            {
                bucket.Count = bucket.Count + 1;
            }
            
            // Update percentages
            int totalCount = fpsBuckets.Sum(x => x.Count);
            // The summed count has changed, so every bucket's percentage is recomputed against the
            // new total.
            foreach (FpsBucket b in fpsBuckets)
            {
                b.Percentage = 100.0 * b.Count / totalCount;
            }

            // Update Meter max
            MeterMax = fpsBuckets.Max(x => x.Fps);
            
            // Update color percentages
            UpdateColorPercentages();
        }

        /// <summary>
        /// Update buckets based on list of FPS records
        /// </summary>
        /// <param name="fpsRecords"></param>
        private void UpdateFpsBuckets(ObservableCollection<FpsRecord> fpsRecords)
        {
            // This overload rebuilds from scratch. It clears buckets and colour records, creates
            // buckets 0 to max(rounded highest FPS, target) + 5, counts each record in the bucket
            // of its rounded FPS, and divides by the number of records. Example: a highest FPS of
            // 41.7 with target 30 gives buckets 0–47. An empty list changes nothing.
            double totalCount = fpsRecords.Count;
            if (totalCount < 1)
            {
                return;
            }

            fpsBuckets.Clear();
            fpsColorRecords.Clear();

            double max = fpsRecords.Max(x => x.Fps);

            // Add bucket for each fps level
            FpsBucket fpsBucket;
            for (int i = 0; i <= (int)Math.Max(Math.Round(max), target) + 5; i++)
            {
                fpsBuckets.Add(new FpsBucket() { Fps = i });
            }

            // Update buckets
            foreach (FpsRecord fpsRecord in fpsRecords)
            {
                // Each record is placed in the bucket whose Fps equals its rounded FPS. Every
                // rounded value is within the range just created, so a bucket always exists.
                fpsBucket = fpsBuckets.FirstOrDefault(x => x.Fps == (int)Math.Round(fpsRecord.Fps));
                if (fpsBucket != null)
                {
                    fpsBucket.Count = fpsBucket.Count + 1;
                }
            }

            // Update percentages
            foreach (FpsBucket b in fpsBuckets)
            {
                b.Percentage = 100.0 * b.Count / totalCount;
            }

            // Update Meter max
            MeterMax = max;

            // Update color percentages
            UpdateColorPercentages();
        }

        /// <summary>
        /// Remove buckets and calculate new percentages after changing the target frame rate
        /// </summary>
        private void UpdateFpsBuckets(int target)
        {
            // This overload extends the buckets up to target + 5. It then trims trailing buckets
            // beyond 5 above the larger of the target and the highest bucket with a count
            // (emptyBuckets holds the buckets whose Count is above 0). Trimming by index relies on
            // bucket i having Fps i. Example: lowering the target from 40 to 30 with counts up to
            // 33 keeps buckets 0–38.
            if (!fpsPoints.Any())
            {
                return;
            }

            // Add buckets as needed
            for (int i = fpsBuckets.Any() ? fpsBuckets.Max(x => x.Fps) + 1 : 0; i <= target + 5; i++)
            {
                fpsBuckets.Add(new FpsBucket() { Fps = i });
            }

            // Remove last buckets if they have no value
            if (fpsBuckets.Any())
            {
                var emptyBuckets = fpsBuckets.Where(x => x.Count > 0);
                if (emptyBuckets.Any())
                {
                    for (int i = fpsBuckets.Count - 1; i > Math.Max(emptyBuckets.Last().Fps, target) + 5; i--)
                    {
                        fpsBuckets.RemoveAt(i);
                    }
                }
            }
            
            // Update color percentages
            UpdateColorPercentages();
        }

        /// <summary>
        /// Update trail when a new FPS measurement is added
        /// </summary>
        /// <param name="fpsRecord">New FPS measurement line</param>
        private void UpdateFpsTrail(FpsRecord fpsRecord)
        {
            // Joins the last stored point to the given record. From FpsTimerTick this runs before
            // the record is added, so it draws the new segment. From FpsPointsCollectionChanged
            // the record is already last, both ends are the same point, and AddMapLineToTrail
            // returns without adding a line.
            if (fpsPoints.Any())
            {
                AddMapLineToTrail(fpsPoints.Last(), fpsRecord);
            }
        }

        /// <summary>
        /// MouseLeave event on map line
        /// </summary>
        /// <param name="sender">MapLine</param>
        /// <param name="e">Event arguments</param>
        private void MapLineMouseLeave(object sender, MouseEventArgs e)
        {
            // Hides the trail annotation and tells listeners that the mouse has left the trail.
            TrailTrackAnnotationVisible = false;

            Messenger.Default.Send(new FpsTrailMouseEnteredMessage(this, false));
        }

        /// <summary>
        /// MouseEnter event on map line
        /// </summary>
        /// <param name="sender">MapLine</param>
        /// <param name="e">Event arguments</param>
        private void MapLineMouseEnter(object sender, MouseEventArgs e)
        {
            // Only lines tagged with an FpsRecord react. That record becomes TrackedFpsRecord,
            // which the annotation and the two move commands use.
            MapLine line = sender as MapLine;
            if (line != null && line.Tag != null && line.Tag is FpsRecord)
            {
                TrailTrackAnnotationVisible = true;
                TrackedFpsRecord = line.Tag as FpsRecord; 
                Messenger.Default.Send(new FpsTrailMouseEnteredMessage(this, true));
            }
        }

        /// <summary>
        /// Update trail based on list of raw data
        /// </summary>
        /// <param name="fpsRecords"></param>
        private void UpdateFpsTrail(ObservableCollection<FpsRecord> fpsRecords)
        {
            // Both trails are rebuilt from the points, one segment per consecutive pair, and fewer
            // than two points leave them empty. Segments are read from fpsPoints by index; both
            // callers pass fpsPoints itself.
            fpsTrail.Clear();
            toolTipFpsTrail.Clear();
            if (fpsRecords.Count < 2)
            {
                return;
            }

            for (int i = 1; i < fpsRecords.Count; i++)
            {
                AddMapLineToTrail(fpsPoints.ElementAt(i - 1), fpsPoints.ElementAt(i));
            }
        }

        /// <summary>
        /// Add a new line to the FPS map trail
        /// </summary>
        /// <param name="fpsRecord1">Previous FPS measurement line</param>
        /// <param name="fpsRecord2">Current FPS measurement line</param>
        private void AddMapLineToTrail(FpsRecord fpsRecord1, FpsRecord fpsRecord2)
        {                
            // When the two locations compare equal, no segment is added, so repeated samples at
            // one position leave no zero-length lines. The colour comes from the end point's FPS;
            // with thresholds 12 and 27, a value of 12 is red, 26.9 orange and 27 lime.
            if (fpsRecord1.Location == fpsRecord2.Location)
            {
                return;
            }
                       
            MapLine trailLine = new MapLine()
            {
                Point1 = fpsRecord1.Location,
                Point2 = fpsRecord2.Location,
                Stroke = new SolidColorBrush(fpsRecord2.Fps <= meterRed ? Colors.Red : fpsRecord2.Fps < meterGreen ? Colors.Orange : Colors.Lime),
                StrokeThickness = 3,
                StrokeStartLineCap = PenLineCap.Round,
                StrokeEndLineCap = PenLineCap.Round,
                Tag = fpsRecord2,
                ToolTip = fpsRecord2.ToolTip
            };
            // A separate line object with the same points and colour goes into the tooltip trail.
            // Only the main trail line gets the mouse handlers.
            MapLine toolTipTrailLine = new MapLine()
            {
                Point1 = fpsRecord1.Location,
                Point2 = fpsRecord2.Location,
                Stroke = new SolidColorBrush(fpsRecord2.Fps <= meterRed ? Colors.Red : fpsRecord2.Fps < meterGreen ? Colors.Orange : Colors.Lime),
                StrokeThickness = 3,
                StrokeStartLineCap = PenLineCap.Round,
                StrokeEndLineCap = PenLineCap.Round,
                Tag = fpsRecord2,
                ToolTip = fpsRecord2.ToolTip
            };
            
            trailLine.MouseEnter += MapLineMouseEnter;
            trailLine.MouseLeave += MapLineMouseLeave;
            fpsTrail.Add(trailLine);
            toolTipFpsTrail.Add(toolTipTrailLine);
        }

        /// <summary>
        /// Update map lines according to new FPS target
        /// </summary>
        private void UpdateFpsTrail()
        {
            // Recolours the main trail lines after the thresholds change, using the same
            // red/orange/lime rule as AddMapLineToTrail.
            foreach (MapLine line in fpsTrail)
            {
                FpsRecord fpsRecord2 = line.Tag as FpsRecord;
                if (fpsRecord2 != null)
                {
                    line.Stroke = new SolidColorBrush(fpsRecord2.Fps <= meterRed ? Colors.Red : fpsRecord2.Fps < meterGreen ? Colors.Orange : Colors.Lime);
                }
            }
        }

        /// <summary>
        /// Update percentages of records in relation to FPS target frame rate
        /// </summary>
        private void UpdateColorPercentages()
        {
            // Shares are taken over all points: at or below MeterRed is red, above MeterRed and
            // below MeterGreen is orange, and at or above MeterGreen is green. While MeterRed is
            // below MeterGreen these ranges cover every value once and sum to 100; for example, 2,
            // 3 and 5 of 10 points give 20, 30 and 50. Fps80 is element (int)(0.8 × count) of the
            // FPS sorted in descending order: for 10 points that is index 8, the ninth highest
            // value, rounded to one decimal.
            double totalCount = fpsPoints.Count;
            if (totalCount < 1)
            {
                return;
            }

            // Make sure one set of color percentage records exists
            if (!fpsColorRecords.Any())
            {
                // The same three record instances are re-added after every clear, so views bound
                // to fpsColorRecords see the objects whose Percentage is set below.
                fpsColorRecords.Add(redRecord);
                fpsColorRecords.Add(orangeRecord);
                fpsColorRecords.Add(greenRecord);
            }
            
            // Red records: FPS under red setting
            PercentageRed = redRecord.Percentage = 100 * fpsPoints.Count(x => x.Fps <= meterRed) / totalCount;

            // Orange records: FPS greater than red setting but under green setting
            PercentageOrange = orangeRecord.Percentage = 100 * fpsPoints.Count(x => x.Fps > meterRed && x.Fps < meterGreen) / totalCount;

            // Green records: FPS greater than green setting
            PercentageGreen = greenRecord.Percentage = 100 * fpsPoints.Count(x => x.Fps >= meterGreen) / totalCount;

            // FPS level exceeded 80%
            Fps80 = Math.Round(fpsPoints.OrderByDescending(x => x.Fps).ElementAt((int)(0.8 * totalCount)).Fps * 10) / 10;
        }

        /// <summary>
        /// Change aircraft image based on aircraft engine type
        /// </summary>
        /// <param name="variation">Aircraft variation</param>
        private void SetFpsAircraftImage(AircraftVariation variation)
        {
            // A null variation or aircraft type leaves the image unchanged. The helicopter
            // category takes priority over engine type; piston aircraft get the GA image, and
            // everything else gets the default image.
            if (variation == null || variation.AircraftType == null)
            {
                return;
            }

            if (variation.AircraftType.Category == AircraftCategories.Helicopter)
            {
                FpsAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FpsAircraftRotor.png";
            }
            else if (variation.AircraftType.EngineType == EngineTypes.Piston)
            {
                FpsAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FpsAircraftGA.png";
            }
            else
            {
                FpsAircraftImage = "/SimLauncherX;component/Resources/Images/Large/FpsAircraft.png";
            }
        }

        /// <summary>
        /// Serialize object to XML string
        /// </summary>
        /// <param name="obj">
        /// Object to be serialized
        /// </param>
        public static string SerializeToString(object obj)
        {
            // Serializes with the object's runtime type, so an instance of a derived type is
            // written with that type's members. Null gives an empty string.
            if (obj == null)
            {
                return string.Empty;
            }

            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(obj.GetType());

            using (StringWriter textWriter = new StringWriter())
            {
                xmlSerializer.Serialize(textWriter, obj);
                return textWriter.ToString();
            }                        
        }

        /// <summary>
        /// Deserialize object from XML string
        /// </summary>
        /// <param name="xml">
        /// XML string
        /// </param>
        public static T SerializeFromString<T>(string xml)
        {
            // Deserializes as T, so the XML has to match the layout XmlSerializer produces for T.
            System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using (StringReader textReader = new StringReader(xml))
            {
                return (T)xmlSerializer.Deserialize(textReader);
            }
        }

        #endregion

        /// <summary>
        /// Reset means no measurement data. Running means sampling, or briefly during a load.
        /// Stopped means data kept for export and editing. StartCommand moves Reset to Running,
        /// StopCommand moves Running to Stopped, and ResetCommand moves Stopped back to Reset; each
        /// command checks the state it starts from.
        /// </summary>
        public enum RunningStates{ Reset, Running, Stopped}

        /// <summary>
        /// Start of the selected time range
        /// </summary>
        public double SelectionStart;

        /// <summary>
        /// End of the selected time range
        /// </summary>
        public double SelectionEnd;

        private DorneZa.SimLauncherX.Model.Services.ISimConnectService simConnectService;
        private DorneZa.SimLauncherX.Model.Services.IProfileService profileService;
        /// <summary>
        /// True while LoadFromCsv adds points, so FpsPointsCollectionChanged skips its per-point
        /// updates.
        /// </summary>
        private bool loading;

        /// <summary>
        /// Created anew by ShowFpsWindowCommand. Its IsOpen gates process detection on status
        /// changes, the start of SimConnect FPS measurement on connect, and reopening the window.
        /// </summary>
        public FpsDialog fpsDialog;
        /// <summary>
        /// A plain field: assigning it raises no change notification. The commands read it in their
        /// can-execute checks.
        /// </summary>
        public RunningStates RunningState;

        /// <summary>
        /// Created in the constructor with the interval from settings. StartCommand reapplies the
        /// current Interval before each start.
        /// </summary>
        private DispatcherTimer fpsTimer;
        /// <summary>
        /// Seconds since StartCommand, advanced by Interval / 1000 on each tick that passes the
        /// sampling conditions. It becomes each record's Time.
        /// </summary>
        private double fpsTimerElapsedSeconds;
        /// <summary>
        /// Set only by the ProfileChangedMessage handler, so the ViewMode setter does not save a
        /// mode that was just read from settings.
        /// </summary>
        private bool loadingViewModeFromSettings;
        private Flight selectedFlight;
        /// <summary>
        /// Set only while ShowFpsWindowCommand assigns Target from the cfg file, so the setter does
        /// not write it back.
        /// </summary>
        private bool readingTargetFromCfgFile;
        /// <summary>
        /// Replaced on each SocketClientChangedMessage and used only for remote profiles.
        /// </summary>
        private AsynchronousSocketClient client;
        #region ViewMode property

        /// <summary>
        /// The <see cref="ViewMode" /> property's name.
        /// </summary>
        public const string ViewModePropertyName = "ViewMode";

        /// <summary>
        /// Holds the enum's default value until a ProfileChangedMessage applies the stored mode.
        /// </summary>
        private FpsViewModes viewMode;
        #endregion

        #region ViewModeChanging property

        /// <summary>
        /// The <see cref="ViewModeChanging" /> property's name.
        /// </summary>
        public const string ViewModeChangingPropertyName = "ViewModeChanging";

        private bool viewModeChanging;
        #endregion

        #region Process property

        /// <summary>
        /// The <see cref="Process" /> property's name.
        /// </summary>
        public const string ProcessPropertyName = "Process";

        private SimProcess process;
        #endregion

        #region ProcessFound property

        /// <summary>
        /// The <see cref="ProcessFound" /> property's name.
        /// </summary>
        public const string ProcessFoundPropertyName = "ProcessFound";
        private bool processFound;
        #endregion

        #region Title property

        /// <summary>
        /// The <see cref="Title" /> property's name.
        /// </summary>
        public const string TitlePropertyName = "Title";
        #endregion

        #region NotConnectedText property

        /// <summary>
        /// The <see cref="NotConnectedText" /> property's name.
        /// </summary>
        public const string NotConnectedTextPropertyName = "NotConnectedText";
        #endregion

        #region AlwaysOnTop property

        /// <summary>
        /// The <see cref="AlwaysOnTop" /> property's name.
        /// </summary>
        public const string AlwaysOnTopPropertyName = "AlwaysOnTop";
        #endregion

        #region FpsAircraftImage property

        /// <summary>
        /// The <see cref="FpsAircraftImage" /> property's name.
        /// </summary>
        public const string FpsAircraftImagePropertyName = "FpsAircraftImage";
        #endregion

        #region IsShowColorBandsButtonEnabled property

        /// <summary>
        /// The <see cref="IsShowColorBandsButtonEnabled" /> property's name.
        /// </summary>
        public const string IsShowColorBandsButtonEnabledPropertyName = "IsShowColorBandsButtonEnabled";
        #endregion

        #region HasSelection property

        /// <summary>
        /// The <see cref="HasSelection" /> property's name.
        /// </summary>
        public const string HasSelectionPropertyName = "HasSelection";

        private bool hasSelection;
        #endregion

        #region IsConnected property

        /// <summary>
        /// The <see cref="IsConnected" /> property's name.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";

        /// <summary>
        /// Written only through IsConnected, whose setter runs the connect and disconnect side
        /// effects. Many checks read this field directly.
        /// </summary>
        private bool isConnected;
        #endregion
        
        #region IsRunning property

        /// <summary>
        /// The <see cref="IsRunning" /> property's name.
        /// </summary>
        public const string IsRunningPropertyName = "IsRunning";

        private bool isRunning;
        #endregion

        #region ToolTipVisibility property

        /// <summary>
        /// The <see cref="ToolTipVisibility" /> property's name.
        /// </summary>
        public const string ToolTipVisibilityPropertyName = "ToolTipVisibility";

        private Visibility toolTipVisibility;
        #endregion

        #region Paused property

        /// <summary>
        /// The <see cref="Paused" /> property's name.
        /// </summary>
        public const string PausedPropertyName = "Paused";

        /// <summary>
        /// Changed through Paused, so the paused tooltip stays in step. FpsTimerTick and the export
        /// commands read the field.
        /// </summary>
        private bool paused;
        #endregion

        #region PauseEnabled property

        /// <summary>
        /// The <see cref="PauseEnabled" /> property's name.
        /// </summary>
        public const string PauseEnabledPropertyName = "PauseEnabled";

        private bool pauseEnabled;
        #endregion

        #region Interval property

        /// <summary>
        /// The <see cref="Interval" /> property's name.
        /// </summary>
        public const string IntervalPropertyName = "Interval";
        #endregion

        #region CanUpdateInterval property

        /// <summary>
        /// The <see cref="CanUpdateInterval" /> property's name.
        /// </summary>
        public const string CanUpdateIntervalPropertyName = "CanUpdateInterval";
        #endregion

        #region FpsPoints property

        /// <summary>
        /// The <see cref="FpsPoints" /> property's name.
        /// </summary>
        public const string FpsPointsPropertyName = "FpsPoints";
        #endregion

        #region FpsColorRecords property

        /// <summary>
        /// The <see cref="FpsColorRecords" /> property's name.
        /// </summary>
        public const string FpsColorRecordsPropertyName = "FpsColorRecords";
        #endregion

        #region FpsBuckets property

        /// <summary>
        /// The <see cref="FpsBuckets" /> property's name.
        /// </summary>
        public const string FpsBucketsPropertyName = "FpsBuckets";
        #endregion

        #region FpsTrail property

        /// <summary>
        /// The <see cref="FpsTrail" /> property's name.
        /// </summary>
        public const string FpsTrailPropertyName = "FpsTrail";

        public const string ToolTipFpsTrailPropertyName = "ToolTipFpsTrail";
        #endregion


        #region TrackedFpsRecord property

        /// <summary>
        /// The <see cref="TrackedFpsRecord" /> property's name.
        /// </summary>
        public const string TrackedFpsRecordPropertyName = "TrackedFpsRecord";

        /// <summary>
        /// Null until the mouse enters a tagged trail line or a CSV load sets the first point.
        /// </summary>
        private FpsRecord trackedFpsRecord;
        #endregion

        #region TrailTrackAnnotationVisible property

        /// <summary>
        /// The <see cref="TrailTrackAnnotationVisible" /> property's name.
        /// </summary>
        public const string TrailTrackAnnotationVisiblePropertyName = "TrailTrackAnnotationVisible";

        private bool trailTrackAnnotationVisible;
        #endregion

        #region Average property

        /// <summary>
        /// The <see cref="Average" /> property's name.
        /// </summary>
        public const string AveragePropertyName = "Average";

        private double average;
        #endregion

        #region Maximum property

        /// <summary>
        /// The <see cref="Maximum" /> property's name.
        /// </summary>
        public const string MaximumPropertyName = "Maximum";

        private double maximum;
        #endregion

        #region Minimum property

        /// <summary>
        /// The <see cref="Minimum" /> property's name.
        /// </summary>
        public const string MinimumPropertyName = "Minimum";

        private double minimum;
        #endregion

        #region MeterRed property

        /// <summary>
        /// The <see cref="MeterRed" /> property's name.
        /// </summary>
        public const string MeterRedPropertyName = "MeterRed";
        #endregion

        #region MeterGreen property

        /// <summary>
        /// The <see cref="MeterGreen" /> property's name.
        /// </summary>
        public const string MeterGreenPropertyName = "MeterGreen";
        #endregion

        #region PercentageGreen property

        /// <summary>
        /// The <see cref="PercentageGreen" /> property's name.
        /// </summary>
        public const string PercentageGreenPropertyName = "PercentageGreen";

        private double percentageGreen;
        #endregion

        #region PercentageOrange property

        /// <summary>
        /// The <see cref="PercentageOrange" /> property's name.
        /// </summary>
        public const string PercentageOrangePropertyName = "PercentageOrange";

        private double percentageOrange;
        #endregion

        #region PercentageRed property

        /// <summary>
        /// The <see cref="PercentageRed" /> property's name.
        /// </summary>
        public const string PercentageRedPropertyName = "PercentageRed";

        private double percentageRed;
        #endregion

        #region Fps80 property

        /// <summary>
        /// The <see cref="Fps80" /> property's name.
        /// </summary>
        public const string Fps80PropertyName = "Fps80";

        private double fps80;
        #endregion

        #region MeterMax property

        /// <summary>
        /// The <see cref="MeterMax" /> property's name.
        /// </summary>
        public const string MeterMaxPropertyName = "MeterMax";
        #endregion

        #region FpsChartMax property

        /// <summary>
        /// The <see cref="FpsChartMax" /> property's name.
        /// </summary>
        public const string FpsChartMaxPropertyName = "FpsChartMax";

        /// <summary>
        /// Stays 0 until the first point, a target change or a series toggle computes it.
        /// </summary>
        private double fpsChartMax;
        #endregion

        #region MeterValue property

        /// <summary>
        /// The <see cref="MeterValue" /> property's name.
        /// </summary>
        public const string MeterValuePropertyName = "MeterValue";
        #endregion

        #region Target property

        /// <summary>
        /// The <see cref="Target" /> property's name.
        /// </summary>
        public const string TargetPropertyName = "Target";
        #endregion

        #region ShowFpsBands property

        /// <summary>
        /// The <see cref="ShowFpsBands" /> property's name.
        /// </summary>
        public const string ShowFpsBandsPropertyName = "ShowFpsBands";
        #endregion

        #region ShowFpsSeries property

        /// <summary>
        /// The <see cref="ShowFpsSeries" /> property's name.
        /// </summary>
        public const string ShowFpsSeriesPropertyName = "ShowFpsSeries";
        #endregion

        #region ShowCpuLoadSeries property

        /// <summary>
        /// The <see cref="ShowCpuLoadSeries" /> property's name.
        /// </summary>
        public const string ShowCpuLoadSeriesPropertyName = "ShowCpuLoadSeries";

        /// <summary>
        /// The CPU, VAS, GPU and GPU-memory series start hidden, while the FPS series starts
        /// visible through its initializer.
        /// </summary>
        private bool showCpuLoadSeries;
        #endregion

        #region ShowVasSeries property

        /// <summary>
        /// The <see cref="ShowVasSeries" /> property's name.
        /// </summary>
        public const string ShowVasSeriesPropertyName = "ShowVasSeries";

        private bool showVasSeries;
        #endregion

        #region ShowGpuLoadSeries property

        /// <summary>
        /// The <see cref="ShowGpuLoadSeries" /> property's name.
        /// </summary>
        public const string ShowGpuLoadSeriesPropertyName = "ShowGpuLoadSeries";

        private bool showGpuLoadSeries;
        #endregion

        #region ShowGpuMemorySeries property

        /// <summary>
        /// The <see cref="ShowGpuMemorySeries" /> property's name.
        /// </summary>
        public const string ShowGpuMemorySeriesPropertyName = "ShowGpuMemorySeries";

        private bool showGpuMemorySeries;
        #endregion

        #region IsEmpty property

        /// <summary>
        /// The <see cref="IsEmpty" /> property's name.
        /// </summary>
        public const string IsEmptyPropertyName = "IsEmpty";
        #endregion

        #region Fps property

        /// <summary>
        /// The <see cref="Fps" /> property's name.
        /// </summary>
        public const string FpsPropertyName = "Fps";

        private double fps;
        #endregion

        #endregion

        #region Fields and properties

        /// <summary>
        /// Each command is created on first access of its property and reused afterwards, so its
        /// can-execute lambda is built only once.
        /// </summary>
        private RelayCommand startCommand;
        private RelayCommand stopCommand;
        private RelayCommand resetCommand;
        private RelayCommand saveCommand;
        private RelayCommand toPngCommand;
        private RelayCommand toKmlCommand;
        private RelayCommand toExcelCommand;
        private RelayCommand toPdfCommand;
        private RelayCommand toWordCommand;
        private RelayCommand copyFpsToClipboardCommand;
        private RelayCommand printFpsCommand;
        private RelayCommand loadCommand;
        private RelayCommand addAnnotationCommand;
        private RelayCommand deleteSelectionCommand;
        private RelayCommand zoomFpsCommand;
        private RelayCommand moveFlightToHereCommand;
        private RelayCommand moveAircraftToHereCommand;
        private RelayCommand showFpsWindowCommand;
        /// <summary>
        /// Re-entrancy guard for FpsTimerTick. It is set before the awaited process update and
        /// cleared after the record is fully processed.
        /// </summary>
        private bool updatingFpsRecord;

        #endregion
    }
}
