/*
 * Keeps one flight's cockpit switches, radios, control positions and instrument readings as
 * bindable properties, and moves them between those properties and a sectioned flight file. The
 * file constructor assigns fields directly, so loading raises no notifications; Save later writes
 * the values back, checking the aircraft type's equipment flags key by key. In between, each
 * notifying setter follows one pattern: ignore an equal value, raise changing, store, raise
 * changed, and usually mark the owning flight dirty. Several setters drive others: FlapsHandle
 * moves both flaps, Gear1 moves all legs and the handle, ParkingBrakeSet moves the brake handle,
 * and the battery and avionics switches recompute CircuitAvionicsOn and broadcast a message.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Cockpit state of one flight's aircraft. It is loaded from the flight file's "Systems.0",
    /// "Switches.0", "Avionics.0" and "Controls.0" sections, and Save writes back only the keys the
    /// aircraft type supports. Most setters raise change notifications and set the parent flight's
    /// IsDirty flag. The HSI, DME, VOR, NDB, marker and partial-panel values are not written by
    /// Save, and their setters do not mark the flight dirty.
    /// </summary>
    public class AircraftSystemsStatus : ObservableObject
    {
        /// <summary>The <see cref="ParkingBrake" /> property's name.</summary>
        public const string ParkingBrakePropertyName = "ParkingBrake";
        /// <summary>
        ///     The <see cref="FlightDirector" /> property's name.
        /// </summary>
        public const string FlightDirectorPropertyName = "FlightDirector";

        /// <summary>
        /// Loaded from Systems.0 under the key held in FlightDirectorPropertyName, and Save writes
        /// the same key, so renaming that constant changes the file key as well as the notification
        /// name.
        /// </summary>
        private bool flightDirector;

        /// <summary>
        ///     The <see cref="FlightDirectorPitch" /> property's name.
        /// </summary>
        public const string FlightDirectorPitchPropertyName = "FlightDirectorPitch";

        /// <summary>
        /// Has no file key: neither constructor reads it and Save does not write it, yet its setter
        /// marks the flight dirty. It starts at 0 after either constructor.
        /// </summary>
        private double flightDirectorPitch;

        /// <summary>
        ///     The <see cref="FlightDirectorBank" /> property's name.
        /// </summary>
        public const string FlightDirectorBankPropertyName = "FlightDirectorBank";

        /// <summary>
        /// Runtime-only like flightDirectorPitch, and it uses the same 0.1 dead band in its setter.
        /// </summary>
        private double flightDirectorBank;

        /// <summary>
        /// Combined with avionicsSwitch to compute circuitAvionicsOn, both at the end of the file
        /// constructor and in the two switch setters for aircraft that are not sim aircraft.
        /// </summary>
        private bool batterySwitch;
        private bool structuralDeiceSwitch;
        private bool propDeiceSwitch;
        /// <summary>
        /// Held as a flag even though the file stores a number, so the numeric level read from the
        /// file is reduced to on or off and not kept.
        /// </summary>
        private bool autoBrakes;
        private bool standbyVacuum;
        private bool propSync;
        private bool autoFeatherSwitch;
        private bool launchBarSwitch;
        private bool launchBarState;
        private bool tailHookHandle;
        private bool tailHookState;
        private bool foldingWingsHandle;
        /// <summary>
        /// Raw "left,right" text and the only source the wing-fold getters read. The two bool
        /// fields below are written by the fold setters, but the getters never look at them.
        /// </summary>
        private string foldingWingsState;
        private bool rightWingFolded;
        private bool leftWingFolded;
        private bool pitotHeat;
        private bool beaconLights;
        private bool landingLights;
        private bool logoLights;
        private bool navLights;
        private bool panelLights;
        private bool recognitionLights;
        private bool strobeLights;
        private bool taxiLights;
        private bool wingLights;
        private bool cabinLights;

        /// <summary>
        ///     The <see cref="Nav2Obs" /> property's name.
        /// </summary>
        public const string Nav2ObsPropertyName = "Nav2Obs";

        /// <summary>
        /// OBS course for NAV2, read from OBS2 and written back only when the type has NAV2.
        /// </summary>
        private int nav2Obs;

        /// <summary>
        ///     The <see cref="Vor2" /> property's name.
        /// </summary>
        public const string Vor2PropertyName = "Vor2";

        /// <summary>
        /// Neither constructor assigns it, so it is null until something sets Vor2.
        /// </summary>
        private Vor vor2;

        /// <summary>
        ///     The <see cref="Vor1" /> property's name.
        /// </summary>
        public const string Vor1PropertyName = "Vor1";

        /// <summary>
        /// Null until set through Vor1, for the same reason as vor2.
        /// </summary>
        private Vor vor1;

        /// <summary>
        ///     The <see cref="Nav1Obs" /> property's name.
        /// </summary>
        public const string Nav1ObsPropertyName = "Nav1Obs";

        private int nav1Obs;

        /// <summary>
        ///     The <see cref="HsiToFrom" /> property's name.
        /// </summary>
        public const string HsiToFromPropertyName = "HsiToFrom";

        /// <summary>
        /// Kept as an int with no range check, so the setter stores any value it is given.
        /// </summary>
        private int hsiToFrom;

        /// <summary>
        ///     The <see cref="HsiCdiNeedle" /> property's name.
        /// </summary>
        public const string HsiCdiNeedlePropertyName = "HsiCdiNeedle";

        private double hsiCdiNeedle;

        /// <summary>
        ///     The <see cref="HsiGsiNeedle" /> property's name.
        /// </summary>
        public const string HsiGsiNeedlePropertyName = "HsiGsiNeedle";

        private double hsiGsiNeedle;

        /// <summary>
        ///     The <see cref="HsiCdiNeedleValid" /> property's name.
        /// </summary>
        public const string HsiCdiNeedleValidPropertyName = "HsiCdiNeedleValid";

        private bool hsiCdiNeedleValid;

        /// <summary>
        ///     The <see cref="HsiGsiNeedleValid" /> property's name.
        /// </summary>
        public const string HsiGsiNeedleValidPropertyName = "HsiGsiNeedleValid";

        private bool hsiGsiNeedleValid;

        /// <summary>
        ///     The <see cref="HsiBearing" /> property's name.
        /// </summary>
        public const string HsiBearingPropertyName = "HsiBearing";

        private double hsiBearing;

        /// <summary>
        ///     The <see cref="HsiBearingValid" /> property's name.
        /// </summary>
        public const string HsiBearingValidPropertyName = "HsiBearingValid";

        private bool hsiBearingValid;

        /// <summary>
        ///     The <see cref="HsiHasLocalizer" /> property's name.
        /// </summary>
        public const string HsiHasLocalizerPropertyName = "HsiHasLocalizer";

        private bool hsiHasLocalizer;

        /// <summary>
        ///     The <see cref="Adf1" /> property's name.
        /// </summary>
        public const string Adf1PropertyName = "Adf1";

        /// <summary>
        /// Active ADF1 frequency, read from ADFActive and written back under the same key only when
        /// the type has ADF1.
        /// </summary>
        private double adf1;

        /// <summary>
        ///     The <see cref="Ndb1" /> property's name.
        /// </summary>
        public const string Ndb1PropertyName = "Ndb1";

        /// <summary>
        /// Like the Vor fields, null until assigned, and not tied to adf1: changing the frequency
        /// does not touch it.
        /// </summary>
        private Ndb ndb1;

        /// <summary>
        ///     The <see cref="Adf1Standby" /> property's name.
        /// </summary>
        public const string Adf1StandbyPropertyName = "Adf1Standby";

        private double adf1Standby;

        /// <summary>
        ///     The <see cref="Adf2" /> property's name.
        /// </summary>
        public const string Adf2PropertyName = "Adf2";

        /// <summary>
        /// Active ADF2 frequency, read from ADF2Active and saved only when the type has ADF2.
        /// </summary>
        private double adf2;

        /// <summary>
        ///     The <see cref="Ndb2" /> property's name.
        /// </summary>
        public const string Ndb2PropertyName = "Ndb2";

        private Ndb ndb2;

        /// <summary>
        ///     The <see cref="Adf2Standby" /> property's name.
        /// </summary>
        public const string Adf2StandbyPropertyName = "Adf2Standby";

        private double adf2Standby;
        /// <summary>
        /// Defaults to 1200 only when the state is built without a file. The file constructor
        /// always overwrites it with the "Transponder" key.
        /// </summary>
        private int transponderCode = 1200;

        /// <summary>
        ///     The <see cref="TransponderCode" /> property's name.
        /// </summary>
        public const string TransponderCodePropertyName = "TransponderCode";

        /// <summary>
        ///     The <see cref="MarkerBeaconStatus" /> property's name.
        /// </summary>
        public const string MarkerBeaconStatusPropertyName = "MarkerBeaconStatus";

        /// <summary>
        /// Starts at the enum's default value after either constructor and is never read from or
        /// written to the file.
        /// </summary>
        private MarkerBeaconStates markerBeaconStatus;

        /// <summary>
        ///     The <see cref="DmeDistance1" /> property's name.
        /// </summary>
        public const string DmeDistance1PropertyName = "DmeDistance1";

        /// <summary>
        ///     The <see cref="DmeSpeed1" /> property's name.
        /// </summary>
        public const string DmeSpeed1PropertyName = "DmeSpeed1";

        /// <summary>
        ///     The <see cref="DmeDistance2" /> property's name.
        /// </summary>
        public const string DmeDistance2PropertyName = "DmeDistance2";

        /// <summary>
        ///     The <see cref="DmeSpeed2" /> property's name.
        /// </summary>
        public const string DmeSpeed2PropertyName = "DmeSpeed2";
        /// <summary>
        /// The DME values start at 0, not null. A null here is only ever stored through the
        /// setters.
        /// </summary>
        private double? dmeDistance1 = 0;
        private double? dmeSpeed1 = 0;
        private double? dmeDistance2 = 0;
        private double? dmeSpeed2 = 0;

        /// <summary>
        ///     The <see cref="SelectedDme" /> property's name.
        /// </summary>
        public const string SelectedDmePropertyName = "SelectedDme";

        /// <summary>
        /// Holds 1 or 2. The file constructor maps every stored value other than 1 to 2.
        /// </summary>
        private int selectedDme = 1;

        /// <summary>
        ///     The <see cref="Com1Transmit" /> property's name.
        /// </summary>
        public const string Com1TransmitPropertyName = "Com1Transmit";

        /// <summary>
        /// Only this flag, not com2Transmit, decides the ComTransmit number Save writes.
        /// </summary>
        private bool com1Transmit;

        /// <summary>
        ///     The <see cref="Com2Transmit" /> property's name.
        /// </summary>
        public const string Com2TransmitPropertyName = "Com2Transmit";

        private bool com2Transmit;

        /// <summary>
        ///     The <see cref="ComReceivBoth" /> property's name.
        /// </summary>
        public const string ComReceivBothPropertyName = "ComReceivBoth";

        /// <summary>
        /// Backs the ComReceivBoth property and is stored in the file under the ComReceiveBoth key.
        /// </summary>
        private bool comReceiveBoth;

        /// <summary>
        ///     The <see cref="Nav1Listen" /> property's name.
        /// </summary>
        public const string Nav1ListenPropertyName = "Nav1Listen";

        /// <summary>
        /// The listen flags from here to markerListen are read unconditionally but saved as one
        /// block, only when the type has an audio panel.
        /// </summary>
        private bool nav1Listen;

        /// <summary>
        ///     The <see cref="Nav2Listen" /> property's name.
        /// </summary>
        public const string Nav2ListenPropertyName = "Nav2Listen";

        private bool nav2Listen;

        /// <summary>
        ///     The <see cref="DmeListen" /> property's name.
        /// </summary>
        public const string DmeListenPropertyName = "DmeListen";

        private bool dmeListen;

        /// <summary>
        ///     The <see cref="Adf1Listen" /> property's name.
        /// </summary>
        public const string Adf1ListenPropertyName = "Adf1Listen";

        private bool adf1Listen;

        /// <summary>
        ///     The <see cref="Adf2Listen" /> property's name.
        /// </summary>
        public const string Adf2ListenPropertyName = "Adf2Listen";

        private bool adf2Listen;

        /// <summary>
        ///     The <see cref="MarkerListen" /> property's name.
        /// </summary>
        public const string MarkerListenPropertyName = "MarkerListen";

        private bool markerListen;

        /// <summary>
        /// Saved only when the type has avionics; this check is separate from the per-radio checks,
        /// so radios can be saved for a type whose switch is not.
        /// </summary>
        private bool avionicsSwitch;
        /// <summary>
        /// The COM and NAV frequencies are plain doubles kept exactly as read, with no rounding or
        /// range check, and their setters compare them with exact equality.
        /// </summary>
        private double com1;
        private double com1Standby;
        private double com2;
        private double com2Standby;
        private double nav1;
        private double nav1Standby;
        private double nav2;
        private double nav2Standby;

        /// <summary>
        ///     The <see cref="GearUp" /> property's name.
        /// </summary>
        public const string GearUpPropertyName = "GearUp";

        /// <summary>
        /// Set from gearsHandle on load and afterwards changed only through GearUp; later handle or
        /// leg changes do not update it.
        /// </summary>
        private bool gearUp;

        /// <summary>
        /// Control positions loaded from Controls.0. Save writes most of them for every aircraft
        /// type, with no equipment check.
        /// </summary>
        private double spoilersHandle;
        private double flapsHandle;
        private double leftFlap;
        private double rightFlap;
        /// <summary>
        /// Gear handle position; the GearUp setter puts it at 0 or 100 and the Gear1 setter at 0 or
        /// 0.01.
        /// </summary>
        private double gearsHandle;
        /// <summary>
        /// The three gear legs are loaded separately, but a change through Gear1 gives all three
        /// the same value.
        /// </summary>
        private double gear1;
        private double gear2;
        private double gear3;
        private double yokeY;
        private double yokeX;
        private double rudder;
        private double leftBrake;
        private double rightBrake;

        /// <summary>
        /// Raw parking brake handle. Save writes it only for types with a parking brake, and
        /// setting a positive value through the property forces the aircraft onto the ground.
        /// </summary>
        private double parkingBrake;

        /// <summary>
        /// Derived from parkingBrake on load with a threshold of 1, and afterwards kept in step
        /// with the handle only when changed through ParkingBrakeSet.
        /// </summary>
        private bool parkingBrakeSet;

        /// <summary>
        /// The trim values are loaded from ElevatorTrim, RudderTrimPct and AileronTrimPct; the last
        /// two file keys carry a Pct suffix that the fields and properties do not.
        /// </summary>
        private double elevatorTrim;
        private double rudderTrim;
        private double aileronTrim;
        /// <summary>
        /// Save reads the aircraft type through this reference, and most setters set its IsDirty
        /// flag.
        /// </summary>
        private Flight parentFlight;

        /// <summary>
        ///     The <see cref="CircuitAvionicsOn" /> property's name.
        /// </summary>
        public const string CircuitAvionicsOnPropertyName = "CircuitAvionicsOn";

        /// <summary>
        /// Starts true so the parameterless-file constructor reports powered avionics. The file
        /// constructor recomputes it from the battery and avionics switches.
        /// </summary>
        private bool circuitAvionicsOn = true;

        /// <summary>
        ///     The <see cref="PartialPanelAdf" /> property's name.
        /// </summary>
        public const string PartialPanelAdfPropertyName = "PartialPanelAdf";

        /// <summary>
        /// Every partial-panel flag from here down starts false after either constructor, since
        /// neither assigns them.
        /// </summary>
        private bool partialPanelAdf;

        /// <summary>
        ///     The <see cref="PartialPanelAirspeed" /> property's name.
        /// </summary>
        public const string PartialPanelAirspeedPropertyName = "PartialPanelAirspeed";

        private bool partialPanelAirspeed;

        /// <summary>
        ///     The <see cref="PartialPanelAltimeter" /> property's name.
        /// </summary>
        public const string PartialPanelAltimeterPropertyName = "PartialPanelAltimeter";

        private bool partialPanelAltimeter;

        /// <summary>
        ///     The <see cref="PartialPanelAttitude" /> property's name.
        /// </summary>
        public const string PartialPanelAttitudePropertyName = "PartialPanelAttitude";

        private bool partialPanelAttitude;

        /// <summary>
        ///     The <see cref="PartialPanelComm" /> property's name.
        /// </summary>
        public const string PartialPanelCommPropertyName = "PartialPanelComm";

        private bool partialPanelComm;

        /// <summary>
        ///     The <see cref="PartialPanelCompass" /> property's name.
        /// </summary>
        public const string PartialPanelCompassPropertyName = "PartialPanelCompass";

        private bool partialPanelCompass;

        /// <summary>
        ///     The <see cref="PartialPanelElectrical" /> property's name.
        /// </summary>
        public const string PartialPanelElectricalPropertyName = "PartialPanelElectrical";

        private bool partialPanelElectrical;

        /// <summary>
        ///     The <see cref="PartialPanelAvionics" /> property's name.
        /// </summary>
        public const string PartialPanelAvionicsPropertyName = "PartialPanelAvionics";

        private bool partialPanelAvionics;

        /// <summary>
        ///     The <see cref="PartialPanelEngine" /> property's name.
        /// </summary>
        public const string PartialPanelEnginePropertyName = "PartialPanelEngine";

        private bool partialPanelEngine;

        /// <summary>
        ///     The <see cref="PartialPanelFuelIndicator" /> property's name.
        /// </summary>
        public const string PartialPanelFuelIndicatorPropertyName = "PartialPanelFuelIndicator";

        private bool partialPanelFuelIndicator;

        /// <summary>
        ///     The <see cref="PartialPanelHeading" /> property's name.
        /// </summary>
        public const string PartialPanelHeadingPropertyName = "PartialPanelHeading";

        private bool partialPanelHeading;

        /// <summary>
        ///     The <see cref="PartialPanelVerticalVelocity" /> property's name.
        /// </summary>
        public const string PartialPanelVerticalVelocityPropertyName = "PartialPanelVerticalVelocity";

        private bool partialPanelVerticalVelocity;

        /// <summary>
        ///     The <see cref="PartialPanelTransponder" /> property's name.
        /// </summary>
        public const string PartialPanelTransponderPropertyName = "PartialPanelTransponder";

        private bool partialPanelTransponder;

        /// <summary>
        ///     The <see cref="PartialPanelNav" /> property's name.
        /// </summary>
        public const string PartialPanelNavPropertyName = "PartialPanelNav";

        private bool partialPanelNav;

        /// <summary>
        ///     The <see cref="PartialPanelPitot" /> property's name.
        /// </summary>
        public const string PartialPanelPitotPropertyName = "PartialPanelPitot";

        private bool partialPanelPitot;

        /// <summary>
        ///     The <see cref="PartialPanelTurnCoordinator" /> property's name.
        /// </summary>
        public const string PartialPanelTurnCoordinatorPropertyName = "PartialPanelTurnCoordinator";

        private bool partialPanelTurnCoordinator;

        /// <summary>
        ///     The <see cref="PartialPanelVacuum" /> property's name.
        /// </summary>
        public const string PartialPanelVacuumPropertyName = "PartialPanelVacuum";

        private bool partialPanelVacuum;

        /// <summary>
        ///     The <see cref="PartialPanelTacan" /> property's name.
        /// </summary>
        public const string PartialPanelTacanPropertyName = "PartialPanelTacan";

        private bool partialPanelTacan;

        /// <summary>
        /// Builds state with field defaults only and reads nothing from a file. The parent flight
        /// is needed before any setter runs, because most setters set its IsDirty flag.
        /// </summary>
        public AircraftSystemsStatus(Flight parentFlight)
        {
            // No file is read and no notifications are raised; the other fields keep their
            // declared initial values, and fields without one hold their type's default of false,
            // 0 or null.
            this.parentFlight = parentFlight;
        }

        /// <summary>
        /// Loads every value from a parsed flight file. Fields that are not read here, such as the
        /// standby ADF frequencies, HSI values and partial-panel flags, keep their defaults.
        /// </summary>
        public AircraftSystemsStatus(SimIniData parsedData, Flight parentFlight)
        {
            // The reads below assign fields directly and never go through the setters, so loading
            // raises no property notifications, sends no message and does not mark the flight
            // dirty.
            this.parentFlight = parentFlight;

            // Each call names a section and a key, and the type argument sets the value type
            // returned, so the form a key is read in here should match the Write overload Save
            // uses for it.
            batterySwitch = parsedData.Read<bool>("Systems.0", "BatterySwitch");
            structuralDeiceSwitch = parsedData.Read<bool>("Systems.0", "StructuralDeiceSwitch");
            propDeiceSwitch = parsedData.Read<bool>("Systems.0", "PropDeiceSwitch");
            // AutoBrakes is stored as a number, so any positive level counts as on. Save writes it
            // back as "1" or "0", so a level of 3 becomes 1 after a round trip.
            autoBrakes = parsedData.Read<int>("Systems.0", "AutoBrakes") > 0;
            standbyVacuum = parsedData.Read<bool>("Systems.0", "StandbyVacuum");
            propSync = parsedData.Read<bool>("Systems.0", "PropSync");
            autoFeatherSwitch = parsedData.Read<bool>("Systems.0", "AutoFeatherSwitch");
            flightDirector = parsedData.Read<bool>("Systems.0", FlightDirectorPropertyName);
            launchBarSwitch = parsedData.Read<bool>("Systems.0", "LaunchBarSwitch");
            launchBarState = parsedData.Read<bool>("Systems.0", "LaunchBarState");
            tailHookHandle = parsedData.Read<bool>("Systems.0", "TailHookHandle");
            tailHookState = parsedData.Read<bool>("Systems.0", "TailHookState");
            foldingWingsHandle = parsedData.Read<bool>("Systems.0", "FoldingWingsHandle");
            // Kept as raw text in the form "left,right", for example "1,0" means the left wing is
            // folded and the right is not. The two folded flags are derived from this string and
            // are not loaded on their own.
            foldingWingsState = parsedData.Read<string>("Systems.0", "FoldingWingsState");

            // Lights and pitot heat come from Switches.0; Save writes each one back only when the
            // type reports that switch.
            pitotHeat = parsedData.Read<bool>("Switches.0", "PitotHeat");
            beaconLights = parsedData.Read<bool>("Switches.0", "BeaconLights");
            landingLights = parsedData.Read<bool>("Switches.0", "LandingLights");
            logoLights = parsedData.Read<bool>("Switches.0", "LogoLights");
            navLights = parsedData.Read<bool>("Switches.0", "NavLights");
            panelLights = parsedData.Read<bool>("Switches.0", "PanelLights");
            recognitionLights = parsedData.Read<bool>("Switches.0", "RecognitionLights");
            strobeLights = parsedData.Read<bool>("Switches.0", "StrobeLights");
            taxiLights = parsedData.Read<bool>("Switches.0", "TaxiLights");
            wingLights = parsedData.Read<bool>("Switches.0", "WingLights");
            cabinLights = parsedData.Read<bool>("Switches.0", "CabinLights");

            // Radio keys are spelled inconsistently in case, such as Comm1StandBy next to
            // Comm2Standby, and Save repeats each spelling exactly; changing one side alone would
            // break the round trip.
            avionicsSwitch = parsedData.Read<bool>("Avionics.0", "AvionicsSwitch");
            com1 = parsedData.Read<double>("Avionics.0", "Comm1Active");
            com1Standby = parsedData.Read<double>("Avionics.0", "Comm1StandBy");
            com2 = parsedData.Read<double>("Avionics.0", "Comm2Active");
            com2Standby = parsedData.Read<double>("Avionics.0", "Comm2Standby");
            nav1 = parsedData.Read<double>("Avionics.0", "Nav1Active");
            nav1Standby = parsedData.Read<double>("Avionics.0", "Nav1Standby");
            nav1Obs = parsedData.Read<int>("Avionics.0", "OBS1");
            nav2 = parsedData.Read<double>("Avionics.0", "Nav2Active");
            nav2Standby = parsedData.Read<double>("Avionics.0", "Nav2Standby");
            nav2Obs = parsedData.Read<int>("Avionics.0", "OBS2");
            // The standby ADF frequencies have no read here, so Adf1Standby and Adf2Standby hold 0
            // after loading.
            adf1 = parsedData.Read<double>("Avionics.0", "ADFActive");
            adf2 = parsedData.Read<double>("Avionics.0", "ADF2Active");
            // Any value other than 1, including a missing key read as 0, selects DME 2.
            selectedDme = parsedData.Read<int>("Avionics.0", "DMESelected") == 1 ? 1 : 2;
            // Replaces the 1200 initializer with whatever the Transponder key holds, kept as an
            // int with no check on its digits.
            transponderCode = parsedData.Read<int>("Avionics.0", "Transponder");
            // ComTransmit 1 selects COM1 and every other value selects COM2. So after loading,
            // exactly one transmit flag is true. The two setters are independent and do not keep
            // this pairing.
            var comTransmit = parsedData.Read<int>("Avionics.0", "ComTransmit");
            com1Transmit = comTransmit == 1;
            com2Transmit = !com1Transmit;
            // The audio panel flags are read for every aircraft, even for types whose Save skips
            // the whole audio block.
            comReceiveBoth = parsedData.Read<bool>("Avionics.0", "ComReceiveBoth");
            nav1Listen = parsedData.Read<bool>("Avionics.0", "AudioNav1Listen");
            nav2Listen = parsedData.Read<bool>("Avionics.0", "AudioNav2Listen");
            markerListen = parsedData.Read<bool>("Avionics.0", "AudioMarkerListen");
            dmeListen = parsedData.Read<bool>("Avionics.0", "AudioDmeListen");
            adf1Listen = parsedData.Read<bool>("Avionics.0", "AudioAdfListen");
            adf2Listen = parsedData.Read<bool>("Avionics.0", "AudioAdf2Listen");

            // Spoiler, flap and gear positions are read as doubles exactly as stored, with no
            // clamping.
            spoilersHandle = parsedData.Read<double>("Controls.0", "SpoilersHandle");
            flapsHandle = parsedData.Read<double>("Controls.0", "FlapsHandle");
            leftFlap = parsedData.Read<double>("Controls.0", "LeftFlap");
            rightFlap = parsedData.Read<double>("Controls.0", "RightFlap");
            gearsHandle = parsedData.Read<double>("Controls.0", "GearsHandle");
            gear1 = parsedData.Read<double>("Controls.0", "Gear1");
            gear2 = parsedData.Read<double>("Controls.0", "Gear2");
            gear3 = parsedData.Read<double>("Controls.0", "Gear3");
            // The gear counts as up only when the handle is exactly 0. Any other handle value,
            // including the 0.01 set by Gear1, reads as down.
            gearUp = gearsHandle == 0;
            // Yoke, rudder and toe brake positions are raw axis values that Save writes back for
            // every type.
            yokeY = parsedData.Read<double>("Controls.0", "YokeY");
            yokeX = parsedData.Read<double>("Controls.0", "YokeX");
            rudder = parsedData.Read<double>("Controls.0", "Rudder");
            leftBrake = parsedData.Read<double>("Controls.0", "LeftBrake");
            rightBrake = parsedData.Read<double>("Controls.0", "RightBrake");
            // The key comes from the ParkingBrakePropertyName constant, the same one Save uses.
            parkingBrake = parsedData.Read<double>("Controls.0", ParkingBrakePropertyName);
            // The handle must exceed 1 to count as set, so a stored 1 or 0.5 loads as released.
            // The ParkingBrakeSet setter writes 100 or 0, which stays on the correct side of this
            // threshold.
            parkingBrakeSet = parkingBrake > 1;
            // RudderTrimPct and AileronTrimPct feed rudderTrim and aileronTrim; elevator trim is
            // stored without a Pct suffix.
            elevatorTrim = parsedData.Read<double>("Controls.0", "ElevatorTrim");
            rudderTrim = parsedData.Read<double>("Controls.0", "RudderTrimPct");
            aileronTrim = parsedData.Read<double>("Controls.0", "AileronTrimPct");

            // Must run after both switches are read, because the avionics circuit is powered only
            // when both the battery and the avionics switch are on.
            circuitAvionicsOn = batterySwitch && avionicsSwitch;
        }

        /// <summary>
        /// MemberwiseClone is shallow. The copy shares the same parent flight and the same Vor and
        /// Ndb objects, and setters on the copy still mark that shared flight dirty.
        /// </summary>
        public AircraftSystemsStatus Clone()
        {
            // Value fields such as switch states and frequencies are copied, so later changes to
            // them on either object stay separate. The same holds for foldingWingsState, because
            // strings are immutable and the setters replace the string rather than change it.
            return (AircraftSystemsStatus)MemberwiseClone();
        }

        /// <summary>
        /// Writes into an existing flight file, key by key. Keys skipped because the type lacks the
        /// equipment keep whatever the file already held. Requires the parent flight, its aircraft
        /// and the variation to be set.
        /// </summary>
        public void Save(SimIniData f)
        {
            // The type is looked up before the first Write, so a missing link in the flight,
            // aircraft or variation chain stops Save before any key is written.
            var type = parentFlight.Aircraft.Variation.AircraftType;

            // Example: for a type with HasBattery false, BatterySwitch is not written, so the file
            // keeps its old battery value even if the property was changed.
            if (type.HasBattery)
            {
                f.Write("Systems.0", "BatterySwitch", batterySwitch);
            }

            if (type.HasStructuralDeice)
            {
                f.Write("Systems.0", "StructuralDeiceSwitch", structuralDeiceSwitch);
            }

            if (type.HasPropDeice)
            {
                f.Write("Systems.0", "PropDeiceSwitch", propDeiceSwitch);
            }

            // Written unconditionally as a 0 or 1 string, matching the integer read in the
            // constructor.
            f.Write("Systems.0", "AutoBrakes", autoBrakes ? "1" : "0");

            if (type.HasStandbyVacuum)
            {
                f.Write("Systems.0", "StandbyVacuum", standbyVacuum);
            }

            if (type.HasPropSync)
            {
                f.Write("Systems.0", "PropSync", propSync);
            }

            if (type.HasAutoFeather)
            {
                f.Write("Systems.0", "AutoFeatherSwitch", autoFeatherSwitch);
            }

            if (type.HasFlightDirector)
            {
                // Written under the key held in FlightDirectorPropertyName, which matches the
                // constructor's read.
                f.Write("Systems.0", FlightDirectorPropertyName, flightDirector);
            }

            if (type.HasLaunchBar)
            {
                f.Write("Systems.0", "LaunchBarSwitch", launchBarSwitch);
            }

            // The launch bar handle and state are both gated on HasLaunchBar. The state is written
            // as "1" or "0" rather than as a boolean.
            if (type.HasLaunchBar)
            {
                f.Write("Systems.0", "LaunchBarState", launchBarState ? "1" : "0");
            }

            if (type.HasTailHook)
            {
                f.Write("Systems.0", "TailHookHandle", tailHookHandle);
            }

            // The tail hook state uses the same "1" or "0" form as the launch bar state.
            if (type.HasTailHook)
            {
                f.Write("Systems.0", "TailHookState", tailHookState ? "1" : "0");
            }

            if (type.HasFoldingWings)
            {
                f.Write("Systems.0", "FoldingWingsHandle", foldingWingsHandle);
            }

            // Writes the raw "left,right" text. If the string was never loaded or set, it is null
            // here.
            if (type.HasFoldingWings)
            {
                f.Write("Systems.0", "FoldingWingsState", foldingWingsState);
            }

            if (type.HasPitotHeat)
            {
                f.Write("Switches.0", "PitotHeat", pitotHeat);
            }

            if (type.HasBeaconLights)
            {
                f.Write("Switches.0", "BeaconLights", beaconLights);
            }

            if (type.HasLandingLights)
            {
                f.Write("Switches.0", "LandingLights", landingLights);
            }

            if (type.HasLogoLights)
            {
                f.Write("Switches.0", "LogoLights", logoLights);
            }

            if (type.HasNavigationLights)
            {
                f.Write("Switches.0", "NavLights", navLights);
            }

            if (type.HasPanelLights)
            {
                f.Write("Switches.0", "PanelLights", panelLights);
            }

            if (type.HasRecognitionLights)
            {
                f.Write("Switches.0", "RecognitionLights", recognitionLights);
            }

            if (type.HasStrobeLights)
            {
                f.Write("Switches.0", "StrobeLights", strobeLights);
            }

            if (type.HasTaxiLights)
            {
                f.Write("Switches.0", "TaxiLights", taxiLights);
            }

            if (type.HasWingLights)
            {
                f.Write("Switches.0", "WingLights", wingLights);
            }

            if (type.HasCabinLights)
            {
                f.Write("Switches.0", "CabinLights", cabinLights);
            }

            if (type.HasAvionics)
            {
                // The avionics master switch is saved on HasAvionics alone; that flag does not
                // gate any of the radio writes that follow.
                f.Write("Avionics.0", "AvionicsSwitch", avionicsSwitch);
            }

            if (type.HasCom1)
            {
                // Each radio has its own active and standby flag, so a type can save COM1 active
                // without COM1 standby.
                f.Write("Avionics.0", "Comm1Active", com1);
            }

            if (type.HasCom1Standby)
            {
                // The key is spelled Comm1StandBy, exactly as the constructor reads it.
                f.Write("Avionics.0", "Comm1StandBy", com1Standby);
            }

            if (type.HasCom2)
            {
                f.Write("Avionics.0", "Comm2Active", com2);
            }

            if (type.HasCom2Standby)
            {
                f.Write("Avionics.0", "Comm2Standby", com2Standby);
            }

            if (type.HasNav1)
            {
                f.Write("Avionics.0", "Nav1Active", nav1);
            }

            if (type.HasNav1Standby)
            {
                f.Write("Avionics.0", "Nav1Standby", nav1Standby);
            }

            // The OBS course is tied to the presence of the NAV radio, not to the standby radio.
            if (type.HasNav1)
            {
                f.Write("Avionics.0", "OBS1", nav1Obs);
            }

            if (type.HasNav2)
            {
                f.Write("Avionics.0", "Nav2Active", nav2);
            }

            if (type.HasNav2Standby)
            {
                f.Write("Avionics.0", "Nav2Standby", nav2Standby);
            }

            if (type.HasNav2)
            {
                // OBS2 follows HasNav2, mirroring the way OBS1 follows HasNav1.
                f.Write("Avionics.0", "OBS2", nav2Obs);
            }

            if (type.HasAdf1)
            {
                // Only the active ADF frequencies are written; the standby values have no key in
                // this file.
                f.Write("Avionics.0", "ADFActive", adf1);
            }

            if (type.HasAdf2)
            {
                f.Write("Avionics.0", "ADF2Active", adf2);
            }

            if (type.HasTransponder)
            {
                // Writes the int as held, for example 1234 after TransponderCode was set to 1234.
                // No formatting or digit check is applied here.
                f.Write("Avionics.0", "Transponder", transponderCode);
            }

            // The DME selection is written whenever either NAV radio exists.
            if (type.HasNav1 | type.HasNav2)
            {
                // The single | evaluates both flags, with the same result as ||. selectedDme is
                // written as held, so a value such as 3 set through SelectedDme is saved as 3 and
                // reloads as 2.
                f.Write("Avionics.0", "DMESelected", selectedDme);
            }

            if (type.HasAudioPanel)
            {
                // Mirrors the load rule: 1 for COM1 and 2 otherwise. Com2Transmit itself is not
                // written.
                f.Write("Avionics.0", "ComTransmit", com1Transmit ? 1 : 2);
                // Receive-both and all listen flags are saved only together with ComTransmit,
                // inside the audio panel check.
                f.Write("Avionics.0", "ComReceiveBoth", comReceiveBoth);
                f.Write("Avionics.0", "AudioNav1Listen", nav1Listen);
                f.Write("Avionics.0", "AudioNav2Listen", nav2Listen);
                f.Write("Avionics.0", "AudioMarkerListen", markerListen);
                f.Write("Avionics.0", "AudioDmeListen", dmeListen);
                f.Write("Avionics.0", "AudioAdfListen", adf1Listen);
                f.Write("Avionics.0", "AudioAdf2Listen", adf2Listen);
            }

            // The flight control surfaces, yoke, rudder, toe brakes and trims are written for
            // every aircraft type. Only the gear and parking brake depend on equipment.
            f.Write("Controls.0", "SpoilersHandle", spoilersHandle);
            // Handle and both flap positions are saved as separate keys; after any FlapsHandle
            // change all three hold the same value.
            f.Write("Controls.0", "FlapsHandle", flapsHandle);
            f.Write("Controls.0", "LeftFlap", leftFlap);
            f.Write("Controls.0", "RightFlap", rightFlap);
            // Fixed-gear types keep the gear keys already in the file.
            if (type.HasRetractableGear)
            {
                // The handle and all three legs are written together. After a Gear1 change the
                // legs are equal and the handle is 0 or 0.01.
                f.Write("Controls.0", "GearsHandle", gearsHandle);
                f.Write("Controls.0", "Gear1", gear1);
                f.Write("Controls.0", "Gear2", gear2);
                f.Write("Controls.0", "Gear3", gear3);
            }

            // Written for every type, like the flap and trim keys.
            f.Write("Controls.0", "YokeY", yokeY);
            f.Write("Controls.0", "YokeX", yokeX);
            f.Write("Controls.0", "Rudder", rudder);
            f.Write("Controls.0", "LeftBrake", leftBrake);
            f.Write("Controls.0", "RightBrake", rightBrake);
            if (type.HasParkingBrake)
            {
                // Writes the raw handle, for example 100 after ParkingBrakeSet is turned on, which
                // the constructor reads back as set because 100 is greater than 1.
                f.Write("Controls.0", ParkingBrakePropertyName, parkingBrake);
            }

            // The trim keys are written last, with the same Pct suffixes the constructor reads.
            f.Write("Controls.0", "ElevatorTrim", elevatorTrim);
            f.Write("Controls.0", "RudderTrimPct", rudderTrim);
            f.Write("Controls.0", "AileronTrimPct", aileronTrim);
        }

        /// <summary>
        /// Plain accessor with no notification. Assigning another flight redirects later dirty
        /// marks and changes which aircraft type Save and the switch setters consult.
        /// </summary>
        public Flight ParentFlight
        {
            get { return parentFlight; }
            set { parentFlight = value; }
        }

        /// <summary>
        /// The hook position is a second flag beside the handle. Both are loaded from Systems.0,
        /// and neither setter changes the other.
        /// </summary>
        public bool TailHookState
        {
            get { return tailHookState; }
            set
            {
                // Like every notifying setter here, it starts with a guard, so assigning the
                // current value raises no notifications and leaves IsDirty untouched.
                if (tailHookState == value)
                    return;

                RaisePropertyChanging(() => TailHookState);
                tailHookState = value;
                RaisePropertyChanged(() => TailHookState);
                // The dirty mark follows the changed notification, so handlers of that
                // notification still see IsDirty at its old value; Nav1Obs is the one setter that
                // marks dirty first.
                parentFlight.IsDirty = true;
            }
        }

        public bool TailHookHandle
        {
            get { return tailHookHandle; }
            set
            {
                if (tailHookHandle == value)
                    return;

                RaisePropertyChanging(() => TailHookHandle);
                tailHookHandle = value;
                RaisePropertyChanged(() => TailHookHandle);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has structural deice; otherwise the file keeps its earlier
        /// value.
        /// </summary>
        public bool StructuralDeiceSwitch
        {
            get { return structuralDeiceSwitch; }
            set
            {
                if (structuralDeiceSwitch == value)
                    return;

                RaisePropertyChanging(() => StructuralDeiceSwitch);
                structuralDeiceSwitch = value;
                RaisePropertyChanged(() => StructuralDeiceSwitch);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has a standby vacuum. It is not linked to PartialPanelVacuum.
        /// </summary>
        public bool StandbyVacuum
        {
            get { return standbyVacuum; }
            set
            {
                if (standbyVacuum == value)
                    return;

                RaisePropertyChanging(() => StandbyVacuum);
                standbyVacuum = value;
                RaisePropertyChanged(() => StandbyVacuum);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has prop sync.
        /// </summary>
        public bool PropSync
        {
            get { return propSync; }
            set
            {
                if (propSync == value)
                    return;

                RaisePropertyChanging(() => PropSync);
                propSync = value;
                RaisePropertyChanged(() => PropSync);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has prop deice, separately from the structural deice switch.
        /// </summary>
        public bool PropDeiceSwitch
        {
            get { return propDeiceSwitch; }
            set
            {
                if (propDeiceSwitch == value)
                    return;

                RaisePropertyChanging(() => PropDeiceSwitch);
                propDeiceSwitch = value;
                RaisePropertyChanged(() => PropDeiceSwitch);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Independent of LaunchBarState; both are saved only when the type has a launch bar.
        /// </summary>
        public bool LaunchBarSwitch
        {
            get { return launchBarSwitch; }
            set
            {
                if (launchBarSwitch == value)
                    return;

                RaisePropertyChanging(() => LaunchBarSwitch);
                launchBarSwitch = value;
                RaisePropertyChanged(() => LaunchBarSwitch);
                parentFlight.IsDirty = true;
            }
        }

        public bool LaunchBarState
        {
            get { return launchBarState; }
            set
            {
                if (launchBarState == value)
                    return;

                RaisePropertyChanging(() => LaunchBarState);
                launchBarState = value;
                RaisePropertyChanged(() => LaunchBarState);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Assigning the raw string changes what LeftWingFolded and RightWingFolded return, but
        /// only FoldingWingsState's notifications are raised.
        /// </summary>
        public string FoldingWingsState
        {
            get { return foldingWingsState; }
            set
            {
                // String == compares contents, so assigning an equal string built elsewhere counts
                // as no change.
                if (foldingWingsState == value)
                    return;

                RaisePropertyChanging(() => FoldingWingsState);
                foldingWingsState = value;
                RaisePropertyChanged(() => FoldingWingsState);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Separate from the fold string, so moving the handle does not fold or unfold either wing.
        /// </summary>
        public bool FoldingWingsHandle
        {
            get { return foldingWingsHandle; }
            set
            {
                if (foldingWingsHandle == value)
                    return;

                RaisePropertyChanging(() => FoldingWingsHandle);
                foldingWingsHandle = value;
                RaisePropertyChanged(() => FoldingWingsHandle);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Derived from the folding-wings string, where the second field is the right wing. For
        /// example, "0,1" gives true, while "1" or an empty or null string gives false.
        /// </summary>
        public bool RightWingFolded
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(foldingWingsState))
                {
                    // A string with three fields, such as "1,0,1", still uses only the second
                    // field here, and Trim lets "0, 1" read as folded.
                    var parts = foldingWingsState.Split(',');
                    return parts.Length > 1 && parts[1].Trim() == "1";
                }
                return false;
            }

            // Rebuilds the string from the new right value. The left side comes from the current
            // string, so it keeps the loaded or previously set left wing state.
            set
            {
                // Compares through the getter, so the guard follows the string and not the
                // rightWingFolded field.
                if (RightWingFolded == value)
                    return;

                RaisePropertyChanging(() => RightWingFolded);
                // The field is written, but the getter never reads it; the string built next is
                // what Save writes.
                rightWingFolded = value;
                // Example: with "1,0", setting true reads LeftWingFolded as true and builds "1,1".
                // With a single-field string such as "1", LeftWingFolded reads false, so the
                // result is "0,1".
                foldingWingsState = (LeftWingFolded ? "1," : "0,") + (rightWingFolded ? "1" : "0");
                // Only RightWingFolded is announced; FoldingWingsState listeners get no
                // notification even though the string changed.
                RaisePropertyChanged(() => RightWingFolded);
                parentFlight.IsDirty = true;
            }
        }

        public bool LeftWingFolded
        {
            // The first field of the folding-wings string is the left wing. The string needs at
            // least two fields, so "1" alone yields false.
            get
            {
                if (!string.IsNullOrWhiteSpace(foldingWingsState))
                {
                    var parts = foldingWingsState.Split(',');
                    // Trim allows spaces, so " 1 ,0" reads as the left wing folded.
                    return parts.Length > 1 && parts[0].Trim() == "1";
                }
                return false;
            }

            // Rebuilds the "left,right" string in the same way as RightWingFolded, taking the
            // right side from the current string.
            set
            {
                if (LeftWingFolded == value)
                    return;

                RaisePropertyChanging(() => LeftWingFolded);
                leftWingFolded = value;
                // Example: "0,1" with value true gives "1,1". A null or blank string gives "1,0",
                // because RightWingFolded then reads false.
                foldingWingsState = (leftWingFolded ? "1," : "0,") + (RightWingFolded ? "1" : "0");
                RaisePropertyChanged(() => LeftWingFolded);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Not marked dirty when changed, even though Save writes this value for types with a
        /// flight director.
        /// </summary>
        public bool FlightDirector
        {
            get { return flightDirector; }
            set
            {
                if (flightDirector == value)
                    return;

                // Uses the string-constant notification overloads rather than the expression
                // overloads most system switches use; both name the same property.
                RaisePropertyChanging(FlightDirectorPropertyName);
                flightDirector = value;
                RaisePropertyChanged(FlightDirectorPropertyName);
            }
        }

        /// <summary>
        /// Runtime-only: there is no file key, so neither constructor reads it and Save does not
        /// write it, yet the setter marks the flight dirty.
        /// </summary>
        public double FlightDirectorPitch
        {
            get { return flightDirectorPitch; }
            set
            {
                // Changes smaller than 0.1 are ignored. For example, 5.0 to 5.05 raises nothing
                // and keeps 5.0, while 5.0 to 5.1 is applied.
                if (Math.Abs(flightDirectorPitch - value) < 0.1)
                    return;

                // The guard compares against the stored value, not the last value offered. Stored
                // 5.0 followed by 5.05 and then 5.09 stays 5.0, while a later 5.1 is applied.
                RaisePropertyChanging(FlightDirectorPitchPropertyName);
                flightDirectorPitch = value;
                RaisePropertyChanged(FlightDirectorPitchPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Also has no file key, and like FlightDirectorPitch its setter marks the flight dirty.
        /// </summary>
        public double FlightDirectorBank
        {
            get { return flightDirectorBank; }
            set
            {
                // Uses the same 0.1 dead band as FlightDirectorPitch.
                if (Math.Abs(flightDirectorBank - value) < 0.1)
                    return;

                RaisePropertyChanging(FlightDirectorBankPropertyName);
                flightDirectorBank = value;
                RaisePropertyChanged(FlightDirectorBankPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// When the value changes, this setter may recompute CircuitAvionicsOn and then broadcasts
        /// an AircraftSystemsStatusChangedMessage carrying this instance.
        /// </summary>
        public bool BatterySwitch
        {
            get { return batterySwitch; }
            set
            {
                if (batterySwitch == value)
                    return;

                RaisePropertyChanging(() => BatterySwitch);
                // Stored before the recompute, so batterySwitch && avionicsSwitch sees the new
                // value.
                batterySwitch = value;

                // The avionics circuit is recomputed only for aircraft that are not sim aircraft.
                // For sim aircraft, CircuitAvionicsOn changes only when it is set directly.
                if (parentFlight != null && parentFlight.Aircraft != null && !parentFlight.Aircraft.IsSimAircraft)
                {
                    // Goes through the CircuitAvionicsOn setter, so its own notifications fire
                    // only if the result differs. Example: turning the battery off while avionics
                    // is on changes the circuit from true to false.
                    CircuitAvionicsOn = batterySwitch && avionicsSwitch;
                }

                RaisePropertyChanged(() => BatterySwitch);

                // Broadcast after the property notification, so receivers see both the new switch
                // value and the recomputed circuit state.
                Messenger.Default.Send(new AircraftSystemsStatusChangedMessage(this));
                // The message is sent before this mark, so its recipients see IsDirty at its old
                // value.
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has auto feather.
        /// </summary>
        public bool AutoFeatherSwitch
        {
            get { return autoFeatherSwitch; }
            set
            {
                if (autoFeatherSwitch == value)
                    return;

                RaisePropertyChanging(() => AutoFeatherSwitch);
                autoFeatherSwitch = value;
                RaisePropertyChanged(() => AutoFeatherSwitch);
                parentFlight.IsDirty = true;

            }
        }

        /// <summary>
        /// The setter can only choose on or off; no numeric brake level is kept anywhere in this
        /// class.
        /// </summary>
        public bool AutoBrakes
        {
            get { return autoBrakes; }
            set
            {
                if (autoBrakes == value)
                    return;

                RaisePropertyChanging(() => AutoBrakes);
                autoBrakes = value;
                RaisePropertyChanged(() => AutoBrakes);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// The light switches from here to BeaconLights share one pattern: each is saved under
        /// Switches.0 only when the type reports that light, and none affects another.
        /// </summary>
        public bool WingLights
        {
            get { return wingLights; }
            set
            {
                if (wingLights == value)
                    return;

                RaisePropertyChanging(() => WingLights);
                wingLights = value;
                RaisePropertyChanged(() => WingLights);
                parentFlight.IsDirty = true;
            }
        }

        public bool TaxiLights
        {
            get { return taxiLights; }
            set
            {
                if (taxiLights == value)
                    return;

                RaisePropertyChanging(() => TaxiLights);
                taxiLights = value;
                RaisePropertyChanged(() => TaxiLights);
                parentFlight.IsDirty = true;
            }
        }

        public bool StrobeLights
        {
            get { return strobeLights; }
            set
            {
                if (strobeLights == value)
                    return;

                RaisePropertyChanging(() => StrobeLights);
                strobeLights = value;
                RaisePropertyChanged(() => StrobeLights);
                parentFlight.IsDirty = true;
            }
        }

        public bool RecognitionLights
        {
            get { return recognitionLights; }
            set
            {
                if (recognitionLights == value)
                    return;

                RaisePropertyChanging(() => RecognitionLights);
                recognitionLights = value;
                RaisePropertyChanged(() => RecognitionLights);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved under Switches.0 only when the type has pitot heat. It is not linked to
        /// PartialPanelPitot.
        /// </summary>
        public bool PitotHeat
        {
            get { return pitotHeat; }
            set
            {
                if (pitotHeat == value)
                    return;

                RaisePropertyChanging(() => PitotHeat);
                pitotHeat = value;
                RaisePropertyChanged(() => PitotHeat);
                parentFlight.IsDirty = true;
            }
        }

        public bool PanelLights
        {
            get { return panelLights; }
            set
            {
                if (panelLights == value)
                    return;

                RaisePropertyChanging(() => PanelLights);
                panelLights = value;
                RaisePropertyChanged(() => PanelLights);
                parentFlight.IsDirty = true;
            }
        }

        public bool NavLights
        {
            get { return navLights; }
            set
            {
                if (navLights == value)
                    return;

                RaisePropertyChanging(() => NavLights);
                navLights = value;
                RaisePropertyChanged(() => NavLights);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has logo lights.
        /// </summary>
        public bool LogoLights
        {
            get { return logoLights; }
            set
            {
                if (logoLights == value)
                    return;

                RaisePropertyChanging(() => LogoLights);
                logoLights = value;
                RaisePropertyChanged(() => LogoLights);
                parentFlight.IsDirty = true;
            }
        }

        public bool LandingLights
        {
            get { return landingLights; }
            set
            {
                if (landingLights == value)
                    return;

                RaisePropertyChanging(() => LandingLights);
                landingLights = value;
                RaisePropertyChanged(() => LandingLights);
                parentFlight.IsDirty = true;
            }
        }

        public bool CabinLights
        {
            get { return cabinLights; }
            set
            {
                if (cabinLights == value)
                    return;

                RaisePropertyChanging(() => CabinLights);
                cabinLights = value;
                RaisePropertyChanged(() => CabinLights);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved only when the type has beacon lights.
        /// </summary>
        public bool BeaconLights
        {
            get { return beaconLights; }
            set
            {
                if (beaconLights == value)
                    return;

                RaisePropertyChanging(() => BeaconLights);
                beaconLights = value;
                RaisePropertyChanged(() => BeaconLights);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Mirrors BatterySwitch: it recomputes the circuit for aircraft that are not sim aircraft
        /// and broadcasts the same message type.
        /// </summary>
        public bool AvionicsSwitch
        {
            get { return avionicsSwitch; }
            set
            {
                if (avionicsSwitch == value)
                    return;

                RaisePropertyChanging(() => AvionicsSwitch);
                // Stored before the recompute, so the new switch value takes part in it.
                avionicsSwitch = value;

                if (parentFlight != null && parentFlight.Aircraft != null && !parentFlight.Aircraft.IsSimAircraft)
                {
                    // Same rule as BatterySwitch: the circuit is on only when both switches are
                    // on.
                    CircuitAvionicsOn = batterySwitch && avionicsSwitch;
                }

                RaisePropertyChanged(() => AvionicsSwitch);

                // Sent after the AvionicsSwitch changed notification and after any
                // CircuitAvionicsOn change, so recipients see both new values.
                Messenger.Default.Send(new AircraftSystemsStatusChangedMessage(this));
                parentFlight.IsDirty = true;
            }
        }

        public double Nav2Standby
        {
            get { return nav2Standby; }
            set
            {
                // Frequencies are compared for exact equality, so any difference, however small,
                // counts as a change.
                if (nav2Standby == value)
                    return;

                RaisePropertyChanging(() => Nav2Standby);
                nav2Standby = value;
                RaisePropertyChanged(() => Nav2Standby);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as Nav2Active only when the type has NAV2.
        /// </summary>
        public double Nav2
        {
            get { return nav2; }
            set
            {
                if (nav2 == value)
                    return;

                RaisePropertyChanging(() => Nav2);
                nav2 = value;
                RaisePropertyChanged(() => Nav2);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Not marked dirty, although Save writes OBS2. Nav1Obs does mark the flight dirty.
        /// </summary>
        public int Nav2Obs
        {
            get { return nav2Obs; }
            set
            {
                if (nav2Obs == value)
                    return;

                RaisePropertyChanging(Nav2ObsPropertyName);
                nav2Obs = value;
                RaisePropertyChanged(Nav2ObsPropertyName);
            }
        }

        public Vor Vor2
        {
            get { return vor2; }
            set
            {
                if (vor2 == value)
                    return;

                RaisePropertyChanging(Vor2PropertyName);
                vor2 = value;
                RaisePropertyChanged(Vor2PropertyName);
            }
        }

        /// <summary>
        /// Saved as Nav1Standby under HasNav1Standby, a flag separate from the NAV1 active one.
        /// </summary>
        public double Nav1Standby
        {
            get { return nav1Standby; }
            set
            {
                if (nav1Standby == value)
                    return;

                RaisePropertyChanging(() => Nav1Standby);
                nav1Standby = value;
                RaisePropertyChanged(() => Nav1Standby);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as Nav1Active only when the type has NAV1.
        /// </summary>
        public double Nav1
        {
            get { return nav1; }
            set
            {
                if (nav1 == value)
                    return;

                RaisePropertyChanging(() => Nav1);
                nav1 = value;
                RaisePropertyChanged(() => Nav1);
                parentFlight.IsDirty = true;
            }
        }

        public Vor Vor1
        {
            get { return vor1; }
            set
            {
                if (vor1 == value)
                    return;

                RaisePropertyChanging(Vor1PropertyName);
                vor1 = value;
                RaisePropertyChanged(Vor1PropertyName);
            }
        }

        public int Nav1Obs
        {
            get { return nav1Obs; }
            set
            {
                if (nav1Obs == value)
                    return;

                RaisePropertyChanging(Nav1ObsPropertyName);
                nav1Obs = value;
                // Marked dirty before the changed notification, unlike the other setters, so
                // handlers already see the flight as dirty.
                parentFlight.IsDirty = true;
                RaisePropertyChanged(Nav1ObsPropertyName);
            }
        }

        /// <summary>
        /// Any int is stored, since nothing here limits its range.
        /// </summary>
        public int HsiToFrom
        {
            get { return hsiToFrom; }
            set
            {
                if (hsiToFrom == value)
                    return;

                RaisePropertyChanging(HsiToFromPropertyName);
                hsiToFrom = value;
                RaisePropertyChanged(HsiToFromPropertyName);
            }
        }

        /// <summary>
        /// Uses exact comparison, unlike HsiBearing's 0.1 dead band, so every needle movement
        /// raises notifications.
        /// </summary>
        public double HsiCdiNeedle
        {
            get { return hsiCdiNeedle; }
            set
            {
                if (hsiCdiNeedle == value)
                    return;

                RaisePropertyChanging(HsiCdiNeedlePropertyName);
                hsiCdiNeedle = value;
                RaisePropertyChanged(HsiCdiNeedlePropertyName);
            }
        }

        /// <summary>
        /// Exact comparison, like HsiCdiNeedle.
        /// </summary>
        public double HsiGsiNeedle
        {
            get { return hsiGsiNeedle; }
            set
            {
                if (hsiGsiNeedle == value)
                    return;

                RaisePropertyChanging(HsiGsiNeedlePropertyName);
                hsiGsiNeedle = value;
                RaisePropertyChanged(HsiGsiNeedlePropertyName);
            }
        }

        /// <summary>
        /// Kept apart from the needle value; setting either one does not change the other.
        /// </summary>
        public bool HsiCdiNeedleValid
        {
            get { return hsiCdiNeedleValid; }
            set
            {
                if (hsiCdiNeedleValid == value)
                    return;

                RaisePropertyChanging(HsiCdiNeedleValidPropertyName);
                hsiCdiNeedleValid = value;
                RaisePropertyChanged(HsiCdiNeedleValidPropertyName);
            }
        }

        /// <summary>
        /// Kept apart from HsiGsiNeedle in the same way as the CDI validity flag.
        /// </summary>
        public bool HsiGsiNeedleValid
        {
            get { return hsiGsiNeedleValid; }
            set
            {
                if (hsiGsiNeedleValid == value)
                    return;

                RaisePropertyChanging(HsiGsiNeedleValidPropertyName);
                hsiGsiNeedleValid = value;
                RaisePropertyChanged(HsiGsiNeedleValidPropertyName);
            }
        }

        public double HsiBearing
        {
            get { return hsiBearing; }
            set
            {
                // Bearing changes under 0.1 are ignored, the same as the flight director values.
                if (Math.Abs(hsiBearing - value) < 0.1)
                    return;

                // Example: stored 90.0 with a new 90.05 is ignored, while 90.2 is applied.
                RaisePropertyChanging(HsiBearingPropertyName);
                hsiBearing = value;
                RaisePropertyChanged(HsiBearingPropertyName);
            }
        }

        public bool HsiBearingValid
        {
            get { return hsiBearingValid; }
            set
            {
                if (hsiBearingValid == value)
                    return;

                RaisePropertyChanging(HsiBearingValidPropertyName);
                hsiBearingValid = value;
                RaisePropertyChanged(HsiBearingValidPropertyName);
            }
        }

        /// <summary>
        /// Runtime-only, and no other member here reads it.
        /// </summary>
        public bool HsiHasLocalizer
        {
            get { return hsiHasLocalizer; }
            set
            {
                if (hsiHasLocalizer == value)
                    return;

                RaisePropertyChanging(HsiHasLocalizerPropertyName);
                hsiHasLocalizer = value;
                RaisePropertyChanged(HsiHasLocalizerPropertyName);
            }
        }

        /// <summary>
        /// Saved as Comm2Standby only when the type has COM2 standby.
        /// </summary>
        public double Com2Standby
        {
            get { return com2Standby; }
            set
            {
                if (com2Standby == value)
                    return;

                RaisePropertyChanging(() => Com2Standby);
                com2Standby = value;
                RaisePropertyChanged(() => Com2Standby);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as Comm2Active only when the type has COM2.
        /// </summary>
        public double Com2
        {
            get { return com2; }
            set
            {
                if (com2 == value)
                    return;

                RaisePropertyChanging(() => Com2);
                com2 = value;
                RaisePropertyChanged(() => Com2);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved under the Comm1StandBy key only when the type has COM1 standby.
        /// </summary>
        public double Com1Standby
        {
            get { return com1Standby; }
            set
            {
                if (com1Standby == value)
                    return;

                RaisePropertyChanging(() => Com1Standby);
                com1Standby = value;
                RaisePropertyChanged(() => Com1Standby);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as Comm1Active only when the type has COM1.
        /// </summary>
        public double Com1
        {
            get { return com1; }
            set
            {
                if (com1 == value)
                    return;

                RaisePropertyChanging(() => Com1);
                com1 = value;
                RaisePropertyChanged(() => Com1);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Uses the string-constant notification overloads and is saved as ADFActive under HasAdf1.
        /// </summary>
        public double Adf1
        {
            get { return adf1; }
            set
            {
                if (adf1 == value)
                    return;

                RaisePropertyChanging(Adf1PropertyName);
                adf1 = value;
                RaisePropertyChanged(Adf1PropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Independent of Adf1: setting the frequency neither looks up nor changes this object.
        /// </summary>
        public Ndb Ndb1
        {
            get { return ndb1; }
            set
            {
                if (ndb1 == value)
                    return;

                RaisePropertyChanging(Ndb1PropertyName);
                ndb1 = value;
                RaisePropertyChanged(Ndb1PropertyName);
            }
        }

        /// <summary>
        /// Not read from or written to the file. The dirty flag it sets does not lead to a saved
        /// value.
        /// </summary>
        public double Adf1Standby
        {
            get { return adf1Standby; }
            set
            {
                if (adf1Standby == value)
                    return;

                RaisePropertyChanging(Adf1StandbyPropertyName);
                adf1Standby = value;
                RaisePropertyChanged(Adf1StandbyPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as ADF2Active under HasAdf2.
        /// </summary>
        public double Adf2
        {
            get { return adf2; }
            set
            {
                if (adf2 == value)
                    return;

                RaisePropertyChanging(Adf2PropertyName);
                adf2 = value;
                RaisePropertyChanged(Adf2PropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Like Ndb1, independent of its ADF frequency.
        /// </summary>
        public Ndb Ndb2
        {
            get { return ndb2; }
            set
            {
                if (ndb2 == value)
                    return;

                RaisePropertyChanging(Ndb2PropertyName);
                ndb2 = value;
                RaisePropertyChanged(Ndb2PropertyName);
            }
        }

        /// <summary>
        /// Like Adf1Standby, it has no file key but still marks the flight dirty.
        /// </summary>
        public double Adf2Standby
        {
            get { return adf2Standby; }
            set
            {
                if (adf2Standby == value)
                    return;

                RaisePropertyChanging(Adf2StandbyPropertyName);
                adf2Standby = value;
                RaisePropertyChanged(Adf2StandbyPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Any int is accepted. For example, 1234 is stored and later saved as given, with no check
        /// on its digits.
        /// </summary>
        public int TransponderCode
        {
            get { return transponderCode; }
            set
            {
                if (transponderCode == value)
                    return;

                RaisePropertyChanging(TransponderCodePropertyName);
                transponderCode = value;
                RaisePropertyChanged(TransponderCodePropertyName);
                parentFlight.IsDirty = true;
            }
        }

        public MarkerBeaconStates MarkerBeaconStatus
        {
            get { return markerBeaconStatus; }
            set
            {
                if (markerBeaconStatus == value)
                    return;

                RaisePropertyChanging(MarkerBeaconStatusPropertyName);
                markerBeaconStatus = value;
                RaisePropertyChanged(MarkerBeaconStatusPropertyName);
            }
        }

        /// <summary>
        /// Setting null after the initial 0 counts as a change and raises notifications, since the
        /// two do not compare equal.
        /// </summary>
        public double? DmeDistance1
        {
            get { return dmeDistance1; }
            set
            {
                // Lifted comparison on nullable doubles: null equals null, and null never equals a
                // number.
                if (dmeDistance1 == value)
                    return;

                RaisePropertyChanging(DmeDistance1PropertyName);
                dmeDistance1 = value;
                RaisePropertyChanged(DmeDistance1PropertyName);
            }
        }

        /// <summary>
        /// Uses the same nullable comparison as DmeDistance1.
        /// </summary>
        public double? DmeSpeed1
        {
            get { return dmeSpeed1; }
            set
            {
                if (dmeSpeed1 == value)
                    return;

                RaisePropertyChanging(DmeSpeed1PropertyName);
                dmeSpeed1 = value;
                RaisePropertyChanged(DmeSpeed1PropertyName);
            }
        }

        /// <summary>
        /// Same nullable pattern as the first DME pair.
        /// </summary>
        public double? DmeDistance2
        {
            get { return dmeDistance2; }
            set
            {
                if (dmeDistance2 == value)
                    return;

                RaisePropertyChanging(DmeDistance2PropertyName);
                dmeDistance2 = value;
                RaisePropertyChanged(DmeDistance2PropertyName);
            }
        }

        /// <summary>
        /// Same nullable pattern as the other DME values.
        /// </summary>
        public double? DmeSpeed2
        {
            get { return dmeSpeed2; }
            set
            {
                if (dmeSpeed2 == value)
                    return;

                RaisePropertyChanging(DmeSpeed2PropertyName);
                dmeSpeed2 = value;
                RaisePropertyChanged(DmeSpeed2PropertyName);
            }
        }

        /// <summary>
        /// Does not mark the flight dirty, although Save writes DMESelected when the type has
        /// either NAV radio. Nothing here limits the value to 1 or 2.
        /// </summary>
        public int SelectedDme
        {
            get { return selectedDme; }
            set
            {
                if (selectedDme == value)
                    return;

                RaisePropertyChanging(SelectedDmePropertyName);
                selectedDme = value;
                RaisePropertyChanged(SelectedDmePropertyName);
            }
        }

        /// <summary>
        /// Setting this does not clear Com2Transmit. Save uses only this flag to choose between 1
        /// and 2.
        /// </summary>
        public bool Com1Transmit
        {
            get { return com1Transmit; }
            set
            {
                if (com1Transmit == value)
                    return;

                RaisePropertyChanging(Com1TransmitPropertyName);
                com1Transmit = value;
                RaisePropertyChanged(Com1TransmitPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Save never writes this flag. Turning it on while Com1Transmit stays true still saves
        /// ComTransmit as 1.
        /// </summary>
        public bool Com2Transmit
        {
            get { return com2Transmit; }
            set
            {
                if (com2Transmit == value)
                    return;

                RaisePropertyChanging(Com2TransmitPropertyName);
                com2Transmit = value;
                RaisePropertyChanged(Com2TransmitPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as ComReceiveBoth, inside the audio panel block.
        /// </summary>
        public bool ComReceivBoth
        {
            get { return comReceiveBoth; }
            set
            {
                if (comReceiveBoth == value)
                    return;

                RaisePropertyChanging(ComReceivBothPropertyName);
                comReceiveBoth = value;
                RaisePropertyChanged(ComReceivBothPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as AudioNav1Listen only when the type has an audio panel.
        /// </summary>
        public bool Nav1Listen
        {
            get { return nav1Listen; }
            set
            {
                if (nav1Listen == value)
                    return;

                RaisePropertyChanging(Nav1ListenPropertyName);
                nav1Listen = value;
                RaisePropertyChanged(Nav1ListenPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        public bool Nav2Listen
        {
            get { return nav2Listen; }
            set
            {
                if (nav2Listen == value)
                    return;

                RaisePropertyChanging(Nav2ListenPropertyName);
                nav2Listen = value;
                RaisePropertyChanged(Nav2ListenPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved as AudioDmeListen. It is separate from SelectedDme.
        /// </summary>
        public bool DmeListen
        {
            get { return dmeListen; }
            set
            {
                if (dmeListen == value)
                    return;

                RaisePropertyChanging(DmeListenPropertyName);
                dmeListen = value;
                RaisePropertyChanged(DmeListenPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Its file key is AudioAdfListen, without a 1, while ADF2 uses AudioAdf2Listen.
        /// </summary>
        public bool Adf1Listen
        {
            get { return adf1Listen; }
            set
            {
                if (adf1Listen == value)
                    return;

                RaisePropertyChanging(Adf1ListenPropertyName);
                adf1Listen = value;
                RaisePropertyChanged(Adf1ListenPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        public bool Adf2Listen
        {
            get { return adf2Listen; }
            set
            {
                if (adf2Listen == value)
                    return;

                RaisePropertyChanging(Adf2ListenPropertyName);
                adf2Listen = value;
                RaisePropertyChanged(Adf2ListenPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        public bool MarkerListen
        {
            get { return markerListen; }
            set
            {
                if (markerListen == value)
                    return;

                RaisePropertyChanging(MarkerListenPropertyName);
                markerListen = value;
                RaisePropertyChanged(MarkerListenPropertyName);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved for every type, with no equipment check.
        /// </summary>
        public double YokeY
        {
            get { return yokeY; }
            set
            {
                if (yokeY == value)
                    return;

                RaisePropertyChanging(() => YokeY);
                yokeY = value;
                RaisePropertyChanged(() => YokeY);
                parentFlight.IsDirty = true;
            }
        }

        public double YokeX
        {
            get { return yokeX; }
            set
            {
                if (yokeX == value)
                    return;

                RaisePropertyChanging(() => YokeX);
                yokeX = value;
                RaisePropertyChanged(() => YokeX);
                parentFlight.IsDirty = true;
            }
        }

        public double SpoilersHandle
        {
            get { return spoilersHandle; }
            set
            {
                if (spoilersHandle == value)
                    return;

                RaisePropertyChanging(() => SpoilersHandle);
                spoilersHandle = value;
                RaisePropertyChanged(() => SpoilersHandle);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved under the RudderTrimPct key.
        /// </summary>
        public double RudderTrim
        {
            get { return rudderTrim; }
            set
            {
                if (rudderTrim == value)
                    return;

                RaisePropertyChanging(() => RudderTrim);
                rudderTrim = value;
                RaisePropertyChanged(() => RudderTrim);
                parentFlight.IsDirty = true;
            }
        }

        public double Rudder
        {
            get { return rudder; }
            set
            {
                if (rudder == value)
                    return;

                RaisePropertyChanging(() => Rudder);
                rudder = value;
                RaisePropertyChanged(() => Rudder);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Set directly or by FlapsHandle. Setting it alone does not move the handle or the left
        /// flap.
        /// </summary>
        public double RightFlap
        {
            get { return rightFlap; }
            set
            {
                if (rightFlap == value)
                    return;

                RaisePropertyChanging(() => RightFlap);
                rightFlap = value;
                RaisePropertyChanged(() => RightFlap);
                parentFlight.IsDirty = true;
            }
        }

        public bool GearUp
        {
            get { return gearUp; }
            set
            {
                if (gearUp == value)
                    return;

                RaisePropertyChanging(GearUpPropertyName);
                // Stored before the handle moves, so GearsHandle listeners already see the new
                // GearUp.
                gearUp = value;

                // Moves the handle to 0 when the gear is up and to 100 when it is down.
                // GearsHandle does not update GearUp in return.
                GearsHandle = value ? 0 : 100;

                RaisePropertyChanged(GearUpPropertyName);
                // GearsHandle has no dirty mark of its own, so this line is what flags a gear
                // change made here.
                parentFlight.IsDirty = true;
            }
        }

        public double RightBrake
        {
            get { return rightBrake; }
            set
            {
                if (rightBrake == value)
                    return;

                RaisePropertyChanging(() => RightBrake);
                rightBrake = value;
                RaisePropertyChanged(() => RightBrake);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Does not update ParkingBrakeSet. For example, setting 50 leaves the flag as it was,
        /// though a reload would read 50 as set because it is above 1.
        /// </summary>
        public double ParkingBrake
        {
            get { return parkingBrake; }
            set
            {
                if (parkingBrake == value)
                    return;

                RaisePropertyChanging(ParkingBrakePropertyName);
                parkingBrake = value;
                // Changed is raised before the ground flag is set, so handlers see the new handle
                // while SimOnGround may still hold its old value.
                RaisePropertyChanged(ParkingBrakePropertyName);

                // A handle above 0 forces the aircraft onto the ground. Releasing the brake never
                // clears SimOnGround.
                if (parkingBrake > 0)
                {
                    // Needs parentFlight.Aircraft.FlightData to be present whenever a positive
                    // value is set.
                    parentFlight.Aircraft.FlightData.SimOnGround = true;
                }

                parentFlight.IsDirty = true;
            }
        }

        public bool ParkingBrakeSet
        {
            get { return parkingBrakeSet; }
            set
            {
                if (parkingBrakeSet == value)
                    return;

                RaisePropertyChanging(() => ParkingBrakeSet);
                // Stored before the handle moves, so ParkingBrake handlers see the new flag.
                // Turning it on sets 100, which also forces SimOnGround; turning it off sets 0 and
                // leaves SimOnGround alone.
                parkingBrakeSet = value;

                // If the brake is set, put the parking brake handle to 100%
                ParkingBrake = value ? 100 : 0;

                RaisePropertyChanged(() => ParkingBrakeSet);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Like RightFlap, it can differ from the handle until the next FlapsHandle change.
        /// </summary>
        public double LeftFlap
        {
            get { return leftFlap; }
            set
            {
                if (leftFlap == value)
                    return;

                RaisePropertyChanging(() => LeftFlap);
                leftFlap = value;
                RaisePropertyChanged(() => LeftFlap);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved for every type, like RightBrake.
        /// </summary>
        public double LeftBrake
        {
            get { return leftBrake; }
            set
            {
                if (leftBrake == value)
                    return;

                RaisePropertyChanging(() => LeftBrake);
                leftBrake = value;
                RaisePropertyChanged(() => LeftBrake);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Has no dirty mark of its own. GearUp and Gear1 route through it and mark the flight
        /// dirty themselves, while a direct assignment leaves IsDirty unchanged.
        /// </summary>
        public double GearsHandle
        {
            get { return gearsHandle; }
            set
            {
                if (gearsHandle == value)
                    return;

                RaisePropertyChanging(() => GearsHandle);
                gearsHandle = value;
                RaisePropertyChanged(() => GearsHandle);
            }
        }

        /// <summary>
        /// No dirty mark; normally driven by Gear1.
        /// </summary>
        public double Gear3
        {
            get { return gear3; }
            set
            {
                if (gear3 == value)
                    return;

                RaisePropertyChanging(() => Gear3);
                gear3 = value;
                RaisePropertyChanged(() => Gear3);
            }
        }

        /// <summary>
        /// No dirty mark; Gear1 sets it before Gear3.
        /// </summary>
        public double Gear2
        {
            get { return gear2; }
            set
            {
                if (gear2 == value)
                    return;

                RaisePropertyChanging(() => Gear2);
                gear2 = value;
                RaisePropertyChanged(() => Gear2);
            }
        }

        public double Gear1
        {
            get { return gear1; }
            set
            {
                if (gear1 == value)
                    return;

                // The innermost assignment writes gear1 first, so the Gear2 and Gear3 guards
                // compare against their own old values. Example: legs at 0, 0 and 0 set to 1
                // become 1, 1 and 1, with the handle at 0.01.
                RaisePropertyChanging(() => Gear1);
                // All three gear legs take the same position. Gear2 and Gear3 raise their own
                // notifications before Gear1 does.
                Gear3 = Gear2 = gear1 = value;

                // Any extension above 0 sets the handle to 0.01 rather than to the gear position.
                // On reload, this value counts as gear down.
                if (value > 0)
                {
                    GearsHandle = 0.01;
                }
                else
                {
                    GearsHandle = 0;
                }
                // The flight is marked dirty once here, since Gear2, Gear3 and GearsHandle do not
                // mark it.
                RaisePropertyChanged(() => Gear1);
                parentFlight.IsDirty = true;
            }
        }

        public double FlapsHandle
        {
            get { return flapsHandle; }
            set
            {
                if (flapsHandle == value)
                    return;

                RaisePropertyChanging(() => FlapsHandle);
                // Both flap surfaces follow the handle exactly, so an asymmetric flap setting is
                // lost on the next handle change.
                RightFlap = LeftFlap = flapsHandle = value;
                // LeftFlap and RightFlap notify and mark dirty before this notification fires.
                // Example: a handle change from 0 to 30 gives both flaps 30.
                RaisePropertyChanged(() => FlapsHandle);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved under ElevatorTrim for every type.
        /// </summary>
        public double ElevatorTrim
        {
            get { return elevatorTrim; }
            set
            {
                if (elevatorTrim == value)
                    return;

                RaisePropertyChanging(() => ElevatorTrim);
                elevatorTrim = value;
                RaisePropertyChanged(() => ElevatorTrim);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Saved under AileronTrimPct for every type.
        /// </summary>
        public double AileronTrim
        {
            get { return aileronTrim; }
            set
            {
                if (aileronTrim == value)
                    return;

                RaisePropertyChanging(() => AileronTrim);
                aileronTrim = value;
                RaisePropertyChanged(() => AileronTrim);
                parentFlight.IsDirty = true;
            }
        }

        /// <summary>
        /// Derived state that is not saved. It changes either through the switch setters for
        /// aircraft that are not sim aircraft, or when set directly.
        /// </summary>
        public bool CircuitAvionicsOn
        {
            get { return circuitAvionicsOn; }
            set
            {
                // Guarded like the other setters, so a switch change that recomputes the same
                // circuit value raises nothing.
                if (circuitAvionicsOn == value)
                    return;

                RaisePropertyChanging(CircuitAvionicsOnPropertyName);
                circuitAvionicsOn = value;
                RaisePropertyChanged(CircuitAvionicsOnPropertyName);
            }
        }

        /// <summary>
        /// The partial-panel flags are runtime-only instrument failures. They are not loaded or
        /// saved and do not mark the flight dirty.
        /// </summary>
        public bool PartialPanelAdf
        {
            get { return partialPanelAdf; }
            set
            {
                if (partialPanelAdf == value)
                    return;

                RaisePropertyChanging(PartialPanelAdfPropertyName);
                partialPanelAdf = value;
                RaisePropertyChanged(PartialPanelAdfPropertyName);
            }
        }

        /// <summary>
        /// Runtime-only; no other member here reads it.
        /// </summary>
        public bool PartialPanelAirspeed
        {
            get { return partialPanelAirspeed; }
            set
            {
                if (partialPanelAirspeed == value)
                    return;

                RaisePropertyChanging(PartialPanelAirspeedPropertyName);
                partialPanelAirspeed = value;
                RaisePropertyChanged(PartialPanelAirspeedPropertyName);
            }
        }

        public bool PartialPanelAltimeter
        {
            get { return partialPanelAltimeter; }
            set
            {
                if (partialPanelAltimeter == value)
                    return;

                RaisePropertyChanging(PartialPanelAltimeterPropertyName);
                partialPanelAltimeter = value;
                RaisePropertyChanged(PartialPanelAltimeterPropertyName);
            }
        }

        public bool PartialPanelAttitude
        {
            get { return partialPanelAttitude; }
            set
            {
                if (partialPanelAttitude == value)
                    return;

                RaisePropertyChanging(PartialPanelAttitudePropertyName);
                partialPanelAttitude = value;
                RaisePropertyChanged(PartialPanelAttitudePropertyName);
            }
        }

        public bool PartialPanelComm
        {
            get { return partialPanelComm; }
            set
            {
                if (partialPanelComm == value)
                    return;

                RaisePropertyChanging(PartialPanelCommPropertyName);
                partialPanelComm = value;
                RaisePropertyChanged(PartialPanelCommPropertyName);
            }
        }

        public bool PartialPanelCompass
        {
            get { return partialPanelCompass; }
            set
            {
                if (partialPanelCompass == value)
                    return;

                RaisePropertyChanging(PartialPanelCompassPropertyName);
                partialPanelCompass = value;
                RaisePropertyChanged(PartialPanelCompassPropertyName);
            }
        }

        /// <summary>
        /// Does not touch BatterySwitch or CircuitAvionicsOn.
        /// </summary>
        public bool PartialPanelElectrical
        {
            get { return partialPanelElectrical; }
            set
            {
                if (partialPanelElectrical == value)
                    return;

                RaisePropertyChanging(PartialPanelElectricalPropertyName);
                partialPanelElectrical = value;
                RaisePropertyChanged(PartialPanelElectricalPropertyName);
            }
        }

        /// <summary>
        /// Separate from CircuitAvionicsOn and AvionicsSwitch; setting it changes neither.
        /// </summary>
        public bool PartialPanelAvionics
        {
            get { return partialPanelAvionics; }
            set
            {
                if (partialPanelAvionics == value)
                    return;

                RaisePropertyChanging(PartialPanelAvionicsPropertyName);
                partialPanelAvionics = value;
                RaisePropertyChanged(PartialPanelAvionicsPropertyName);
            }
        }

        public bool PartialPanelEngine
        {
            get { return partialPanelEngine; }
            set
            {
                if (partialPanelEngine == value)
                    return;

                RaisePropertyChanging(PartialPanelEnginePropertyName);
                partialPanelEngine = value;
                RaisePropertyChanged(PartialPanelEnginePropertyName);
            }
        }

        public bool PartialPanelFuelIndicator
        {
            get { return partialPanelFuelIndicator; }
            set
            {
                if (partialPanelFuelIndicator == value)
                    return;

                RaisePropertyChanging(PartialPanelFuelIndicatorPropertyName);
                partialPanelFuelIndicator = value;
                RaisePropertyChanged(PartialPanelFuelIndicatorPropertyName);
            }
        }

        public bool PartialPanelHeading
        {
            get { return partialPanelHeading; }
            set
            {
                if (partialPanelHeading == value)
                    return;

                RaisePropertyChanging(PartialPanelHeadingPropertyName);
                partialPanelHeading = value;
                RaisePropertyChanged(PartialPanelHeadingPropertyName);
            }
        }

        public bool PartialPanelVerticalVelocity
        {
            get { return partialPanelVerticalVelocity; }
            set
            {
                if (partialPanelVerticalVelocity == value)
                    return;

                RaisePropertyChanging(PartialPanelVerticalVelocityPropertyName);
                partialPanelVerticalVelocity = value;
                RaisePropertyChanged(PartialPanelVerticalVelocityPropertyName);
            }
        }

        /// <summary>
        /// Does not change TransponderCode.
        /// </summary>
        public bool PartialPanelTransponder
        {
            get { return partialPanelTransponder; }
            set
            {
                if (partialPanelTransponder == value)
                    return;

                RaisePropertyChanging(PartialPanelTransponderPropertyName);
                partialPanelTransponder = value;
                RaisePropertyChanged(PartialPanelTransponderPropertyName);
            }
        }

        /// <summary>
        /// Independent of Nav1, Nav2 and the HSI values; no member here reads it.
        /// </summary>
        public bool PartialPanelNav
        {
            get { return partialPanelNav; }
            set
            {
                if (partialPanelNav == value)
                    return;

                RaisePropertyChanging(PartialPanelNavPropertyName);
                partialPanelNav = value;
                RaisePropertyChanged(PartialPanelNavPropertyName);
            }
        }

        /// <summary>
        /// Separate from PitotHeat.
        /// </summary>
        public bool PartialPanelPitot
        {
            get { return partialPanelPitot; }
            set
            {
                if (partialPanelPitot == value)
                    return;

                RaisePropertyChanging(PartialPanelPitotPropertyName);
                partialPanelPitot = value;
                RaisePropertyChanged(PartialPanelPitotPropertyName);
            }
        }

        public bool PartialPanelTurnCoordinator
        {
            get { return partialPanelTurnCoordinator; }
            set
            {
                if (partialPanelTurnCoordinator == value)
                    return;

                RaisePropertyChanging(PartialPanelTurnCoordinatorPropertyName);
                partialPanelTurnCoordinator = value;
                RaisePropertyChanged(PartialPanelTurnCoordinatorPropertyName);
            }
        }

        /// <summary>
        /// Unrelated to StandbyVacuum in this class; neither reads the other.
        /// </summary>
        public bool PartialPanelVacuum
        {
            get { return partialPanelVacuum; }
            set
            {
                if (partialPanelVacuum == value)
                    return;

                RaisePropertyChanging(PartialPanelVacuumPropertyName);
                partialPanelVacuum = value;
                RaisePropertyChanged(PartialPanelVacuumPropertyName);
            }
        }

        /// <summary>
        /// Like the other partial-panel flags, runtime-only, and no other member here reads it.
        /// </summary>
        public bool PartialPanelTacan
        {
            get { return partialPanelTacan; }
            set
            {
                if (partialPanelTacan == value)
                    return;

                RaisePropertyChanging(PartialPanelTacanPropertyName);
                partialPanelTacan = value;
                RaisePropertyChanged(PartialPanelTacanPropertyName);
            }
        }

    }
}
