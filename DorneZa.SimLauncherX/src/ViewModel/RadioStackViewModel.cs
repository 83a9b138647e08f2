using System;
using System.Device.Location;
using System.Linq;
using System.Threading.Tasks;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;

using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;

using NLog;

namespace DorneZa.SimLauncherX.ViewModel
{
    /// <summary>
    /// View model for the radio and autopilot panel. It either follows the simulator through a
    /// polled snapshot or drives the stored flight aircraft itself, depending on
    /// RadioStackControlsFlight.
    /// </summary>
    public class RadioStackViewModel : ViewModelBase
    {
        #region Fields and services
        /// <summary>
        /// Shared by every instance of the panel. Failed sends to the simulator are logged at Error
        /// level, while failed data copies and failed beacon lookups are only logged at Trace
        /// level.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Link to the simulator. Its Status decides IsConnected, and its TuneRadioAsync and
        /// TransmitEventAsync calls carry every outgoing change in simulator mode. The status
        /// checks in this class treat a null service as disconnected.
        /// </summary>
        private ISimConnectService simConnectService;
        /// <summary>
        /// Read only by SetHsi, which takes the current flight's aircraft from this service rather
        /// than using flightAircraft.
        /// </summary>
        private IFlightService flightService;
        /// <summary>
        /// Read only by SetHsi, which takes the current flight plan from it for GPS guidance and
        /// writes the active leg back into that plan.
        /// </summary>
        private IFlightPlanService flightPlanService;

        /// <summary>
        /// Aircraft of the last non-null flight received through FlightChangedMessage, cleared
        /// again by RecreatingDatabaseMessage. Flight-mode setters and commands write into it,
        /// SetFlightData reads from it, and both beacon lookups return null while it is null, in
        /// either mode.
        /// </summary>
        private Aircraft flightAircraft;

        /// <summary>
        /// Cached simulator snapshot filled by UserAircraftDataChangedMessage and copied into the
        /// properties on each timer tick.
        /// </summary>
        private GeoLocation xLocation;
        /// <summary>
        /// Like the other x fields, written by the UserAircraftDataChangedMessage handler and
        /// copied into the matching property on the next tick, so a value the user changes is
        /// overwritten at that tick unless the simulator has already taken it.
        /// </summary>
        private double xCom1;
        private double xCom1Standby;
        private double xCom2;
        private double xCom2Standby;
        private double xNav1;
        private double xNav1Standby;
        private double xNav2;
        private double xNav2Standby;
        private double xAdf1;
        private double xAdf1Standby;
        private double xAdf2;
        private double xAdf2Standby;
        /// <summary>
        /// The DME cache starts at 0 rather than null, so selecting a DME with the DME commands
        /// before the first snapshot shows a distance and speed of 0 in simulator mode.
        /// </summary>
        private double? xDmeDistance1 = 0;
        private double? xDmeSpeed1 = 0;
        private double? xDmeDistance2 = 0;
        private double? xDmeSpeed2 = 0;
        /// <summary>
        /// Stays 0 until a snapshot arrives. The tick treats any value other than 1 as NAV2, so a
        /// tick before the first snapshot selects the NAV2 DME.
        /// </summary>
        private int xSelectedDme;
        /// <summary>
        /// Defaults to 0, which the tick formats as "0000" and splits into the four digits 0, 0, 0,
        /// 0.
        /// </summary>
        private int xTransponderCode;
        /// <summary>
        /// Every availability flag starts true, so the panel shows all radios, the autopilot and
        /// the flight director until a snapshot reports the real aircraft type.
        /// </summary>
        private bool xAudioAvailable = true;
        private bool xCom1Available = true;
        private bool xCom1StandbyAvailable = true;
        private bool xCom2Available = true;
        private bool xCom2StandbyAvailable = true;
        private bool xNav1Available = true;
        private bool xNav1StandbyAvailable = true;
        private bool xNav2Available = true;
        private bool xNav2StandbyAvailable = true;
        private bool xAdf1Available = true;
        private bool xAdf2Available = true;
        private bool xDmeAvailable = true;
        private bool xDmeSwitchAvailable = true;
        private bool xTransponderAvailable = true;
        private bool xAutoPilotAvailable = true;
        private bool xFlightDirectorAvailable = true;
        /// <summary>
        /// A single marker state from the simulator; the tick turns it into the three separate lamp
        /// properties, at most one of which is lit.
        /// </summary>
        private MarkerBeaconStates xMarkerBeaconStatus;
        /// <summary>
        /// Starts true like audioCom1, so a tick before the first snapshot leaves COM1 transmit
        /// selected instead of flipping it off.
        /// </summary>
        private bool xAudioCom1 = true;
        private bool xAudioCom2;
        private bool xAudioBoth;
        private bool xAudioNav1;
        private bool xAudioNav2;
        private bool xAudioDme;
        private bool xAudioAdf1;
        private bool xAudioAdf2;
        private bool xAudioMarker;
        /// <summary>
        /// The raw avionics switch as reported, kept apart from circuitAvionicsOn because the
        /// ignore option can override what the panel shows; IgnoreAvionicsSwitch reads this value
        /// back when the option is cleared in simulator mode.
        /// </summary>
        private bool xCircuitAvionicsOn;
        private bool xApMasterOn;
        private bool xApFdOn;
        private bool xApYdOn;
        private bool xApHdgOn;
        private bool xApNavOn;
        private bool xApAprOn;
        private bool xApRevOn;
        private bool xApAltOn;
        /// <summary>
        /// Heading and course values are cached exactly as reported; the HeadingBug, Nav1Obs and
        /// Nav2Obs setters wrap them into 0..359 when the tick assigns them.
        /// </summary>
        private int xHeadingBug;
        private int xNav1Obs;
        private int xNav2Obs;
        private int xApAltitude;
        private int xApVerticalSpeed;

        /// <summary>
        /// Raised while values are copied into the properties, so the setters do not send them back
        /// out.
        /// </summary>
        private bool settingData;
        /// <summary>
        /// Raised while a change is being sent to the simulator; timer ticks are skipped meanwhile.
        /// </summary>
        private bool sendingData;
        /// <summary>
        /// Raised by the connection status handler while it updates IsConnected and starts or stops
        /// the timer, so a tick that runs in between is skipped instead of copying data under a
        /// half-updated connection state.
        /// </summary>
        private bool settingSimConnectStatus;
        /// <summary>
        /// Makes unchanged NAV and ADF frequencies search for beacons again after the position
        /// moves.
        /// </summary>
        private bool flightLocationChanged;

        /// <summary>
        /// Polling interval for copying the cached simulator snapshot into the panel.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer radioTimer = new System.Windows.Threading.DispatcherTimer { Interval = new TimeSpan(0, 0, 3) };
        #endregion

        #region Properties
        /// <summary>
        /// Each property has a name constant so that RaisePropertyChanging and RaisePropertyChanged
        /// use exactly the string the view binds to; renaming a property without its constant
        /// breaks that binding.
        /// </summary>
        public const string IsConnectedPropertyName = "IsConnected";
        private bool isConnected;
        /// <summary>
        /// Gates every outgoing simulator event and tune in this class. It is set from the
        /// simulator status in simulator mode, and SetFlightData sets it to true in flight mode
        /// whatever the simulator is doing.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return isConnected;
            }
            set
            {
                // Equal values return early, so the assignment at the end of every tick raises no
                // change events while the connection state stays the same.
                if (isConnected == value)
                {
                    return;
                }

                RaisePropertyChanging(IsConnectedPropertyName);
                isConnected = value;
                RaisePropertyChanged(IsConnectedPropertyName);
            }
        }

        public const string OuterMarkerPropertyName = "OuterMarker";
        private bool outerMarker;
        /// <summary>
        /// The three marker lamps have no equality check, so every tick raises change events for
        /// all of them even when the marker state is unchanged.
        /// </summary>
        public bool OuterMarker
        {
            get
            {
                return outerMarker;
            }

            set
            {
                RaisePropertyChanging(OuterMarkerPropertyName);
                outerMarker = value;
                RaisePropertyChanged(OuterMarkerPropertyName);
            }
        }

        public const string MiddleMarkerPropertyName = "MiddleMarker";
        private bool middleMarker;
        public bool MiddleMarker
        {
            get
            {
                return middleMarker;
            }

            set
            {
                RaisePropertyChanging(MiddleMarkerPropertyName);
                middleMarker = value;
                RaisePropertyChanged(MiddleMarkerPropertyName);
            }
        }

        public const string InnterMarkerPropertyName = "InnterMarker";
        private bool innerMarker;
        public bool InnterMarker
        {
            get
            {
                return innerMarker;
            }

            set
            {
                RaisePropertyChanging(InnterMarkerPropertyName);
                innerMarker = value;
                RaisePropertyChanged(InnterMarkerPropertyName);
            }
        }

        public const string AudioCom1PropertyName = "AudioCom1";
        private bool audioCom1 = true;
        /// <summary>
        /// COM1 transmit starts selected before any source reports. The audio commands keep
        /// AudioCom1 and AudioCom2 opposite, while a tick or SetFlightData copies both exactly as
        /// the source reports them, whatever their combination.
        /// </summary>
        public bool AudioCom1
        {
            get
            {
                return audioCom1;
            }

            set
            {
                RaisePropertyChanging(AudioCom1PropertyName);
                audioCom1 = value;
                RaisePropertyChanged(AudioCom1PropertyName);
            }
        }

        public const string AudioCom2PropertyName = "AudioCom2";
        private bool audioCom2;
        public bool AudioCom2
        {
            get
            {
                return audioCom2;
            }

            set
            {
                RaisePropertyChanging(AudioCom2PropertyName);
                audioCom2 = value;
                RaisePropertyChanged(AudioCom2PropertyName);
            }
        }

        public const string AudioBothPropertyName = "AudioBoth";
        private bool audioBoth;
        /// <summary>
        /// The receive-both flag is toggled alone by AudioBothCommand and does not touch the
        /// transmit selection held in AudioCom1 and AudioCom2.
        /// </summary>
        public bool AudioBoth
        {
            get
            {
                return audioBoth;
            }

            set
            {
                RaisePropertyChanging(AudioBothPropertyName);
                audioBoth = value;
                RaisePropertyChanged(AudioBothPropertyName);
            }
        }

        public const string AudioNav1PropertyName = "AudioNav1";
        private bool audioNav1;
        public bool AudioNav1
        {
            get
            {
                return audioNav1;
            }

            set
            {
                RaisePropertyChanging(AudioNav1PropertyName);
                audioNav1 = value;
                RaisePropertyChanged(AudioNav1PropertyName);
            }
        }

        public const string AudioNav2PropertyName = "AudioNav2";
        private bool audioNav2;
        public bool AudioNav2
        {
            get
            {
                return audioNav2;
            }

            set
            {
                RaisePropertyChanging(AudioNav2PropertyName);
                audioNav2 = value;
                RaisePropertyChanged(AudioNav2PropertyName);
            }
        }

        public const string AudioDmePropertyName = "AudioDme";
        private bool audioDme;
        public bool AudioDme
        {
            get
            {
                return audioDme;
            }

            set
            {
                RaisePropertyChanging(AudioDmePropertyName);
                audioDme = value;
                RaisePropertyChanged(AudioDmePropertyName);
            }
        }

        public const string AudioAdf1PropertyName = "AudioAdf1";
        private bool audioAdf1;
        public bool AudioAdf1
        {
            get
            {
                return audioAdf1;
            }

            set
            {
                RaisePropertyChanging(AudioAdf1PropertyName);
                audioAdf1 = value;
                RaisePropertyChanged(AudioAdf1PropertyName);
            }
        }

        public const string AudioAdf2PropertyName = "AudioAdf2";
        private bool audioAdf2;
        public bool AudioAdf2
        {
            get
            {
                return audioAdf2;
            }

            set
            {
                RaisePropertyChanging(AudioAdf2PropertyName);
                audioAdf2 = value;
                RaisePropertyChanged(AudioAdf2PropertyName);
            }
        }

        public const string AudioMarkerPropertyName = "AudioMarker";
        private bool audioMarker;
        public bool AudioMarker
        {
            get
            {
                return audioMarker;
            }

            set
            {
                RaisePropertyChanging(AudioMarkerPropertyName);
                audioMarker = value;
                RaisePropertyChanged(AudioMarkerPropertyName);
            }
        }

        public const string Com1PropertyName = "Com1";
        private double com1;
        public double Com1
        {
            get
            {
                return com1;
            }

            set
            {
                // COM values are kept to three decimals. For example, 118.0249 becomes 118.025, so
                // 25 kHz steps compare equal.
                var v = Math.Round(value, 3);
                if (com1 == v)
                {
                    return;
                }

                RaisePropertyChanging(Com1PropertyName);
                com1 = v;
                // Values pushed in by the timer or by SetFlightData are not sent back; only user
                // or message changes reach the simulator or the flight.
                if (!settingData)
                {
                    // Not awaited: the setter returns before the tune completes. Any error from
                    // the simulator is logged inside SetRadioFrequencyAsync and never reaches the
                    // binding that set this property.
                    SetRadioFrequencyAsync(RadioType.Com1, com1);
                }

                // In flight mode the aircraft field has already been written when this event
                // fires, because SetRadioFrequencyAsync reaches no await for COM radios.
                RaisePropertyChanged(Com1PropertyName);
            }
        }

        public const string Com1StandbyPropertyName = "Com1Standby";
        private double com1Standby;
        public double Com1Standby
        {
            get
            {
                return com1Standby;
            }

            set
            {
                // Same three-decimal rounding and the same rule about not echoing copied values as
                // Com1, for the COM1 standby frequency.
                var v = Math.Round(value, 3);
                if (com1Standby == v)
                {
                    return;
                }

                RaisePropertyChanging(Com1StandbyPropertyName);
                com1Standby = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Com1Standby, com1Standby);
                }

                RaisePropertyChanged(Com1StandbyPropertyName);
            }
        }

        public const string Com2PropertyName = "Com2";
        private double com2;
        public double Com2
        {
            get
            {
                return com2;
            }

            set
            {
                // Same handling as Com1 for the second COM radio: rounding to three decimals,
                // early return on an equal value, and a send only for user or message changes.
                var v = Math.Round(value, 3);
                if (com2 == v)
                {
                    return;
                }

                RaisePropertyChanging(Com2PropertyName);
                com2 = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Com2, com2);
                }

                RaisePropertyChanged(Com2PropertyName);
            }
        }

        public const string Com2StandbyPropertyName = "Com2Standby";
        private double com2Standby;
        public double Com2Standby
        {
            get
            {
                return com2Standby;
            }

            set
            {
                // Standby COM2 value, rounded and sent like the other COM frequencies; standby
                // frequencies never start a beacon search.
                var v = Math.Round(value, 3);
                if (com2Standby == v)
                {
                    return;
                }

                RaisePropertyChanging(Com2StandbyPropertyName);
                com2Standby = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Com2Standby, com2Standby);
                }

                RaisePropertyChanged(Com2StandbyPropertyName);
            }
        }

        public const string Nav1PropertyName = "Nav1";
        private double nav1;
        public double Nav1
        {
            get
            {
                return nav1;
            }

            set
            {
                // NAV values are kept to two decimals, matching the two-decimal frequency match
                // used in the VOR/ILS lookup.
                var v = Math.Round(value, 2);
                // An unchanged frequency is processed again after a position change, so the
                // nearest matching station is searched again from the new spot.
                if (nav1 == v && !flightLocationChanged)
                {
                    return;
                }

                // SetVorAsync is started and not awaited, so the lookup may finish after this
                // setter returns and after later frequency changes; the frequency is set first so
                // that the lookup can tell.
                RaisePropertyChanging(Nav1PropertyName);

                // Find NAV1
                nav1 = v;
                // In flight mode SetVorAsync measures from the stored aircraft position, in
                // simulator mode from xLocation. During SetFlightData or a tick this is the only
                // lookup started, since the send below is skipped while settingData is raised.
                SetVorAsync(v, 1);
                if (!settingData)
                {
                    // For a user change in flight mode, SetRadioFrequencyAsync stores the
                    // frequency in the aircraft and starts a second lookup for it; the frequency
                    // check in SetVorAsync lets either result through only while it still matches
                    // nav1.
                    SetRadioFrequencyAsync(RadioType.Nav1, nav1);
                }

                RaisePropertyChanged(Nav1PropertyName);
            }
        }

        /// <summary>
        /// Toggled only by Nav1FrqObsCommand in this class; it changes what the view shows and
        /// sends nothing to the simulator or the flight.
        /// </summary>
        public const string Nav1ObsVisiblePropertyName = "Nav1ObsVisible";
        private bool nav1ObsVisible;
        public bool Nav1ObsVisible
        {
            get
            {
                return nav1ObsVisible;
            }

            set
            {
                if (nav1ObsVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(Nav1ObsVisiblePropertyName);
                nav1ObsVisible = value;
                RaisePropertyChanged(Nav1ObsVisiblePropertyName);
            }
        }

        public const string Nav1StandbyPropertyName = "Nav1Standby";
        private double nav1Standby;
        public double Nav1Standby
        {
            get
            {
                return nav1Standby;
            }

            set
            {
                // Standby NAV values are rounded like the active ones but start no beacon search,
                // and they return on an equal value even after a position change, because only the
                // active frequency has a station.
                var v = Math.Round(value, 2);
                if (nav1Standby == v)
                {
                    return;
                }

                RaisePropertyChanging(Nav1StandbyPropertyName);
                nav1Standby = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Nav1Standby, nav1Standby);
                }

                RaisePropertyChanged(Nav1StandbyPropertyName);
            }
        }

        public const string Nav2PropertyName = "Nav2";
        private double nav2;
        public double Nav2
        {
            get
            {
                return nav2;
            }

            set
            {
                // Mirrors Nav1 for the second NAV radio; the station found goes to Vor2 and the
                // tune is sent with RadioType.Nav2.
                var v = Math.Round(value, 2);
                if (nav2 == v && !flightLocationChanged)
                {
                    return;
                }

                RaisePropertyChanging(Nav2PropertyName);

                // Find NAV2
                nav2 = v;
                SetVorAsync(v, 2);
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Nav2, nav2);
                }

                RaisePropertyChanged(Nav2PropertyName);
            }
        }

        public const string Nav2ObsVisiblePropertyName = "Nav2ObsVisible";
        private bool nav2ObsVisible;
        public bool Nav2ObsVisible
        {
            get
            {
                return nav2ObsVisible;
            }

            set
            {
                if (nav2ObsVisible == value)
                {
                    return;
                }

                RaisePropertyChanging(Nav2ObsVisiblePropertyName);
                nav2ObsVisible = value;
                RaisePropertyChanged(Nav2ObsVisiblePropertyName);
            }
        }

        public const string Nav2StandbyPropertyName = "Nav2Standby";
        private double nav2Standby;
        public double Nav2Standby
        {
            get
            {
                return nav2Standby;
            }

            set
            {
                var v = Math.Round(value, 2);
                if (nav2Standby == v)
                {
                    return;
                }

                RaisePropertyChanging(Nav2StandbyPropertyName);
                nav2Standby = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Nav2Standby, nav2Standby);
                }

                RaisePropertyChanged(Nav2StandbyPropertyName);
            }
        }

        public const string Adf1PropertyName = "Adf1";
        private double adf1;
        public double Adf1
        {
            get
            {
                return adf1;
            }

            set
            {
                // ADF values are kept to one decimal, matching the one-decimal comparison in the
                // NDB lookup.
                var v = Math.Round(value, 1);
                // As with NAV, a position change lets an unchanged ADF frequency through, so the
                // nearest NDB on that frequency is searched again from the new spot.
                if (adf1 == v && !flightLocationChanged)
                {
                    return;
                }

                RaisePropertyChanging(Adf1PropertyName);

                // Find ADF1
                adf1 = v;
                // Started without waiting; the result reaches Ndb1 only if adf1 still holds this
                // frequency when the lookup finishes, so a quick second retune wins over a slow
                // first lookup.
                SetNdbAsync(v, 1);

                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Adf1, adf1);
                }

                RaisePropertyChanged(Adf1PropertyName);
            }
        }

        public const string Adf1StandbyPropertyName = "Adf1Standby";
        private double adf1Standby;
        public double Adf1Standby
        {
            get
            {
                return adf1Standby;
            }

            set
            {
                // Standby ADF values round to one decimal like the active ones, but they start no
                // NDB search.
                var v = Math.Round(value, 1);
                if (adf1Standby == v)
                {
                    return;
                }

                RaisePropertyChanging(Adf1StandbyPropertyName);
                adf1Standby = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Adf1Standby, adf1Standby);
                }

                RaisePropertyChanged(Adf1StandbyPropertyName);
            }
        }

        public const string Adf2PropertyName = "Adf2";
        private double adf2;
        public double Adf2
        {
            get
            {
                return adf2;
            }

            set
            {
                // Mirrors Adf1 for the second ADF radio, with its beacon going to Ndb2.
                var v = Math.Round(value, 1);
                if (adf2 == v && !flightLocationChanged)
                {
                    return;
                }

                RaisePropertyChanging(Adf2PropertyName);

                adf2 = v;
                SetNdbAsync(v, 2);

                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Adf2, adf2);
                }

                RaisePropertyChanged(Adf2PropertyName);
            }
        }

        public const string Adf2StandbyPropertyName = "Adf2Standby";
        private double adf2Standby;
        public double Adf2Standby
        {
            get
            {
                return adf2Standby;
            }

            set
            {
                var v = Math.Round(value, 1);
                if (adf2Standby == v)
                {
                    return;
                }

                RaisePropertyChanging(Adf2StandbyPropertyName);
                adf2Standby = v;
                if (!settingData)
                {
                    SetRadioFrequencyAsync(RadioType.Adf2Standby, adf2Standby);
                }

                RaisePropertyChanged(Adf2StandbyPropertyName);
            }
        }

        public const string DmeDistancePropertyName = "DmeDistance";
        private double? dmeDistance;
        /// <summary>
        /// Nullable on purpose: null blanks the readout, while 0 shows a value. The tick, the Vor1
        /// and Vor2 setters and the DME commands all write it, and without an equality check each
        /// write raises change events.
        /// </summary>
        public double? DmeDistance
        {
            get
            {
                return dmeDistance;
            }

            set
            {
                RaisePropertyChanging(DmeDistancePropertyName);
                dmeDistance = value;
                RaisePropertyChanged(DmeDistancePropertyName);
            }
        }

        public const string DmeSpeedPropertyName = "DmeSpeed";
        private double? dmeSpeed;
        public double? DmeSpeed
        {
            get
            {
                return dmeSpeed;
            }

            set
            {
                RaisePropertyChanging(DmeSpeedPropertyName);
                dmeSpeed = value;
                RaisePropertyChanged(DmeSpeedPropertyName);
            }
        }

        public const string DmeNav1PropertyName = "DmeNav1";
        private bool dmeNav1 = true;
        /// <summary>
        /// True when the DME follows NAV1. There is no equality check, so every assignment from a
        /// user path sends or stores the selection again, even when it is unchanged.
        /// </summary>
        public bool DmeNav1
        {
            get
            {
                return dmeNav1;
            }

            set
            {
                RaisePropertyChanging(DmeNav1PropertyName);
                dmeNav1 = value;
                if (!settingData)
                {
                    if (radioStackControlsFlight)
                    {
                        // Stored as 1 or 2, the same coding the tick reads back from the
                        // simulator, where anything other than 1 means NAV2.
                        flightAircraft.Systems.SelectedDme = dmeNav1 ? 1 : 2;
                    }
                    else
                    {
                        // Sent with data 0; a failure is logged by TransmitEventAsync and the
                        // panel keeps the new selection until the next tick.
                        TransmitEventAsync(dmeNav1 ? EVENTS.DME1_TOGGLE : EVENTS.DME2_TOGGLE, 0);
                    }
                }

                RaisePropertyChanged(DmeNav1PropertyName);
            }
        }

        public const string TransponderCode1PropertyName = "TransponderCode1";
        private int transponderCode1 = 1;
        /// <summary>
        /// One digit of the transponder code. The defaults 1, 2, 0 and 0 give a code of 1200 before
        /// any source reports. Each digit change sends or stores the whole four-digit code again.
        /// </summary>
        public int TransponderCode1
        {
            get
            {
                return transponderCode1;
            }

            set
            {
                RaisePropertyChanging(TransponderCode1PropertyName);
                transponderCode1 = value;
                if (!settingData)
                {
                    // Not awaited. The code is rebuilt from all four digit fields when the call
                    // starts, so the digit just stored above is already included.
                    SetTransponderCodeAsync();
                }

                RaisePropertyChanged(TransponderCode1PropertyName);
            }
        }

        public const string TransponderCode2PropertyName = "TransponderCode2";
        private int transponderCode2 = 2;
        public int TransponderCode2
        {
            get
            {
                return transponderCode2;
            }

            set
            {
                RaisePropertyChanging(TransponderCode2PropertyName);
                transponderCode2 = value;
                if (!settingData)
                {
                    SetTransponderCodeAsync();
                }

                RaisePropertyChanged(TransponderCode2PropertyName);
            }
        }

        public const string TransponderCode3PropertyName = "TransponderCode3";
        private int transponderCode3;
        public int TransponderCode3
        {
            get
            {
                return transponderCode3;
            }

            set
            {
                RaisePropertyChanging(TransponderCode3PropertyName);
                transponderCode3 = value;
                if (!settingData)
                {
                    SetTransponderCodeAsync();
                }

                RaisePropertyChanged(TransponderCode3PropertyName);
            }
        }

        public const string TransponderCode4PropertyName = "TransponderCode4";
        private int transponderCode4;
        public int TransponderCode4
        {
            get
            {
                return transponderCode4;
            }

            set
            {
                RaisePropertyChanging(TransponderCode4PropertyName);
                transponderCode4 = value;
                if (!settingData)
                {
                    SetTransponderCodeAsync();
                }

                RaisePropertyChanged(TransponderCode4PropertyName);
            }
        }

        public const string AudioAvailablePropertyName = "AudioAvailable";
        private bool audioAvailable = true;
        /// <summary>
        /// Availability flags come from the aircraft type in both modes and have no equality check,
        /// so each tick raises change events for every one of them.
        /// </summary>
        public bool AudioAvailable
        {
            get
            {
                return audioAvailable;
            }

            set
            {
                RaisePropertyChanging(AudioAvailablePropertyName);
                audioAvailable = value;
                RaisePropertyChanged(AudioAvailablePropertyName);
            }
        }

        public const string Com1AvailablePropertyName = "Com1Available";
        private bool com1Available = true;
        public bool Com1Available
        {
            get
            {
                return com1Available;
            }

            set
            {
                RaisePropertyChanging(Com1AvailablePropertyName);
                com1Available = value;
                RaisePropertyChanged(Com1AvailablePropertyName);
            }
        }

        public const string Com1StandbyAvailablePropertyName = "Com1StandbyAvailable";
        private bool com1StandbyAvailable = true;
        public bool Com1StandbyAvailable
        {
            get
            {
                return com1StandbyAvailable;
            }

            set
            {
                RaisePropertyChanging(Com1StandbyAvailablePropertyName);
                com1StandbyAvailable = value;
                RaisePropertyChanged(Com1StandbyAvailablePropertyName);
            }
        }

        public const string Com2AvailablePropertyName = "Com2Available";
        private bool com2Available = true;
        public bool Com2Available
        {
            get
            {
                return com2Available;
            }

            set
            {
                RaisePropertyChanging(Com2AvailablePropertyName);
                com2Available = value;
                RaisePropertyChanged(Com2AvailablePropertyName);
            }
        }

        public const string Com2StandbyAvailablePropertyName = "Com2StandbyAvailable";
        private bool com2StandbyAvailable = true;
        public bool Com2StandbyAvailable
        {
            get
            {
                return com2StandbyAvailable;
            }

            set
            {
                RaisePropertyChanging(Com2StandbyAvailablePropertyName);
                com2StandbyAvailable = value;
                RaisePropertyChanged(Com2StandbyAvailablePropertyName);
            }
        }

        public const string Nav1AvailablePropertyName = "Nav1Available";
        private bool nav1Available = true;
        public bool Nav1Available
        {
            get
            {
                return nav1Available;
            }

            set
            {
                RaisePropertyChanging(Nav1AvailablePropertyName);
                nav1Available = value;
                RaisePropertyChanged(Nav1AvailablePropertyName);
            }
        }

        public const string Nav1StandbyAvailablePropertyName = "Nav1StandbyAvailable";
        private bool nav1StandbyAvailable = true;
        public bool Nav1StandbyAvailable
        {
            get
            {
                return nav1StandbyAvailable;
            }

            set
            {
                RaisePropertyChanging(Nav1StandbyAvailablePropertyName);
                nav1StandbyAvailable = value;
                RaisePropertyChanged(Nav1StandbyAvailablePropertyName);
            }
        }

        public const string Nav2AvailablePropertyName = "Nav2Available";
        private bool nav2Available = true;
        public bool Nav2Available
        {
            get
            {
                return nav2Available;
            }

            set
            {
                RaisePropertyChanging(Nav2AvailablePropertyName);
                nav2Available = value;
                RaisePropertyChanged(Nav2AvailablePropertyName);
            }
        }

        public const string Nav2StandbyAvailablePropertyName = "Nav2StandbyAvailable";
        private bool nav2StandbyAvailable = true;
        public bool Nav2StandbyAvailable
        {
            get
            {
                return nav2StandbyAvailable;
            }

            set
            {
                RaisePropertyChanging(Nav2StandbyAvailablePropertyName);
                nav2StandbyAvailable = value;
                RaisePropertyChanged(Nav2StandbyAvailablePropertyName);
            }
        }

        public const string Adf1AvailablePropertyName = "Adf1Available";
        private bool adf1Available = true;
        public bool Adf1Available
        {
            get
            {
                return adf1Available;
            }

            set
            {
                RaisePropertyChanging(Adf1AvailablePropertyName);
                adf1Available = value;
                RaisePropertyChanged(Adf1AvailablePropertyName);
            }
        }

        public const string Adf2AvailablePropertyName = "Adf2Available";
        private bool adf2Available = true;
        public bool Adf2Available
        {
            get
            {
                return adf2Available;
            }

            set
            {
                RaisePropertyChanging(Adf2AvailablePropertyName);
                adf2Available = value;
                RaisePropertyChanged(Adf2AvailablePropertyName);
            }
        }

        public const string DmeAvailablePropertyName = "DmeAvailable";
        private bool dmeAvailable = true;
        public bool DmeAvailable
        {
            get
            {
                return dmeAvailable;
            }

            set
            {
                RaisePropertyChanging(DmeAvailablePropertyName);
                dmeAvailable = value;
                RaisePropertyChanged(DmeAvailablePropertyName);
            }
        }

        public const string DmeSwitchAvailablePropertyName = "DmeSwitchAvailable";
        private bool dmeSwitchAvailable = true;
        public bool DmeSwitchAvailable
        {
            get
            {
                return dmeSwitchAvailable;
            }

            set
            {
                RaisePropertyChanging(DmeSwitchAvailablePropertyName);
                dmeSwitchAvailable = value;
                RaisePropertyChanged(DmeSwitchAvailablePropertyName);
            }
        }

        public const string TransponderAvailablePropertyName = "TransponderAvailable";
        private bool transponderAvailable = true;
        public bool TransponderAvailable
        {
            get
            {
                return transponderAvailable;
            }

            set
            {
                RaisePropertyChanging(TransponderAvailablePropertyName);
                transponderAvailable = value;
                RaisePropertyChanged(TransponderAvailablePropertyName);
            }
        }

        public const string AutoPilotAvailablePropertyName = "AutoPilotAvailable";
        private bool autoPilotAvailable = true;
        public bool AutoPilotAvailable
        {
            get
            {
                return autoPilotAvailable;
            }

            set
            {
                RaisePropertyChanging(AutoPilotAvailablePropertyName);
                autoPilotAvailable = value;
                RaisePropertyChanged(AutoPilotAvailablePropertyName);
            }
        }

        public const string FlightDirectorAvailablePropertyName = "FlightDirectorAvailable";
        private bool flightDirectorAvailable = true;
        /// <summary>
        /// Unlike the other availability flags, this one returns early on an unchanged value and
        /// raises no events then.
        /// </summary>
        public bool FlightDirectorAvailable
        {
            get
            {
                return flightDirectorAvailable;
            }

            set
            {
                if (flightDirectorAvailable == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightDirectorAvailablePropertyName);
                flightDirectorAvailable = value;
                RaisePropertyChanged(FlightDirectorAvailablePropertyName);
            }
        }

        public const string Adf1TimerPropertyName = "Adf1Timer";
        private TimeSpan adf1Timer = new TimeSpan(0, 0, 0);
        public TimeSpan Adf1Timer
        {
            get
            {
                return adf1Timer;
            }

            set
            {
                RaisePropertyChanging(Adf1TimerPropertyName);
                adf1Timer = value;
                RaisePropertyChanged(Adf1TimerPropertyName);
            }
        }

        public const string Adf2TimerPropertyName = "Adf2Timer";
        private TimeSpan adf2Timer = new TimeSpan(0, 0, 0);
        public TimeSpan Adf2Timer
        {
            get
            {
                return adf2Timer;
            }

            set
            {
                RaisePropertyChanging(Adf2TimerPropertyName);
                adf2Timer = value;
                RaisePropertyChanged(Adf2TimerPropertyName);
            }
        }

        public const string Adf1TimerVisiblePropertyName = "Adf1TimerVisible";
        private bool adf1TimerVisible;
        /// <summary>
        /// Toggled only by Adf1FrqEtCommand here; it shows or hides the ADF1 timer and sends
        /// nothing.
        /// </summary>
        public bool Adf1TimerVisible
        {
            get
            {
                return adf1TimerVisible;
            }

            set
            {
                RaisePropertyChanging(Adf1TimerVisiblePropertyName);
                adf1TimerVisible = value;
                RaisePropertyChanged(Adf1TimerVisiblePropertyName);
            }
        }

        public const string Adf2TimerVisiblePropertyName = "Adf2TimerVisible";
        private bool adf2TimerVisible;
        public bool Adf2TimerVisible
        {
            get
            {
                return adf2TimerVisible;
            }

            set
            {
                RaisePropertyChanging(Adf2TimerVisiblePropertyName);
                adf2TimerVisible = value;
                RaisePropertyChanged(Adf2TimerVisiblePropertyName);
            }
        }

        public const string Adf1TimerCountUpPropertyName = "Adf1TimerCountUp";
        private string adf1TimerCountUp = "UP";
        public string Adf1TimerCountUp
        {
            get
            {
                return adf1TimerCountUp;
            }

            set
            {
                RaisePropertyChanging(Adf1TimerCountUpPropertyName);
                adf1TimerCountUp = value;
                RaisePropertyChanged(Adf1TimerCountUpPropertyName);
            }
        }

        public const string Adf2TimerCountUpPropertyName = "Adf2TimerCountUp";
        private string adf2TimerCountUp = "UP";
        public string Adf2TimerCountUp
        {
            get
            {
                return adf2TimerCountUp;
            }

            set
            {
                RaisePropertyChanging(Adf2TimerCountUpPropertyName);
                adf2TimerCountUp = value;
                RaisePropertyChanged(Adf2TimerCountUpPropertyName);
            }
        }

        /// <summary>
        /// Stays false until the first assignment, so the first value always goes through and
        /// raises change events even when it equals the default false.
        /// </summary>
        private bool circuitAvionicsOnSet;
        public const string CircuitAvionicsOnPropertyName = "CircuitAvionicsOn";
        private bool circuitAvionicsOn;
        public bool CircuitAvionicsOn
        {
            get
            {
                return circuitAvionicsOn;
            }

            set
            {
                // With the avionics switch ignored, the circuit always counts as on, whatever the
                // aircraft reports.
                var avionicsOn = value || ignoreAvionicsSwitch;
                // Example: once the first value has been applied, a tick reporting avionics off
                // while the ignore option is set still computes true, returns here and clears no
                // beacons.
                if (circuitAvionicsOn == avionicsOn && circuitAvionicsOnSet)
                {
                    return;
                }

                if (!circuitAvionicsOnSet)
                {
                    circuitAvionicsOnSet = true;
                }

                RaisePropertyChanging(CircuitAvionicsOnPropertyName);
                circuitAvionicsOn = avionicsOn;

                // Turning avionics off drops all beacons. Each of those setters announces null
                // stations to the other views.
                if (!circuitAvionicsOn)
                {
                    // The chained assignment sets Vor2 first and then Vor1 to the same null. In
                    // flight mode the Vor1 setter also blanks a NAV1 DME readout and refreshes the
                    // HSI.
                    Vor1 = Vor2 = null;
                    Ndb1 = Ndb2 = null;
                }
                else
                {
                    // Beacons are searched again for the current frequencies, which the NAV and
                    // ADF frequency setters skip while they stay unchanged.
                    SetNavAidsAsync();
                }

                RaisePropertyChanged(CircuitAvionicsOnPropertyName);
            }
        }

        public const string IgnoreAvionicsSwitchPropertyName = "IgnoreAvionicsSwitch";
        private bool ignoreAvionicsSwitch;
        public bool IgnoreAvionicsSwitch
        {
            get
            {
                return ignoreAvionicsSwitch;
            }

            set
            {
                if (ignoreAvionicsSwitch == value)
                {
                    return;
                }

                RaisePropertyChanging(IgnoreAvionicsSwitchPropertyName);
                ignoreAvionicsSwitch = value;
                // When the ignore option is cleared, the real switch state comes back from
                // whichever source currently drives the panel.
                if ((!ignoreAvionicsSwitch))
                {
                    if (radioStackControlsFlight)
                    {
                        CircuitAvionicsOn = flightAircraft.Systems.CircuitAvionicsOn;
                    }
                    else
                    {
                        CircuitAvionicsOn = xCircuitAvionicsOn;
                    }
                }
                else
                {
                    // Setting the option forces the circuit on, which clears nothing and starts a
                    // new beacon search for all four current frequencies.
                    CircuitAvionicsOn = true;
                }

                // The choice is saved to user settings at once. The constructor reads it back on
                // start.
                Properties.Settings.Default.RadioStackIgnoreAvionicsSwitch = ignoreAvionicsSwitch;
                // Save writes all user settings of the application, not only this one.
                Properties.Settings.Default.Save();
                RaisePropertyChanged(IgnoreAvionicsSwitchPropertyName);
            }
        }

        /// <summary>
        /// Looks up all four beacons one after another for the current frequencies.
        /// </summary>
        private async Task SetNavAidsAsync()
        {
            // Each call reads its frequency field when it is reached, and the awaits keep the
            // calls in order, so a frequency change during the run affects only the lookups not
            // yet begun.
            await SetVorAsync(nav1, 1);
            await SetVorAsync(nav2, 2);
            await SetNdbAsync(adf1, 1);
            await SetNdbAsync(adf2, 2);
        }

        public const string ApMasterOnPropertyName = "ApMasterOn";
        private bool apMasterOn;
        /// <summary>
        /// Autopilot mode flags have no equality check and no send of their own; the commands below
        /// do the sending, while ticks and SetFlightData only copy state into them.
        /// </summary>
        public bool ApMasterOn
        {
            get
            {
                return apMasterOn;
            }

            set
            {
                RaisePropertyChanging(ApMasterOnPropertyName);
                apMasterOn = value;
                RaisePropertyChanged(ApMasterOnPropertyName);
            }
        }

        public const string ApFdOnPropertyName = "ApFdOn";
        private bool apFdOn;
        public bool ApFdOn
        {
            get
            {
                return apFdOn;
            }

            set
            {
                RaisePropertyChanging(ApFdOnPropertyName);
                apFdOn = value;
                RaisePropertyChanged(ApFdOnPropertyName);
            }
        }

        public const string ApYdOnPropertyName = "ApYdOn";
        private bool apYdOn;
        public bool ApYdOn
        {
            get
            {
                return apYdOn;
            }

            set
            {
                RaisePropertyChanging(ApYdOnPropertyName);
                apYdOn = value;
                RaisePropertyChanged(ApYdOnPropertyName);
            }
        }

        public const string ApHdgOnPropertyName = "ApHdgOn";
        private bool apHdgOn;
        public bool ApHdgOn
        {
            get
            {
                return apHdgOn;
            }

            set
            {
                RaisePropertyChanging(ApHdgOnPropertyName);
                apHdgOn = value;
                RaisePropertyChanged(ApHdgOnPropertyName);
            }
        }

        public const string ApNavOnPropertyName = "ApNavOn";
        private bool apNavOn;
        public bool ApNavOn
        {
            get
            {
                return apNavOn;
            }

            set
            {
                RaisePropertyChanging(ApNavOnPropertyName);
                apNavOn = value;
                RaisePropertyChanged(ApNavOnPropertyName);
            }
        }

        public const string ApAprOnPropertyName = "ApAprOn";
        private bool apAprOn;
        public bool ApAprOn
        {
            get
            {
                return apAprOn;
            }

            set
            {
                RaisePropertyChanging(ApAprOnPropertyName);
                apAprOn = value;
                RaisePropertyChanged(ApAprOnPropertyName);
            }
        }

        public const string ApRevOnPropertyName = "ApRevOn";
        private bool apRevOn;
        public bool ApRevOn
        {
            get
            {
                return apRevOn;
            }

            set
            {
                RaisePropertyChanging(ApRevOnPropertyName);
                apRevOn = value;
                RaisePropertyChanged(ApRevOnPropertyName);
            }
        }

        public const string ApAltOnPropertyName = "ApAltOn";
        private bool apAltOn;
        public bool ApAltOn
        {
            get
            {
                return apAltOn;
            }

            set
            {
                RaisePropertyChanging(ApAltOnPropertyName);
                apAltOn = value;
                RaisePropertyChanged(ApAltOnPropertyName);
            }
        }

        public const string HeadingBugPropertyName = "HeadingBug";
        private int headingBug;
        public int HeadingBug
        {
            get
            {
                return headingBug;
            }

            set
            {
                // Wraps the heading into 0..359 for inputs of -360 or more. For example, -10 gives
                // 350 and 370 gives 10.
                var v = (value + 360) % 360;
                // The comparison happens after wrapping, so entering 360 when the bug is at 0
                // counts as no change and sends nothing.
                if (headingBug == v)
                {
                    return;
                }

                RaisePropertyChanging(HeadingBugPropertyName);
                headingBug = v;
                // Assignments from a tick or SetFlightData stop here, so the simulator never
                // receives its own heading back and the stored flight is not rewritten by its own
                // load.
                if (!settingData)
                {
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            // Only sent while connected; otherwise the bug moves on the panel
                            // alone and the next poll restores the simulator value.
                            TransmitEventAsync(Model.Common.EVENTS.HEADING_BUG_SET, headingBug);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.HeadingValue = headingBug;
                            // The message tells the other views that the stored flight changed;
                            // this panel ignores its own copy of the message.
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }
                    }
                }

                RaisePropertyChanged(HeadingBugPropertyName);
            }
        }

        public const string Nav1ObsPropertyName = "Nav1Obs";
        private int nav1Obs;
        public int Nav1Obs
        {
            get
            {
                return nav1Obs;
            }

            set
            {
                // Same 0..359 wrap as the heading bug.
                var v = (value + 360) % 360;
                // The guard reads the Nav1Obs property, which returns nav1Obs, so it behaves like
                // the field checks in the other setters.
                if (Nav1Obs == v)
                {
                    return;
                }

                RaisePropertyChanging(Nav1ObsPropertyName);
                nav1Obs = v;
                if (!settingData)
                {
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            // VOR1_SET carries the wrapped course, for example 0 after the user
                            // enters 360.
                            TransmitEventAsync(Model.Common.EVENTS.VOR1_SET, nav1Obs);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Systems.Nav1Obs = nav1Obs;
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }

                        // When the panel drives the flight, a new NAV1 course changes the course
                        // needle at once.
                        SetHsi();
                    }

                    // Other views receive the beacon only while NAV1 exists and avionics are on;
                    // otherwise they get null with the course.
                    Messenger.Default.Send(new NavChangedMessage(this, 1, (nav1Available && circuitAvionicsOn ? vor1 : null), nav1Obs));
                }

                RaisePropertyChanged(Nav1ObsPropertyName);
            }
        }

        public const string Nav2ObsPropertyName = "Nav2Obs";
        private int nav2Obs;
        public int Nav2Obs
        {
            get
            {
                return nav2Obs;
            }

            set
            {
                var v = (value + 360) % 360;
                if (nav2Obs == v)
                {
                    return;
                }

                RaisePropertyChanging(Nav2ObsPropertyName);
                nav2Obs = v;
                if (!settingData)
                {
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            TransmitEventAsync(Model.Common.EVENTS.VOR2_SET, nav2Obs);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            // In flight mode NAV2 only stores its course. SetHsi reads only the
                            // NAV1 station and course, so a NAV2 course change does not call it
                            // and sends no flight-changed message.
                            flightAircraft.Systems.Nav2Obs = nav2Obs;
                        }
                    }

                    // Same rule as NAV1, for the second NAV radio.
                    Messenger.Default.Send(new NavChangedMessage(this, 2, (nav2Available && circuitAvionicsOn ? vor2 : null), nav2Obs));
                }

                RaisePropertyChanged(Nav2ObsPropertyName);
            }
        }

        /// <summary>
        /// Holds either a Vor or an Ils found for the NAV1 frequency; SetHsi tells the two apart by
        /// type to choose the course and needle scaling.
        /// </summary>
        private INavLocation vor1;
        public const string Vor1PropertyName = "Vor1";
        public INavLocation Vor1
        {
            get
            {
                return vor1;
            }

            // Announces the new station and, when the panel drives the flight, works out the DME
            // distance from the stored position and refreshes the HSI.
            set
            {
                RaisePropertyChanging(Vor1PropertyName);
                vor1 = value;
                Messenger.Default.Send(new NavChangedMessage(this, 1, (nav1Available && circuitAvionicsOn ? vor1 : null), nav1Obs));

                if (radioStackControlsFlight)
                {
                    // Any of these conditions blanks a NAV1 DME readout: no station, no NAV1 radio
                    // in the aircraft type, avionics off, or no stored aircraft to measure from.
                    if ((vor1 == null) || (!nav1Available) || (!circuitAvionicsOn) || (flightAircraft == null))
                    {
                        // The shown DME is cleared only if it follows NAV1, so losing NAV1 leaves
                        // a NAV2 readout untouched.
                        if (dmeNav1)
                        {
                            DmeDistance = null;
                            DmeSpeed = null;
                        }
                    }
                    else
                    {
                        // GetDistanceTo returns metres; dividing by 1852 gives nautical miles. For
                        // example, 9260 m is 5 NM.
                        flightAircraft.Systems.DmeDistance1 = vor1.Location.GetDistanceTo(flightAircraft.FlightData.DateTimeLocation.Location) / Constants.NMILE_TO_METER;

                        if (dmeNav1)
                        {
                            // Only the distance is refreshed; DmeSpeed keeps its current value,
                            // since flight mode has no speed source.
                            DmeDistance = flightAircraft.Systems.DmeDistance1;
                        }
                    }

                    // Runs for every NAV1 station change in flight mode, including the clearing
                    // case, so in VOR mode the HSI shows invalid needles as soon as the station
                    // goes away.
                    SetHsi();
                }

                RaisePropertyChanged(Vor1PropertyName);
            }
        }

        private INavLocation vor2;
        public const string Vor2PropertyName = "Vor2";
        public INavLocation Vor2
        {
            get
            {
                return vor2;
            }

            set
            {
                RaisePropertyChanging(Vor2PropertyName);
                vor2 = value;
                Messenger.Default.Send(new NavChangedMessage(this, 2, (nav2Available && circuitAvionicsOn ? vor2 : null), nav2Obs));

                // Unlike Vor1, no SetHsi call follows, because the HSI reads only the NAV1
                // station.
                if (radioStackControlsFlight)
                {
                    if ((vor2 == null) || (!nav2Available) || (!circuitAvionicsOn) || (flightAircraft == null))
                    {
                        // The mirror case: the display is cleared only when the DME follows NAV2.
                        if (!dmeNav1)
                        {
                            DmeDistance = null;
                            DmeSpeed = null;
                        }
                    }
                    else
                    {
                        // Stored in the aircraft even while the DME follows NAV1, so
                        // DmeNav2Command can show this distance later without a new lookup.
                        flightAircraft.Systems.DmeDistance2 = vor2.Location.GetDistanceTo(flightAircraft.FlightData.DateTimeLocation.Location) / Constants.NMILE_TO_METER;

                        if (!dmeNav1)
                        {
                            DmeDistance = flightAircraft.Systems.DmeDistance2;
                        }
                    }
                }

                RaisePropertyChanged(Vor2PropertyName);
            }
        }

        /// <summary>
        /// Current NDB for ADF1, or null when no station on that frequency was found within range
        /// or avionics were switched off.
        /// </summary>
        private Ndb ndb1;
        public const string Ndb1PropertyName = "Ndb1";
        /// <summary>
        /// No equality check: every lookup result, even the same NDB found again after a position
        /// change, is announced to the other views.
        /// </summary>
        public Ndb Ndb1
        {
            get
            {
                return ndb1;
            }

            set
            {
                RaisePropertyChanging(Ndb1PropertyName);
                ndb1 = value;
                // IDs 3 and 4 mark ADF1 and ADF2 in the message; NDBs carry no course, so 0 is
                // sent.
                Messenger.Default.Send(new NavChangedMessage(this, 3, (adf1Available && circuitAvionicsOn ? ndb1 : null), 0));
                RaisePropertyChanged(Ndb1PropertyName);
            }
        }

        private Ndb ndb2;
        public const string Ndb2PropertyName = "Ndb2";
        public Ndb Ndb2
        {
            get
            {
                return ndb2;
            }

            set
            {
                RaisePropertyChanging(Ndb2PropertyName);
                ndb2 = value;
                Messenger.Default.Send(new NavChangedMessage(this, 4, (adf2Available && circuitAvionicsOn ? ndb2 : null), 0));
                RaisePropertyChanged(Ndb2PropertyName);
            }
        }

        public const string ApAltitudePropertyName = "ApAltitude";
        private int apAltitude;
        public int ApAltitude
        {
            get
            {
                return apAltitude;
            }

            set
            {
                RaisePropertyChanging(ApAltitudePropertyName);
                apAltitude = value;
                if (!settingData)
                {
                    if (!radioStackControlsFlight)
                    {
                        // Exceptions thrown before the first await are caught here; errors from
                        // the send itself are not observed.
                        try
                        {
                            TransmitEventAsync(EVENTS.AP_ALT_VAR_SET_ENGLISH, apAltitude);
                        }
                        catch (Exception)
                        {

                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            // Only the stored autopilot value changes here; unlike HeadingBug, no
                            // FlightDataChangedMessage is sent.
                            flightAircraft.Autopilot.AltitudeValue = apAltitude;
                        }
                    }
                }

                RaisePropertyChanged(ApAltitudePropertyName);
            }
        }

        public const string ApVerticalSpeedPropertyName = "ApVerticalSpeed";
        private int apVerticalSpeed;
        public int ApVerticalSpeed
        {
            get
            {
                return apVerticalSpeed;
            }

            set
            {
                RaisePropertyChanging(ApVerticalSpeedPropertyName);
                apVerticalSpeed = value;
                if (!settingData)
                {
                    if (!radioStackControlsFlight)
                    {
                        try
                        {
                            // A negative rate is cast to uint inside TransmitEventAsync; in the
                            // default unchecked context -500 becomes 4294966796, which keeps the
                            // same 32-bit pattern.
                            TransmitEventAsync(EVENTS.AP_VS_VAR_SET_ENGLISH, apVerticalSpeed);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {

                            flightAircraft.Autopilot.VerticalSpeedValue = apVerticalSpeed;
                        }
                    }
                }

                RaisePropertyChanged(ApVerticalSpeedPropertyName);
            }
        }

        /// <summary>
        /// False by default, so a new panel follows the simulator until this property is set to
        /// true.
        /// </summary>
        private bool radioStackControlsFlight;
        public const string RadioStackControlsFlightPropertyName = "RadioStackControlsFlight";
        public bool RadioStackControlsFlight
        {
            get
            {
                return radioStackControlsFlight;
            }

            // Switches who owns the radio state. When the panel stops driving the flight, the
            // beacons are cleared and simulator polling resumes if connected. When it takes over,
            // polling stops and the panel loads the stored flight.
            set
            {
                // There is no equality check: assigning the current value again repeats the whole
                // switch, including the beacon clearing or the reload through SetFlightData.
                RaisePropertyChanging(RadioStackControlsFlightPropertyName);
                radioStackControlsFlight = value;
                if (!radioStackControlsFlight)
                {
                    // The clearing happens after radioStackControlsFlight is already false, so the
                    // Vor1 and Vor2 setters skip their DME and HSI work and only announce null
                    // stations.
                    Vor1 = Vor2 = null;
                    Ndb1 = Ndb2 = null;

                    try
                    {
                        // Only a Green status counts as connected here, which is stricter than the
                        // status handler and the poll.
                        IsConnected = (simConnectService != null && simConnectService.Status == SimConnectStatuses.Green);
                        if (isConnected && !radioTimer.IsEnabled)
                        {
                            radioTimer.Start();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    if (radioTimer.IsEnabled)
                    {
                        radioTimer.Stop();
                    }

                    // SetFlightData returns at once when no aircraft is stored, leaving the last
                    // simulator values on the panel while the timer stays stopped.
                    SetFlightData();
                }

                // Tells the other views which side owns the radio state.
                Messenger.Default.Send(new RadioStackControlsFlightMessage(this, radioStackControlsFlight));

                RaisePropertyChanged(RadioStackControlsFlightPropertyName);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// When the panel drives the flight, the matching audio flag on the aircraft is set to
        /// true; it is never cleared there, even when the button turns the selection off. When
        /// following the simulator, the toggle event is sent with data 1.
        /// </summary>
        private async Task SetAudioAsync(EVENTS e)
        {
            if (radioStackControlsFlight)
            {
                if (flightAircraft != null)
                {
                    // Event types outside these cases fall through the switch and change nothing
                    // on the aircraft.
                    switch (e)
                    {
                        case EVENTS.COM1_TRANSMIT_SELECT:
                            flightAircraft.Systems.Com1Transmit = true;
                            return;

                        case EVENTS.COM2_TRANSMIT_SELECT:
                            flightAircraft.Systems.Com2Transmit = true;
                            return;

                        case EVENTS.COM_RECEIVE_ALL_TOGGLE:
                            flightAircraft.Systems.ComReceivBoth = true;
                            return;

                        case EVENTS.RADIO_VOR1_IDENT_TOGGLE:
                            flightAircraft.Systems.Nav1Listen = true;
                            return;

                        case EVENTS.RADIO_VOR2_IDENT_TOGGLE:
                            flightAircraft.Systems.Nav2Listen = true;
                            return;

                        case EVENTS.RADIO_DME1_IDENT_TOGGLE:
                            flightAircraft.Systems.DmeListen = true;
                            return;

                        case EVENTS.RADIO_ADF_IDENT_TOGGLE:
                            flightAircraft.Systems.Adf1Listen = true;
                            return;

                        case EVENTS.RADIO_ADF2_IDENT_TOGGLE:
                            flightAircraft.Systems.Adf2Listen = true;
                            return;

                        case EVENTS.MARKER_SOUND_TOGGLE:
                            flightAircraft.Systems.MarkerListen = true;
                            return;
                    }
                }
            }
            else
            {
                if (isConnected)
                {
                    // Every audio event is sent with the same data value 1; nothing is sent while
                    // disconnected, so only the panel flag changes then.
                    await TransmitEventAsync(e, 1);
                }
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioCom1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioCom1Command
        {
            get
            {
                // Created once on first access and then reused. The async lambda is passed as an
                // Action, so it runs as async void and the caller does not wait for the send.
                return audioCom1Command ?? (audioCom1Command = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    // Ignored during a data copy, so a binding echo during a refresh does not send
                    // a toggle.
                    if (settingData)
                    {
                        return;
                    }

                    // COM1 and COM2 transmit are kept mutually exclusive: turning one on turns the
                    // other off.
                    AudioCom1 = !audioCom1;
                    AudioCom2 = !audioCom1;

                    // Example: with COM1 selected, a click sets AudioCom1 false and AudioCom2
                    // true, then sends COM2_TRANSMIT_SELECT, so the event always names the radio
                    // that is now selected.
                    await SetAudioAsync(audioCom1 ? EVENTS.COM1_TRANSMIT_SELECT : EVENTS.COM2_TRANSMIT_SELECT);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioCom2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioCom2Command
        {
            get
            {
                return audioCom2Command ?? (audioCom2Command = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Mirror of AudioCom1Command: with COM2 off, a click turns COM2 on and COM1
                    // off, then sends COM2_TRANSMIT_SELECT.
                    AudioCom2 = !audioCom2;
                    AudioCom1 = !audioCom2;

                    await SetAudioAsync(audioCom2 ? EVENTS.COM2_TRANSMIT_SELECT : EVENTS.COM1_TRANSMIT_SELECT);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioBothCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioBothCommand
        {
            get
            {
                return audioBothCommand ?? (audioBothCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // The panel flag flips before the send and is never compared with the
                    // simulator's, so the two can differ until the next tick copies the reported
                    // state back.
                    AudioBoth = !audioBoth;

                    await SetAudioAsync(EVENTS.COM_RECEIVE_ALL_TOGGLE);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioNav1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioNav1Command
        {
            get
            {
                return audioNav1Command ?? (audioNav1Command = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Same toggle-then-send pattern as the other audio commands, for the NAV1
                    // ident audio.
                    AudioNav1 = !audioNav1;

                    await SetAudioAsync(EVENTS.RADIO_VOR1_IDENT_TOGGLE);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioNav2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioNav2Command
        {
            get
            {
                return audioNav2Command ?? (audioNav2Command = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Same pattern for the NAV2 ident audio.
                    AudioNav2 = !audioNav2;

                    await SetAudioAsync(EVENTS.RADIO_VOR2_IDENT_TOGGLE);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioDmeCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioDmeCommand
        {
            get
            {
                return audioDmeCommand ?? (audioDmeCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Same pattern for the DME ident audio, sent as the DME1 ident event whichever
                    // NAV radio the DME follows.
                    AudioDme = !audioDme;

                    await SetAudioAsync(EVENTS.RADIO_DME1_IDENT_TOGGLE);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioAdf1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioAdf1Command
        {
            get
            {
                return audioAdf1Command ?? (audioAdf1Command = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Same pattern for the ADF1 ident audio.
                    AudioAdf1 = !audioAdf1;

                    await SetAudioAsync(EVENTS.RADIO_ADF_IDENT_TOGGLE);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioAdf2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioAdf2Command
        {
            get
            {
                return audioAdf2Command ?? (audioAdf2Command = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Same pattern for the ADF2 ident audio.
                    AudioAdf2 = !audioAdf2;

                    await SetAudioAsync(EVENTS.RADIO_ADF2_IDENT_TOGGLE);
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand audioMarkerCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand AudioMarkerCommand
        {
            get
            {
                return audioMarkerCommand ?? (audioMarkerCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Same pattern for the marker beacon audio.
                    AudioMarker = !audioMarker;

                    await SetAudioAsync(EVENTS.MARKER_SOUND_TOGGLE);
                }));
            }
        }

        /// <summary>
        /// Routes a radio change either into the stored flight aircraft or to the simulator. When
        /// driving the flight, the NAV and ADF active radios also start a new beacon search.
        /// </summary>
        private async Task SetRadioFrequencyAsync(RadioType radioType, double frequency)
        {
            if (radioStackControlsFlight)
            {
                if (flightAircraft != null)
                {
                    // Each case returns, so exactly one aircraft field is written; radio types not
                    // listed, such as the transponder, write nothing here.
                    switch (radioType)
                    {
                        case RadioType.Com1:
                            flightAircraft.Systems.Com1 = frequency;
                            return;

                        case RadioType.Com1Standby:
                            flightAircraft.Systems.Com1Standby = frequency;
                            return;

                        case RadioType.Com2:
                            flightAircraft.Systems.Com2 = frequency;
                            return;

                        case RadioType.Com2Standby:
                            flightAircraft.Systems.Com2Standby = frequency;
                            return;

                        case RadioType.Nav1:
                            flightAircraft.Systems.Nav1 = frequency;
                            // Awaited here, so the Nav1 field is written before the lookup starts;
                            // the setter that called this method still does not wait for it.
                            await SetVorAsync(frequency, 1);
                            return;

                        case RadioType.Nav1Standby:
                            flightAircraft.Systems.Nav1Standby = frequency;
                            return;

                        case RadioType.Nav2:
                            flightAircraft.Systems.Nav2 = frequency;
                            await SetVorAsync(frequency, 2);
                            return;

                        case RadioType.Nav2Standby:
                            flightAircraft.Systems.Nav2Standby = frequency;
                            return;

                        case RadioType.Vor1:
                            // RadioType.Vor1 carries a course, which Convert.ToInt32 rounds to the
                            // nearest whole degree, for example 89.6 to 90.
                            flightAircraft.Systems.Nav1Obs = Convert.ToInt32(frequency);
                            return;

                        case RadioType.Vor2:
                            flightAircraft.Systems.Nav2Obs = Convert.ToInt32(frequency);
                            return;

                        case RadioType.Adf1:
                            flightAircraft.Systems.Adf1 = frequency;
                            await SetNdbAsync(frequency, 1);
                            return;

                        case RadioType.Adf1Standby:
                            flightAircraft.Systems.Adf1Standby = frequency;
                            return;

                        case RadioType.Adf2:
                            flightAircraft.Systems.Adf2 = frequency;
                            await SetNdbAsync(frequency, 2);
                            return;

                        case RadioType.Adf2Standby:
                            flightAircraft.Systems.Adf2Standby = frequency;
                            return;
                    }
                }
            }
            else
            {
                // Nothing is sent to the simulator while avionics are off, so the panel can show a
                // value the simulator never received.
                if ((isConnected) && (circuitAvionicsOn))
                {
                    // sendingData makes the timer skip ticks until the send completes.
                    sendingData = true;
                    try
                    {
                        // Awaited, so sendingData stays raised until the simulator call finishes
                        // or throws, and no tick can copy an older value over the new one
                        // meanwhile.
                        await simConnectService.TuneRadioAsync(radioType, frequency, false);
                        // Start on a running DispatcherTimer begins the interval again, so the next
                        // poll comes a full 3 seconds after the send.
                        if (radioTimer.IsEnabled)
                        {
                            radioTimer.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failure is logged and swallowed; the panel keeps the new value until
                        // a tick brings back the simulator's own.
                        logger.Error("Sending event to simulator failed: " + ex);
                    }
                    finally
                    {
                        sendingData = false;
                    }
                }
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand swapCom1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand SwapCom1Command
        {
            get
            {
                return swapCom1Command ?? (swapCom1Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // The active value is saved first because assigning Com1 overwrites it; each
                    // assignment sends its own tune.
                    var v = com1;
                    Com1 = com1Standby;
                    // If the active and standby values are equal, both setters return early and
                    // nothing is sent.
                    Com1Standby = v;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand swapCom2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand SwapCom2Command
        {
            get
            {
                return swapCom2Command ?? (swapCom2Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    var v = com2;
                    Com2 = com2Standby;
                    Com2Standby = v;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand swapNav1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand SwapNav1Command
        {
            get
            {
                return swapNav1Command ?? (swapNav1Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    // Swapping NAV also starts a new station search through the Nav1 setter.
                    var v = nav1;
                    Nav1 = nav1Standby;
                    // The standby side receives the old active frequency but starts no lookup,
                    // since standby frequencies have no station.
                    Nav1Standby = v;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand swapNav2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand SwapNav2Command
        {
            get
            {
                return swapNav2Command ?? (swapNav2Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    var v = nav2;
                    Nav2 = nav2Standby;
                    Nav2Standby = v;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand swapAdf1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand SwapAdf1Command
        {
            get
            {
                return swapAdf1Command ?? (swapAdf1Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    var v = adf1;
                    Adf1 = adf1Standby;
                    // As with NAV, only the new active ADF value starts an NDB search.
                    Adf1Standby = v;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand swapAdf2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand SwapAdf2Command
        {
            get
            {
                return swapAdf2Command ?? (swapAdf2Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (settingData)
                    {
                        return;
                    }

                    var v = adf2;
                    Adf2 = adf2Standby;
                    // Same swap for ADF2; both assignments go through the setters, so rounding and
                    // the send to the current source apply.
                    Adf2Standby = v;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand nav1FrqObsCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand Nav1FrqObsCommand
        {
            get
            {
                return nav1FrqObsCommand ?? (nav1FrqObsCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // Has no settingData check and sends nothing; it only flips whether the NAV1
                    // course is shown.
                    Nav1ObsVisible = !nav1ObsVisible;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand nav2FrqObsCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand Nav2FrqObsCommand
        {
            get
            {
                return nav2FrqObsCommand ?? (nav2FrqObsCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // Same view-only toggle for the NAV2 course.
                    Nav2ObsVisible = !nav2ObsVisible;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand adf1FrqEtCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand Adf1FrqEtCommand
        {
            get
            {
                return adf1FrqEtCommand ?? (adf1FrqEtCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    Adf1TimerVisible = !adf1TimerVisible;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand adf2FrqEtCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand Adf2FrqEtCommand
        {
            get
            {
                return adf2FrqEtCommand ?? (adf2FrqEtCommand = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // Same view-only toggle for the ADF2 timer.
                    Adf2TimerVisible = !adf2TimerVisible;
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand dmeNav1Command;
        public GalaSoft.MvvmLight.Command.RelayCommand DmeNav1Command
        {
            get
            {
                return dmeNav1Command ?? (dmeNav1Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // The DME display is switched here at once, instead of waiting for the next
                    // poll or beacon change.
                    DmeNav1 = true;

                    if (!radioStackControlsFlight)
                    {
                        // The cached values are shown even when vor1 is null; the next tick
                        // applies its own rule and blanks them when no station is found.
                        DmeDistance = xDmeDistance1;
                        DmeSpeed = xDmeSpeed1;
                    }
                    else
                    {
                        // When the panel drives the flight there is no ground-speed source, so
                        // speed stays blank.
                        DmeSpeed = null;
                        if (flightAircraft != null)
                        {
                            DmeDistance = flightAircraft.Systems.DmeDistance1;
                        }
                        else
                        {
                            DmeDistance = null;
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand dmeNav2Command;
        public GalaSoft.MvvmLight.Command.RelayCommand DmeNav2Command
        {
            get
            {
                return dmeNav2Command ?? (dmeNav2Command = new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // Setting DmeNav1 false sends DME2_TOGGLE in simulator mode or stores 2 in
                    // flight mode.
                    DmeNav1 = false;

                    if (!radioStackControlsFlight)
                    {
                        DmeDistance = xDmeDistance2;
                        DmeSpeed = xDmeSpeed2;
                    }
                    else
                    {
                        DmeSpeed = null;
                        if (flightAircraft != null)
                        {
                            DmeDistance = flightAircraft.Systems.DmeDistance2;
                        }
                        else
                        {
                            DmeDistance = null;
                        }
                    }
                }));
            }
        }

        private async Task SetTransponderCodeAsync()
        {
            // Rebuilds the four-digit code from the single-digit properties. For example, digits
            // 1,2,0,0 give 1200.
            int transponderCode = transponderCode1 * 1000 + transponderCode2 * 100 + transponderCode3 * 10 + transponderCode4;
            if (radioStackControlsFlight)
            {
                if (flightAircraft != null)
                {
                    flightAircraft.Systems.TransponderCode = transponderCode;
                }
            }
            else
            {
                // Unlike the frequency tunes, the transponder code is sent whether or not the
                // avionics are on; only the connection is checked.
                if (isConnected)
                {
                    sendingData = true;
                    try
                    {
                        // The transponder is tuned through the same radio call as the frequencies;
                        // the last flag is true only for this one.
                        await simConnectService.TuneRadioAsync(RadioType.Xpndr, transponderCode, true);
                        if (radioTimer.IsEnabled)
                        {
                            radioTimer.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Sending event to simulator failed: " + ex);
                    }
                    finally
                    {
                        sendingData = false;
                    }
                }
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apMasterCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApMasterCommand
        {
            get
            {
                return apMasterCommand ?? (apMasterCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    // The panel state flips first; in simulator mode the toggle event then has to
                    // match the simulator's own state.
                    ApMasterOn = !apMasterOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            // Sent only while connected; otherwise only the panel flag changes and
                            // the next tick restores the simulator's state.
                            await TransmitEventAsync(Model.Common.EVENTS.AP_MASTER, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.MasterSwitch = apMasterOn;

                            // Turning the master off when the panel drives the flight also drops
                            // all lateral and vertical modes.
                            if (!apMasterOn)
                            {
                                // These setters change only the panel flags; the aircraft's
                                // heading, NAV, approach, back-course and altitude lock fields
                                // keep their stored values.
                                ApHdgOn = false;
                                ApNavOn = false;
                                ApAprOn = false;
                                ApRevOn = false;
                                ApAltOn = false;
                            }
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apFdCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApFdCommand
        {
            get
            {
                return apFdCommand ?? (apFdCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    // The flight director lives in Systems rather than Autopilot, both here and
                    // when SetFlightData loads it.
                    ApFdOn = !apFdOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            await TransmitEventAsync(Model.Common.EVENTS.TOGGLE_FLIGHT_DIRECTOR, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Systems.FlightDirector = apFdOn;
                            // One of three places that announce a flight change to other views,
                            // together with the HeadingBug and Nav1Obs setters.
                            Messenger.Default.Send(new FlightDataChangedMessage(this));
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apYdCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApYdCommand
        {
            get
            {
                return apYdCommand ?? (apYdCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    // In simulator mode YAW_DAMPER_TOGGLE is sent with data 1; in flight mode the
                    // new flag is stored in the autopilot without a message.
                    ApYdOn = !apYdOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            await TransmitEventAsync(Model.Common.EVENTS.YAW_DAMPER_TOGGLE, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.YawDamper = apYdOn;
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apHdgCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApHdgCommand
        {
            get
            {
                return apHdgCommand ?? (apHdgCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    ApHdgOn = !apHdgOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            // Example: with heading hold off, a click shows it on and sends
                            // AP_HDG_HOLD; if the simulator does not switch, the next tick turns
                            // the panel flag back off.
                            await TransmitEventAsync(Model.Common.EVENTS.AP_HDG_HOLD, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.HeadingLock = apHdgOn;
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apNavCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApNavCommand
        {
            get
            {
                return apNavCommand ?? (apNavCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    ApNavOn = !apNavOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            await TransmitEventAsync(Model.Common.EVENTS.AP_NAV1_HOLD, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.Nav1Lock = apNavOn;

                            // NAV and approach modes exclude each other; NAV also drops
                            // back-course.
                            if (apNavOn)
                            {
                                // Set through the properties, so only the panel flags change; the
                                // aircraft's approach and back-course fields stay as they were
                                // stored.
                                ApAprOn = false;
                                ApRevOn = false;
                            }
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apAprCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApAprCommand
        {
            get
            {
                return apAprCommand ?? (apAprCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    ApAprOn = !apAprOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            await TransmitEventAsync(Model.Common.EVENTS.AP_APR_HOLD, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.ApproachHold = apAprOn;
                            // Approach on cancels NAV on the panel; turning approach off leaves
                            // NAV as it was.
                            if (apAprOn)
                            {
                                ApNavOn = false;
                            }
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apRevCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApRevCommand
        {
            get
            {
                return apRevCommand ?? (apRevCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    ApRevOn = !apRevOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            await TransmitEventAsync(Model.Common.EVENTS.AP_BC_HOLD, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.BackCourseHold = apRevOn;

                            if (apRevOn)
                            {
                                // Back-course implies approach mode and cancels NAV.
                                ApNavOn = false;
                                // Example: from NAV mode, pressing REV leaves REV and APR on and
                                // NAV off on the panel.
                                ApAprOn = true;
                            }
                        }
                    }
                }));
            }
        }

        private GalaSoft.MvvmLight.Command.RelayCommand apAltCommand;
        public GalaSoft.MvvmLight.Command.RelayCommand ApAltCommand
        {
            get
            {
                return apAltCommand ?? (apAltCommand = new GalaSoft.MvvmLight.Command.RelayCommand(async () =>
                {
                    ApAltOn = !apAltOn;
                    if (!radioStackControlsFlight)
                    {
                        if (isConnected)
                        {
                            await TransmitEventAsync(Model.Common.EVENTS.AP_ALT_HOLD, 1);
                        }
                    }
                    else
                    {
                        if (flightAircraft != null)
                        {
                            flightAircraft.Autopilot.AltitudeLock = apAltOn;
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Sends a simulator event while timer ticks are held off, then restarts the polling
        /// interval. simConnectService must be set.
        /// </summary>
        private async Task TransmitEventAsync(EVENTS e, int data)
        {
            sendingData = true;
            try
            {
                // Every event from this panel is sent with an empty string and false as the last
                // two arguments.
                await simConnectService.TransmitEventAsync(e, (uint)data, "", false);
                if (radioTimer.IsEnabled)
                {
                    // Only a running timer is restarted, so a timer stopped in flight mode or
                    // while disconnected stays stopped.
                    radioTimer.Start();
                }
            }
            catch (Exception ex)
            {
                logger.Error("Sending event to simulator failed: " + ex);
            }
            finally
            {
                sendingData = false;
            }
        }
        #endregion

        // RadioStack is NOT leading
        #region RadioStack is NOT leading
        public RadioStackViewModel(ISimConnectService simConnectService, IFlightService flightService, IFlightPlanService flightPlanService) : base()
        {
            this.simConnectService = simConnectService;
            this.flightService = flightService;
            this.flightPlanService = flightPlanService;

            // Simulator polling happens on this 3-second dispatcher tick, so all the property
            // copying runs on the UI thread.
            radioTimer.Tick += SetSimulatorData;

            // Only caches the snapshot; the properties change on the next tick, so panel updates
            // lag by up to 3 seconds and do not happen at all in flight mode, where the timer is
            // stopped.
            Messenger.Default.Register<UserAircraftDataChangedMessage>(this, (message) =>
            {
                // The whole snapshot is dropped unless every part needed below is present, so the
                // cached fields are never partly updated.
                if ((message.Aircraft == null) || (message.Aircraft.FlightData == null) || (message.Aircraft.Systems == null) || (message.Aircraft.Variation == null) || (message.Aircraft.Variation.AircraftType == null) || (message.Aircraft.Autopilot == null))
                {
                    return;
                }

                // The position is read by SetVorAsync and SetNdbAsync in simulator mode; the tick
                // itself does not copy it anywhere.
                xLocation = message.Aircraft.FlightData.DateTimeLocation.Location;
                xCircuitAvionicsOn = message.Aircraft.Systems.CircuitAvionicsOn;
                xCom1 = message.Aircraft.Systems.Com1;
                xCom1Standby = message.Aircraft.Systems.Com1Standby;
                xCom2 = message.Aircraft.Systems.Com2;
                xCom2Standby = message.Aircraft.Systems.Com2Standby;
                xNav1 = message.Aircraft.Systems.Nav1;
                xNav1Standby = message.Aircraft.Systems.Nav1Standby;
                xNav2 = message.Aircraft.Systems.Nav2;
                xNav2Standby = message.Aircraft.Systems.Nav2Standby;
                xAdf1 = message.Aircraft.Systems.Adf1;
                xAdf1Standby = message.Aircraft.Systems.Adf1Standby;
                xAdf2 = message.Aircraft.Systems.Adf2;
                xAdf2Standby = message.Aircraft.Systems.Adf2Standby;
                xDmeDistance1 = message.Aircraft.Systems.DmeDistance1;
                xDmeSpeed1 = message.Aircraft.Systems.DmeSpeed1;
                xDmeDistance2 = message.Aircraft.Systems.DmeDistance2;
                xDmeSpeed2 = message.Aircraft.Systems.DmeSpeed2;
                // Cached as reported; the tick maps it to DmeNav1.
                xSelectedDme = message.Aircraft.Systems.SelectedDme;
                xTransponderCode = message.Aircraft.Systems.TransponderCode;
                // Availability comes from the aircraft type, not from the state of the systems.
                xAudioAvailable = message.Aircraft.Variation.AircraftType.HasAudioPanel;
                xCom1Available = message.Aircraft.Variation.AircraftType.HasCom1;
                xCom1StandbyAvailable = message.Aircraft.Variation.AircraftType.HasCom1Standby;
                xCom2Available = message.Aircraft.Variation.AircraftType.HasCom2;
                xCom2StandbyAvailable = message.Aircraft.Variation.AircraftType.HasCom2Standby;
                xNav1Available = message.Aircraft.Variation.AircraftType.HasNav1;
                xNav1StandbyAvailable = message.Aircraft.Variation.AircraftType.HasNav1Standby;
                xNav2Available = message.Aircraft.Variation.AircraftType.HasNav2;
                xNav2StandbyAvailable = message.Aircraft.Variation.AircraftType.HasNav2Standby;
                xAdf1Available = message.Aircraft.Variation.AircraftType.HasAdf1;
                xAdf2Available = message.Aircraft.Variation.AircraftType.HasAdf2;
                // DME is offered when at least one NAV radio exists; the NAV1/NAV2 switch only
                // when both exist.
                xDmeAvailable = xNav1Available || xNav2Available;
                xDmeSwitchAvailable = xNav1Available && xNav2Available;
                xTransponderAvailable = message.Aircraft.Variation.AircraftType.HasTransponder;
                xAutoPilotAvailable = message.Aircraft.Variation.AircraftType.HasAutoPilot;
                xFlightDirectorAvailable = message.Aircraft.Variation.AircraftType.HasFlightDirector;
                xMarkerBeaconStatus = message.Aircraft.Systems.MarkerBeaconStatus;
                xAudioCom1 = message.Aircraft.Systems.Com1Transmit;
                xAudioCom2 = message.Aircraft.Systems.Com2Transmit;
                xAudioBoth = message.Aircraft.Systems.ComReceivBoth;
                xAudioNav1 = message.Aircraft.Systems.Nav1Listen;
                xAudioNav2 = message.Aircraft.Systems.Nav2Listen;
                xAudioDme = message.Aircraft.Systems.DmeListen;
                xAudioAdf1 = message.Aircraft.Systems.Adf1Listen;
                xAudioAdf2 = message.Aircraft.Systems.Adf2Listen;
                xAudioMarker = message.Aircraft.Systems.MarkerListen;
                xApMasterOn = message.Aircraft.Autopilot.MasterSwitch;
                xApFdOn = message.Aircraft.Systems.FlightDirector;
                xApYdOn = message.Aircraft.Autopilot.YawDamper;
                xApHdgOn = message.Aircraft.Autopilot.HeadingLock;
                xApNavOn = message.Aircraft.Autopilot.Nav1Lock;
                xApAprOn = message.Aircraft.Autopilot.ApproachHold;
                xApRevOn = message.Aircraft.Autopilot.BackCourseHold;
                xApAltOn = message.Aircraft.Autopilot.AltitudeLock;
                // Autopilot values are cached raw; the setters wrap heading and courses when the
                // tick assigns them.
                xHeadingBug = message.Aircraft.Autopilot.HeadingValue;
                xNav1Obs = message.Aircraft.Systems.Nav1Obs;
                xNav2Obs = message.Aircraft.Systems.Nav2Obs;
                xApAltitude = message.Aircraft.Autopilot.AltitudeValue;
                xApVerticalSpeed = message.Aircraft.Autopilot.VerticalSpeedValue;
            });

            Messenger.Default.Register<SimConnectStatusChangedMessage>(this, (message) =>
            {
                // In flight mode the status is ignored, so a simulator going Red does not touch
                // IsConnected or the stopped timer.
                if (!radioStackControlsFlight)
                {
                    settingSimConnectStatus = true;
                    // Here any status but Red counts as connected and starts polling; the poll
                    // itself narrows this by excluding Orange.
                    IsConnected = (this.simConnectService == null ? false : this.simConnectService.Status != SimConnectStatuses.Red);
                    if (isConnected && !radioTimer.IsEnabled)
                    {
                        radioTimer.Start();
                    }
                    else if (!isConnected && radioTimer.IsEnabled)
                    {
                        radioTimer.Stop();
                    }

                    settingSimConnectStatus = false;
                }
            });

            Messenger.Default.Register<FlightChangedMessage>(this, (message) =>
            {
                // A null new flight is ignored and the previous aircraft stays stored.
                if (message.NewFlight != null)
                {
                    // Stored in both modes, because the beacon lookups need a stored aircraft even
                    // while following the simulator.
                    flightAircraft = message.NewFlight.Aircraft;

                    if (radioStackControlsFlight)
                    {
                        SetFlightData();
                    }
                }
            });

            Messenger.Default.Register<AircraftVariationChangedMessage>(this, (message) =>
            {
                // The message content is not read; the stored aircraft is simply loaded again.
                if (radioStackControlsFlight)
                {
                    SetFlightData();
                }
            });

            Messenger.Default.Register<AircraftSystemsStatusChangedMessage>(this, (message) =>
            {
                // Only reacts to changes of the aircraft this panel drives.
                if (radioStackControlsFlight && (message.Source as AircraftSystemsStatus).ParentFlight.Aircraft == flightAircraft)
                {
                    SetFlightData();
                }
            });

            Messenger.Default.Register<RecreatingDatabaseMessage>(this, (message) =>
            {
                // Drops the aircraft so no setter writes into an entity from the database being
                // rebuilt.
                flightAircraft = null;
            });

            Messenger.Default.Register<TuneRadioMessage>(this, message =>
            {
                // Tunes from other views go through the property setters with settingData false,
                // so rounding, the beacon search and the send to the current source all apply.
                switch (message.Radio)
                {
                    case RadioType.Com1:
                        Com1 = message.Frequency;
                        break;
                    case RadioType.Com1Standby:
                        Com1Standby = message.Frequency;
                        break;
                    case RadioType.Com2:
                        Com2 = message.Frequency;
                        break;
                    case RadioType.Com2Standby:
                        Com2Standby = message.Frequency;
                        break;
                    case RadioType.Nav1:
                        Nav1 = message.Frequency;
                        break;
                    case RadioType.Nav1Standby:
                        Nav1Standby = message.Frequency;
                        break;
                    case RadioType.Nav2:
                        Nav2 = message.Frequency;
                        break;
                    case RadioType.Nav2Standby:
                        Nav2Standby = message.Frequency;
                        break;
                    case RadioType.Vor1:
                        // For VOR1 and VOR2 the frequency field carries the OBS course in degrees.
                        Nav1Obs = Convert.ToInt32(message.Frequency);
                        break;
                    case RadioType.Vor2:
                        Nav2Obs = Convert.ToInt32(message.Frequency);
                        break;
                    case RadioType.Adf1:
                        // Incoming ADF tunes arrive on a scale 1000 times smaller than the panel's
                        // ADF value and are multiplied up here. Other radios are taken as they
                        // are.
                        Adf1 = message.Frequency * 1000;
                        break;
                    case RadioType.Adf1Standby:
                        Adf1Standby = message.Frequency * 1000;
                        break;
                    case RadioType.Adf2:
                        Adf2 = message.Frequency * 1000;
                        break;
                    case RadioType.Adf2Standby:
                        Adf2Standby = message.Frequency * 1000;
                        break;
                }
            });

            Messenger.Default.Register<NavChangedMessage>(this, message =>
            {
                // Ignores its own course announcements so they do not loop back.
                if (message.Source == this)
                {
                    return;
                }

                if (message.Id == 1)
                {
                    // Only course changes are taken from other views; IDs 3 and 4 for the ADFs,
                    // and any station carried in the message, are ignored.
                    Nav1Obs = message.Obs;
                }
                else
                {
                    if (message.Id == 2)
                    {
                        Nav2Obs = message.Obs;
                    }
                }
            });

            Messenger.Default.Register<FlightDataChangedMessage>(this, (message) =>
            {
                // Without this check, the HeadingBug and Nav1Obs setters would reload the whole
                // panel from the aircraft in the middle of their own update.
                if (message.Source == this)
                {
                    return;
                }

                if (radioStackControlsFlight)
                {
                    // Edits that other views make to the stored flight reach the panel by
                    // reloading every property.
                    SetFlightData();
                }
            });

            Messenger.Default.Register<RequestRadioStackControlsFlightMessage>(this, (message) =>
            {
                // Answers through the callback instead of a return value; the caller's action runs
                // here, synchronously, with the current mode.
                message.Action(radioStackControlsFlight);
            });

            Messenger.Default.Register<LocationChangedMessage>(this, (message) =>
            {
                // The flag makes the NAV and ADF setters search for beacons again even when
                // frequencies are unchanged; it must be cleared again afterwards.
                flightLocationChanged = true;
                if (radioStackControlsFlight)
                {
                    SetFlightData();
                }
                // SetHsi runs in simulator mode too, using the current flight from flightService.
                SetHsi();
                // Cleared at once, so later assignments take the equality shortcut again; the
                // lookups begun above have already passed that check.
                flightLocationChanged = false;
            });

            Messenger.Default.Register<GpsDrivesNav1ChangedMessage>(this, (message) =>
            {
                // Switching between GPS and VOR as the HSI source recomputes the needles straight
                // away.
                SetHsi();
            });

            Messenger.Default.Register<FlightPlanChangedMessage>(this, (message) =>
            {
                // A new plan can change the active leg and the destination, so the needles are
                // recomputed.
                SetHsi();
            });

            Messenger.Default.Register<FlightPlanModifiedMessage>(this, (message) =>
            {
                // A modified plan is handled the same way as a new one.
                SetHsi();
            });

            // Applied last, after all handlers and services are in place, because the setter reads
            // the current mode and state.
            IgnoreAvionicsSwitch = Properties.Settings.Default.RadioStackIgnoreAvionicsSwitch;
        }

        /// <summary>
        /// Timer tick that copies the latest simulator snapshot, cached in the x fields, into the
        /// bound properties. settingData stays raised for the whole copy, so the setters do not
        /// send the values back to the simulator.
        /// </summary>
        private void SetSimulatorData(object sender, EventArgs e)
        {
            // Skips a tick while a connection status change or an outgoing send is in progress, so
            // a value the user just set is not overwritten by an older snapshot.
            if (settingSimConnectStatus || sendingData)
            {
                return;
            }

            // Raised before the first assignment and cleared only in finally, so an exception
            // partway through still lets later user changes be sent.
            settingData = true;
            try
            {
                // Frequencies go first; a changed NAV or ADF value starts a lookup from xLocation,
                // whose result may arrive after this tick has ended.
                Com1 = xCom1;
                Com1Standby = xCom1Standby;
                Com2 = xCom2;
                Com2Standby = xCom2Standby;
                Nav1 = xNav1;
                Nav1Standby = xNav1Standby;
                Nav2 = xNav2;
                Nav2Standby = xNav2Standby;
                // ADF values round to one decimal in their setters, and a change starts an NDB
                // lookup from the cached position.
                Adf1 = xAdf1;
                Adf1Standby = xAdf1Standby;
                Adf2 = xAdf2;
                Adf2Standby = xAdf2Standby;

                // Pads the code to four digits so each character is one octal digit. For example,
                // code 1200 gives "1200", and 7 gives "0007".
                var tc = string.Format("{0:0000}", xTransponderCode);
                // Subtracting 48, the character code of '0', turns each digit character into its
                // value. For example, '1' (49) gives 1.
                TransponderCode1 = Convert.ToInt32(tc[0]) - 48;
                TransponderCode2 = Convert.ToInt32(tc[1]) - 48;
                TransponderCode3 = Convert.ToInt32(tc[2]) - 48;
                TransponderCode4 = Convert.ToInt32(tc[3]) - 48;

                AudioAvailable = xAudioAvailable;
                Com1Available = xCom1Available;
                Com1StandbyAvailable = xCom1StandbyAvailable;
                Com2Available = xCom2Available;
                Com2StandbyAvailable = xCom2StandbyAvailable;
                Nav1Available = xNav1Available;
                Nav1StandbyAvailable = xNav1StandbyAvailable;
                Nav2Available = xNav2Available;
                Nav2StandbyAvailable = xNav2StandbyAvailable;
                Adf1Available = xAdf1Available;
                Adf2Available = xAdf2Available;
                DmeAvailable = xDmeAvailable;
                DmeSwitchAvailable = xDmeSwitchAvailable;

                // The simulator reports the selected DME as 1 or 2; anything other than 1 selects
                // NAV2.
                DmeNav1 = (xSelectedDme == 1);
                if (dmeNav1)
                {
                    // Distance and speed are shown only when the selected NAV radio has a station.
                    // Otherwise both become null and the display stays blank.
                    DmeDistance = (vor1 == null ? null : xDmeDistance1);
                    DmeSpeed = (vor1 == null ? null : xDmeSpeed1);
                }
                else
                {
                    DmeDistance = (vor2 == null ? null : xDmeDistance2);
                    DmeSpeed = (vor2 == null ? null : xDmeSpeed2);
                }

                TransponderAvailable = xTransponderAvailable;
                AutoPilotAvailable = xAutoPilotAvailable;
                FlightDirectorAvailable = xFlightDirectorAvailable;
                // Only one marker light can be on, matching the single reported marker state.
                OuterMarker = (xMarkerBeaconStatus == MarkerBeaconStates.Outer);
                MiddleMarker = (xMarkerBeaconStatus == MarkerBeaconStates.Middle);
                InnterMarker = (xMarkerBeaconStatus == MarkerBeaconStates.Inner);
                // Audio flags overwrite any local toggle that the simulator has not yet confirmed.
                AudioCom1 = xAudioCom1;
                AudioCom2 = xAudioCom2;
                AudioBoth = xAudioBoth;
                AudioNav1 = xAudioNav1;
                AudioNav2 = xAudioNav2;
                AudioDme = xAudioDme;
                AudioAdf1 = xAudioAdf1;
                AudioAdf2 = xAudioAdf2;
                AudioMarker = xAudioMarker;
                // Assigned after the NAV and ADF frequencies. Switching avionics off here clears
                // any beacons those frequencies just found.
                CircuitAvionicsOn = xCircuitAvionicsOn;
                ApMasterOn = xApMasterOn;
                ApFdOn = xApFdOn;
                ApYdOn = xApYdOn;
                ApHdgOn = xApHdgOn;
                ApNavOn = xApNavOn;
                ApAprOn = xApAprOn;
                ApRevOn = xApRevOn;
                ApAltOn = xApAltOn;
                // Heading and course setters wrap the values and, with settingData raised, send
                // nothing back and announce no course change.
                HeadingBug = xHeadingBug;
                Nav1Obs = xNav1Obs;
                Nav2Obs = xNav2Obs;
                ApAltitude = xApAltitude;
                // The altitude and vertical speed targets are copied without sending, so the
                // panel's autopilot values follow the simulator.
                ApVerticalSpeed = xApVerticalSpeed;
            }
            catch (Exception ex)
            {
                // Logged only at Trace level; the properties after the failing one keep their old
                // values until the next tick.
                logger.Trace("Error setting simulator data in radio stack", ex);
            }
            finally
            {
                settingData = false;
                // After each copy the panel counts as connected only when the status is neither
                // Red nor Orange. The status message handler treats only Red as disconnected.
                IsConnected = (simConnectService == null ? false : simConnectService.Status != SimConnectStatuses.Red && simConnectService.Status != SimConnectStatuses.Orange);
            }
        }
        #endregion

        // RadioStack is leading
        #region RadioStack is leading
        private void SetFlightData()
        {
            // Loads every panel property from the stored aircraft while settingData is raised, so
            // nothing is written back into the aircraft and no simulator event is sent. It runs on
            // entering flight mode and on each flight, variation, systems, data or location change
            // while that mode is on.
            if (flightAircraft == null)
            {
                return;
            }

            // Flight mode shows the panel as connected whatever the simulator status is.
            IsConnected = true;
            // CircuitAvionicsOn is set before settingData is raised. When avionics turn on, the
            // setter can therefore start a beacon search for the stored frequencies.
            CircuitAvionicsOn = true;
            settingData = true;
            try
            {
                // A null Systems, Variation or Autopilot throws partway through; the catch logs
                // it, and the properties already set keep their new values.
                Com1 = flightAircraft.Systems.Com1;
                Com1Standby = flightAircraft.Systems.Com1Standby;
                Com2 = flightAircraft.Systems.Com2;
                Com2Standby = flightAircraft.Systems.Com2Standby;
                // With settingData raised, only the beacon lookup runs for changed NAV and ADF
                // frequencies, or for all active ones after a position change.
                Nav1 = flightAircraft.Systems.Nav1;
                Nav1Standby = flightAircraft.Systems.Nav1Standby;
                Nav2 = flightAircraft.Systems.Nav2;
                Nav2Standby = flightAircraft.Systems.Nav2Standby;
                Adf1 = flightAircraft.Systems.Adf1;
                Adf1Standby = flightAircraft.Systems.Adf1Standby;
                Adf2 = flightAircraft.Systems.Adf2;
                Adf2Standby = flightAircraft.Systems.Adf2Standby;

                var tc = string.Format("{0:0000}", flightAircraft.Systems.TransponderCode);
                // Same digit split as in the simulator path. Here the subtraction happens on the
                // char before converting, which yields the same value.
                TransponderCode1 = Convert.ToInt32(tc[0] - 48);
                TransponderCode2 = Convert.ToInt32(tc[1] - 48);
                TransponderCode3 = Convert.ToInt32(tc[2] - 48);
                TransponderCode4 = Convert.ToInt32(tc[3] - 48);

                // The aircraft type is reached through Variation, the same source the simulator
                // snapshot uses.
                AudioAvailable = flightAircraft.Variation.AircraftType.HasAudioPanel;
                Com1Available = flightAircraft.Variation.AircraftType.HasCom1;
                Com1StandbyAvailable = flightAircraft.Variation.AircraftType.HasCom1Standby;
                Com2Available = flightAircraft.Variation.AircraftType.HasCom2;
                Com2StandbyAvailable = flightAircraft.Variation.AircraftType.HasCom2Standby;
                Nav1Available = flightAircraft.Variation.AircraftType.HasNav1;
                Nav1StandbyAvailable = flightAircraft.Variation.AircraftType.HasNav1Standby;
                Nav2Available = flightAircraft.Variation.AircraftType.HasNav2;
                Nav2StandbyAvailable = flightAircraft.Variation.AircraftType.HasNav2Standby;
                Adf1Available = flightAircraft.Variation.AircraftType.HasAdf1;
                Adf2Available = flightAircraft.Variation.AircraftType.HasAdf2;
                // Derived from the properties just set, giving the same rule as the simulator
                // path: DME with either NAV radio, the switch only with both.
                DmeAvailable = nav1Available || nav2Available;
                DmeSwitchAvailable = nav1Available && nav2Available;

                // Zero, not null, so the DME readout shows a value until a beacon assignment fills
                // in the distance.
                DmeDistance = 0;
                DmeSpeed = 0;
                // Assigned while settingData is raised, so the selection is neither written back
                // nor sent.
                DmeNav1 = (flightAircraft.Systems.SelectedDme == 1);

                TransponderAvailable = flightAircraft.Variation.AircraftType.HasTransponder;
                AutoPilotAvailable = flightAircraft.Variation.AircraftType.HasAutoPilot;
                FlightDirectorAvailable = flightAircraft.Variation.AircraftType.HasFlightDirector;
                // Marker lamps are always off in flight mode.
                OuterMarker = false;
                MiddleMarker = false;
                InnterMarker = false;

                AudioCom1 = flightAircraft.Systems.Com1Transmit;
                AudioCom2 = flightAircraft.Systems.Com2Transmit;
                AudioBoth = flightAircraft.Systems.ComReceivBoth;
                AudioNav1 = flightAircraft.Systems.Nav1Listen;
                AudioNav2 = flightAircraft.Systems.Nav2Listen;
                AudioDme = flightAircraft.Systems.DmeListen;
                AudioAdf1 = flightAircraft.Systems.Adf1Listen;
                AudioAdf2 = flightAircraft.Systems.Adf2Listen;
                AudioMarker = flightAircraft.Systems.MarkerListen;

                // Autopilot flags are copied without the mode rules the commands apply, so a
                // stored combination such as NAV and APR both on is shown as stored.
                ApMasterOn = flightAircraft.Autopilot.MasterSwitch;
                ApFdOn = flightAircraft.Systems.FlightDirector;
                ApYdOn = flightAircraft.Autopilot.YawDamper;
                ApHdgOn = flightAircraft.Autopilot.HeadingLock;
                ApNavOn = flightAircraft.Autopilot.Nav1Lock;
                ApAprOn = flightAircraft.Autopilot.ApproachHold;
                ApRevOn = flightAircraft.Autopilot.BackCourseHold;
                ApAltOn = flightAircraft.Autopilot.AltitudeLock;
                // The setter wraps the value into 0..359 for the panel; the stored value in the
                // aircraft is not changed.
                HeadingBug = flightAircraft.Autopilot.HeadingValue;

                // The OBS setters send no NavChangedMessage while settingData is raised, so other
                // views learn the stored courses only through the beacon announcements.
                Nav1Obs = flightAircraft.Systems.Nav1Obs;
                Nav2Obs = flightAircraft.Systems.Nav2Obs;
                ApAltitude = flightAircraft.Autopilot.AltitudeValue;
                ApVerticalSpeed = flightAircraft.Autopilot.VerticalSpeedValue;
            }
            catch (Exception ex)
            {
                logger.Trace("Error setting flight data in radio stack", ex);
            }
            finally
            {
                settingData = false;
            }
        }

        /// <summary>
        /// Finds the beacon for a NAV frequency at the aircraft position and stores it in Vor1 or
        /// Vor2. The position comes from the stored flight when the panel drives it, and from the
        /// last simulator snapshot otherwise. It leaves the station unchanged when the position is
        /// missing or zero.
        /// </summary>
        private async Task SetVorAsync(double frequency, byte vorNumber)
        {
            var l = new GeoLocation();
            if (radioStackControlsFlight)
            {
                if (flightAircraft == null || flightAircraft.FlightData == null || flightAircraft.FlightData.DateTimeLocation == null)
                {
                    // Without a stored position there is nothing to measure from, so the current
                    // station stays as it is.
                    return;
                }

                l = flightAircraft.FlightData.DateTimeLocation.Location;
            }
            else
            {
                // Null until the first snapshot arrives, which the check below catches.
                l = xLocation;
            }

            // A zero location means no position has been received yet. A lookup there would pick
            // arbitrary stations, so it is skipped.
            if (l == null || l.IsZero())
            {
                return;
            }

            // The lookups are not awaited by the frequency setters, so a station is only taken
            // while its frequency is still the radio's one.
            var vor = await GetVorAsync(frequency, l);
            // Example: NAV1 moves from 113.90 to 110.50 while the 113.90 lookup runs; that result
            // fails this check, and only the 110.50 result reaches Vor1. A null result that passes
            // still clears the station.
            if (vorNumber == 1)
            {
                if (frequency == nav1)
                {
                    Vor1 = vor;
                }
            }
            else
            {
                if (frequency == nav2)
                {
                    Vor2 = vor;
                }
            }
        }

        /// <summary>
        /// NDB counterpart of SetVorAsync: same position source and the same skip when the position
        /// is missing or zero.
        /// </summary>
        private async Task SetNdbAsync(double frequency, byte ndbNumber)
        {
            var l = new GeoLocation();
            if (radioStackControlsFlight)
            {
                if (flightAircraft == null || flightAircraft.FlightData == null || flightAircraft.FlightData.DateTimeLocation == null)
                {
                    return;
                }

                l = flightAircraft.FlightData.DateTimeLocation.Location;
            }
            else
            {
                // Same cached simulator position as the VOR lookup.
                l = xLocation;
            }

            if (l == null || l.IsZero())
            {
                return;
            }

            var ndb = await GetNdbAsync(frequency, l);
            // The same check against late results as in SetVorAsync, compared with adf1 and adf2.
            if (ndbNumber == 1)
            {
                if (frequency == adf1)
                {
                    Ndb1 = ndb;
                }
            }
            else
            {
                if (frequency == adf2)
                {
                    Ndb2 = ndb;
                }
            }
        }

        private async Task<INavLocation> GetVorAsync(double frequency, GeoLocation location)
        {
            // The database search runs on a thread-pool thread through Task.Run; awaiting it
            // resumes on the caller's context, so when started from the UI thread the beacon
            // setters also run there.
            return await Task.Run(() =>
            {
                // Without a loaded flight aircraft no beacon is looked up, even when following the
                // simulator. The radio then shows no station.
                if (flightAircraft == null)
                {
                    return null;
                }

                try
                {
                    // Loads every VOR and filters in memory, keeping those whose frequency matches
                    // to two decimals, for example 113.90. The nearest one to the given position
                    // wins.
                    INavLocation vor = DatabaseService.GetContext().Vors.ToList().Where(x => Math.Round(x.Frequency, 2) == Math.Round(frequency, 2)).OrderBy(x => x.Location.GetDistanceTo(location)).FirstOrDefault();
                    // Localizers share the same frequency band, so ILS entries are searched the
                    // same way and compete with the VOR for the closest match.
                    INavLocation ils = DatabaseService.GetContext().Ils.ToList().Where(x => Math.Round(x.Frequency, 2) == Math.Round(frequency, 2)).OrderBy(x => x.Location.GetDistanceTo(location)).FirstOrDefault();
                    // If only an ILS matches it is used; if only a VOR matches it stays; if
                    // neither matches, vor stays null and the method returns null.
                    if ((vor == null) && (ils != null))
                    {
                        vor = ils;
                    }
                    else if ((vor != null) && (ils != null))
                    {
                        // When both kinds match, the closer of the two is kept. An ILS can
                        // therefore replace a VOR on NAV1 or NAV2 just by being nearer.
                        vor = (vor.Location.GetDistanceTo(location) < ils.Location.GetDistanceTo(location) ? vor : ils);
                    }

                    // GetDistanceTo returns metres, so 1000000 is 1000 km. A matching station
                    // farther away than that counts as not received and yields null.
                    return (vor == null ? null : (vor.Location.GetDistanceTo(location) < 1000000 ? vor : null));
                }
                catch (Exception ex)
                {
                    // Any database or query failure gives no station, which clears the radio's
                    // beacon if its frequency still matches.
                    logger.Trace(string.Format("Unable to determine VOR/ILS from frequency {0}", frequency), ex);
                    return null;
                }
            });
        }

        private async Task<Ndb> GetNdbAsync(double frequency, GeoLocation location)
        {
            // Runs on the thread pool like GetVorAsync and returns at most the single nearest NDB.
            return await Task.Run(() =>
            {
                // Same rule as the VOR lookup: without a stored aircraft, no station is returned.
                if (flightAircraft == null)
                {
                    return null;
                }

                try
                {
                    // NDB frequencies in the database are on a scale 1000 times smaller than the
                    // ADF value on the panel. For example, a stored 0.3485 becomes 348.5 and is
                    // compared to one decimal.
                    var ndb = DatabaseService.GetContext().Ndbs.ToList().Where(x => Math.Round(1000 * x.Frequency, 1) == Math.Round(frequency, 1)).OrderBy(x => x.Location.GetDistanceTo(location)).FirstOrDefault();
                    // Uses the same 1000 km reception cutoff as the VOR lookup.
                    return (ndb == null ? null : (ndb.Location.GetDistanceTo(location) < 1000000 ? ndb : null));
                }
                catch (Exception ex)
                {
                    // A failed lookup is logged at Trace level and yields no station.
                    logger.Trace(string.Format("Unable to determine NDB from frequency {0}", frequency), ex);
                    return null;
                }
            });
        }

        /// <summary>
        /// Computes HSI needles for the current flight's aircraft, taking either the GPS flight
        /// plan or the NAV1 beacon as the source. It writes straight into the aircraft systems and
        /// the flight plan's active leg. It does nothing unless the aircraft, its position,
        /// autopilot and systems are all present.
        /// </summary>
        private void SetHsi()
        {
            // The aircraft comes from flightService and can be a different object from
            // flightAircraft; the NAV1 station and course come from this panel.
            var currentFlight = (flightService == null ? null : flightService.CurrentFlight);
            var aircraft = (currentFlight == null ? null : currentFlight.Aircraft);
            var flightPlan = (flightPlanService == null ? null : flightPlanService.CurrentFlightPlan);
            // If any part is missing, the whole update is skipped and the aircraft keeps its
            // previous needle values.
            if (aircraft != null && aircraft.FlightData != null && aircraft.FlightData.DateTimeLocation != null && aircraft.FlightData.DateTimeLocation.Location != null && aircraft.Autopilot != null && aircraft.Systems != null)
            {
                // The aircraft position is used for every distance, bearing and altitude
                // calculation below.
                var l = aircraft.FlightData.DateTimeLocation.Location;

                // GPS
                if (aircraft.Autopilot.GpsDrivesNav1)
                {
                    // GPS guidance needs a destination and at least two waypoints, because the
                    // active leg is indexed as a pair of points.
                    if (flightPlan != null && flightPlan.DestinationAirport != null && flightPlan.DestinationAirport.Location != null && flightPlan.Waypoints != null && flightPlan.Waypoints.Count > 1)
                    {
                        aircraft.Systems.HsiCdiNeedleValid = true;
                        // Distance to the destination in nautical miles (1852 m each). It picks
                        // the CDI sensitivity and, in feet, is also the run in the vertical angle.
                        var d = l.GetDistanceTo(flightPlan.DestinationAirport.Location) / Constants.NMILE_TO_METER;
                        // Full-scale CDI deflection in metres: 5 NM when farther than 30 NM out,
                        // 0.3 NM inside 2 NM, and 1 NM in between.
                        var scaling = (d > 30 ? 5 * Constants.NMILE_TO_METER : (d < 2 ? 0.3 * Constants.NMILE_TO_METER : 1 * Constants.NMILE_TO_METER));

                        // Item1 is the index of the leg's first waypoint and Item2 the cross-track
                        // distance in metres. Item1 + 1 must stay a valid index, which the
                        // two-waypoint minimum above allows.
                        var xt = GeoLocation.XtDistance(flightPlan.Waypoints.Select(x => x.Location), l);
                        // Example: with the aircraft nearest the leg between waypoints 2 and 3,
                        // Item1 is 2, so the active leg runs from Waypoints[2] to Waypoints[3].
                        flightPlan.ActiveLegPoint1 = flightPlan.Waypoints[xt.Item1];
                        flightPlan.ActiveLegPoint2 = flightPlan.Waypoints[xt.Item1 + 1];
                        // The cross-track error is negated, divided by the scale and limited to ±1
                        // before mapping to ±127. For example, 926 m at 1 NM scaling gives -0.5 *
                        // 127 = -63.5.
                        aircraft.Systems.HsiCdiNeedle = MathExt.Limit(-xt.Item2 / scaling, -1, 1) * 127;

                        // Example: a leg with a true bearing of 2 degrees and a variation of 5
                        // gives (2 - 5 + 360) % 360 = 357 as the shown course.
                        aircraft.Systems.HsiBearingValid = true;
                        // The true bearing of the active leg is turned into a magnetic course by
                        // subtracting the first waypoint's variation, then wrapped into 0..360.
                        aircraft.Systems.HsiBearing = (flightPlan.Waypoints[xt.Item1].Location.BearingTo(flightPlan.Waypoints[xt.Item1 + 1].Location) - flightPlan.Waypoints[xt.Item1].MagneticVariation + 360) % 360;

                        // Vertical Navigation, use next point
                        aircraft.Systems.HsiGsiNeedleValid = true;
                        // Vertical guidance aims at the next waypoint's altitude on a 3 degree
                        // path. The deviation is limited to ±0.7 degrees and mapped to ±119, the
                        // same scale as the ILS glide slope.
                        aircraft.Systems.HsiGsiNeedle = MathExt.Limit(3 - MathExt.ATan2D(l.AltitudeInFeet - flightPlan.Waypoints[xt.Item1 + 1].Altitude, d * Constants.NMILE_TO_METER * 3.28084), -0.7, 0.7) * 119.0 / 0.7;

                        // Under GPS the indicator always shows the same direction flag.
                        aircraft.Systems.HsiToFrom = 1;
                    }
                    else
                    {
                        // Without a usable plan, the active leg is cleared so no stale leg stays
                        // highlighted.
                        if (flightPlan != null)
                        {
                            flightPlan.ActiveLegPoint1 = null;
                            flightPlan.ActiveLegPoint2 = null;
                        }

                        // Bearing and course needle are marked invalid and zeroed; the glide-slope
                        // fields are not touched in this branch.
                        aircraft.Systems.HsiBearingValid = false;
                        aircraft.Systems.HsiBearing = 0;

                        aircraft.Systems.HsiCdiNeedleValid = false;
                        aircraft.Systems.HsiCdiNeedle = 0;

                        aircraft.Systems.HsiBearingValid = false;
                        aircraft.Systems.HsiBearing = 0;

                        // 0 here, against 1 on a valid GPS leg and 1 or 2 in VOR mode.
                        aircraft.Systems.HsiToFrom = 0;
                    }
                }
                // VOR
                else
                {
                    // In VOR mode the flight plan has no active leg.
                    if (flightPlan != null)
                    {
                        flightPlan.ActiveLegPoint1 = null;
                        flightPlan.ActiveLegPoint2 = null;
                    }

                    // No NAV1 station: both needles are invalid and centred and the flag is
                    // cleared; the bearing fields are left as they are.
                    if (vor1 == null)
                    {
                        aircraft.Systems.HsiCdiNeedleValid = false;
                        aircraft.Systems.HsiGsiNeedleValid = false;
                        aircraft.Systems.HsiCdiNeedle = 0;
                        aircraft.Systems.HsiGsiNeedle = 0;
                        aircraft.Systems.HsiToFrom = 0;
                    }
                    else
                    {
                        try
                        {
                            aircraft.Systems.HsiCdiNeedleValid = true;

                            // A VOR course is the selected OBS plus the station's magnetic
                            // variation. For an ILS the OBS is ignored: the fixed localizer
                            // heading is used, turned 180 degrees and corrected by variation, so
                            // the deviation below is measured on the approach side.
                            var course = (vor1 is Vor ? AddToHeading(nav1Obs, vor1.MagneticVariation) : AddToHeading(((Ils)vor1).LocalizerHeading, 180 + vor1.MagneticVariation));

                            // d is the angle between the course and the radial from the station to
                            // the aircraft, folded into 0..360. Near 0 or 360 the aircraft is
                            // close to the course, and near 180 it is close to the reciprocal.
                            var d = AddToHeading(course, -vor1.Location.BearingTo(l));
                            // The C# % operator keeps the sign of the dividend, so this only
                            // changes d when the sum in AddToHeading is below -360.
                            if (d < 0)
                            {
                                d += 360;
                            }

                            // A radial between 90 and 270 degrees away from the course gives 1,
                            // otherwise 2. This is the only place the flag is set from geometry in
                            // VOR mode.
                            aircraft.Systems.HsiToFrom = (d > 90 && d < 270 ? 1 : 2);

                            // Example: a course of 90 and a station-to-aircraft bearing of 85 give
                            // d = 5, so the VOR needle reads 63.5 and the flag is 2.
                            if (vor1 is Vor)
                            {
                                // A VOR gives no vertical guidance, so the glide-slope needle is
                                // centred.
                                aircraft.Systems.HsiGsiNeedle = 0;

                                // VOR full scale is 10 degrees at 127 units, so 12.7 per degree.
                                // For example, 4 degrees off gives 50.8, and 10 or more pins the
                                // needle at 127.
                                if (d <= 10)
                                {
                                    aircraft.Systems.HsiCdiNeedle = d * 12.7;
                                }
                                else if (d <= 170)
                                {
                                    aircraft.Systems.HsiCdiNeedle = 127;
                                }
                                else if (d <= 190)
                                {
                                    // Near the reciprocal the sign flips. For example, d = 185
                                    // gives (180 - 185) * 12.7 = -63.5.
                                    aircraft.Systems.HsiCdiNeedle = (180 - d) * 12.7;
                                }
                                else if (d <= 350)
                                {
                                    aircraft.Systems.HsiCdiNeedle = -127;
                                }
                                else
                                {
                                    // Just below 360 the deviation is negative. For example, d =
                                    // 355 gives -5 * 12.7 = -63.5.
                                    aircraft.Systems.HsiCdiNeedle = (d - 360) * 12.7;
                                }
                            }
                            else
                            {
                                // The cast throws for a station that is neither a Vor nor an Ils,
                                // and the catch below then turns the needles invalid.
                                var ils = ((Ils)vor1);
                                if (ils != null)
                                {
                                    if (!ils.HasGlideSlope)
                                    {
                                        aircraft.Systems.HsiGsiNeedleValid = false;
                                        aircraft.Systems.HsiGsiNeedle = 0;
                                    }
                                    else
                                    {
                                        aircraft.Systems.HsiGsiNeedleValid = true;
                                        // GetDistanceTo returns metres, and 3.28084 turns them
                                        // into feet so they match the altitude difference in feet.
                                        double distance = l.GetDistanceTo(ils.Location) * 3.28084;
                                        // At zero distance the angle is undefined, so the
                                        // glide-slope needle is centred instead.
                                        if (distance == 0)
                                        {
                                            aircraft.Systems.HsiGsiNeedle = 0;
                                        }
                                        else
                                        {
                                            // The needle is the glide path angle minus the current
                                            // elevation angle above the threshold, limited to ±0.7
                                            // degrees and scaled to ±119. For example, 0.35
                                            // degrees off gives 59.5.
                                            aircraft.Systems.HsiGsiNeedle = MathExt.Limit(ils.GlideSlopePitch - MathExt.ATan2D(l.AltitudeInFeet - ils.Altitude, distance), -0.7, 0.7) * 119 / 0.7;
                                        }
                                    }

                                    // The localizer is four times as sensitive as a VOR: full
                                    // scale 2.5 degrees, so 50.8 per degree and 2.5 * 50.8 = 127.
                                    if (d <= 2.5)
                                    {
                                        // Example: d = 1.5 gives 1.5 * 50.8 = 76.2.
                                        aircraft.Systems.HsiCdiNeedle = d * 50.8;
                                    }
                                    else if (d <= 177.5)
                                    {
                                        aircraft.Systems.HsiCdiNeedle = 127;
                                    }
                                    else if (d <= 182.5)
                                    {
                                        // Example: d = 181 gives (180 - 181) * 50.8 = -50.8.
                                        aircraft.Systems.HsiCdiNeedle = (180 - d) * 50.8;
                                    }
                                    else if (d <= 356.5)
                                    {
                                        aircraft.Systems.HsiCdiNeedle = -127;
                                    }
                                    else
                                    {
                                        // Example: d = 358 gives -2 * 50.8 = -101.6.
                                        aircraft.Systems.HsiCdiNeedle = (d - 360) * 50.8;
                                    }
                                }
                            }
                        }
                        catch
                        {
                            // Any exception in the VOR or ILS maths resets the needle and flag
                            // fields, so the aircraft is not left with a mix of old and new values
                            // in them.
                            aircraft.Systems.HsiCdiNeedleValid = false;
                            aircraft.Systems.HsiGsiNeedleValid = false;
                            aircraft.Systems.HsiCdiNeedle = 0;
                            aircraft.Systems.HsiGsiNeedle = 0;
                            aircraft.Systems.HsiToFrom = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds an angle and wraps the result into 0..360, for any sum of -360 or more. For
        /// example, 350 + 20 gives 10, and 10 - 30 gives 340.
        /// </summary>
        private double AddToHeading(double course, double increment)
        {
            // Used for both the VOR course and the reversed ILS course; an ILS heading of 270 with
            // no variation gives (270 + 180 + 360) % 360 = 90.
            return (course + increment + 360) % 360;
        }
        #endregion
    }
}
