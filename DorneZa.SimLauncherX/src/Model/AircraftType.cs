/*
 * Builds an aircraft record from a flight simulator aircraft configuration file. It reads its
 * sections into scalar properties, into three integer bitmasks for systems, lights and radios, and
 * into child lists of engines, payload stations, fuel tanks, cameras and variations. The
 * constructor does all parsing in one pass; AI aircraft get only category, engine type and
 * variations. CfgFileProxy turns the stored relative path back into a full path, and the camera
 * methods and HasEzDokCameraSection read and rewrite the file through it. Setters raise
 * PropertyChanging and PropertyChanged only when a value really changes, and the boolean Has
 * properties test bits of the three masks.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Definitions;
using NLog;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using DorneZa.Utilities.IniParser;
using IniParser.Model;


namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// Every persisted property and collection is virtual, and each setter raises this class's own
    /// PropertyChanging and PropertyChanged events through OnPropertyChanging and
    /// OnPropertyChanged.
    /// </summary>
    public class AircraftType : ObservableObject, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// One logger shared by all instances: warnings for single keys that cannot be parsed,
        /// errors for camera or variation sections that fail as a whole.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private Common.Profile profile;
        /// <summary>
        /// First row of the database Versions table. Its Id decides how CfgFileProxy resolves the
        /// file path; it is null after the parameterless constructor until CfgFileProxy loads it.
        /// </summary>
        private Version databaseVersion;

        /// <summary>
        /// Leaves every field at its default and every collection empty; databaseVersion stays
        /// null, so the first CfgFileProxy read fetches it from the database.
        /// </summary>
        public AircraftType()
        {
        }

        /// <summary>
        /// Parses aircraftFile into this instance. The version and the relative path must be set
        /// before anything touches CfgFileProxy, because the optional EzDok step reads and rewrites
        /// the file through it. Variations are parsed for every aircraft, AI or not, after the
        /// non-AI detail.
        /// </summary>
        public AircraftType(SimLauncherDatabase dbContext, Common.Profile profile, string aircraftFile, bool isAi, bool ezDokInstalled = false)
        {
            databaseVersion = dbContext.Versions.FirstOrDefault();
            this.profile = profile;
            this.isAi = isAi;

            // Only the sim path is lowercased here, so aircraftFile has to hold that path in lower
            // case already. A file outside the sim folder returns early with only the version,
            // profile and isAi set, and cfgFile stays null.
            if (!aircraftFile.Contains(profile.SimPath.ToLower())) return;
            // Stores the path relative to the sim folder. Example: SimPath "D:\Sim" and
            // aircraftFile "d:\sim\simobjects\a\aircraft.cfg" give "\simobjects\a\aircraft.cfg",
            // which keeps its leading backslash.
            this.cfgFile = aircraftFile.Replace(profile.SimPath.ToLower(), string.Empty);

            // Runs before the file is read, so a section added here is picked up by the camera
            // scan below. It needs the profile setting, the installed flag and a non-AI aircraft;
            // the non-short-circuit & gives the same result as && for bools.
            if (profile.AutoAddEzDokCamera & ezDokInstalled && !this.isAi) AddEzDokCameraSection();

            SimIniData aircraftCfg = new SimIniData(aircraftFile, "");
            // The category is read as text and passed to ToEnum with Airplane as the fallback
            // value.
            this.category = aircraftCfg.Read<string>("general", "category").ToEnum(AircraftCategories.Airplane);
            this.engineType = aircraftCfg.Read<EngineTypes>("generalenginedata", "engine_type");

            // Everything inside this block is skipped for AI aircraft, so their weights, engines,
            // tanks, masks and cameras keep their defaults.
            if (!this.isAi)
            {
                string performanceText = aircraftCfg.Read<string>("general", "performance");
                // Turns the file's escape pairs into real characters: backslash-n becomes a
                // newline, backslash-t a tab, backslash-slash a slash and backslash-s a semicolon.
                // Example: "Vne\s250" becomes "Vne;250". A missing key gives an empty string, not
                // null.
                this.performance = performanceText != null
                    ? performanceText
                        .Replace("\\n", "\n")
                        .Replace("\\t", "\t")
                        .Replace("\\/", "/")
                        .Replace("\\s", ";")
                    : "";
                // Text longer than 4000 characters keeps only its first 4000.
                if (!string.IsNullOrEmpty(this.performance) && this.performance.Length > 4000)
                    this.performance = this.performance.Substring(0, 4000);
                // fuel_type is read as a number and truncated before the enum cast, so 2 and 2.7
                // both give the member with value 2.
                this.fuelType = (FuelTypes)(int)aircraftCfg.Read<double>("fuel", "fuel_type");
                // nrEngines is both the loop counter and the stored engine count.
                this.nrEngines = 0;
                string buffer;
                string[] parameters;
                // Reads engine.0, engine.1 and so on. It stops at the first blank or missing key,
                // or once four keys have been read. Example: keys engine.0 to engine.5 give a
                // count of 4.
                while (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("generalenginedata", "engine." + this.nrEngines)) &&
                    this.nrEngines < 4)
                {
                    try
                    {
                        // Needs at least three comma-separated fields. Fewer land in the catch
                        // and the engine is skipped with a warning; a non-number reads as 0.
                        parameters = buffer.Split(',');
                        var positionX = parameters[0].ToDouble();
                        var positionY = parameters[1].ToDouble();
                        var positionZ = parameters[2].ToDouble();
                        this.Engines.Add(new Engine
                        {
                            PositionX = positionX,
                            PositionY = positionY,
                            PositionZ = positionZ
                        });
                    }
                    catch (Exception)
                    {
                        logger.Warn("File: " + aircraftFile + ", section '[generalenginedata]', key 'engine."
                           + this.nrEngines + "': format of engine position invalid");
                    }
                    // The count rises even when the position failed to parse, so NrEngines can be
                    // larger than Engines.Count.
                    this.nrEngines++;
                }
                // Only the exact string "1" sets the switch; any other value, or a missing key,
                // leaves it false.
                this.hasMasterIgnitionSwitch = aircraftCfg.Read<string>("generalenginedata", "master_ignition_switch") == "1";
                // StarterType is stored as a bool: true only for the exact string "1", and every
                // other starter type reads as false.
                this.starterType = aircraftCfg.Read<string>("generalenginedata", "starter_type") == "1";
                this.minimumThrottleLimit = aircraftCfg.Read<double>("generalenginedata", "min_throttle_limit");
                this.emptyWeight = aircraftCfg.Read<double>("weight_and_balance", "empty_weight");
                this.maximumGrossWeight = aircraftCfg.Read<double>("weight_and_balance", "max_gross_weight");
                // A value of 0 means no station limit in the loop below.
                int maxPayloadStations = Convert.ToInt32(aircraftCfg.Read<double>("weight_and_balance", "max_number_of_stations"));
                int i = 0;
                // Walks station_Load.0, station_Load.1 and so on until a blank key or the station
                // limit. Example: a limit of 2 with keys 0 to 4 reads only stations 0 and 1.
                while (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("weight_and_balance", "station_Load." + i)) &&
                    (maxPayloadStations == 0 || i < maxPayloadStations))
                {
                    // The name comes from station_name.i if present. Otherwise it is the fifth
                    // comma field of the load line, and failing that "Station i".
                    string stationName = aircraftCfg.Read<string>("weight_and_balance", string.Format("station_name.{0}", i));
                    if (stationName == null)
                    {
                        parameters = buffer.Split(',');
                        stationName = parameters.Length > 4 ? parameters[4] : string.Format("Station {0}", i);
                    }
                    // Quotes and spaces are trimmed, and a station named "unused" in any case is
                    // skipped. The index still advances, so later stations keep their own numbers.
                    stationName = stationName.Trim(new char[] { '"', ' ' });
                    if (stationName.ToLower() != "unused")
                    this.PayloadStations.Add(new PayloadStation(stationName, buffer));
                    i++;
                }
                // All three coordinates start at 0 and stay 0 when the key is missing or has fewer
                // than three fields. A non-number reads as 0: "1.5,x,3" sets X to 1.5, Y to 0
                // and Z to 3.
                this.referencePositionX = this.referencePositionY = this.referencePositionZ = 0;
                try
                {
                    buffer = aircraftCfg.Read<string>("weight_and_balance", "reference_datum_position");
                    if (!string.IsNullOrWhiteSpace(buffer))
                    {
                        parameters = buffer.Split(',');
                        // At least three fields are needed; any fields after the third are
                        // ignored.
                        if (parameters.Length > 2)
                        {
                            this.referencePositionX = parameters[0].ToDouble();
                            this.referencePositionY = parameters[1].ToDouble();
                            this.referencePositionZ = parameters[2].ToDouble();
                        }
                    }
                }
                catch (Exception)
                {
                    logger.Warn("Unable to parse reference_datum_position in: " + aircraftFile);
                }

                // Same rules as the reference datum: every coordinate defaults to 0, and a
                // non-number reads as 0.
                this.emptyWeightCenterOfGravityPositionX = this.emptyWeightCenterOfGravityPositionY = this.emptyWeightCenterOfGravityPositionZ = 0;
                try
                {
                    buffer = aircraftCfg.Read<string>("weight_and_balance", "empty_weight_cg_position");
                    if (!string.IsNullOrWhiteSpace(buffer))
                    {
                        parameters = buffer.Split(',');
                        if (parameters.Length > 2)
                        {
                            this.emptyWeightCenterOfGravityPositionX = parameters[0].ToDouble();
                            this.emptyWeightCenterOfGravityPositionY = parameters[1].ToDouble();
                            this.emptyWeightCenterOfGravityPositionZ = parameters[2].ToDouble();
                        }
                    }
                }
                catch (Exception)
                {
                    logger.Warn("Unable to parse empty_weight_cg_position in: " + aircraftFile);
                }

                this.wingRootCord = aircraftCfg.Read<double>("airplane_geometry", "wing_root_chord");
                this.wingArea = aircraftCfg.Read<double>("airplane_geometry", "wing_area");
                this.wingSpan = aircraftCfg.Read<double>("airplane_geometry", "wing_span");

                // The section name really contains a space, unlike the underscored sections above.
                this.cruiseSpeed = aircraftCfg.Read<double>("reference speeds", "cruise_speed");
                this.flapsUpStallSpeed = aircraftCfg.Read<double>("reference speeds", "flaps_up_stall_speed");
                this.fullFlapsStallSpeed = aircraftCfg.Read<double>("reference speeds", "full_flaps_stall_speed");

                FuelTank tankObj;
                // Each FuelTankTypes member name is looked up as a key in [fuel], so the enum
                // names must match the file's keys. A tank is kept only if its UsableCapacity is
                // above zero, which drops declared but empty tanks.
                foreach (FuelTankTypes tankType in System.Enum.GetValues(typeof(FuelTankTypes)))
                {
                    buffer = aircraftCfg.Read<string>("fuel", tankType.ToString());
                    if (!string.IsNullOrWhiteSpace(buffer))
                    {
                        tankObj = new FuelTank(dbContext, tankType, buffer);
                        if (tankObj.UsableCapacity > 0d)
                            this.FuelTanks.Add(tankObj);
                    }
                }

                // An aircraft with no engine keys but at least one usable tank counts as
                // single-engine. One with neither, such as a glider, stays at 0.
                if (this.nrEngines == 0 && this.FuelTanks.Any()) this.nrEngines = 1;

                // Builds the systems bitmask. The base 3 sets the two lowest bits on every
                // aircraft, and each further term is Convert.ToInt32(bool), 0 or 1, times its bit
                // weight. Example: only parking brake and autopilot present gives 3 + 2048 + 256 =
                // 2307. Flaps need both flaps.0 type above 0 and a damaging-speed below 900.
                // Launch bar and tailhook count as present as soon as their key is not blank.
                this.hasSystems = 3
                    + Convert.ToInt32(aircraftCfg.Read<double>("deice_system", "structural_deice_type") > 0) * 4
                    + Convert.ToInt32(aircraftCfg.Read<double>("propeller", "prop_deice_available") > 0) * 8
                    + Convert.ToInt32(aircraftCfg.Read<double>("propeller", "prop_auto_feathering_available") > 0) * 32
                    + Convert.ToInt32(aircraftCfg.Read<double>("propeller", "prop_feathering_available") > 0) * 16
                    + Convert.ToInt32(aircraftCfg.Read<double>("propeller", "prop_sync_available") > 0) * 64
                    + Convert.ToInt32(aircraftCfg.Read<double>("vacuum_system", "vacuum_type") > 0) * 128
                    + Convert.ToInt32(aircraftCfg.Read<double>("autopilot", "autopilot_available") > 0) * 256
                    + Convert.ToInt32(aircraftCfg.Read<double>("autopilot", "flight_director_available") > 0) * 512
                    + Convert.ToInt32(aircraftCfg.Read<double>("pitot_static", "pitot_heat") > 0) * 1024
                    + Convert.ToInt32(aircraftCfg.Read<double>("brakes", "parking_brake") > 0) * 2048
                    + Convert.ToInt32(!string.IsNullOrWhiteSpace(aircraftCfg.Read<string>("launch_assistance", "launch_bar_pivot"))) * 4096
                    + Convert.ToInt32(!string.IsNullOrWhiteSpace(aircraftCfg.Read<string>("tailhook", "tailhook_length"))) * 8192
                    + Convert.ToInt32(aircraftCfg.Read<double>("folding_wings", "wing_fold_system_type") > 0) * 16384
                    + Convert.ToInt32(aircraftCfg.Read<double>("turbineenginedata", "afterburner_available") > 0) * 32768
                    + Convert.ToInt32(aircraftCfg.Read<double>("turbineenginedata", "reverser_available") > 0) * 65536
                    + Convert.ToInt32(aircraftCfg.Read<double>("flaps.0", "type") > 0 && aircraftCfg.Read<double>("flaps.0", "damaging-speed") < 900) * 0x40000
                    + Convert.ToInt32(aircraftCfg.Read<double>("autopilot", "autothrottle_available") > 0) * 0x80000;
                // The afterburner_available value itself is taken as the stage count, truncated;
                // the same value above 0 also set bit 32768 above.
                this.nrAfterburnerStages = Convert.ToInt32(aircraftCfg.Read<double>("turbineenginedata", "afterburner_available"));
                // The gear bit is added only when contact_points really has gear_system_type, so
                // an absent key leaves it clear whatever Read would return. A present value below
                // 4 adds 0x20000.
                if (aircraftCfg.Sections.ContainsSection("contact_points") && aircraftCfg.Sections["contact_points"].ContainsKey("gear_system_type"))
                    this.hasSystems += Convert.ToInt32(aircraftCfg.Read<double>("contact_points", "gear_system_type") < 4) * 0x20000;

                // Builds the lights bitmask from the first field of each light.i entry: type n
                // from 1 to 13 sets bit 2^(n-1). Example: light.0 "1,…", light.1 "1,…" and light.2
                // "3,…" give 1 + 4 = 5. Other types are ignored, and the scan stops at the first
                // blank key, so a gap in numbering hides later lights.
                this.hasLights = 0;
                i = 0;
                while (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("lights", "light." + i)))
                {
                    try
                    {
                        parameters = buffer.Split(',');
                        string lightParameter = parameters[0].Trim();
                        switch (lightParameter)
                        {
                            case "1":
                                // Each type is added only once. With +=, a second light of the
                                // same type would otherwise carry into the next bit; two type-1
                                // lights would make 2, which reads as type 2.
                                if ((this.hasLights & 1) != 0) break;
                                this.hasLights += 1;
                                break;
                            case "2":
                                if ((this.hasLights & 2) != 0) break;
                                this.hasLights += 2;
                                break;
                            case "3":
                                if ((this.hasLights & 4) != 0) break;
                                this.hasLights += 4;
                                break;
                            case "4":
                                if ((this.hasLights & 8) != 0) break;
                                this.hasLights += 8;
                                break;
                            case "5":
                                if ((this.hasLights & 16) != 0) break;
                                this.hasLights += 16;
                                break;
                            case "6":
                                if ((this.hasLights & 32) != 0) break;
                                this.hasLights += 32;
                                break;
                            case "7":
                                if ((this.hasLights & 64) != 0) break;
                                this.hasLights += 64;
                                break;
                            case "8":
                                if ((this.hasLights & 128) != 0) break;
                                this.hasLights += 128;
                                break;
                            case "9":
                                if ((this.hasLights & 256) != 0) break;
                                this.hasLights += 256;
                                break;
                            case "10":
                                if ((this.hasLights & 512) != 0) break;
                                this.hasLights += 512;
                                break;
                            case "11":
                                if ((this.hasLights & 1024) != 0) break;
                                this.hasLights += 1024;
                                break;
                            case "12":
                                if ((this.hasLights & 2048) != 0) break;
                                this.hasLights += 2048;
                                break;
                            case "13":
                                if ((this.hasLights & 4096) != 0) break;
                                this.hasLights += 4096;
                                break;
                        }
                    }
                    catch (Exception)
                    {
                        logger.Warn("Unable to parse section [lights], key 'light." + i + "' in: " + aircraftFile);
                    }
                    i++;
                }

                // Builds the radio bitmask. audio.1 must be exactly "1" for bit 1. For com and nav
                // entries the first field gives the main radio and the optional second field its
                // standby. Example: com.1 "1,1" and nav.1 "1,0" give 2 + 4 + 32 = 38.
                this.hasRadios = 0;
                this.hasRadios += aircraftCfg.Read<string>("radios", "audio.1") == "1" ? 1 : 0;
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "com.1")))
                {
                    parameters = buffer.Split(',');
                    this.hasRadios += parameters[0].Trim() == "1" ? 2 : 0;
                    if (parameters.Length > 1)
                        this.hasRadios += parameters[1].Trim() == "1" ? 4 : 0;
                }
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "com.2")))
                {
                    parameters = buffer.Split(',');
                    this.hasRadios += parameters[0].Trim() == "1" ? 8 : 0;
                    if (parameters.Length > 1)
                        this.hasRadios += parameters[1].Trim() == "1" ? 16 : 0;
                }
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "nav.1")))
                {
                    parameters = buffer.Split(',');
                    this.hasRadios += parameters[0].Trim() == "1" ? 32 : 0;
                    if (parameters.Length > 1)
                        this.hasRadios += parameters[1].Trim() == "1" ? 64 : 0;
                }
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "nav.2")))
                {
                    parameters = buffer.Split(',');
                    this.hasRadios += parameters[0].Trim() == "1" ? 128 : 0;
                    if (parameters.Length > 1)
                        this.hasRadios += parameters[1].Trim() == "1" ? 256 : 0;
                }
                // ADF, transponder and marker entries are single values compared after trimming,
                // so " 1 " counts but "1,0" does not.
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "adf.1")))
                    this.hasRadios += buffer.Trim() == "1" ? 512 : 0;
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "adf.2")))
                    this.hasRadios += buffer.Trim() == "1" ? 1024 : 0;
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "transponder.1")))
                    this.hasRadios += buffer.Trim() == "1" ? 2048 : 0;
                if (!string.IsNullOrWhiteSpace(buffer = aircraftCfg.Read<string>("radios", "marker.1")))
                    this.hasRadios += buffer.Trim() == "1" ? 4096 : 0;

                i = 0;
                Camera tmpCamera;
                foreach (var section in aircraftCfg.Sections)
                {
                    // Matches any section whose name contains "cameradefinition." in any case. If
                    // title or guid cannot be read, the section goes to the catch and that camera
                    // is skipped; a missing or malformed initialzoom reads as 0. Guids are stored
                    // in upper case.
                    if (section.SectionName.ToLower().Contains("cameradefinition."))
                    {
                        try
                        {
                            tmpCamera = new Camera();
                            tmpCamera.IsDefault = false;
                            tmpCamera.Title = section.Keys["title"].Trim(new[] { '"', ' ', '\t' });
                            tmpCamera.Guid = section.Keys["guid"].Trim().ToUpper();
                            tmpCamera.InitialZoom = section.Keys["initialzoom"].ToDouble();
                            // Rotation and translation are kept as the raw comma strings from the
                            // file, without parsing.
                            tmpCamera.Rotation = section.Keys["InitialPbh"];
                            tmpCamera.Translation = section.Keys["InitialXyz"];
                            this.Cameras.Add(tmpCamera);
                        }
                        catch (Exception e)
                        {
                            logger.Error($"Error processing camera section {section.SectionName}", e);
                        }
                    }
                }
            }

            // Every section whose name contains "fltsim." and that has a title becomes a
            // variation. Titles are matched exactly against the database, and a title already
            // stored there is skipped. A failing section is logged and the remaining sections
            // still load.
            foreach (var section in aircraftCfg.Sections)
            {
                if (section.SectionName.ToLower().Contains("fltsim.") && section.Keys.Count > 0 && section.Keys.ContainsKey("title"))
                {
                    try
                    {
                        string title = section.Keys["title"];
                        if (dbContext.AircraftVariations.FirstOrDefault(x => x.Title == title) == null)
                        {
                            // Each variation gets this aircraft as its parent along with the
                            // parsed file and its own section.
                            this.AircraftVariations.Add(new AircraftVariation(dbContext, profile, aircraftCfg, section, this));
                        }
                    }
                    catch (Exception e)
                    {
                        logger.Error($"Error processing file: {aircraftFile}, section: {section.SectionName}", e);
                    }
                }
            }
        }

        /// <summary>
        /// Empty means not yet resolved; the getter tries again on every read until it holds a
        /// value.
        /// </summary>
        private string cfgFileProxy = string.Empty;
        public string CfgFileProxy
        {
            get
            {
                // A failed resolution leaves the field empty, so the lookup repeats on the next
                // read instead of caching the failure.
                if (string.IsNullOrEmpty(this.cfgFileProxy))
                {
                    // Covers instances made with the parameterless constructor, which never load
                    // the version.
                    if (databaseVersion == null) databaseVersion = DatabaseService.GetContext().Versions.FirstOrDefault();
                    // Version Ids below 2 use cfgFile unchanged as the path. Later versions ask
                    // the current profile through the messenger and join SimPath with cfgFile.
                    // Leading backslashes are trimmed first because Path.Combine would drop
                    // SimPath for a rooted second part. Example: "D:\Sim" and
                    // "\simobjects\a\aircraft.cfg" give "D:\Sim\simobjects\a\aircraft.cfg". The
                    // value is filled on this read only if the reply runs during Send; with no
                    // profile or no cfgFile it becomes empty.
                    if (databaseVersion != null && databaseVersion.Id < 2)
                        this.cfgFileProxy = this.cfgFile;
                    else Messenger.Default.Send<RequestCurrentProfileMessage>(new RequestCurrentProfileMessage(this, profile =>
                            this.cfgFileProxy = profile != null && this.cfgFile != null ?
                            Path.Combine(profile.SimPath, this.cfgFile.TrimStart('\\')) : string.Empty));
                }
                return this.cfgFileProxy;
            }
        }


        /// <summary>
        /// Removes every camera whose title lacks "ezdok", first from the database and then from
        /// the file. The file is copied to a .bak beside it first, overwriting an older backup.
        /// </summary>
        public void DeleteNonEzDokCameras()
        {
            File.Copy(this.CfgFileProxy, this.CfgFileProxy + ".bak", true);
            var context = DatabaseService.GetContext();
            foreach (var camera in this.Cameras)
            {
                // The database match ignores case and looks at the title only.
                if (!camera.Title.ToLower().Contains("ezdok"))
                    context.Delete(camera);
            }
            context.SaveChanges();

            var cfg = new SimIniData(this.CfgFileProxy, "");
            // Walks backwards so removing a section does not shift the ones still to be visited.
            for (int i = cfg.Sections.Count - 1; i >= 0; i--)
            {
                var section = cfg.Sections.ElementAt(i);
                // This file match is case-sensitive on the "CameraDefinition" prefix and the
                // "Title" key, unlike the constructor's scan. A section without a Title key is
                // kept.
                if ((section.SectionName.StartsWith("CameraDefinition")) && section.Keys.ContainsKey("Title") && !section.Keys["Title"].ToLower().Contains("ezdok"))
                    cfg.Sections.RemoveSection(section.SectionName);
            }
            cfg.Save();

            // Listeners get the aircraft and its current camera list.
            Messenger.Default.Send<AircraftCamerasChangedMessage>(new AircraftCamerasChangedMessage(this, this.Cameras));
        }

        /// <summary>
        /// Adds the [CameraDefinition.x] section for the EzDok camera utility.
        /// </summary>
        public void AddEzDokCameraSection()
        {
            try
            {
                var cfg = new SimIniData(this.CfgFileProxy, "");
                // An existing EzDok section is recognised by its title containing the phrase in
                // any case. The new section's title below is chosen so this same test finds it
                // later.
                var dict = cfg.Sections.FirstOrDefault(x => x.Keys.ContainsKey("Title") && x.Keys["Title"].ToLower().Contains("ezdok aircraft universal camera"));
                if (dict == null)
                {
                    AircraftType.logger.Trace("Adding EzDok camera section to {0}", this.CfgFileProxy);
                    // Uses the first free number from 201 upward. Example: if 201 and 202 exist,
                    // the new section is CameraDefinition.203.
                    int i = 201;
                    while (cfg.Sections.ContainsSection($"CameraDefinition.{i.ToString()}")) { i++; }
                    string tmpSection = $"CameraDefinition.{ i.ToString()}";

                    cfg.Sections.AddSection(tmpSection);
                    KeyDataCollection tmpSectionData = cfg.Sections[tmpSection];
                    tmpSectionData.AddKey("Title", "EZdok Aircraft Universal camera");
                    tmpSectionData.AddKey("Guid", "{D8D67955-2E9B-4e75-9D8B-8EFFBBFAC65B}");
                    tmpSectionData.AddKey("Description", "Universal camera for EZdok cam utility");
                    tmpSectionData.AddKey("Origin", "Center");
                    tmpSectionData.AddKey("SnapPbhAdjust", "Swivel");
                    tmpSectionData.AddKey("SnapPbhReturn", "FALSE");
                    tmpSectionData.AddKey("PanPbhAdjust", "Swivel");
                    tmpSectionData.AddKey("PanPbhReturn", "FALSE");
                    tmpSectionData.AddKey("Track", "None");
                    tmpSectionData.AddKey("ShowAxis", "FALSE");
                    tmpSectionData.AddKey("AllowZoom", "TRUE");
                    tmpSectionData.AddKey("InitialZoom", "0.40");
                    tmpSectionData.AddKey("ShowWeather", "Yes");
                    tmpSectionData.AddKey("InitialPbh", "10, 0, 0");
                    tmpSectionData.AddKey("XyzAdjust", "TRUE");
                    tmpSectionData.AddKey("Category", "Aircraft");
                    tmpSectionData.AddKey("MomentumEffect", "FALSE");
                    tmpSectionData.AddKey("ClipMode", "Minimum");
                    tmpSectionData.AddKey("HotKeySelect", "4");
                    tmpSectionData.AddKey("ShowLensFlare", "TRUE");
                }
                else
                {
                    // An existing section is not replaced; only these two keys are added to it.
                    dict.Keys.AddKey("Category", "Aircraft");
                    dict.Keys.AddKey("ShowLensFlare", "TRUE");
                }
                // The file is saved in both branches, and the cached flag is set only after the
                // save succeeds.
                cfg.Save();
                this.HasEzDokCameraSection = true;
            }
            catch (Exception e)
            {
                // Failures are logged, not thrown, and HasEzDokCameraSection keeps its earlier
                // value.
                logger.Error(string.Format("Unable to add EzDok camera section to {0}", this.CfgFileProxy), e);
            }
        }

        /// <summary>
        /// Removes only the first matching section and writes the file only if one was found. The
        /// flag becomes false either way, and errors are not caught here.
        /// </summary>
        public void DeleteEzDokCameraSection()
        {
            var cfg = new SimIniData(this.CfgFileProxy, "");
            var dict = cfg.Sections.FirstOrDefault(x => x.Keys.ContainsKey("Title") && x.Keys["Title"].ToLower().Contains("ezdok aircraft universal camera"));
            if (dict != null)
            {
                cfg.Sections.RemoveSection(dict.SectionName);
                cfg.Save();
            }
            this.HasEzDokCameraSection = false;
        }

        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public const string HasEzDokCameraSectionPropertyName = "HasEzDokCameraSection";
        private bool hasEzDokCameraSection;
        /// <summary>
        /// Kept apart from the value so a false result is cached too; without it, every read that
        /// found no section would reparse the file.
        /// </summary>
        private bool hasEzDokCameraSectionSet;
        public bool HasEzDokCameraSection
        {
            get
            {
                // The first read parses the file through CfgFileProxy, so it needs a resolvable
                // path.
                if (!this.hasEzDokCameraSectionSet)
                {
                    var cfg = new SimIniData(this.CfgFileProxy, "");
                    this.hasEzDokCameraSection = cfg.Sections.FirstOrDefault(x => x.Keys.ContainsKey("Title") && x.Keys["Title"].ToLower().Contains("ezdok aircraft universal camera")) != null;
                    this.hasEzDokCameraSectionSet = true;
                }
                return this.hasEzDokCameraSection;
            }
            set
            {
                // Marks the value as known even when it does not change, so later reads never go
                // back to the file. The events fire only on a real change.
                this.hasEzDokCameraSectionSet = true;
                if (this.hasEzDokCameraSection == value)
                {
                    return;
                }

                OnPropertyChanging(HasEzDokCameraSectionPropertyName);
                this.hasEzDokCameraSection = value;
                OnPropertyChanged(HasEzDokCameraSectionPropertyName);
            }
        }

        /// <summary>
        /// HasBattery and HasAvionics are true for every aircraft, without reference to the file.
        /// </summary>
        public bool HasBattery { get { return true; } }
        public bool HasAvionics { get { return true; } }
        /// <summary>
        /// Only piston and turboprop engines count as propeller-driven. The prop bits in HasSystems
        /// are ignored for any other engine type.
        /// </summary>
        public bool HasProp
        {
            get { return this.EngineType == EngineTypes.Piston || this.EngineType == EngineTypes.TurboProp; }
        }
        public bool HasPropDeice
        {
            get { return this.HasProp && this.HasSystem(AircraftSystems.PropDeice); }
        }
        public bool HasPropSync
        {
            get { return this.HasProp && this.HasSystem(AircraftSystems.PropSync); }
        }
        public bool HasFeather
        {
            get { return this.HasProp && this.HasSystem(AircraftSystems.PropFeather); }
        }
        public bool HasAutoFeather
        {
            // Needs HasFeather as well as its own bit, so it is false for non-prop aircraft or
            // aircraft without feathering.
            get { return this.HasFeather && this.HasSystem(AircraftSystems.PropAutoFeather); }
        }
        public bool HasStructuralDeice
        {
            get { return this.HasSystem(AircraftSystems.StructuralDeice); }
        }
        public bool HasStandbyVacuum
        {
            get { return this.HasSystem(AircraftSystems.StandbyVaccuum); }
        }
        public bool HasAutoPilot
        {
            get { return this.HasSystem(AircraftSystems.AutoPilot); }
        }
        public bool HasFlightDirector
        {
            get { return this.HasSystem(AircraftSystems.FlightDirector); }
        }
        public bool HasPitotHeat
        {
            get { return this.HasSystem(AircraftSystems.PitotHeat); }
        }
        public bool HasParkingBrake
        {
            get { return this.HasSystem(AircraftSystems.ParkingBrake); }
        }
        public bool HasCarrierSystems
        {
            // True if any one of tailhook, launch bar or folding wings is present.
            get { return this.HasTailHook || this.HasLaunchBar || this.HasFoldingWings; }
        }
        public bool HasFoldingWings
        {
            get { return this.HasSystem(AircraftSystems.FoldingWings); }
        }
        public bool HasAfterburner
        {
            get { return this.HasSystem(AircraftSystems.Afterburner); }
        }
        public bool HasRetractableGear
        {
            get { return this.HasSystem(AircraftSystems.RetractableGear); }
        }
        public bool HasFlaps
        {
            get { return this.HasSystem(AircraftSystems.Flaps); }
        }
        public bool HasLaunchBar
        {
            get { return this.HasSystem(AircraftSystems.LaunchBar); }
        }
        public bool HasTailHook
        {
            get { return this.HasSystem(AircraftSystems.TailHook); }
        }
        public bool HasReverser
        {
            get { return this.HasSystem(AircraftSystems.Reverser); }
        }

        public bool HasBeaconLights
        {
            get { return this.HasLight(AircraftLights.Beacon); }
        }
        public bool HasNavigationLights
        {
            get { return this.HasLight(AircraftLights.Navigation); }
        }
        public bool HasStrobeLights
        {
            get { return this.HasLight(AircraftLights.Strobe); }
        }
        public bool HasRecognitionLights
        {
            get { return this.HasLight(AircraftLights.Recognition); }
        }
        public bool HasTaxiLights
        {
            get { return this.HasLight(AircraftLights.Taxi); }
        }
        public bool HasLandingLights
        {
            get { return this.HasLight(AircraftLights.Landing); }
        }
        public bool HasLogoLights
        {
            get { return this.HasLight(AircraftLights.Logo); }
        }
        public bool HasWingLights
        {
            get { return this.HasLight(AircraftLights.Wing); }
        }
        public bool HasCabinLights
        {
            get { return this.HasLight(AircraftLights.Cabin); }
        }
        public bool HasPanelLights
        {
            // Panel lights are reported for every aircraft, whatever the lights mask holds.
            get { return true; }
        }

        public bool HasAudioPanel
        {
            get { return this.HasRadio(AircraftRadios.Audio); }
        }
        public bool HasCom1
        {
            get { return this.HasRadio(AircraftRadios.Com1); }
        }
        public bool HasCom1Standby
        {
            get { return this.HasRadio(AircraftRadios.Com1Standby); }
        }
        public bool HasCom2
        {
            get { return this.HasRadio(AircraftRadios.Com2); }
        }
        public bool HasCom2Standby
        {
            get { return this.HasRadio(AircraftRadios.Com2Standby); }
        }
        public bool HasNav1
        {
            get { return this.HasRadio(AircraftRadios.Nav1); }
        }
        public bool HasNav1Standby
        {
            get { return this.HasRadio(AircraftRadios.Nav1Standby); }
        }
        public bool HasNav2
        {
            get { return this.HasRadio(AircraftRadios.Nav2); }
        }
        public bool HasNav2Standby
        {
            get { return this.HasRadio(AircraftRadios.Nav2Standby); }
        }
        public bool HasAdf1
        {
            get { return this.HasRadio(AircraftRadios.Adf1); }
        }
        public bool HasAdf2
        {
            get { return this.HasRadio(AircraftRadios.Adf2); }
        }
        public bool HasTransponder
        {
            get { return this.HasRadio(AircraftRadios.Transponder); }
        }
        public bool HasMarker
        {
            get { return this.HasRadio(AircraftRadios.Marker); }
        }
        
        /// <summary>
        /// True only if every bit of the member's value is set in the mask; for a single-bit member
        /// this is a plain bit test. HasLight and HasRadio work the same way on their masks.
        /// </summary>
        private bool HasSystem(AircraftSystems system)
        {
            return (this.HasSystems & (int)system) == (int)system;
        }
        private bool HasLight(AircraftLights light)
        {
            return (this.HasLights & (int)light) == (int)light;
        }
        private bool HasRadio(AircraftRadios radio)
        {
            return (this.HasRadios & (int)radio) == (int)radio;
        }

        private string fuelTypeProxy;
        /// <summary>
        /// The getter is computed from FuelType alone, so a value passed to the setter only lands
        /// in fuelTypeProxy.
        /// </summary>
        public string FuelTypeProxy
        {
            get { return EnumExtensions.ToDescription(this.FuelType); }
            set { this.fuelTypeProxy = value; }
        }

        #region properties
        /// <summary>
        /// Every property in this region follows one pattern: the setter returns early on an equal
        /// value, otherwise it raises PropertyChanging, stores the field and raises
        /// PropertyChanged.
        /// </summary>
        public virtual int Id
        {
            get { return id; }
            set
            {
                if (id != value)
                {
                    OnPropertyChanging("Id");
                    id = value;
                    OnPropertyChanged("Id");
                }
            }
        }
        private int id;

        public virtual AircraftCategories Category
        {
            get { return category; }
            set
            {
                if (category != value)
                {
                    OnPropertyChanging("Category");
                    category = value;
                    OnPropertyChanged("Category");
                }
            }
        }
        private AircraftCategories category;

        public virtual string Performance
        {
            get { return performance; }
            set
            {
                if (performance != value)
                {
                    OnPropertyChanging("Performance");
                    performance = value;
                    OnPropertyChanged("Performance");
                }
            }
        }
        private string performance;

        public virtual string CfgFile
        {
            get { return cfgFile; }
            set
            {
                if (cfgFile != value)
                {
                    OnPropertyChanging("CfgFile");
                    cfgFile = value;
                    OnPropertyChanged("CfgFile");
                }
            }
        }
        private string cfgFile;

        public virtual FuelTypes FuelType
        {
            get { return fuelType; }
            set
            {
                if (fuelType != value)
                {
                    OnPropertyChanging("FuelType");
                    fuelType = value;
                    OnPropertyChanged("FuelType");
                }
            }
        }
        private FuelTypes fuelType;

        public virtual double EmptyWeight
        {
            get { return emptyWeight; }
            set
            {
                if (emptyWeight != value)
                {
                    OnPropertyChanging("EmptyWeight");
                    emptyWeight = value;
                    OnPropertyChanged("EmptyWeight");
                }
            }
        }
        private double emptyWeight;

        public virtual double MaximumGrossWeight
        {
            get { return maximumGrossWeight; }
            set
            {
                if (maximumGrossWeight != value)
                {
                    OnPropertyChanging("MaximumGrossWeight");
                    maximumGrossWeight = value;
                    OnPropertyChanged("MaximumGrossWeight");
                }
            }
        }
        private double maximumGrossWeight;

        public virtual EngineTypes EngineType
        {
            get { return engineType; }
            set
            {
                if (engineType != value)
                {
                    OnPropertyChanging("EngineType");
                    engineType = value;
                    OnPropertyChanged("EngineType");
                }
            }
        }
        private EngineTypes engineType;

        /// <summary>
        /// Can be larger than Engines.Count when an engine key had a bad position. It can also be 1
        /// with no Engines at all, when only fuel tanks were found.
        /// </summary>
        public virtual int NrEngines
        {
            get { return nrEngines; }
            set
            {
                if (nrEngines != value)
                {
                    OnPropertyChanging("NrEngines");
                    nrEngines = value;
                    OnPropertyChanged("NrEngines");
                }
            }
        }
        private int nrEngines;

        public virtual double WingRootCord
        {
            get { return wingRootCord; }
            set
            {
                if (wingRootCord != value)
                {
                    OnPropertyChanging("WingRootCord");
                    wingRootCord = value;
                    OnPropertyChanged("WingRootCord");
                }
            }
        }
        private double wingRootCord;

        public virtual double WingArea
        {
            get { return wingArea; }
            set
            {
                if (wingArea != value)
                {
                    OnPropertyChanging("WingArea");
                    wingArea = value;
                    OnPropertyChanged("WingArea");
                }
            }
        }
        private double wingArea;

        public virtual double WingSpan
        {
            get { return wingSpan; }
            set
            {
                if (wingSpan != value)
                {
                    OnPropertyChanging("WingSpan");
                    wingSpan = value;
                    OnPropertyChanged("WingSpan");
                }
            }
        }
        private double wingSpan;

        /// <summary>
        /// Sum of the bit weights built in the constructor; the two lowest bits are always set for
        /// parsed non-AI aircraft.
        /// </summary>
        public virtual int HasSystems
        {
            get { return hasSystems; }
            set
            {
                if (hasSystems != value)
                {
                    OnPropertyChanging("HasSystems");
                    hasSystems = value;
                    OnPropertyChanged("HasSystems");
                }
            }
        }
        private int hasSystems;

        /// <summary>
        /// Bit n-1 is set when at least one light of type n from 1 to 13 was listed.
        /// </summary>
        public virtual int HasLights
        {
            get { return hasLights; }
            set
            {
                if (hasLights != value)
                {
                    OnPropertyChanging("HasLights");
                    hasLights = value;
                    OnPropertyChanged("HasLights");
                }
            }
        }
        private int hasLights;

        public virtual double CruiseSpeed
        {
            get { return cruiseSpeed; }
            set
            {
                if (cruiseSpeed != value)
                {
                    OnPropertyChanging("CruiseSpeed");
                    cruiseSpeed = value;
                    OnPropertyChanged("CruiseSpeed");
                }
            }
        }
        private double cruiseSpeed;

        public virtual bool HasMasterIgnitionSwitch
        {
            get { return hasMasterIgnitionSwitch; }
            set
            {
                if (hasMasterIgnitionSwitch != value)
                {
                    OnPropertyChanging("HasMasterIgnitionSwitch");
                    hasMasterIgnitionSwitch = value;
                    OnPropertyChanged("HasMasterIgnitionSwitch");
                }
            }
        }
        private bool hasMasterIgnitionSwitch;

        public virtual bool StarterType
        {
            get { return starterType; }
            set
            {
                if (starterType != value)
                {
                    OnPropertyChanging("StarterType");
                    starterType = value;
                    OnPropertyChanged("StarterType");
                }
            }
        }
        private bool starterType;

        public virtual double ReferencePositionX
        {
            get { return referencePositionX; }
            set
            {
                if (referencePositionX != value)
                {
                    OnPropertyChanging("ReferencePositionX");
                    referencePositionX = value;
                    OnPropertyChanged("ReferencePositionX");
                }
            }
        }
        private double referencePositionX;

        public virtual double ReferencePositionY
        {
            get { return referencePositionY; }
            set
            {
                if (referencePositionY != value)
                {
                    OnPropertyChanging("ReferencePositionY");
                    referencePositionY = value;
                    OnPropertyChanged("ReferencePositionY");
                }
            }
        }
        private double referencePositionY;

        public virtual double ReferencePositionZ
        {
            get { return referencePositionZ; }
            set
            {
                if (referencePositionZ != value)
                {
                    OnPropertyChanging("ReferencePositionZ");
                    referencePositionZ = value;
                    OnPropertyChanged("ReferencePositionZ");
                }
            }
        }
        private double referencePositionZ;

        public virtual double EmptyWeightCenterOfGravityPositionX
        {
            get { return emptyWeightCenterOfGravityPositionX; }
            set
            {
                if (emptyWeightCenterOfGravityPositionX != value)
                {
                    OnPropertyChanging("EmptyWeightCenterOfGravityPositionX");
                    emptyWeightCenterOfGravityPositionX = value;
                    OnPropertyChanged("EmptyWeightCenterOfGravityPositionX");
                }
            }
        }
        private double emptyWeightCenterOfGravityPositionX;

        public virtual double EmptyWeightCenterOfGravityPositionY
        {
            get { return emptyWeightCenterOfGravityPositionY; }
            set
            {
                if (emptyWeightCenterOfGravityPositionY != value)
                {
                    OnPropertyChanging("EmptyWeightCenterOfGravityPositionY");
                    emptyWeightCenterOfGravityPositionY = value;
                    OnPropertyChanged("EmptyWeightCenterOfGravityPositionY");
                }
            }
        }
        private double emptyWeightCenterOfGravityPositionY;

        public virtual double EmptyWeightCenterOfGravityPositionZ
        {
            get { return emptyWeightCenterOfGravityPositionZ; }
            set
            {
                if (emptyWeightCenterOfGravityPositionZ != value)
                {
                    OnPropertyChanging("EmptyWeightCenterOfGravityPositionZ");
                    emptyWeightCenterOfGravityPositionZ = value;
                    OnPropertyChanged("EmptyWeightCenterOfGravityPositionZ");
                }
            }
        }
        private double emptyWeightCenterOfGravityPositionZ;

        /// <summary>
        /// The constructor never sets this; it stays 0 unless assigned from outside.
        /// </summary>
        public virtual double AfterBurnerThreshold
        {
            get { return afterBurnerThreshold; }
            set
            {
                if (afterBurnerThreshold != value)
                {
                    OnPropertyChanging("AfterBurnerThreshold");
                    afterBurnerThreshold = value;
                    OnPropertyChanged("AfterBurnerThreshold");
                }
            }
        }
        private double afterBurnerThreshold;

        public virtual double MinimumThrottleLimit
        {
            get { return minimumThrottleLimit; }
            set
            {
                if (minimumThrottleLimit != value)
                {
                    OnPropertyChanging("MinimumThrottleLimit");
                    minimumThrottleLimit = value;
                    OnPropertyChanged("MinimumThrottleLimit");
                }
            }
        }
        private double minimumThrottleLimit;

        /// <summary>
        /// Bits for audio panel, COM and NAV main and standby radios, two ADFs, transponder and
        /// marker, in the order the constructor adds them.
        /// </summary>
        public virtual int HasRadios
        {
            get { return hasRadios; }
            set
            {
                if (hasRadios != value)
                {
                    OnPropertyChanging("HasRadios");
                    hasRadios = value;
                    OnPropertyChanged("HasRadios");
                }
            }
        }
        private int hasRadios;

        public virtual bool IsAi
        {
            get { return isAi; }
            set
            {
                if (isAi != value)
                {
                    OnPropertyChanging("IsAi");
                    isAi = value;
                    OnPropertyChanged("IsAi");
                }
            }
        }
        private bool isAi;

        public virtual double FlapsUpStallSpeed
        {
            get { return flapsUpStallSpeed; }
            set
            {
                if (flapsUpStallSpeed != value)
                {
                    OnPropertyChanging("FlapsUpStallSpeed");
                    flapsUpStallSpeed = value;
                    OnPropertyChanged("FlapsUpStallSpeed");
                }
            }
        }
        private double flapsUpStallSpeed;

        public virtual double FullFlapsStallSpeed
        {
            get { return fullFlapsStallSpeed; }
            set
            {
                if (fullFlapsStallSpeed != value)
                {
                    OnPropertyChanging("FullFlapsStallSpeed");
                    fullFlapsStallSpeed = value;
                    OnPropertyChanged("FullFlapsStallSpeed");
                }
            }
        }
        private double fullFlapsStallSpeed;

        public virtual int NrAfterburnerStages
        {
            get { return nrAfterburnerStages; }
            set
            {
                if (nrAfterburnerStages != value)
                {
                    OnPropertyChanging("NrAfterburnerStages");
                    nrAfterburnerStages = value;
                    OnPropertyChanged("NrAfterburnerStages");
                }
            }
        }
        private int nrAfterburnerStages;

        /// <summary>
        /// These lists are created empty with each instance and have no setter; the constructor and
        /// callers fill them by adding to the list returned here.
        /// </summary>
        private IList<PayloadStation> payloadStations = new List<PayloadStation>();
        public virtual IList<PayloadStation> PayloadStations
        {
            get { return payloadStations; }
        }

        private IList<Engine> engines = new List<Engine>();
        public virtual IList<Engine> Engines
        {
            get { return engines; }
        }

        private IList<AircraftVariation> aircraftVariations = new List<AircraftVariation>();
        public virtual IList<AircraftVariation> AircraftVariations
        {
            get { return aircraftVariations; }
        }

        private IList<Camera> cameras = new List<Camera>();
        public virtual IList<Camera> Cameras
        {
            get { return cameras; }
        }

        private IList<FuelTank> fuelTanks = new List<FuelTank>();
        public virtual IList<FuelTank> FuelTanks
        {
            get { return fuelTanks; }
        }
        #endregion
    }
}
