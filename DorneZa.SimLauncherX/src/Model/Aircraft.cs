/*
 * Holds one aircraft of a flight: its database variation and the state the launcher edits for it,
 * which covers fuel tanks, payload stations, settings for eight engines, systems, autopilot,
 * altimeter setting and flight data. State comes in from SimIniData through the third constructor
 * and Load, or from a simulator title through the second constructor and ChangeSimVariation, and
 * Save writes it back to SimIniData. Both paths turn a title into an AircraftVariation through
 * LookupVariation. The Variation setter then rebuilds cameras, tanks and payloads and notifies the
 * parent Flight and the MVVM Light messenger. A clone of the flight data is kept so
 * ResetFlightData can restore it, and a chain of preset methods puts systems and engines into
 * standard states.
 */
using GalaSoft.MvvmLight.Messaging;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.SimLauncherX.Utilities;
using DorneZa.Utilities;
using NLog;
using Telerik.Windows.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DorneZa.SimLauncherX.Model
{
    public class Aircraft : ObservableINotifyDataErrorInfoObject
    {
        /// <summary>
        /// Shared by all instances and used for trace output in ChangeSimVariation and
        /// LookupVariation.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();

        #region Private fields

        private AircraftAutopilot autopilot;
        /// <summary>
        /// Comma-separated payload loads as read from section "Payload.0". "-1" means every station
        /// is empty, and an empty or whitespace value leaves the stations unchanged (see
        /// LoadFuelPayload).
        /// </summary>
        private string payloadList;
        private AircraftSystemsStatus systems;
        private Profile profile;
        private bool settingSimulatorData;
        /// <summary>
        /// Set true by the title-based constructor and passed along in the variation and UTC change
        /// messages.
        /// </summary>
        private bool isSimAircraft;

        #region Camera

        public const string CamerasPropertyName = "Cameras";
        private System.Collections.ObjectModel.ObservableCollection<Camera> cameras;

        #endregion

        #region Title

        public const string TitlePropertyName = "Title";
        private Flight parentFlight;
        private bool isUserAircraft;
        private string title = string.Empty;

        #endregion

        #region IsInDatabase

        public const string IsInDatabasePropertyName = "IsInDatabase";
        private bool isInDatabase;

        #endregion

        #region AfterburnerStages

        public const string AfterburnerStagesPropertyName = "AfterburnerStages";
        /// <summary>
        /// Holds stage indexes 0 to NrAfterburnerStages-1 for the current type, or null when the
        /// type has no afterburner.
        /// </summary>
        private List<int> afterburnerStages;
        #endregion

        #region Fuel

        public const string FuelPropertyName = "Fuel";
        private AircraftFuel fuel;

        #endregion

        #region GrossWeight

        public const string GrossWeightPropertyName = "GrossWeight";
        private double grossWeight;

        #endregion

        #region KollsmanSetting

        public const string KollsmanSettingPropertyName = "KollsmanSetting";
        /// <summary>
        /// Altimeter setting as stored under "Gauges.0". KollsmanSettingMB is derived from it, and
        /// indicated altitude depends on it.
        /// </summary>
        private double kollsmanSetting;

        #endregion

        #region KollsmanSettingMB

        public const string KollsmanSettingMBPropertyName = "KollsmanSettingMB";
        private double kollsmanSettingMB;

        #endregion

        #region FlightData

        public const string FlightDataPropertyName = "FlightData";
        private FlightData flightData;
        /// <summary>
        /// Clone of flightData taken when the aircraft is built or loaded. ResetFlightData restores
        /// a fresh clone of it, so resets leave this snapshot itself unchanged.
        /// </summary>
        private FlightData originalFlightData;

        #endregion

        #region FuelTanks

        public const string FuelTanksPropertyName = "FuelTanks";
        private ObservableCollection<FuelTank> fuelTanks;

        #endregion

        #region PayloadStations

        public const string PayloadStationsPropertyName = "PayloadStations";
        private ObservableCollection<PayloadStation> payloadStations;

        #endregion

        #region Variation

        public const string VariationPropertyName = "Variation";
        private AircraftVariation variation;

        #endregion

        #endregion


        #region Constructors

        /// <summary>
        /// Builds an aircraft with a new AircraftVariation and no engine entries, tanks or payload
        /// stations. It owns a new Flight that is given this aircraft.
        /// </summary>
        public Aircraft()
        {
            parentFlight = new Flight(this);
            variation = new AircraftVariation();
            flightData = new FlightData(parentFlight);
            originalFlightData = flightData.Clone();
            isInDatabase = false;
        }

        /// <summary>
        /// Builds a simulator aircraft from a title. It resolves the variation through
        /// LookupVariation and adds eight engine parameter sets and a default autopilot. No fuel
        /// tanks, payload stations or cameras are created here, and the profile is used for the
        /// lookup only.
        /// </summary>
        public Aircraft(Profile profile, string title)
        {
            isSimAircraft = true;
            // Only spaces and tabs are trimmed, and the trimmed title is used for the lookup
            // below.
            this.title = title.Trim(' ', '\t');
            parentFlight = new Flight(this);
            variation = LookupVariation(profile, this.title);
            flightData = new FlightData(parentFlight);
            systems = new AircraftSystemsStatus(parentFlight);
            // Engines are numbered from 1, and the list ends with eight entries, which
            // SyncEngines, the presets and CloneEngineSettings index as 0 to 7.
            for (int i = 1; i < 9; i++)
            {
                engineSettings.Add(new EngineParameters(i, parentFlight));
            }
            autopilot = new AircraftAutopilot();
            originalFlightData = flightData.Clone();
        }

        /// <summary>
        /// Loads an aircraft of an existing flight. The title comes from key "Sim" in section
        /// "Sim.0", and everything else is read in Load.
        /// </summary>
        public Aircraft(Profile profile, SimIniData iniData, Flight parentFlight)
        {
            this.profile = profile;
            this.parentFlight = parentFlight;
            title = iniData.Read<string>("Sim.0", "Sim");
            Load(iniData);
        }


        /// <summary>
        /// Order matters. The variation is resolved first because tanks, payload stations,
        /// afterburner stages and cameras are built from its aircraft type, and flightData must
        /// exist before the altimeter step writes indicated altitude into it. When no variation is
        /// found, the method stops after the flight data, leaving fuel, payloads, engines, systems
        /// and autopilot unset.
        /// </summary>
        private void Load(SimIniData iniData)
        {
            variation = LookupVariation(profile, title);
            flightData = new FlightData(iniData, parentFlight);
            // The snapshot is taken before indicated altitude is computed further down.
            originalFlightData = flightData.Clone();

            if (variation == null)
                return;

            if (variation.AircraftType.HasAfterburner)
            {
                afterburnerStages = new List<int>();
                // For example, three stages give [0, 1, 2].
                for (int i = 0; i < variation.AircraftType.NrAfterburnerStages; i++)
                    afterburnerStages.Add(i);
            }
            else
            {
                afterburnerStages = null;
            }
            // fuelTanks is still null when Load runs from the constructor, so GetFuelTanks carries
            // no fuel over. The tank percentages are then set by LoadFuelPayload from the values
            // read into fuel.
            fuelTanks = GetFuelTanks(variation);
            fuel = new AircraftFuel(iniData);
            payloadStations = GetPayloadStations(variation);
            payloadList = iniData.Read<string>("Payload.0", "PayLoadList");
            // Needs fuelTanks, fuel, payloadStations and payloadList to be set first.
            LoadFuelPayload();
            cameras = GetCameras();
            for (int engine = 1; engine < 9; engine++)
            {
                // Unlike the title-based constructor, each engine here reads its own settings from
                // iniData.
                engineSettings.Add(new EngineParameters(iniData, engine, parentFlight));
            }
            systems = new AircraftSystemsStatus(iniData, parentFlight);

            // The fields are set directly, so unlike the KollsmanSetting setter this raises no
            // notifications and does not mark the flight dirty.
            kollsmanSetting = iniData.Read<double>("Gauges.0", KollsmanSettingPropertyName);
            // For example, a setting of 29.92 gives about 1013.2.
            kollsmanSettingMB = 33.8637526 * kollsmanSetting;

            // The constant is 918.195 at or above 29.92 and 933.626 below. At 1000 ft, a setting
            // of 30.02 gives 1000 + 918.195 × (−0.10) ≈ 908.2 and 29.82 gives 1000 + 933.626 ×
            // 0.10 ≈ 1093.4. At exactly 29.92, indicated altitude equals AltitudeInFeet.
            var kollsmanConstant = (kollsmanSetting >= 29.92 ? 918.195 : 933.626);
            flightData.DateTimeLocation.IndicatedAltitudeFlight = flightData.DateTimeLocation.AltitudeInFeet
                                                    + kollsmanConstant * (29.92 - kollsmanSetting);
            autopilot = new AircraftAutopilot(iniData, parentFlight);

            // Registered, with this aircraft as recipient, only on the load path. Each
            // camera-change message rebuilds Cameras from the variation's own camera list, because
            // the message is not passed on to GetCameras.
            Messenger.Default.Register<AircraftCamerasChangedMessage>(this, (message) =>
            {
                Cameras = GetCameras();
            });
        }

        /// <summary>
        /// Requires a non-null variation, and a non-null fuel when the variation has an aircraft
        /// type. Each fuel.Fuel entry is matched by key to the first tank whose FuelTankType.Type
        /// equals it, and entries with no matching tank are skipped.
        /// </summary>
        public void LoadFuelPayload()
        {
            if (variation.AircraftType != null)
            {
                // Set FuelTank fill percentage as read from data
                foreach (var tank in fuel.Fuel)
                {
                    if (fuelTanks == null)
                        continue;
                    FuelTank fuelTank = fuelTanks.Where(x => x.FuelTankType.Type == tank.Key).FirstOrDefault();
                    if (fuelTank == null) continue;
                    fuelTank.PercentageFull = tank.Value;
                }
            }

            // Set Payload values
            if (string.IsNullOrWhiteSpace(payloadList)) return;
            if (payloadList == "-1")
            {
                foreach (var payloadStation in payloadStations)
                    payloadStation.LoadInPounds = 0;
                return;
            }
            // Values are assigned by position. For example, "120,80" with three stations sets
            // stations 0 and 1 to 120 and 80 and leaves the third as it was. Values beyond the
            // station count are ignored.
            var l = payloadList.Split(',');
            for (int i = 0; i < l.Length; i++)
            {
                if (i >= payloadStations.Count)
                    break;
                payloadStations.ElementAt(i).LoadInPounds = l[i].ToDouble();
            }
        }

        /// <summary>
        /// Title is first set to the given title, then the Variation setter overwrites it with the
        /// found variation's title. An unknown title therefore ends up showing the fallback
        /// variation's title. If the fallback has the current variation's title, or the lookup
        /// returns null, the setter returns early and the given title remains.
        /// </summary>
        public void ChangeSimVariation(string title)
        {
            // Trimmed as in the constructor. An unchanged title skips the lookup and all change
            // notifications.
            title = title?.Trim(' ', '\t');
            if (this.title == title) return;

            logger.Trace("Simulator aircraft: {0}", string.IsNullOrWhiteSpace(title) ? "none" : title);
            Title = title;
            Variation = LookupVariation(profile, title);
        }

        /// <summary>
        /// Returns the type's cameras plus every default camera in the database, sorted by Title.
        /// There are two exceptions: no variation, or a message for another aircraft type (compared
        /// by Id), gives an empty collection, and a message carrying NewCameras uses those instead
        /// of the type's list. Default cameras are appended without checking whether the list
        /// already holds them.
        /// </summary>
        private ObservableCollection<Camera> GetCameras(AircraftCamerasChangedMessage message = null)
        {
            if (variation == null
                || (message != null && message.Source.Id != variation.AircraftType.Id))
                return new ObservableCollection<Camera>() { };

            List<Camera> cameras;
            if (message != null
                && message.NewCameras != null)
                cameras = new List<Camera>(message.NewCameras);
            else
                cameras = new List<Camera>(variation.AircraftType.Cameras);

            foreach (var item in DatabaseService.GetContext().Cameras.Where(x => x.IsDefault))
            {
                cameras.Add(item);
            }

            return new ObservableCollection<Camera>(cameras.OrderBy(x => x.Title));
        }

        /// <summary>
        /// Returns without writing when f is null. Otherwise it needs the variation's aircraft
        /// type, fuelTanks, systems, autopilot, payloadStations and flightData, as set by Load when
        /// a variation is found.
        /// </summary>
        public void Save(SimIniData f)
        {
            // Save data.ini
            if (f == null)
                return;

            // Writes the resolved variation's title rather than Title.
            f.Write<string>("Sim.0", "Sim", variation.Title);

            // Engines
            for (int eng = 0; eng < variation.AircraftType.NrEngines; eng++)
            {
                // Only the first NrEngines entries are written, numbered from 1. A twin, for
                // example, writes engines 1 and 2 and leaves 3 to 8 out.
                engineSettings.ElementAt(eng).Save(f, eng + 1);
            }

            // Fueltanks
            foreach (var fueltank in fuelTanks)
                fueltank.Save(f);

            systems.Save(f);
            f.Write<double>("Gauges.0", KollsmanSettingPropertyName, kollsmanSetting);
            autopilot.Save(f);

            // A total Load of zero or less is written as "-1", which LoadFuelPayload reads back as
            // all stations empty. Otherwise the loads are comma-joined in station order.
            if (PayloadStations.SumOrDefault(x => x.Load) > 0)
            {
                f.Write("Payload.0", "PayloadList", string.Join(",", from l in payloadStations select l.Load.ToString()));
            }
            else
            {
                f.Write("Payload.0", "PayloadList", "-1");
            }

            flightData.Save(f);
        }

        /// <summary>
        /// Builds one tank per fuel tank definition of the aircraft type, each given the type's
        /// FuelType. When the current fuelTanks field holds tanks, their total usable fuel
        /// (percentage × usable capacity / 100) is split evenly over the new tanks, each capped at
        /// its own usable capacity. For example, two old tanks of 100 at 50% hold 100. Four new
        /// tanks then get 25 each, so a capacity-40 tank shows 62.5% and a capacity-20 tank 100%.
        /// With no variation or type, the result is empty.
        /// </summary>
        public ObservableCollection<FuelTank> GetFuelTanks(AircraftVariation variation)
        {
            var result = new ObservableCollection<FuelTank>();
            FuelTank fuelTank;
            if (variation != null && variation.AircraftType != null)
            {
                foreach (var tank in variation.AircraftType.FuelTanks)
                {
                    fuelTank = new FuelTank(tank);
                    fuelTank.FuelType = variation.AircraftType.FuelType;
                    result.Add(fuelTank);
                }
            }
            double nrOfTanks = result.Count;
            if (fuelTanks != null && nrOfTanks > 0)
            {
                double fuel = fuelTanks.Sum(x => x.PercentageFull * x.UsableCapacity / 100);
                for (int i = 0; i < nrOfTanks; i++)
                {
                    fuelTank = result.ElementAt(i);
                    fuelTank.PercentageFull = 100 * Math.Min(fuel / nrOfTanks, fuelTank.UsableCapacity) / fuelTank.UsableCapacity;
                }
            }
            return result;
        }

        /// <summary>
        /// Creates one station per payload station definition, in the type's order. The positional
        /// PayloadList in LoadFuelPayload and Save relies on that order.
        /// </summary>
        public ObservableCollection<PayloadStation> GetPayloadStations(AircraftVariation variation)
        {
            var result = new ObservableCollection<PayloadStation>();
            if (variation != null && variation.AircraftType != null)
            {
                for (int i = 0; i < variation.AircraftType.PayloadStations.Count; i++)
                {
                    var ps = new PayloadStation(variation.AircraftType.PayloadStations.ElementAt(i));
                    result.Add(ps);
                }
            }
            return result;
        }

        #endregion

        #region Public properties
        public bool SettingSimulatorData { get { return settingSimulatorData; } set { settingSimulatorData = value; } }
        public bool IsSimAircraft { get { return isSimAircraft; } set { isSimAircraft = value; } }

        public ObservableCollection<Camera> Cameras
        {
            get
            {
                return cameras;
            }

            set
            {
                // Compares references, so a new collection with the same cameras still raises
                // notifications.
                if (cameras == value)
                {
                    return;
                }

                RaisePropertyChanging(CamerasPropertyName);
                cameras = value;
                RaisePropertyChanged(CamerasPropertyName);
            }
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                // Unlike the Variation setter, this comparison is case-sensitive, so a change in
                // case alone raises notifications.
                if (title == value)
                {
                    return;
                }

                RaisePropertyChanging(TitlePropertyName);
                title = value;
                RaisePropertyChanged(TitlePropertyName);
            }
        }

        public Flight ParentFlight { get { return parentFlight; } set { parentFlight = value; } }
        public bool IsUserAircraft { get { return isUserAircraft; } set { isUserAircraft = value; } }

        public bool IsInDatabase
        {
            get
            {
                return isInDatabase;
            }

            set
            {
                if (isInDatabase == value)
                {
                    return;
                }

                RaisePropertyChanging(IsInDatabasePropertyName);
                isInDatabase = value;
                RaisePropertyChanged(IsInDatabasePropertyName);
            }
        }

        public AircraftAutopilot Autopilot { get { return autopilot; } set { autopilot = value; } }

        /// <summary>
        /// Initialized at declaration, so the list exists before a constructor body appends the
        /// eight engine entries. The default constructor leaves it empty.
        /// </summary>
        private IList<EngineParameters> engineSettings = new System.Collections.Generic.List<EngineParameters>();
        public IList<EngineParameters> EngineSettings { get { return engineSettings; } set { engineSettings = value; } }

        public List<int> AfterburnerStages
        {
            get
            {
                return afterburnerStages;
            }

            set
            {
                if (afterburnerStages == value)
                {
                    return;
                }

                RaisePropertyChanging(AfterburnerStagesPropertyName);
                afterburnerStages = value;
                RaisePropertyChanged(AfterburnerStagesPropertyName);
            }
        }

        public AircraftFuel Fuel { get { return fuel; } set { if (fuel == value) { return; } RaisePropertyChanging(FuelPropertyName); fuel = value; RaisePropertyChanged(FuelPropertyName); } }

        public double GrossWeight { get { return grossWeight; } set { if (grossWeight == value) { return; } RaisePropertyChanging(GrossWeightPropertyName); grossWeight = value; RaisePropertyChanged(GrossWeightPropertyName); } }

        /// <summary>
        /// KollsmanSettingMB is set through its property, inside this property's changing/changed
        /// pair, so the flight is marked dirty and MB notifications fire too. Indicated altitude is
        /// then recomputed with the same rule as in Load, which requires flightData.
        /// </summary>
        public double KollsmanSetting
        {
            get
            {
                return kollsmanSetting;
            }

            set
            {
                if (kollsmanSetting == value)
                {
                    return;
                }

                RaisePropertyChanging(KollsmanSettingPropertyName);
                kollsmanSetting = value;
                this.KollsmanSettingMB = 33.8637526 * value;

                // Recalc Indicated Altitude
                var kollsmanConstant = (kollsmanSetting >= 29.92 ? 918.195 : 933.626);
                flightData.DateTimeLocation.IndicatedAltitudeFlight = flightData.DateTimeLocation.AltitudeInFeet
                                                        + kollsmanConstant * (29.92 - kollsmanSetting);

                RaisePropertyChanged(KollsmanSettingPropertyName);
            }
        }

        /// <summary>
        /// Setting this directly marks the flight dirty but changes neither KollsmanSetting nor
        /// indicated altitude. The conversion runs only from KollsmanSetting to this value.
        /// </summary>
        public double KollsmanSettingMB
        {
            get
            {
                return kollsmanSettingMB;
            }

            set
            {
                if (kollsmanSettingMB == value)
                {
                    return;
                }

                RaisePropertyChanging(KollsmanSettingMBPropertyName);
                kollsmanSettingMB = value;
                parentFlight.IsDirty = true;
                RaisePropertyChanged(KollsmanSettingMBPropertyName);
            }
        }

        public string PayloadList { get { return payloadList; } set { payloadList = value; } }

        public FlightData FlightData
        {
            get
            {
                return flightData;
            }

            set
            {
                if (flightData == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightDataPropertyName);
                flightData = value;
                RaisePropertyChanged(FlightDataPropertyName);

            }
        }

        /// <summary>
        /// Raises no change notification. ResetFlightData clones from this value.
        /// </summary>
        public FlightData OriginalFlightData
        {
            get
            {
                return originalFlightData;
            }

            set
            {
                originalFlightData = value;
            }
        }

        /// <summary>
        /// Raises notifications on every assignment, even of the same instance.
        /// </summary>
        public AircraftSystemsStatus Systems { get { return systems; } set { RaisePropertyChanging(() => Systems); systems = value; RaisePropertyChanged(() => Systems); } }

        public ObservableCollection<FuelTank> FuelTanks
        {
            get
            {
                return fuelTanks;
            }

            set
            {
                if (fuelTanks == value)
                {
                    return;
                }

                RaisePropertyChanging(FuelTanksPropertyName);
                fuelTanks = value;
                RaisePropertyChanged(FuelTanksPropertyName);
            }
        }

        public ObservableCollection<PayloadStation> PayloadStations
        {
            get
            {
                return payloadStations;
            }

            set
            {
                if (payloadStations == value)
                {
                    return;
                }

                RaisePropertyChanging(PayloadStationsPropertyName);
                payloadStations = value;

                RaisePropertyChanged(PayloadStationsPropertyName);
            }
        }

        [Display(Name = "Variation", Description = "Title of this aircraft variation", Order = 1)]
        public AircraftVariation Variation
        {
            get
            {
                return variation;
            }

            set
            {
                // Rejects the same instance and null. It also rejects a variation whose title
                // matches the current one ignoring case under the current culture, so that case
                // leaves tanks, cameras and dirty flags untouched.
                if (variation == value
                    || value == null
                    || (variation != null
                    && variation.Title.Equals(value.Title, StringComparison.CurrentCultureIgnoreCase)))
                {
                    return;
                }

                RaisePropertyChanging(VariationPropertyName);
                // Saved before the assignment so the check below can tell a change of aircraft
                // type from a switch between variations of one type.
                AircraftType prevAircraftType = variation == null ? null : variation.AircraftType;
                variation = value;
                // Writes the field directly, so AfterburnerStages raises no notification of its
                // own here.
                if (variation.AircraftType.HasAfterburner)
                {
                    afterburnerStages = new List<int>();
                    for (int i = 0; i < variation.AircraftType.NrAfterburnerStages; i++)
                        afterburnerStages.Add(i);
                }
                else
                {
                    afterburnerStages = null;
                }
                Title = variation == null ? "" : variation.Title;
                // Any variation accepted here marks the aircraft as in the database.
                IsInDatabase = variation != null;
                Cameras = GetCameras();
                parentFlight.SetActiveCamera();
                parentFlight.AircraftImage = parentFlight.GetAircraftImage();
                // Tanks and payload stations are rebuilt only when the type Id differs, so
                // switching variations of one type keeps the current fuel and loads. On a type
                // change, GetFuelTanks carries the old total fuel over to the new tanks.
                if (prevAircraftType == null || variation.AircraftType.Id != prevAircraftType.Id)
                {
                    FuelTanks = GetFuelTanks(variation);
                    PayloadStations = GetPayloadStations(variation);
                }
                // Sent before the flight is marked dirty and before the Variation changed
                // notification.
                Messenger.Default.Send<AircraftVariationChangedMessage>(
                    new AircraftVariationChangedMessage(this, variation, isSimAircraft));
                parentFlight.IsDirty = true;
                parentFlight.AircraftChanged = true;
                RaisePropertyChanged(VariationPropertyName);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Copies engine 0's settings onto entries 1 to 7, so it requires at least eight engine
        /// entries.
        /// </summary>
        public void SyncEngines()
        {
            for (int eng = 1; eng < 8; eng++)
            {
                this.EngineSettings[eng].AfterburnerStage = this.EngineSettings[0].AfterburnerStage;
                this.EngineSettings[eng].CarbHeat = this.EngineSettings[0].CarbHeat;
                this.EngineSettings[eng].CowlFlapPercentage = this.EngineSettings[0].CowlFlapPercentage;
                this.EngineSettings[eng].EngineRpmPercentage = this.EngineSettings[0].EngineRpmPercentage;
                this.EngineSettings[eng].FuelPump = this.EngineSettings[0].FuelPump;
                this.EngineSettings[eng].Generator = this.EngineSettings[0].Generator;
                this.EngineSettings[eng].LeftMagneto = this.EngineSettings[0].LeftMagneto;
                this.EngineSettings[eng].MixtureLeverPercentage = this.EngineSettings[0].MixtureLeverPercentage;
                this.EngineSettings[eng].PropellerLeverPercentage = this.EngineSettings[0].PropellerLeverPercentage;
                this.EngineSettings[eng].RightMagneto = this.EngineSettings[0].RightMagneto;
                this.EngineSettings[eng].ThrottleLeverPercentage = this.EngineSettings[0].ThrottleLeverPercentage;
            }
        }

        /// <summary>
        /// The presets build on each other. SetInTheAir calls SetEnginesRunning, which calls
        /// SetElectricsOn, which calls SetColdAndDark, and each then overrides some values. All
        /// four need systems, flightData and eight engine entries, and they set all eight engines
        /// whatever NrEngines is.
        /// </summary>
        public void SetColdAndDark()
        {
            systems.AileronTrim = 0;
            systems.AutoBrakes = false;
            systems.AutoFeatherSwitch = false;
            systems.AvionicsSwitch = false;
            systems.BatterySwitch = false;
            systems.BeaconLights = false;
            systems.CabinLights = false;
            systems.ElevatorTrim = 0;
            systems.FlapsHandle = 0;
            systems.FlightDirector = false;
            systems.FoldingWingsHandle = false;
            systems.FoldingWingsState = "0,0";
            systems.Gear1 = 100;
            systems.LandingLights = false;
            systems.LaunchBarState = false;
            systems.LaunchBarSwitch = false;
            systems.LeftBrake = 0;
            systems.LeftFlap = 0;
            systems.LeftWingFolded = false;
            systems.LogoLights = false;
            systems.NavLights = false;
            systems.PanelLights = false;
            systems.ParkingBrakeSet = true;
            systems.PitotHeat = false;
            systems.PropDeiceSwitch = false;
            systems.PropSync = false;
            systems.RecognitionLights = false;
            systems.RightBrake = 0;
            systems.RightFlap = 0;
            systems.RightWingFolded = false;
            systems.Rudder = 50;
            systems.RudderTrim = 0;
            systems.SpoilersHandle = 0;
            systems.StandbyVacuum = false;
            systems.StrobeLights = false;
            systems.StructuralDeiceSwitch = false;
            systems.TailHookHandle = false;
            systems.TailHookState = false;
            systems.TaxiLights = false;
            systems.WingLights = false;
            systems.YokeX = 50;
            systems.YokeY = 50;

            for (int i = 0; i < 8; i++)
            {
                this.engineSettings[i].ThrottleLeverPercentage = 0;
                this.engineSettings[i].PropellerLeverPercentage = 0;
                this.engineSettings[i].MixtureLeverPercentage = 0;
                this.engineSettings[i].EngineRpmPercentage = 0;
                this.engineSettings[i].CowlFlapPercentage = 0;
                this.engineSettings[i].LeftMagneto = false;
                this.engineSettings[i].RightMagneto = false;
                this.engineSettings[i].Generator = false;
                this.engineSettings[i].FuelPump = false;
                this.engineSettings[i].CarbHeat = false;
                this.engineSettings[i].AfterburnerStage = 0;
            }

            // Zeroes only attitude and body-axis velocities; position, altitude and time are
            // untouched.
            flightData.Pitch = 0;
            flightData.Bank = 0;
            flightData.PVelBodyAxis = 0;
            flightData.BVelBodyAxis = 0;
            flightData.HVelBodyAxis = 0;
            flightData.XVelBodyAxis = 0;
            flightData.YVelBodyAxis = 0;
            flightData.ZVelBodyAxis = 0;
        }

        public void SetElectricsOn()
        {
            // Starts from cold and dark, so anything not switched on here stays off.
            SetColdAndDark();
            systems.BatterySwitch = true;
            systems.AvionicsSwitch = true;
            systems.ParkingBrakeSet = true;
            systems.NavLights = true;
            systems.PanelLights = true;
            for (int i = 0; i < 8; i++)
            {
                this.engineSettings[i].Generator = true;
                this.engineSettings[i].FuelPump = true;
            }
        }

        public void SetEnginesRunning()
        {
            SetElectricsOn();
            systems.BeaconLights = true;
            systems.WingLights = true;
            systems.LogoLights = true;
            for (int i = 0; i < 8; i++)
            {
                this.engineSettings[i].PropellerLeverPercentage = 100;
                this.engineSettings[i].MixtureLeverPercentage = 100;
                this.engineSettings[i].EngineRpmPercentage = 20;
                this.engineSettings[i].CowlFlapPercentage = 100;
                this.engineSettings[i].LeftMagneto = true;
                this.engineSettings[i].RightMagneto = true;
            }
        }

        public void SetInTheAir()
        {
            SetEnginesRunning();
            systems.ParkingBrakeSet = false;
            systems.Gear1 = 0;
            // Only this preset clears SimOnGround; the others leave it as it was.
            flightData.SimOnGround = false;
            for (int i = 0; i < 8; i++)
            {
                this.engineSettings[i].ThrottleLeverPercentage = 50;
                this.engineSettings[i].PropellerLeverPercentage = 80;
                this.engineSettings[i].MixtureLeverPercentage = 80;
                this.engineSettings[i].EngineRpmPercentage = 80;
                this.engineSettings[i].CowlFlapPercentage = 0;
                this.engineSettings[i].LeftMagneto = true;
                this.engineSettings[i].RightMagneto = true;
            }
        }

        /// <summary>
        /// Returns the variation's title, which can differ from Title.
        /// </summary>
        public override string ToString()
        {
            if (variation == null) return "[Unknown aircraft]";
            return variation.Title;
        }

        /// <summary>
        /// Looks for an exact title match in the database context, then profile.DefaultAircraft,
        /// then the first variation. It sets the isInDatabase field directly, without notification:
        /// true only on a title match. An empty or whitespace title skips the first query.
        /// </summary>
        private AircraftVariation LookupVariation(Profile profile, string title)
        {
            AircraftVariation result = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(title))
                    result = DatabaseService.GetContext().AircraftVariations.Where(av => av.Title == title).FirstOrDefault();
                if (result != null)
                {
                    isInDatabase = true;
                }
                else
                {
                    isInDatabase = false;
                    result = DatabaseService.GetContext().AircraftVariations.Where(av => av.Title == profile.DefaultAircraft)
                        .FirstOrDefault();
                    if (result == null)
                        result = DatabaseService.GetContext().AircraftVariations.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged at trace level and the method returns whatever result
                // holds, usually null, which the Variation setter ignores.
                logger.Trace(string.Format("Error looking up aircraft variation; title = {0}", title), ex);
            }

            return result;
        }

        /// <summary>
        /// Restores the flight data captured at load or construction. The magnetic variation is
        /// recalculated, and position and time are no longer marked as changed; those waiting for
        /// the flight's position and time hear of both.
        /// </summary>
        public void ResetFlightData()
        {
            // Goes through the FlightData property so bindings hear of the change. It assigns a
            // new clone so the snapshot stays intact for later resets.
            this.FlightData = originalFlightData.Clone();
            this.flightData.DateTimeLocation.SetMagneticVariation();
            this.parentFlight.IsPositionDirty = false;
            this.parentFlight.IsTimeDirty = false;
            Messenger.Default.Send(new LocationChangedMessage(this));
            Messenger.Default.Send(new UtcChangedMessage(this, this.flightData.DateTimeLocation, this.isSimAircraft));
        }

        /// <summary>
        /// Returns a new list with Clone() of each of the first eight engine entries. It requires
        /// eight entries, so an aircraft from the default constructor does not qualify.
        /// </summary>
        public IList<EngineParameters> CloneEngineSettings()
        {
            var result = new List<EngineParameters>();

            for (int i = 0; i < 8; i++)
                result.Add(this.engineSettings[i].Clone());

            return result;
        }
        #endregion
    }
}
