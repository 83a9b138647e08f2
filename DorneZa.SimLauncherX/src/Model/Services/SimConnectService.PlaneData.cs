using System;
using System.Windows.Interop;
using MivoVik.SimConnect;
using NLog;
using GalaSoft.MvvmLight.Messaging;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// SimConnect Service.
    /// </summary>
    public partial class SimConnectService : ServiceBase, ISimConnectService, IDisposable
    {
        /// <summary>
        /// Plane data.
        /// </summary>
        private partial class PlaneData
        {
            /// <summary>
            /// Gets or sets the zulu month.
            /// </summary>
            /// <value>The zulu month.</value>
            [DataItem("Zulu Month Of Year", "number")]
            public int ZuluMonth { get; set; }
            /// <summary>
            /// Gets or sets the zulu time.
            /// </summary>
            /// <value>The zulu time.</value>
            [DataItem("Zulu Time", "seconds")]
            public int ZuluTime { get; set; }
            /// <summary>
            /// Gets or sets the zulu year.
            /// </summary>
            /// <value>The zulu year.</value>
            [DataItem("Zulu Year", "number")]
            public int ZuluYear { get; set; }
            /// <summary>
            /// Gets or sets the time zone offset.
            /// </summary>
            /// <value>The time zone offset.</value>
            [DataItem("Time Zone Offset", "seconds")]
            public int TimeZoneDelta { get; set; }
            /// <summary>
            /// Gets or sets the COM1 frequency.
            /// </summary>
            /// <value>The COM1 frequency.</value>
            [DataItem("Com Active Frequency:1", "MHz")]
            public float Com1Frequency { get; set; }
            /// <summary>
            /// Gets or sets the COM1 standby frequency.
            /// </summary>
            /// <value>The COM1 standby frequency.</value>
            [DataItem("Com Standby Frequency:1", "MHz")]
            public float Com1StandbyFrequency { get; set; }
            /// <summary>
            /// Gets or sets the COM2 frequency.
            /// </summary>
            /// <value>The COM2 frequency.</value>
            [DataItem("Com Active Frequency:2", "MHz")]
            public float Com2Frequency { get; set; }
            /// <summary>
            /// Gets or sets the COM2 standby frequenc.
            /// </summary>
            /// <value>The COM2 standby frequenc.</value>
            [DataItem("Com Standby Frequency:2", "MHz")]
            public float Com2StandbyFrequenc { get; set; }
            /// <summary>
            /// Gets or sets the NAV1 frequency.
            /// </summary>
            /// <value>The NAV1 frequency.</value>
            [DataItem("Nav Active Frequency:1", "MHz")]
            public float Nav1Frequency { get; set; }
            /// <summary>
            /// Gets or sets the NAV1 standby frequency.
            /// </summary>
            /// <value>The NAV1 standby frequency.</value>
            [DataItem("Nav Standby Frequency:1", "MHz")]
            public float Nav1StandbyFrequency { get; set; }
            /// <summary>
            /// Gets or sets the NAV2 frequency.
            /// </summary>
            /// <value>The NAV2 frequency.</value>
            [DataItem("Nav Active Frequency:2", "MHz")]
            public float Nav2Frequency { get; set; }
            /// <summary>
            /// Gets or sets the NAV2 standby frequency.
            /// </summary>
            /// <value>The NAV2 standby frequency.</value>
            [DataItem("Nav Standby Frequency:2", "MHz")]
            public float Nav2StandbyFrequency { get; set; }
            /// <summary>
            /// Gets or sets the ADF1 frequency.
            /// </summary>
            /// <value>The ADF1 frequency.</value>
            [DataItem("Adf Active Frequency:1", "KiloHertz")]
            public float Adf1Frequency { get; set; }
            /// <summary>
            /// Gets or sets the ADF1 standby frequency.
            /// </summary>
            /// <value>The ADF1 standby frequency.</value>
            [DataItem("Adf Standby Frequency:1", "KHz")]
            public float Adf1StandbyFrequency { get; set; }
            /// <summary>
            /// Gets or sets the ADF2 frequency.
            /// </summary>
            /// <value>The ADF2 frequency.</value>
            [DataItem("Adf Active Frequency:2", "KHz")]
            public float Adf2Frequency { get; set; }
            /// <summary>
            /// Gets or sets the ADF2 standby frequency.
            /// </summary>
            /// <value>The ADF2 standby frequency.</value>
            [DataItem("Adf Standby Frequency:2", "KHz")]
            public float Adf2StandbyFrequency { get; set; }
            /// <summary>
            /// Gets or sets the transponder code.
            /// </summary>
            /// <value>The transponder code.</value>
            [DataItem("Transponder Code:1", "BCO16")]
            public int TransponderCode { get; set; }
            /// <summary>
            /// Gets or sets the marker beacon status.
            /// </summary>
            /// <value>The marker beacon status.</value>
            [DataItem("Marker Beacon State", "number")]
            public int MarkerBeaconStatus { get; set; }
            /// <summary>
            /// Gets or sets the COM1 transmit.
            /// </summary>
            /// <value>The COM1 transmit.</value>
            [DataItem("Com Transmit:1", "Bool")]
            public bool Com1Transmit { get; set; }
            /// <summary>
            /// Gets or sets the COM2 transmit.
            /// </summary>
            /// <value>The COM2 transmit.</value>
            [DataItem("Com Transmit:2", "Bool")]
            public bool Com2Transmit { get; set; }
            /// <summary>
            /// Gets or sets the com receive all.
            /// </summary>
            /// <value>The com receive all.</value>
            [DataItem("Com Receive All", "Bool")]
            public bool ComReceiveAll { get; set; }
            /// <summary>
            /// Gets or sets the nav1 sound.
            /// </summary>
            /// <value>The nav1 sound.</value>
            [DataItem("Nav Sound:1", "Bool")]
            public bool Nav1Sound { get; set; }
            /// <summary>
            /// Gets or sets the nav2 sound.
            /// </summary>
            /// <value>The nav2 sound.</value>
            [DataItem("Nav Sound:2", "Bool")]
            public bool Nav2Sound { get; set; }
            /// <summary>
            /// Gets or sets the dme sound.
            /// </summary>
            /// <value>The dme sound.</value>
            [DataItem("Dme Sound", "Bool")]
            public bool DmeSound { get; set; }
            /// <summary>
            /// Gets or sets the ADF1 sound.
            /// </summary>
            /// <value>The ADF1 sound.</value>
            [DataItem("Adf Sound:1", "Bool")]
            public bool Adf1Sound { get; set; }
            /// <summary>
            /// Gets or sets the ADF2 sound.
            /// </summary>
            /// <value>The ADF2 sound.</value>
            [DataItem("Adf Sound:2", "Bool")]
            public bool Adf2Sound { get; set; }
            /// <summary>
            /// Gets or sets the marker sound.
            /// </summary>
            /// <value>The marker sound.</value>
            [DataItem("Marker Sound", "Bool")]
            public bool MarkerSound { get; set; }
            /// <summary>
            /// Gets or sets the ap master on.
            /// </summary>
            /// <value>The ap master on.</value>
            [DataItem("Autopilot Master", "Bool")]
            public bool ApMasterOn { get; set; }
            /// <summary>
            /// Gets or sets the ap fd on.
            /// </summary>
            /// <value>The ap fd on.</value>
            [DataItem("Autopilot Flight Director Active", "Bool")]
            public bool ApFdOn { get; set; }
            /// <summary>
            /// Gets or sets the ap fd pitch.
            /// </summary>
            /// <value>The ap fd pitch.</value>
            [DataItem("Autopilot Flight Director Pitch", "Radians")]
            public double ApFdPitch { get; set; }
            /// <summary>
            /// Gets or sets the ap fd bank.
            /// </summary>
            /// <value>The ap fd bank.</value>
            [DataItem("Autopilot Flight Director Bank", "Radians")]
            public double ApFdBank { get; set; }
            /// <summary>
            /// Gets or sets the ap yd on.
            /// </summary>
            /// <value>The ap yd on.</value>
            [DataItem("Autopilot Yaw Damper", "Bool")]
            public bool ApYdOn { get; set; }
            /// <summary>
            /// Gets or sets the ap hdg on.
            /// </summary>
            /// <value>The ap hdg on.</value>
            [DataItem("Autopilot Heading Lock", "Bool")]
            public bool ApHdgOn { get; set; }
            /// <summary>
            /// Gets or sets the ap nav on.
            /// </summary>
            /// <value>The ap nav on.</value>
            [DataItem("Autopilot Nav1 Lock", "Bool")]
            public bool ApNavOn { get; set; }
            /// <summary>
            /// Gets or sets the heading bug.
            /// </summary>
            /// <value>The heading bug.</value>
            [DataItem("Autopilot Heading Lock Dir", "Degrees")]
            public int HeadingBug { get; set; }
            /// <summary>
            /// Gets or sets the ap apr on.
            /// </summary>
            /// <value>The ap apr on.</value>
            [DataItem("Autopilot Approach Hold", "Bool")]
            public bool ApAprOn { get; set; }
            /// <summary>
            /// Gets or sets the ap rev on.
            /// </summary>
            /// <value>The ap rev on.</value>
            [DataItem("Autopilot Backcourse Hold", "Bool")]
            public bool ApRevOn { get; set; }
            /// <summary>
            /// Gets or sets the ap alt on.
            /// </summary>
            /// <value>The ap alt on.</value>
            [DataItem("Autopilot Altitude Lock", "Bool")]
            public bool ApAltOn { get; set; }
            /// <summary>
            /// Gets or sets the ap altitude.
            /// </summary>
            /// <value>The ap altitude.</value>
            [DataItem("Autopilot Altitude Lock Var", "Feet")]
            public int ApAltitude { get; set; }
            /// <summary>
            /// Gets or sets the ap vertical speed.
            /// </summary>
            /// <value>The ap vertical speed.</value>
            [DataItem("Autopilot Vertical Hold Var", "Feet/minute")]
            public int ApVerticalSpeed { get; set; }
            /// <summary>
            /// Gets or sets the gps drives nav1.
            /// </summary>
            /// <value>The gps drives nav1.</value>
            [DataItem("Gps Drives Nav1", "Bool")]
            public bool GpsDrivesNav1 { get; set; }
            /// <summary>
            /// Gets or sets the hsi to from.
            /// </summary>
            /// <value>The hsi to from.</value>
            [DataItem("Hsi Tf Flags", "number")]
            public int HsiToFrom { get; set; }
            /// <summary>
            /// Gets or sets the hsi cdi needle.
            /// </summary>
            /// <value>The hsi cdi needle.</value>
            [DataItem("Hsi Cdi Needle", "number")]
            public int HsiCdiNeedle { get; set; }
            /// <summary>
            /// Gets or sets the hsi gsi needle.
            /// </summary>
            /// <value>The hsi gsi needle.</value>
            [DataItem("Hsi Gsi Needle", "number")]
            public int HsiGsiNeedle { get; set; }
            /// <summary>
            /// Gets or sets the hsi cdi needle valid.
            /// </summary>
            /// <value>The hsi cdi needle valid.</value>
            [DataItem("Hsi Cdi Needle Valid", "Bool")]
            public bool HsiCdiNeedleValid { get; set; }
            /// <summary>
            /// Gets or sets the hsi gsi needle valid.
            /// </summary>
            /// <value>The hsi gsi needle valid.</value>
            [DataItem("Hsi Gsi Needle Valid", "Bool")]
            public bool HsiGsiNeedleValid { get; set; }
            /// <summary>
            /// Gets or sets the hsi bearing.
            /// </summary>
            /// <value>The hsi bearing.</value>
            [DataItem("Hsi Bearing", "degrees")]
            public double HsiBearing { get; set; }
            /// <summary>
            /// Gets or sets the hsi bearing valid.
            /// </summary>
            /// <value>The hsi bearing valid.</value>
            [DataItem("Hsi Bearing Valid", "Bool")]
            public bool HsiBearingValid { get; set; }
            /// <summary>
            /// Gets or sets the hsi has localizer.
            /// </summary>
            /// <value>The hsi has localizer.</value>
            [DataItem("Hsi Has Localizer", "Bool")]
            public bool HsiHasLocalizer { get; set; }
            /// <summary>
            /// Gets or sets the NAV1 OBS.
            /// </summary>
            /// <value>The NAV1 OBS.</value>
            [DataItem("Nav OBS:1", "Degrees")]
            public int Nav1Obs { get; set; }
            /// <summary>
            /// Gets or sets the NAV2 OBS.
            /// </summary>
            /// <value>The NAV2 OBS.</value>
            [DataItem("Nav OBS:2", "Degrees")]
            public int Nav2Obs { get; set; }
            /// <summary>
            /// Gets or sets the dme speed1.
            /// </summary>
            /// <value>The dme speed1.</value>
            [DataItem("NAV DMESPEED:1", "knots")]
            public double DmeSpeed1 { get; set; }
            /// <summary>
            /// Gets or sets the dme speed2.
            /// </summary>
            /// <value>The dme speed2.</value>
            [DataItem("NAV DMESPEED:2", "knots")]
            public double DmeSpeed2 { get; set; }
            /// <summary>
            /// Gets or sets the dme distance1.
            /// </summary>
            /// <value>The dme distance1.</value>
            [DataItem("NAV DME:1", "nmiles")]
            public double DmeDistance1 { get; set; }
            /// <summary>
            /// Gets or sets the dme distance2.
            /// </summary>
            /// <value>The dme distance2.</value>
            [DataItem("NAV DME:2", "nmiles")]
            public double DmeDistance2 { get; set; }
            /// <summary>
            /// Gets or sets the selected dme.
            /// </summary>
            /// <value>The selected dme.</value>
            [DataItem("SELECTED DME", "Number")]
            public int SelectedDme { get; set; }
            /// <summary>
            /// Master battery
            /// </summary>
            [DataItem("Electrical Master Battery", "Bool")]
            public bool MasterBattery { get; set; }
            /// <summary>
            /// Avionics master switch
            /// </summary>
            [DataItem("Avionics Master Switch", "Bool")]
            public bool AvionicsSwitch { get; set; }
            /// <summary>
            /// Circuit avionics on
            /// </summary>
            [DataItem("Circuit Avionics On", "Bool")]
            public bool CircuitAvionicsOn { get; set; }
            /// <summary>
            /// Propeller deice switch
            /// </summary>
            [DataItem("Prop Deice Switch:1", "Bool")]
            public bool PropDeice { get; set; }
            /// <summary>
            /// Propeller sync active
            /// </summary>
            [DataItem("Prop Sync Active:1", "Bool")]
            public bool PropSync { get; set; }
            /// <summary>
            /// Auto feather switches
            /// </summary>
            [DataItem("Panel Auto Feather Switch:1", "Bool")]
            public bool AutoFeatherSwitch { get; set; }
            /// <summary>
            /// Structural deice switch
            /// </summary>
            [DataItem("Structural Deice Switch", "Bool")]
            public bool StructuralDeice { get; set; }
            /// <summary>
            /// Pitot heat
            /// </summary>
            [DataItem("Pitot Heat", "Bool")]
            public bool PitotHeat { get; set; }
            /// <summary>
            /// Gear 1.
            /// </summary>
            [DataItem("Gear Total Pct Extended", "percent")]
            public double Gear1 { get; set; }
            /// <summary>
            /// Flaps handle
            /// </summary>
            [DataItem("Flaps Handle Percent", "percent")]
            public double FlapsHandle { get; set; }
            /// <summary>
            /// Parking Brake
            /// </summary>
            [DataItem("Brake Parking Position", "percent")]
            public double ParkingBrake { get; set; }
            /// <summary>
            /// Light states
            /// </summary>
            [DataItem("Light States", "Mask")]
            public uint LightStates { get; set; }
            /// <summary>
            /// Launch bar
            /// </summary>
            [DataItem("Launchbar Switch", "Bool")]
            public bool LaunchBarSwitch { get; set; }
            /// <summary>
            /// Launch bar state
            /// </summary>
            [DataItem("Launchbar Position", "percent over 100")]
            public double LaunchBarState { get; set; }
            /// <summary>
            /// Tail hook handle
            /// </summary>
            [DataItem("Tailhook Handle", "Bool")]
            public bool TailHookHandle { get; set; }
            /// <summary>
            /// Tail hook state
            /// </summary>
            [DataItem("Tailhook Position", "percent over 100")]
            public double TailHookState { get; set; }
            /// <summary>
            /// Folding wings
            /// </summary>
            [DataItem("Folding Wing Handle Position", "Bool")]
            public bool FoldingWingsHandle { get; set; }
            /// <summary>
            /// Left wing
            /// </summary>
            [DataItem("Folding Wing Left Percent", "percent over 100")]
            public double LeftWingFolded { get; set; }
            /// <summary>
            /// Right wing
            /// </summary>
            [DataItem("Folding Wing Right Percent", "percent over 100")]
            public double RightWingFolded { get; set; }
            /// <summary>
            /// Gps next waypoint id
            /// </summary>
            [DataItem("Gps Wp Next Id", 256)]
            public string GpsWpNextId { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:1", "percent")]
            public double Throttle1 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:1", "percent")]
            public double Propeller1 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:1", "percent")]
            public double Mixture1 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:1", "percent")]
            public double Rpm1 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:1", "percent")]
            public double Cowl1 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:1", "Bool")]
            public bool LeftMagneto1 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:1", "Bool")]
            public bool RightMagneto1 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:1", "Bool")]
            public bool Generator1 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:1", "Bool")]
            public bool FuelPump1 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:1", "Bool")]
            public bool EngAntiIce1 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:1", "Bool")]
            public int AfterBurnerStage1 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:2", "percent")]
            public double Throttle2 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:2", "percent")]
            public double Propeller2 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:2", "percent")]
            public double Mixture2 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:2", "percent")]
            public double Rpm2 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:2", "percent")]
            public double Cowl2 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:2", "Bool")]
            public bool LeftMagneto2 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:2", "Bool")]
            public bool RightMagneto2 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:2", "Bool")]
            public bool Generator2 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:2", "Bool")]
            public bool FuelPump2 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:2", "Bool")]
            public bool EngAntiIce2 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:2", "Bool")]
            public int AfterBurnerStage2 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:3", "percent")]
            public double Throttle3 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:3", "percent")]
            public double Propeller3 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:3", "percent")]
            public double Mixture3 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:3", "percent")]
            public double Rpm3 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:3", "percent")]
            public double Cowl3 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:3", "Bool")]
            public bool LeftMagneto3 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:3", "Bool")]
            public bool RightMagneto3 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:3", "Bool")]
            public bool Generator3 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:3", "Bool")]
            public bool FuelPump3 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:3", "Bool")]
            public bool EngAntiIce3 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:3", "Bool")]
            public int AfterBurnerStage3 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:4", "percent")]
            public double Throttle4 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:4", "percent")]
            public double Propeller4 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:4", "percent")]
            public double Mixture4 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:4", "percent")]
            public double Rpm4 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:4", "percent")]
            public double Cowl4 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:4", "Bool")]
            public bool LeftMagneto4 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:4", "Bool")]
            public bool RightMagneto4 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:4", "Bool")]
            public bool Generator4 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:4", "Bool")]
            public bool FuelPump4 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:4", "Bool")]
            public bool EngAntiIce4 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:4", "Bool")]
            public int AfterBurnerStage4 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:5", "percent")]
            public double Throttle5 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:5", "percent")]
            public double Propeller5 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:5", "percent")]
            public double Mixture5 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:5", "percent")]
            public double Rpm5 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:5", "percent")]
            public double Cowl5 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:5", "Bool")]
            public bool LeftMagneto5 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:5", "Bool")]
            public bool RightMagneto5 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:5", "Bool")]
            public bool Generator5 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:5", "Bool")]
            public bool FuelPump5 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:5", "Bool")]
            public bool EngAntiIce5 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:5", "Bool")]
            public int AfterBurnerStage5 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:6", "percent")]
            public double Throttle6 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:6", "percent")]
            public double Propeller6 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:6", "percent")]
            public double Mixture6 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:6", "percent")]
            public double Rpm6 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:6", "percent")]
            public double Cowl6 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:6", "Bool")]
            public bool LeftMagneto6 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:6", "Bool")]
            public bool RightMagneto6 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:6", "Bool")]
            public bool Generator6 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:6", "Bool")]
            public bool FuelPump6 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:6", "Bool")]
            public bool EngAntiIce6 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:6", "Bool")]
            public int AfterBurnerStage6 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:7", "percent")]
            public double Throttle7 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:7", "percent")]
            public double Propeller7 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:7", "percent")]
            public double Mixture7 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:7", "percent")]
            public double Rpm7 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:7", "percent")]
            public double Cowl7 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:7", "Bool")]
            public bool LeftMagneto7 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:7", "Bool")]
            public bool RightMagneto7 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:7", "Bool")]
            public bool Generator7 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:7", "Bool")]
            public bool FuelPump7 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:7", "Bool")]
            public bool EngAntiIce7 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:7", "Bool")]
            public int AfterBurnerStage7 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:8", "percent")]
            public double Throttle8 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:8", "percent")]
            public double Propeller8 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:8", "percent")]
            public double Mixture8 { get; set; }
            /// <summary>
            /// RPM.
            /// </summary>
            [DataItem("General Eng Pct Max Rpm:8", "percent")]
            public double Rpm8 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:8", "percent")]
            public double Cowl8 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:8", "Bool")]
            public bool LeftMagneto8 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:8", "Bool")]
            public bool RightMagneto8 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:8", "Bool")]
            public bool Generator8 { get; set; }
            /// <summary>
            /// Fuel pump.
            /// </summary>
            [DataItem("General Eng Fuel Pump Switch:8", "Bool")]
            public bool FuelPump8 { get; set; }
            /// <summary>
            /// Anti-ice
            /// </summary>
            [DataItem("General Eng Anti Ice Position:8", "Bool")]
            public bool EngAntiIce8 { get; set; }
            /// <summary>
            /// Afterburner stage.
            /// </summary>
            [DataItem("Turb Eng Afterburner:8", "Bool")]
            public int AfterBurnerStage8 { get; set; }
            /// <summary>
            /// Partial panel ADF.
            /// </summary>
            [DataItem("PARTIAL PANEL ADF", "number")]
            public int PartialPanelAdf { get; set; }
            /// <summary>
            /// Partial panel airspeed 
            /// </summary>
            [DataItem("PARTIAL PANEL AIRSPEED", "number")]
            public int PartialPanelAirspeed { get; set; }
            /// <summary>
            /// Partial panel altimeter indicator.
            /// </summary>
            [DataItem("PARTIAL PANEL ALTIMETER", "number")]
            public int PartialPanelAltimeter { get; set; }
            /// <summary>
            /// Partial panel attitude indicator (artificial horizon).
            /// </summary>
            [DataItem("PARTIAL PANEL ATTITUDE", "number")]
            public int PartialPanelAttitude { get; set; }
            /// <summary>
            /// Partial panel communications.
            /// </summary>
            [DataItem("PARTIAL PANEL COMM", "number")]
            public int PartialPanelComm { get; set; }
            /// <summary>
            /// Partial panel compass indicator.
            /// </summary>
            [DataItem("PARTIAL PANEL COMPASS", "number")]
            public int PartialPanelCompass { get; set; }
            /// <summary>
            /// Partial panel electrical.
            /// </summary>
            [DataItem("PARTIAL PANEL ELECTRICAL", "number")]
            public int PartialPanelElectrical { get; set; }
            /// <summary>
            /// Partial panel avionics.
            /// </summary>
            [DataItem("PARTIAL PANEL AVIONICS", "number")]
            public int PartialPanelAvionics { get; set; }
            /// <summary>
            /// Partial panel engine.
            /// </summary>
            [DataItem("PARTIAL PANEL ENGINE", "number")]
            public int PartialPanelEngine { get; set; }
            /// <summary>
            /// Partial panel fuel indicator.
            /// </summary>
            [DataItem("PARTIAL PANEL FUEL INDICATOR", "number")]
            public int PartialPanelFuelIndicator { get; set; }
            /// <summary>
            /// Partial panel heading (DG).
            /// </summary>
            [DataItem("PARTIAL PANEL HEADING", "number")]
            public int PartialPanelHeading { get; set; }
            /// <summary>
            /// Partial panel vertical velocity.
            /// </summary>
            [DataItem("PARTIAL PANEL VERTICAL VELOCITY", "number")]
            public int PartialPanelVerticalVelocity { get; set; }
            /// <summary>
            /// Partial panel transponder.
            /// </summary>
            [DataItem("PARTIAL PANEL TRANSPONDER", "number")]
            public int PartialPanelTransponder { get; set; }
            /// <summary>
            /// Partial panel navigation.
            /// </summary>
            [DataItem("PARTIAL PANEL NAV", "number")]
            public int PartialPanelNav { get; set; }
            /// <summary>
            /// Partial panel pitot.
            /// </summary>
            [DataItem("PARTIAL PANEL PITOT", "number")]
            public int PartialPanelPitot { get; set; }
            /// <summary>
            /// Partial panel turn coordinator.
            /// </summary>
            [DataItem("PARTIAL PANEL TURN COORDINATOR", "number")]
            public int PartialPanelTurnCoordinator { get; set; }
            /// <summary>
            /// Partial panel vacuum.
            /// </summary>
            [DataItem("PARTIAL PANEL VACUUM", "number")]
            public int PartialPanelVacuum { get; set; }
            /// <summary>
            /// Partial panel tacan
            /// </summary>
            [DataItem("PARTIAL PANEL TACAN", "number")]
            public int PartialPanelTacan { get; set; }
        }

        /// <summary>
        /// System settings.
        /// </summary>
        [DataStruct]
        private partial class SystemSettings
        {
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:1", "percent")]
            public double Throttle1 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:1", "percent")]
            public double Propeller1 { get; set; }
            /// <summary>
            /// Mixture
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:1", "percent")]
            public double Mixture1 { get; set; }
            /// <summary>
            /// Cowl flaps
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:1", "percent")]
            public double Cowl1 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:1", "bool")]
            public bool LeftMagneto1 { get; set; }
            /// <summary>
            /// Right magneto
            /// </summary>
            [DataItem("Recip Eng Right Magneto:1", "bool")]
            public bool RightMagneto1 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:1", "bool")]
            public bool Generator1 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:2", "percent")]
            public double Throttle2 { get; set; }
            /// <summary>
            /// Propeller.
            /// </summary>
            [DataItem("General Eng Propeller Lever Position:2", "percent")]
            public double Propeller2 { get; set; }
            /// <summary>
            /// Mixture.
            /// </summary>
            [DataItem("General Eng Mixture Lever Position:2", "percent")]
            public double Mixture2 { get; set; }
            /// <summary>
            /// Cowl flaps.
            /// </summary>
            [DataItem("Recip Eng Cowl Flap Position:2", "percent")]
            public double Cowl2 { get; set; }
            /// <summary>
            /// Left magneto
            /// </summary>
            [DataItem("Recip Eng Left Magneto:2", "bool")]
            public bool LeftMagneto2 { get; set; }
            /// <summary>
            /// Right magneto.
            /// </summary>
            [DataItem("Recip Eng Right Magneto:2", "bool")]
            public bool RightMagneto2 { get; set; }
            /// <summary>
            /// Generator active
            /// </summary>
            [DataItem("General Eng Generator Active:2", "bool")]
            public bool Generator2 { get; set; }
            /// <summary>
            /// Throttle.
            /// </summary>
            [DataItem("General Eng Throttle Lever Position:3", "percent")]
            public double Throttle3 { get; set; }
        }
    }
}
