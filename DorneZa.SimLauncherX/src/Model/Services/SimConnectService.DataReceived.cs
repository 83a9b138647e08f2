/*
 * Keeps a table of Aircraft objects, keyed by SimConnect object id, in step with the simulator
 * through two SimConnect callbacks. For every object answering the PLANE_DATA request, the data
 * callback finds or creates the Aircraft and refreshes its position, wind, time and identity. For
 * the user's aircraft it also copies instruments, radios, lights, autopilot and engine levers,
 * then posts a UserAircraftDataChangedMessage on the UI thread. The add/remove callback drops
 * removed AI aircraft from the dictionary and from the observable list, under the sync lock.
 * PlaneData declares the simulation variables and units requested, and several conversions in the
 * handler depend on those units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MivoVik.SimConnect;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;
using NLog;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// Implements the <see cref="ISimConnectService"/> interface.
    /// </summary>
    public partial class SimConnectService : ServiceBase, ISimConnectService, IDisposable
    {
        /// <summary>
        /// Handles the sim object data read events from SimConnect.
        /// </summary>
        /// <param name="sender">
        /// The SimConnect instance.
        /// </param>
        /// <param name="data">
        /// The read data.
        /// </param>
        void SimConnectOnRecvSimobjectDataByType(SimConnect sender, SIMCONNECT_RECV_SIMOBJECT_DATA_BYTYPE data)
        {
            // Set before the null check, so even an empty callback counts as a sign that the
            // connection is alive.
            this.isAlive = true;

            if (data == null)
            {
                return;
            }

            try
            {
                // Only PLANE_DATA is handled here; other request ids fall through untouched. One
                // callback arrives per object, so the user's aircraft and every
                // computer-controlled aircraft pass through this same path.
                if (data.dwRequestID == (uint)REQUESTS.PLANE_DATA)
                {
                    Aircraft aircraft;
                    // The received record is kept in the planeData field, so every later step
                    // reads the shared field rather than a local. If dwData is not a PlaneData,
                    // the as-cast yields null and the callback returns without touching any
                    // aircraft.
                    this.planeData = data.dwData as PlaneData;

                    if (this.planeData == null)
                    {
                        return;
                    }

                    // The SimConnect object id is the dictionary key, so repeated callbacks for
                    // the same object update one Aircraft instead of creating new ones.
                    uint id = data.dwObjectID;

                    if (!this.aiAircraftDictionary.ContainsKey(id))
                    {
                        // A database context is opened only when an id is seen for the first time,
                        // because it is needed just for the airport lookups below.
                        var db = DatabaseService.GetContext();

                        // The Aircraft is built from the current profile and the title reported by
                        // the simulator, and stored before anything else is filled in.
                        aircraft = new Aircraft(this.profile, this.planeData.Title);
                        this.aiAircraftDictionary.Add(id, aircraft);
                        // The user's own aircraft stays in the dictionary but is kept out of the
                        // AiAircraft list. The list is changed through the dispatcher because it
                        // is bound on the UI thread: the call runs at once when already on that
                        // thread and is queued otherwise.
                        if (!planeData.IsUserSim)
                        {
                            DispatcherHelper.CheckBeginInvokeOnUI(() => AiAircraft.Add(aircraft));
                        }

                        // Find departure and destination airports.
                        if (aircraft != null && aircraft.FlightData != null)
                        {
                            // Airports are resolved by matching the reported ICAO id against
                            // IcaoId, and only while the field is still null. Later callbacks
                            // never repeat the lookup, and an unknown code leaves the field null.
                            if (aircraft.FlightData.FromAirport == null)
                            {
                                aircraft.FlightData.FromAirport = db.Airports.FirstOrDefault(x => x.IcaoId == this.planeData.FromAirport);
                            }

                            if (aircraft.FlightData.ToAirport == null)
                            {
                                aircraft.FlightData.ToAirport = db.Airports.FirstOrDefault(x => x.IcaoId == this.planeData.ToAirport);
                            }
                        }
                    }
                    else
                    {
                        aircraft = this.aiAircraftDictionary[id];
                    }

                    // The user flag is applied on every callback. ChangeSimVariation receives the
                    // title each time, so a different title in the same object is passed on to the
                    // aircraft.
                    if (this.planeData.IsUserSim)
                    {
                        aircraft.IsUserAircraft = true;
                        this.UserAircraft = aircraft;

                        // Check if the simulation scenario has changed
                        this.UserAircraft.ChangeSimVariation(this.planeData.Title);
                    }

                    if (aircraft == null)
                    {
                        return;
                    }

                    // Raised for the whole block of writes below and lowered at whichever exit the
                    // path takes, so the Aircraft can tell simulator updates apart from other
                    // changes.
                    aircraft.SettingSimulatorData = true;

                    // The wind direction is measured relative to the true heading, then split with
                    // the degree-based MathExt.CosD and SinD. For example, wind 270 at 20 knots
                    // with heading 240 gives an angle of 30, so headWind is round(17.32) = 17 and
                    // crossWind is round(10.0) = 10.
                    double windAngle = this.planeData.WindDirection - this.planeData.Heading;
                    double headWind = Math.Round(MathExt.CosD(windAngle) * (this.planeData.WindSpeed));
                    double crossWind = Math.Round(MathExt.SinD(windAngle) * (this.planeData.WindSpeed));

                    // ZuluTime is split into hour, minute and second by repeated division. For
                    // example, 45296 gives hour floor(12.58) = 12, minute floor((45296 - 43200) /
                    // 60) = 34 and second 45296 - 43200 - 2040 = 56.
                    var sHour = Convert.ToInt32(Math.Floor((this.planeData.ZuluTime / 3600D)));
                    var sMinute =
                        Convert.ToInt32(
                            Math.Floor(((this.planeData.ZuluTime - (sHour * 3600)) / 60D)));
                    var sSecond =
                        Convert.ToInt32(
                            this.planeData.ZuluTime - (sHour * 3600) - (sMinute * 60));

                    if (aircraft.FlightData != null)
                    {
                        // The signs become text labels. In the example above the values become
                        // "+17" and "R 10". A negative headwind becomes "-" plus its absolute
                        // value, a negative crosswind becomes "L ", and zero shows as "+0" and "R
                        // 0".
                        aircraft.FlightData.HeadWind = (headWind >= 0 ? "+" : "-") + Math.Abs(headWind);
                        aircraft.FlightData.CrossWind = (crossWind >= 0 ? "R " : "L ") + Math.Abs(crossWind);
                        // The altitude passed to GeoLocation is in meters, per the DataItem for
                        // Altitude, not in feet like IndicatedAltitude.
                        aircraft.FlightData.DateTimeLocation.Location = new GeoLocation(this.planeData.Latitude, this.planeData.Longitude, this.planeData.Altitude);
                        aircraft.FlightData.GroundSpeed = this.planeData.GroundSpeed;
                        aircraft.FlightData.AirspeedTrue = this.planeData.AirspeedTrue;
                        aircraft.FlightData.Heading = this.planeData.Heading;
                        aircraft.FlightData.Track = this.planeData.Track;
                        aircraft.FlightData.WindDirection = this.planeData.WindDirection;
                        aircraft.FlightData.WindSpeed = this.planeData.WindSpeed;
                        aircraft.FlightData.WindX = this.planeData.WindX;
                        aircraft.FlightData.WindY = this.planeData.WindY;
                        aircraft.FlightData.WindZ = this.planeData.WindZ;
                        aircraft.FlightData.DateTimeLocation.MagneticVariation = this.planeData.MagneticVariation;

                        // Adding 360 before the modulo keeps the result within 0 to 359 when the
                        // variation exceeds the true direction. For example, a true direction of
                        // 10 with a variation of 15 gives (10 - 15 + 360) % 360 = 355.
                        aircraft.FlightData.WindDirectionMagnetic = (aircraft.FlightData.WindDirection -
                                this.planeData.MagneticVariation + 360) % 360;
                        // The date parts come from the record and the time parts from the split
                        // above. Any out-of-range part makes the DateTime constructor throw, which
                        // ends the callback in the catch block below.
                        aircraft.FlightData.SimTime =
                            new DateTime(Convert.ToInt32(this.planeData.ZuluYear),
                                Convert.ToInt32(this.planeData.ZuluMonth),
                                Convert.ToInt32(this.planeData.ZuluDay),
                                sHour,
                                sMinute,
                                sSecond);
                        // Eta and Etd arrive as second counts and are added to the simulator's UTC
                        // time. For example, an Eta of 3600 gives SimTime plus one hour.
                        aircraft.FlightData.Etd = aircraft.FlightData.SimTime.AddSeconds(this.planeData.Etd);
                        aircraft.FlightData.Eta = aircraft.FlightData.SimTime.AddSeconds(this.planeData.Eta);
                        // The delta is divided by 3600 to get hours, and the local time is then
                        // SimTime shifted by that many hours. For example, -18000 gives -5, and
                        // 12:34:56 UTC becomes 07:34:56 local.
                        aircraft.FlightData.SimTimeZoneOffset = this.planeData.TimeZoneDelta / 3600;
                        aircraft.FlightData.SimLocalTime = aircraft.FlightData.SimTime.AddHours(
                            aircraft.FlightData.SimTimeZoneOffset);
                    }

                    // Tail and flight numbers are refreshed for every aircraft, AI or user,
                    // whenever a Variation exists.
                    if (aircraft.Variation != null)
                    {
                        aircraft.Variation.TailNumber = this.planeData.TailNumber;
                        aircraft.Variation.AtcFlightNumber = this.planeData.FlightNumber;
                    }

                    // Everything from here to the return applies to the user's aircraft only. AI
                    // aircraft skip it and fall through to the flag reset at the end.
                    if (this.planeData.IsUserSim)
                    {
                        // The next GPS waypoint id is stored on the service itself, not on the
                        // aircraft.
                        this.NextWaypointId = this.planeData.GpsWpNextId;

                        if (aircraft.FlightData != null)
                        {
                            aircraft.FlightData.Pitch = this.planeData.Pitch;
                            aircraft.FlightData.Bank = this.planeData.Bank;
                            aircraft.FlightData.ZVelBodyAxis = this.planeData.ZVelBodyAxis;
                            aircraft.FlightData.XVelBodyAxis = this.planeData.XVelBodyAxis;
                            aircraft.FlightData.YVelBodyAxis = this.planeData.YVelBodyAxis;
                            aircraft.FlightData.PVelBodyAxis = this.planeData.PVelBodyAxis;
                            aircraft.FlightData.BVelBodyAxis = this.planeData.BVelBodyAxis;
                            aircraft.FlightData.HVelBodyAxis = this.planeData.HVelBodyAxis;
                            // The three body accelerations arrive in feet per second squared and
                            // share one scale factor. For example, a raw value of 10 is stored as
                            // 5.92484.
                            aircraft.FlightData.ZAccBodyAxis = this.planeData.ZAccBodyAxis * 0.592484;
                            aircraft.FlightData.XAccBodyAxis = this.planeData.XAccBodyAxis * 0.592484;
                            aircraft.FlightData.YAccBodyAxis = this.planeData.YAccBodyAxis * 0.592484;
                            aircraft.FlightData.IndicatedAirspeed = this.planeData.IndicatedAirspeed;
                            aircraft.FlightData.IndicatedAltitude = this.planeData.IndicatedAltitude;
                            aircraft.FlightData.IndicatedHeading = this.planeData.IndicatedHeading;
                            // The vertical speed arrives in feet per second, and multiplying by 60
                            // gives feet per minute. For example, 10 becomes 600.
                            aircraft.FlightData.VerticalSpeed = this.planeData.VerticalSpeed * 60;
                            aircraft.FlightData.TurnCoordinatorBall = this.planeData.TurnCoordinatorBall;
                            // The heading rate arrives in radians per second, and it is turned
                            // into degrees per minute. For example, 0.05236 rad/s is 3 degrees per
                            // second, which becomes 180.
                            aircraft.FlightData.DeltaHeadingRate = this.planeData.DeltaHeadingRate * 60 * 180 / Math.PI;

                            // The altimeter setting is stored on the Aircraft itself rather than
                            // in FlightData. It is still only set when FlightData exists.
                            aircraft.KollsmanSetting = this.planeData.KollsmanSetting;
                        }

                        if (aircraft.Systems != null)
                        {
                            // Radio frequencies are copied exactly as received, with no unit
                            // conversion here.
                            aircraft.Systems.Com1 = this.planeData.Com1Frequency;
                            aircraft.Systems.Com1Standby = this.planeData.Com1StandbyFrequency;
                            aircraft.Systems.Com2 = this.planeData.Com2Frequency;
                            aircraft.Systems.Com2Standby = this.planeData.Com2StandbyFrequenc;
                            aircraft.Systems.Nav1 = this.planeData.Nav1Frequency;
                            aircraft.Systems.Nav1Standby = this.planeData.Nav1StandbyFrequency;
                            aircraft.Systems.Nav2 = this.planeData.Nav2Frequency;
                            aircraft.Systems.Nav2Standby = this.planeData.Nav2StandbyFrequency;
                            aircraft.Systems.Adf1 = this.planeData.Adf1Frequency;
                            aircraft.Systems.Adf1Standby = this.planeData.Adf1StandbyFrequency;
                            aircraft.Systems.Adf2 = this.planeData.Adf2Frequency;
                            aircraft.Systems.Adf2Standby = this.planeData.Adf2StandbyFrequency;

                            // If the DME is not tuned, 'NaN" is returned, in which case 'Null' should be assigned, not 'NaN'
                            // Also, if DmeDistance or DmeSpeed are not displayed on an aircraft's NAV (DME) radio, the value returned by SimConnect is '300.1'
                            
                            if (Double.IsNaN(this.planeData.DmeDistance1) || (this.planeData.DmeDistance1 < 0 || this.planeData.DmeDistance1 > 300))
                            {
                              aircraft.Systems.DmeDistance1 = null;
                              aircraft.Systems.DmeSpeed1 = null;
                            }
                            else
                            {
                              // Multiplying by 10, flooring and dividing by 10 truncates to one
                              // decimal place rather than rounding. For example, 12.37 becomes
                              // floor(123.7) / 10 = 12.3. The speed is kept only while the
                              // distance is valid, and a NaN speed alone becomes null.
                              aircraft.Systems.DmeDistance1 = Math.Floor(this.planeData.DmeDistance1 * 10) / 10;  // Meter to 0.1 nM resolution (1 nM = 1852 m)
                              aircraft.Systems.DmeSpeed1 = (Double.IsNaN(this.planeData.DmeSpeed1) ? null : (double?)this.planeData.DmeSpeed1);  // in m/s
                            }

                            // If the DME is not tuned, 'NaN" is returned, in which case 'Null' should be assigned, not 'NaN'
                            // Also, if DmeDistance or DmeSpeed are not displayed on an aircraft's NAV (DME) radio, the value returned by SimConnect is '300.1'
                            
                            if (Double.IsNaN(this.planeData.DmeDistance2) || (this.planeData.DmeDistance2 < 0 || this.planeData.DmeDistance2 > 300))
                            {
                              aircraft.Systems.DmeDistance2 = null;
                              aircraft.Systems.DmeSpeed2 = null;
                            }
                            else
                            {
                              // The second DME follows the same rules as the first: NaN or
                              // anything outside 0 to 300 clears both distance and speed. For
                              // example, 300.1 yields null, and 45.99 is stored as 45.9.
                              aircraft.Systems.DmeDistance2 = Math.Floor(this.planeData.DmeDistance2 * 10) / 10;  // Meter to 0.1 nM resolution (1 nM = 1852 m)
                              aircraft.Systems.DmeSpeed2 = (Double.IsNaN(this.planeData.DmeSpeed2) ? null : (double?)this.planeData.DmeSpeed2);  // in m/s
                            }

                            aircraft.Systems.HsiBearing = this.planeData.HsiBearing;
                            aircraft.Systems.HsiBearingValid = this.planeData.HsiBearingValid;
                            aircraft.Systems.HsiCdiNeedle = this.planeData.HsiCdiNeedle;
                            aircraft.Systems.HsiCdiNeedleValid = this.planeData.HsiCdiNeedleValid;
                            aircraft.Systems.HsiGsiNeedle = this.planeData.HsiGsiNeedle;
                            aircraft.Systems.HsiGsiNeedleValid = this.planeData.HsiGsiNeedleValid;
                            aircraft.Systems.HsiHasLocalizer = this.planeData.HsiHasLocalizer;
                            aircraft.Systems.HsiToFrom = this.planeData.HsiToFrom;
                            aircraft.Systems.SelectedDme = this.planeData.SelectedDme;
                            // The transponder value is cast to uint, passed through
                            // BcdToFrequency, and the result is scaled by 100 before it is stored.
                            aircraft.Systems.TransponderCode = BcdToFrequency((uint)this.planeData.TransponderCode) * 100;
                            // The raw marker beacon number is cast directly to the enum, so its
                            // values must line up with the numbering of MarkerBeaconStates.
                            aircraft.Systems.MarkerBeaconStatus = (MarkerBeaconStates)this.planeData.MarkerBeaconStatus;
                            aircraft.Systems.Com1Transmit = this.planeData.Com1Transmit;
                            aircraft.Systems.Com2Transmit = this.planeData.Com2Transmit;
                            aircraft.Systems.ComReceivBoth = this.planeData.ComReceiveAll;
                            aircraft.Systems.Nav1Listen = this.planeData.Nav1Sound;
                            aircraft.Systems.Nav2Listen = this.planeData.Nav2Sound;
                            aircraft.Systems.DmeListen = this.planeData.DmeSound;
                            aircraft.Systems.Adf1Listen = this.planeData.Adf1Sound;
                            aircraft.Systems.Adf2Listen = this.planeData.Adf2Sound;
                            aircraft.Systems.MarkerListen = this.planeData.MarkerSound;
                            aircraft.Systems.AvionicsSwitch = this.planeData.AvionicsSwitch;
                            aircraft.Systems.BatterySwitch = this.planeData.MasterBattery;
                            aircraft.Systems.CircuitAvionicsOn = this.planeData.CircuitAvionicsOn;
                            aircraft.Systems.FlightDirector = this.planeData.ApFdOn;
                            // Flight director pitch and bank are multiplied by 180/π, the
                            // radians-to-degrees factor. For example, 0.1 becomes about 5.73.
                            aircraft.Systems.FlightDirectorPitch = this.planeData.ApFdPitch * 180 / Math.PI;
                            aircraft.Systems.FlightDirectorBank = this.planeData.ApFdBank * 180 / Math.PI;
                            aircraft.Systems.Nav1Obs = this.planeData.Nav1Obs;
                            aircraft.Systems.Nav2Obs = this.planeData.Nav2Obs;
                            aircraft.Systems.PropDeiceSwitch = this.planeData.PropDeice;
                            aircraft.Systems.PropSync = this.planeData.PropSync;
                            aircraft.Systems.AutoFeatherSwitch = this.planeData.AutoFeatherSwitch;
                            aircraft.Systems.StructuralDeiceSwitch = this.planeData.StructuralDeice;
                            aircraft.Systems.PitotHeat = this.planeData.PitotHeat;
                            aircraft.Systems.Gear1 = this.planeData.Gear1;
                            aircraft.Systems.FlapsHandle = this.planeData.FlapsHandle;
                            aircraft.Systems.ParkingBrake = this.planeData.ParkingBrake;
                            // LightStates is a bit mask with one bit per light, tested
                            // individually. For example, 0x0006 sets BeaconLights and
                            // LandingLights and leaves every other light false.
                            aircraft.Systems.NavLights = (this.planeData.LightStates & 0x0001) != 0;
                            aircraft.Systems.BeaconLights = (this.planeData.LightStates & 0x0002) != 0;
                            aircraft.Systems.LandingLights = (this.planeData.LightStates & 0x0004) != 0;
                            aircraft.Systems.TaxiLights = (this.planeData.LightStates & 0x0008) != 0;
                            aircraft.Systems.StrobeLights = (this.planeData.LightStates & 0x0010) != 0;
                            aircraft.Systems.PanelLights = (this.planeData.LightStates & 0x0020) != 0;
                            aircraft.Systems.RecognitionLights = (this.planeData.LightStates & 0x0040) != 0;
                            aircraft.Systems.WingLights = (this.planeData.LightStates & 0x0080) != 0;
                            aircraft.Systems.LogoLights = (this.planeData.LightStates & 0x0100) != 0;
                            aircraft.Systems.CabinLights = (this.planeData.LightStates & 0x0200) != 0;
                            aircraft.Systems.LaunchBarSwitch = this.planeData.LaunchBarSwitch;
                            // Launch bar, tail hook and wing fold states count as true only above
                            // 0.99. A value of 0.5, part way through its travel, reads as false.
                            aircraft.Systems.LaunchBarState = this.planeData.LaunchBarState > 0.99;
                            aircraft.Systems.TailHookHandle = this.planeData.TailHookHandle;
                            aircraft.Systems.TailHookState = this.planeData.TailHookState > 0.99;
                            aircraft.Systems.FoldingWingsHandle = this.planeData.FoldingWingsHandle;
                            aircraft.Systems.LeftWingFolded = this.planeData.LeftWingFolded > 0.99;
                            aircraft.Systems.RightWingFolded = this.planeData.RightWingFolded > 0.99;
                            // Partial panel flags treat any nonzero value as true, so for example
                            // both 1 and -1 mark the instrument.
                            aircraft.Systems.PartialPanelAdf = this.planeData.PartialPanelAdf != 0;
                            aircraft.Systems.PartialPanelAirspeed = this.planeData.PartialPanelAirspeed != 0;
                            aircraft.Systems.PartialPanelAltimeter = this.planeData.PartialPanelAltimeter != 0;
                            aircraft.Systems.PartialPanelAttitude = this.planeData.PartialPanelAttitude != 0;
                            aircraft.Systems.PartialPanelAvionics = this.planeData.PartialPanelAvionics != 0;
                            aircraft.Systems.PartialPanelComm = this.planeData.PartialPanelComm != 0;
                            aircraft.Systems.PartialPanelCompass = this.planeData.PartialPanelCompass != 0;
                            aircraft.Systems.PartialPanelElectrical = this.planeData.PartialPanelElectrical != 0;
                            aircraft.Systems.PartialPanelEngine = this.planeData.PartialPanelEngine != 0;
                            aircraft.Systems.PartialPanelFuelIndicator = this.planeData.PartialPanelFuelIndicator != 0;
                            aircraft.Systems.PartialPanelHeading = this.planeData.PartialPanelHeading != 0;
                            aircraft.Systems.PartialPanelNav = this.planeData.PartialPanelNav != 0;
                            aircraft.Systems.PartialPanelPitot = this.planeData.PartialPanelPitot != 0;
                            aircraft.Systems.PartialPanelTacan = this.planeData.PartialPanelTacan != 0;
                            aircraft.Systems.PartialPanelTransponder = this.planeData.PartialPanelTransponder != 0;
                            aircraft.Systems.PartialPanelTurnCoordinator = this.planeData.PartialPanelTurnCoordinator != 0;
                            aircraft.Systems.PartialPanelVacuum = this.planeData.PartialPanelVacuum != 0;
                            aircraft.Systems.PartialPanelVerticalVelocity = this.planeData.PartialPanelVerticalVelocity != 0;
                        }

                        if (aircraft.Autopilot != null)
                        {
                            // Autopilot modes and the heading, altitude and vertical speed targets
                            // are copied as received, and only when the aircraft has an Autopilot.
                            aircraft.Autopilot.MasterSwitch = this.planeData.ApMasterOn;
                            aircraft.Autopilot.YawDamper = this.planeData.ApYdOn;
                            aircraft.Autopilot.HeadingLock = this.planeData.ApHdgOn;
                            aircraft.Autopilot.Nav1Lock = this.planeData.ApNavOn;
                            aircraft.Autopilot.ApproachHold = this.planeData.ApAprOn;
                            aircraft.Autopilot.BackCourseHold = this.planeData.ApRevOn;
                            aircraft.Autopilot.AltitudeLock = this.planeData.ApAltOn;
                            aircraft.Autopilot.HeadingValue = this.planeData.HeadingBug;
                            aircraft.Autopilot.AltitudeValue = this.planeData.ApAltitude;
                            aircraft.Autopilot.VerticalSpeedValue = this.planeData.ApVerticalSpeed;
                        }

                        // Engine data needs the aircraft type for its engine count. Each engine
                        // block below is entered only while NrEngines is larger than its index, so
                        // EngineSettings must hold at least NrEngines entries.
                        if (aircraft.Variation != null && aircraft.Variation.AircraftType != null && aircraft.EngineSettings != null)
                        {
                            // For example, with NrEngines of 2 only indices 0 and 1 are written,
                            // and the blocks for the third through eighth engines are skipped.
                            if (aircraft.Variation.AircraftType.NrEngines > 0)
                            {
                                aircraft.EngineSettings[0].ThrottleLeverPercentage = this.planeData.Throttle1;
                                aircraft.EngineSettings[0].PropellerLeverPercentage = this.planeData.Propeller1;
                                aircraft.EngineSettings[0].MixtureLeverPercentage = this.planeData.Mixture1;
                                aircraft.EngineSettings[0].EngineRpmPercentage = this.planeData.Rpm1;
                                aircraft.EngineSettings[0].CowlFlapPercentage = this.planeData.Cowl1;
                                aircraft.EngineSettings[0].LeftMagneto = this.planeData.LeftMagneto1;
                                aircraft.EngineSettings[0].RightMagneto = this.planeData.RightMagneto1;
                                aircraft.EngineSettings[0].Generator = this.planeData.Generator1;
                                aircraft.EngineSettings[0].FuelPump = this.planeData.FuelPump1;
                                aircraft.EngineSettings[0].CarbHeat = this.planeData.EngAntiIce1;
                                aircraft.EngineSettings[0].AfterburnerStage = this.planeData.AfterBurnerStage1;
                            }

                            if (aircraft.Variation.AircraftType.NrEngines > 1)
                            {
                                aircraft.EngineSettings[1].ThrottleLeverPercentage = this.planeData.Throttle2;
                                aircraft.EngineSettings[1].PropellerLeverPercentage = this.planeData.Propeller2;
                                aircraft.EngineSettings[1].MixtureLeverPercentage = this.planeData.Mixture2;
                                aircraft.EngineSettings[1].EngineRpmPercentage = this.planeData.Rpm2;
                                aircraft.EngineSettings[1].CowlFlapPercentage = this.planeData.Cowl2;
                                aircraft.EngineSettings[1].LeftMagneto = this.planeData.LeftMagneto2;
                                aircraft.EngineSettings[1].RightMagneto = this.planeData.RightMagneto2;
                                aircraft.EngineSettings[1].Generator = this.planeData.Generator2;
                                aircraft.EngineSettings[1].FuelPump = this.planeData.FuelPump2;
                                aircraft.EngineSettings[1].CarbHeat = this.planeData.EngAntiIce2;
                                aircraft.EngineSettings[1].AfterburnerStage = this.planeData.AfterBurnerStage2;
                            }

                            if (aircraft.Variation.AircraftType.NrEngines > 2)
                            {
                                aircraft.EngineSettings[2].ThrottleLeverPercentage = this.planeData.Throttle3;
                                aircraft.EngineSettings[2].PropellerLeverPercentage = this.planeData.Propeller3;
                                aircraft.EngineSettings[2].MixtureLeverPercentage = this.planeData.Mixture3;
                                aircraft.EngineSettings[2].EngineRpmPercentage = this.planeData.Rpm3;
                                aircraft.EngineSettings[2].CowlFlapPercentage = this.planeData.Cowl3;
                                aircraft.EngineSettings[2].LeftMagneto = this.planeData.LeftMagneto3;
                                aircraft.EngineSettings[2].RightMagneto = this.planeData.RightMagneto3;
                                aircraft.EngineSettings[2].Generator = this.planeData.Generator3;
                                aircraft.EngineSettings[2].FuelPump = this.planeData.FuelPump3;
                                aircraft.EngineSettings[2].CarbHeat = this.planeData.EngAntiIce3;
                                aircraft.EngineSettings[2].AfterburnerStage = this.planeData.AfterBurnerStage3;
                            }

                            if (aircraft.Variation.AircraftType.NrEngines > 3)
                            {
                                aircraft.EngineSettings[3].ThrottleLeverPercentage = this.planeData.Throttle4;
                                aircraft.EngineSettings[3].PropellerLeverPercentage = this.planeData.Propeller4;
                                aircraft.EngineSettings[3].MixtureLeverPercentage = this.planeData.Mixture4;
                                aircraft.EngineSettings[3].EngineRpmPercentage = this.planeData.Rpm4;
                                aircraft.EngineSettings[3].CowlFlapPercentage = this.planeData.Cowl4;
                                aircraft.EngineSettings[3].LeftMagneto = this.planeData.LeftMagneto4;
                                aircraft.EngineSettings[3].RightMagneto = this.planeData.RightMagneto4;
                                aircraft.EngineSettings[3].Generator = this.planeData.Generator4;
                                aircraft.EngineSettings[3].FuelPump = this.planeData.FuelPump4;
                                aircraft.EngineSettings[3].CarbHeat = this.planeData.EngAntiIce4;
                                aircraft.EngineSettings[3].AfterburnerStage = this.planeData.AfterBurnerStage4;
                            }

                            if (aircraft.Variation.AircraftType.NrEngines > 4)
                            {
                                aircraft.EngineSettings[4].ThrottleLeverPercentage = this.planeData.Throttle5;
                                aircraft.EngineSettings[4].PropellerLeverPercentage = this.planeData.Propeller5;
                                aircraft.EngineSettings[4].MixtureLeverPercentage = this.planeData.Mixture5;
                                aircraft.EngineSettings[4].EngineRpmPercentage = this.planeData.Rpm5;
                                aircraft.EngineSettings[4].CowlFlapPercentage = this.planeData.Cowl5;
                                aircraft.EngineSettings[4].LeftMagneto = this.planeData.LeftMagneto5;
                                aircraft.EngineSettings[4].RightMagneto = this.planeData.RightMagneto5;
                                aircraft.EngineSettings[4].Generator = this.planeData.Generator5;
                                aircraft.EngineSettings[4].FuelPump = this.planeData.FuelPump5;
                                aircraft.EngineSettings[4].CarbHeat = this.planeData.EngAntiIce5;
                                aircraft.EngineSettings[4].AfterburnerStage = this.planeData.AfterBurnerStage5;
                            }

                            if (aircraft.Variation.AircraftType.NrEngines > 5)
                            {
                                aircraft.EngineSettings[5].ThrottleLeverPercentage = this.planeData.Throttle6;
                                aircraft.EngineSettings[5].PropellerLeverPercentage = this.planeData.Propeller6;
                                aircraft.EngineSettings[5].MixtureLeverPercentage = this.planeData.Mixture6;
                                aircraft.EngineSettings[5].EngineRpmPercentage = this.planeData.Rpm6;
                                aircraft.EngineSettings[5].CowlFlapPercentage = this.planeData.Cowl6;
                                aircraft.EngineSettings[5].LeftMagneto = this.planeData.LeftMagneto6;
                                aircraft.EngineSettings[5].RightMagneto = this.planeData.RightMagneto6;
                                aircraft.EngineSettings[5].Generator = this.planeData.Generator6;
                                aircraft.EngineSettings[5].FuelPump = this.planeData.FuelPump6;
                                aircraft.EngineSettings[5].CarbHeat = this.planeData.EngAntiIce6;
                                aircraft.EngineSettings[5].AfterburnerStage = this.planeData.AfterBurnerStage6;
                            }

                            if (aircraft.Variation.AircraftType.NrEngines > 6)
                            {
                                aircraft.EngineSettings[6].ThrottleLeverPercentage = this.planeData.Throttle7;
                                aircraft.EngineSettings[6].PropellerLeverPercentage = this.planeData.Propeller7;
                                aircraft.EngineSettings[6].MixtureLeverPercentage = this.planeData.Mixture7;
                                aircraft.EngineSettings[6].EngineRpmPercentage = this.planeData.Rpm7;
                                aircraft.EngineSettings[6].CowlFlapPercentage = this.planeData.Cowl7;
                                aircraft.EngineSettings[6].LeftMagneto = this.planeData.LeftMagneto7;
                                aircraft.EngineSettings[6].RightMagneto = this.planeData.RightMagneto7;
                                aircraft.EngineSettings[6].Generator = this.planeData.Generator7;
                                aircraft.EngineSettings[6].FuelPump = this.planeData.FuelPump7;
                                aircraft.EngineSettings[6].CarbHeat = this.planeData.EngAntiIce7;
                                aircraft.EngineSettings[6].AfterburnerStage = this.planeData.AfterBurnerStage7;
                            }

                            // The eighth engine is the last one handled. Any engine count above 8
                            // still fills only indices 0 to 7.
                            if (aircraft.Variation.AircraftType.NrEngines > 7)
                            {
                                aircraft.EngineSettings[7].ThrottleLeverPercentage = this.planeData.Throttle8;
                                aircraft.EngineSettings[7].PropellerLeverPercentage = this.planeData.Propeller8;
                                aircraft.EngineSettings[7].MixtureLeverPercentage = this.planeData.Mixture8;
                                aircraft.EngineSettings[7].EngineRpmPercentage = this.planeData.Rpm8;
                                aircraft.EngineSettings[7].CowlFlapPercentage = this.planeData.Cowl8;
                                aircraft.EngineSettings[7].LeftMagneto = this.planeData.LeftMagneto8;
                                aircraft.EngineSettings[7].RightMagneto = this.planeData.RightMagneto8;
                                aircraft.EngineSettings[7].Generator = this.planeData.Generator8;
                                aircraft.EngineSettings[7].FuelPump = this.planeData.FuelPump8;
                                aircraft.EngineSettings[7].CarbHeat = this.planeData.EngAntiIce8;
                                aircraft.EngineSettings[7].AfterburnerStage = this.planeData.AfterBurnerStage8;
                            }
                        }

                        // The flag is lowered before the message is sent, so handlers reacting to
                        // the message see a finished update.
                        aircraft.SettingSimulatorData = false;

                        // The change message is dispatched to the UI thread and carries this
                        // service and the updated aircraft.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => Messenger.Default.Send(new UserAircraftDataChangedMessage(this, aircraft)));
                        // Returning here means the user's aircraft never reaches the reset below.
                        // Its flag was already cleared above.
                        return;
                    }

                    // AI aircraft end here, after the shared position, wind, time and identity
                    // fields have been written.
                    aircraft.SettingSimulatorData = false;
                }
            }
            catch (Exception e)
            {
                // Only the first failure is logged. After dataErrorMessageLogged is set, later
                // exceptions in this handler are caught and dropped without a log entry.
                if (!this.dataErrorMessageLogged)
                {
                    SimConnectService.logger.Error("Error processing sim object data", e);
                    this.dataErrorMessageLogged = true;
                }
            }
        }

        /// <summary>
        /// Handles the sim object add / remove events from SimConnect.
        /// </summary>
        /// <param name="sender">
        /// The SimConnect instance.
        /// </param>
        /// <param name="data">
        /// The event data.
        /// </param>
        void SimConnectOnRecvEventObjectAddremove(SimConnect sender, SIMCONNECT_RECV_EVENT_OBJECT_ADDREMOVE data)
        {
            // Any add/remove event counts as a sign of life, even one for an object type that is
            // then ignored.
            this.isAlive = true;

            // Only aircraft objects are handled, and other object types are ignored.
            if (data.eObjType == SIMCONNECT_SIMOBJECT_TYPE.AIRCRAFT)
            {
                SYSTEMEVENTS eventId;
                // The event id is cast to SYSTEMEVENTS so it can be compared with AI_REMOVED, and
                // only that event causes any work.
                eventId = (SYSTEMEVENTS)data.uEventID;

                if (eventId == SYSTEMEVENTS.AI_REMOVED)
                {
                    // Removal runs under the sync lock, so it cannot interleave with other code
                    // that locks the same object.
                    lock (sync)
                    {
                        Aircraft ai;

                        // For this event, dwData carries the object id, the same key the data
                        // handler uses. An id that was never seen is skipped silently.
                        if (this.aiAircraftDictionary.TryGetValue(data.dwData, out ai))
                        {
                            try {
                                // The UI list removal is queued on the dispatcher, while the
                                // dictionary entry is removed right away on this thread.
                                DispatcherHelper.CheckBeginInvokeOnUI(() => aiAircraft.Remove(ai));
                                this.aiAircraftDictionary.Remove(data.dwData);
                            }
                            catch (Exception e)
                            {
                                // A failure is logged with the object id, and the lock is released
                                // normally as the block exits.
                                logger.Error(string.Format("Unable to remove AI aicraft with id: {0}", data.dwData), e);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Plane data structure.
        /// </summary>
        [DataStruct]
        partial class PlaneData
        {
            /// <summary>
            /// Decides which path the data handler takes. True selects the user-only block of
            /// instruments, radios and engines, and sets UserAircraft.
            /// </summary>
            [DataItem("Is User Sim", "Bool")]
            public bool IsUserSim
            {
                get; set;
            }

            /// <summary>
            /// Strings are declared with a fixed length instead of a unit. The title is used both
            /// to build new Aircraft and to detect changes of variation.
            /// </summary>
            [DataItem("Title", 256)]
            public string Title
            {
                get; set;
            }

            [DataItem("Plane Latitude", "degrees")]
            public double Latitude
            {
                get; set;
            }

            [DataItem("Plane Longitude", "degrees")]
            public double Longitude
            {
                get; set;
            }

            /// <summary>
            /// Requested in meters and passed straight into GeoLocation, so changing this unit
            /// changes the stored altitude's unit.
            /// </summary>
            [DataItem("Plane Altitude", "meters")]
            public double Altitude
            {
                get; set;
            }

            [DataItem("Indicated Altitude", "feet")]
            public double IndicatedAltitude
            {
                get; set;
            }

            [DataItem("Kohlsman Setting HG", "inHg")]
            public double KollsmanSetting
            {
                get; set;
            }

            [DataItem("Plane Pitch Degrees", "degrees")]
            public double Pitch
            {
                get; set;
            }

            [DataItem("Plane Bank Degrees", "degrees")]
            public double Bank
            {
                get; set;
            }

            [DataItem("Plane Heading Degrees True", "degrees")]
            public double Heading
            {
                get; set;
            }

            [DataItem("Heading Indicator", "degrees")]
            public double IndicatedHeading
            {
                get; set;
            }

            [DataItem("Turn Coordinator Ball", "position 128")]
            public double TurnCoordinatorBall
            {
                get; set;
            }

            /// <summary>
            /// Requested in radians per second. The handler's factor of 60 × 180/π turns it into
            /// degrees per minute, so the unit and the factor must change together.
            /// </summary>
            [DataItem("Delta Heading Rate", "radians per second")]
            public double DeltaHeadingRate
            {
                get; set;
            }

            /// <summary>
            /// Requested in feet per second. The handler multiplies by 60 to get feet per minute.
            /// </summary>
            [DataItem("Vertical Speed", "feet per second")]
            public double VerticalSpeed
            {
                get; set;
            }

            [DataItem("ATC Id", 32)]
            public string TailNumber
            {
                get; set;
            }

            [DataItem("ATC Flight Number", 32)]
            public string FlightNumber
            {
                get; set;
            }

            /// <summary>
            /// These 8-character codes are compared with Airport.IcaoId when a new aircraft is
            /// first seen.
            /// </summary>
            [DataItem("AI Traffic FromAirport", 8)]
            public string FromAirport
            {
                get; set;
            }

            [DataItem("AI Traffic ToAirport", 8)]
            public string ToAirport
            {
                get; set;
            }

            /// <summary>
            /// Second counts that the handler adds to the simulator's UTC time to get the ETA and
            /// ETD times.
            /// </summary>
            [DataItem("AI Traffic ETA", "seconds")]
            public int Eta
            {
                get; set;
            }

            [DataItem("AI Traffic ETD", "seconds")]
            public int Etd
            {
                get; set;
            }

            [DataItem("Ground Velocity", "knots")]
            public double GroundSpeed
            {
                get; set;
            }

            [DataItem("Airspeed True", "knots")]
            public double AirspeedTrue
            {
                get; set;
            }

            [DataItem("Airspeed Indicated", "knots")]
            public double IndicatedAirspeed
            {
                get; set;
            }

            [DataItem("Velocity Body Z", "knots")]
            public double ZVelBodyAxis
            {
                get; set;
            }

            [DataItem("Velocity Body X", "knots")]
            public double XVelBodyAxis
            {
                get; set;
            }

            [DataItem("Velocity Body Y", "knots")]
            public double YVelBodyAxis
            {
                get; set;
            }

            /// <summary>
            /// Requested in feet per second squared. The handler multiplies the accelerations by a
            /// fixed factor before storing them.
            /// </summary>
            [DataItem("Acceleration Body Z", "feet per second squared")]
            public double ZAccBodyAxis
            {
                get; set;
            }

            [DataItem("Acceleration Body X", "feet per second squared")]
            public double XAccBodyAxis
            {
                get; set;
            }

            [DataItem("Acceleration Body Y", "feet per second squared")]
            public double YAccBodyAxis
            {
                get; set;
            }

            [DataItem("Rotation Velocity Body X", "degrees per second")]
            public double PVelBodyAxis
            {
                get; set;
            }

            [DataItem("Rotation Velocity Body Z", "degrees per second")]
            public double BVelBodyAxis
            {
                get; set;
            }

            [DataItem("Rotation Velocity Body Y", "degrees per second")]
            public double HVelBodyAxis
            {
                get; set;
            }

            /// <summary>
            /// Used both as the stored magnetic variation and for deriving WindDirectionMagnetic
            /// from the true wind direction.
            /// </summary>
            [DataItem("MagVar", "degrees")]
            public double MagneticVariation
            {
                get; set;
            }

            [DataItem("GPS Ground True Track", "degrees")]
            public double Track
            {
                get; set;
            }

            /// <summary>
            /// Subtracted from the true heading in the wind split, so both values must be in
            /// degrees with the same true reference.
            /// </summary>
            [DataItem("Ambient Wind Direction", "degrees")]
            public double WindDirection
            {
                get; set;
            }

            [DataItem("Ambient Wind Velocity", "Knots")]
            public double WindSpeed
            {
                get; set;
            }

            [DataItem("Aircraft Wind X", "knots")]
            public double WindX
            {
                get; set;
            }

            [DataItem("Aircraft Wind Y", "knots")]
            public double WindY
            {
                get; set;
            }

            [DataItem("Aircraft Wind Z", "knots")]
            public double WindZ
            {
                get; set;
            }

            /// <summary>
            /// Fed as the day into the DateTime built for SimTime. A value that does not fit the
            /// month makes that constructor throw.
            /// </summary>
            [DataItem("Zulu Day Of Month", "number")]
            public int ZuluDay
            {
                get; set;
            }
        }

        /// <summary>
        /// Empties only the aiAircraft collection. aiAircraftDictionary is left as it is.
        /// </summary>
        static void ClearAiAircraft()
        {
            aiAircraft.Clear();
        }
    }
}
