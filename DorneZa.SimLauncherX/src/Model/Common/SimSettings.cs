using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Entities;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using Microsoft.Win32;
using NLog;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// The settings of one simulator: where it is installed (found through the registry keys
    /// ProfileService names, or set by the user), its configuration folders, the remote machine it
    /// runs on and the add-on scenery found in it. They are kept in
    /// Documents\SimLauncherX\SimLauncherX.{FSX|P3D}.Settings.xml.
    /// </summary>
    public class SimSettings : ObservableINotifyDataErrorInfoObject
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private Simulator sim;
        /// <summary>
        /// False until SetDefaults finds the Prepar3D v2 registry key.
        /// </summary>
        private bool isPrepar3Dv2 = false;
        private bool initialized = false;
        private bool isCurrentSim = false;
        private List<FtxRegion> ftxRegions = new List<FtxRegion>();
        /// <summary>
        /// The saved region is kept apart from currentFtxRegion, because Load runs before CleanUp
        /// builds the region list. CleanUp then picks the matching region.
        /// </summary>
        private FtxRegionValues savedFtxRegion = FtxRegionValues.DoNotChange;
        private Dictionary<FtxRegionValues, string> ftxAirports = new Dictionary<FtxRegionValues, string>();
        private Dictionary<string, string> aerosoftAirports = new Dictionary<string, string>();
        private AirportPublishers airportPublishers;

        #region Constructors

        public SimSettings(Simulator sim)
        {
            this.sim = sim;
        }

        /// <summary>
        /// Finds the installation in the registry, sets the simulator's default folders, then lays
        /// the saved settings over them. The simulator folder itself is not read here: CleanUp does
        /// that once the machine holding it is known to be reachable.
        /// </summary>
        public static async Task<SimSettings> CreateAsync(Simulator sim)
        {
            SimSettings settings = new SimSettings(sim);
            // SetDefaults must run before Load so that the saved values override the detected
            // ones. Load assigns fields directly, so no change events are raised and IsDirty stays
            // false.
            await Task.Run(() =>
            {
                settings.SetDefaults();
                settings.Load();
                settings.Validate();
            });
            return settings;
        }

        #endregion

        #region Identity

        public const string SimPropertyName = "Sim";

        public Simulator Sim
        {
            get { return sim; }
        }

        public bool IsPrepar3Dv2
        {
            get { return isPrepar3Dv2; }
        }

        /// <summary>
        /// A simulator counts as installed once its folder is known, from the registry or from the
        /// user; a remote simulator is never in this machine's registry.
        /// </summary>
        public bool IsInstalled
        {
            get { return !string.IsNullOrWhiteSpace(simPath); }
        }

        public bool IsRemote
        {
            get { return simPath.IsRemote(); }
        }

        public bool Initialized
        {
            get { return initialized; }
        }

        /// <summary>
        /// A plain field: setting it raises no event and does not mark the settings dirty.
        /// </summary>
        public bool IsCurrentSim
        {
            get { return isCurrentSim; }
            set { isCurrentSim = value; }
        }

        public const string IsDirtyPropertyName = "IsDirty";
        private bool isDirty = false;

        public bool IsDirty
        {
            get
            {
                return isDirty;
            }
            set
            {
                if (isDirty == value)
                {
                    return;
                }

                RaisePropertyChanging(IsDirtyPropertyName);
                isDirty = value;
                RaisePropertyChanged(IsDirtyPropertyName);
            }
        }

        #endregion

        #region Paths

        public const string SimPathPropertyName = "SimPath";
        private string simPath = string.Empty;

        public string SimPath
        {
            get { return simPath; }
            // Every path setter goes through SetValue, which marks the settings dirty and
            // revalidates them.
            set { SetValue(SimPathPropertyName, ref simPath, value); }
        }

        public const string SimCfgPathPropertyName = "SimCfgPath";
        private string simCfgPath = string.Empty;

        /// <summary>
        /// Folder of fsx.cfg / Prepar3D.cfg, dll.xml, exe.xml and Cameras.cfg
        /// </summary>
        public string SimCfgPath
        {
            get { return simCfgPath; }
            set { SetValue(SimCfgPathPropertyName, ref simCfgPath, value); }
        }

        public const string SimSceneryCfgPathPropertyName = "SimSceneryCfgPath";
        private string simSceneryCfgPath = string.Empty;

        /// <summary>
        /// Folder of the simulator's scenery.cfg
        /// </summary>
        public string SimSceneryCfgPath
        {
            get { return simSceneryCfgPath; }
            set { SetValue(SimSceneryCfgPathPropertyName, ref simSceneryCfgPath, value); }
        }

        public const string DocumentsPathPropertyName = "DocumentsPath";
        private string documentsPath = string.Empty;

        public string DocumentsPath
        {
            get { return documentsPath; }
            set { SetValue(DocumentsPathPropertyName, ref documentsPath, value); }
        }

        public const string ActiveSkyPathPropertyName = "ActiveSkyPath";
        private string activeSkyPath = string.Empty;

        public string ActiveSkyPath
        {
            get { return activeSkyPath; }
            set { SetValue(ActiveSkyPathPropertyName, ref activeSkyPath, value); }
        }

        private string originalDefaultFlight = string.Empty;

        /// <summary>
        /// The flight the simulator ships as its default one
        /// </summary>
        public string OriginalDefaultFlight
        {
            get { return originalDefaultFlight; }
        }

        #endregion

        #region Remote

        public const string ServerPropertyName = "Server";
        private string server = string.Empty;

        public string Server
        {
            get { return server; }
            set { SetValue(ServerPropertyName, ref server, value); }
        }

        public const string ServerIpAddressPropertyName = "ServerIpAddress";
        private string serverIpAddress = string.Empty;

        public string ServerIpAddress
        {
            get { return serverIpAddress; }
            set { SetValue(ServerIpAddressPropertyName, ref serverIpAddress, value); }
        }

        public const string ServerMacAddressPropertyName = "ServerMacAddress";
        private string serverMacAddress = string.Empty;

        /// <summary>
        /// Used to wake the simulator machine up
        /// </summary>
        public string ServerMacAddress
        {
            get { return serverMacAddress; }
            set { SetValue(ServerMacAddressPropertyName, ref serverMacAddress, value); }
        }

        public const string ServerPortPropertyName = "ServerPort";
        private int serverPort = 500;

        /// <summary>
        /// SimConnect port on the simulator machine
        /// </summary>
        public int ServerPort
        {
            get { return serverPort; }
            set { SetValue(ServerPortPropertyName, ref serverPort, value); }
        }

        public const string SlxServerPortPropertyName = "SlxServerPort";
        private int slxServerPort = 11000;

        /// <summary>
        /// Port SlxServer listens on
        /// </summary>
        public int SlxServerPort
        {
            get { return slxServerPort; }
            set { SetValue(SlxServerPortPropertyName, ref slxServerPort, value); }
        }

        public const string PipeNamePropertyName = "PipeName";
        private string pipeName = @"Microsoft Flight Simulator\SimConnect";

        public string PipeName
        {
            get { return pipeName; }
            set { SetValue(PipeNamePropertyName, ref pipeName, value); }
        }

        public const string NetworkModusPropertyName = "NetworkModus";
        private SimConnectNetworkModi networkModus = SimConnectNetworkModi.Ipv4;

        public SimConnectNetworkModi NetworkModus
        {
            get { return networkModus; }
            set { SetValue(NetworkModusPropertyName, ref networkModus, value); }
        }

        #endregion

        #region ORBX

        /// <summary>
        /// The regions FTXCentral can switch to; empty without FTXCentral
        /// </summary>
        public List<FtxRegion> FtxRegions
        {
            get { return ftxRegions; }
        }

        public bool HasFtxRegions
        {
            // Stays false until CleanUp finds FTXCentral.exe.
            get { return ftxRegions.Any(); }
        }

        public const string CurrentFtxRegionPropertyName = "CurrentFtxRegion";
        private FtxRegion currentFtxRegion;

        /// <summary>
        /// The region last applied. Setting another one applies it through FTXCentral and keeps it.
        /// </summary>
        public FtxRegion CurrentFtxRegion
        {
            get
            {
                return currentFtxRegion;
            }
            set
            {
                if (currentFtxRegion == value)
                {
                    return;
                }

                RaisePropertyChanging(CurrentFtxRegionPropertyName);
                currentFtxRegion = value;
                // Setting null clears the current region but keeps the saved one and writes
                // nothing.
                if (currentFtxRegion != null)
                {
                    savedFtxRegion = currentFtxRegion.Region;
                    currentFtxRegion.Set(sim, simPath);
                    // Save writes every setting, so any unsaved edit to other properties is stored
                    // too and IsDirty is cleared.
                    Save();
                }
                RaisePropertyChanged(CurrentFtxRegionPropertyName);
            }
        }

        public const string IsDayTimePropertyName = "IsDayTime";
        private bool isDayTime = true;

        public bool IsDayTime
        {
            get { return isDayTime; }
            set { SetValue(IsDayTimePropertyName, ref isDayTime, value); }
        }

        #endregion

        #region Add-on airports (lower-case ICAO ids)

        /// <summary>
        /// ORBX airports by region, ids separated by commas
        /// </summary>
        public Dictionary<FtxRegionValues, string> FtxAirports
        {
            // Neither loaded nor saved. CleanUp rebuilds it from the simulator folder each time it
            // runs.
            get { return ftxAirports; }
        }

        /// <summary>
        /// Aerosoft airports: id and user guide
        /// </summary>
        public Dictionary<string, string> AerosoftAirports
        {
            get { return aerosoftAirports; }
        }

        /// <summary>
        /// Neither loaded nor saved. CleanUp rebuilds it from the fsdreamteam folder.
        /// </summary>
        public string FsdtAirports { get; set; } = string.Empty;

        public string OZxAirports { get; set; } = string.Empty;

        public string FSAddonAirports { get; set; } = string.Empty;

        public string NL2000Airports { get; set; } = string.Empty;

        /// <summary>
        /// Loaded on first use; its file lies beside this one.
        /// </summary>
        public AirportPublishers AirportPublishers
        {
            get
            {
                // A clone made before the first read copies null and loads its own instance; a
                // clone made after shares this one.
                if (airportPublishers == null)
                {
                    airportPublishers = new AirportPublishers(this);
                    airportPublishers.Load();
                }
                return airportPublishers;
            }
        }

        #endregion

        #region Methods

        private void SetValue<T>(string propertyName, ref T field, T value)
        {
            // An equal value raises no events, leaves IsDirty alone and skips validation.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            RaisePropertyChanging(propertyName);
            field = value;
            RaisePropertyChanged(propertyName);
            IsDirty = true;
            // Everything is revalidated, not just this property: simPath decides whether the other
            // folders must exist.
            Validate();
        }

        private static string RegistryAppPath(string key)
        {
            string path = Registry.GetValue(key, "AppPath", null) as string;
            // A missing key, a non-string value or a blank value gives null, so the ?? chains fall
            // through. "C:\FSX\" becomes "C:\FSX".
            return string.IsNullOrWhiteSpace(path) ? null : path.Trim().TrimEnd('\\');
        }

        private void SetDefaults()
        {
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            string programData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            if (sim == Simulator.FSX)
            {
                simPath = RegistryAppPath(ProfileService.FsxRegistrySubKey) ?? string.Empty;
                simCfgPath = Path.Combine(appData, "Microsoft", "FSX");
                simSceneryCfgPath = Path.Combine(programData, "Microsoft", "FSX");
                documentsPath = Path.Combine(documents, "Flight Simulator X Files");
            }
            else
            {
                // Prepar3D v2 has its own key and folders; an older Prepar3D is taken otherwise.
                string v2Path = RegistryAppPath(ProfileService.Prepar3DV2RegistrySubKey);
                // Only the registry decides this. A saved SimPath loaded afterwards does not
                // change it, nor the default folders chosen from it.
                isPrepar3Dv2 = v2Path != null;
                simPath = v2Path ?? RegistryAppPath(ProfileService.Prepar3DRegistrySubKey) ?? string.Empty;
                string folder = isPrepar3Dv2 ? "Prepar3D v2" : "Prepar3D";
                simCfgPath = Path.Combine(appData, "Lockheed Martin", folder);
                simSceneryCfgPath = Path.Combine(programData, "Lockheed Martin", folder);
                documentsPath = Path.Combine(documents, folder + " Files");
            }
        }

        private string FileName
        {
            // Both Prepar3D versions share the P3D file.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX", $"SimLauncherX.{(sim == Simulator.FSX ? "FSX" : "P3D")}.Settings.xml"); }
        }

        /// <summary>
        /// Lays the saved settings over the detected ones; a missing file leaves them as they are.
        /// </summary>
        private void Load()
        {
            if (!File.Exists(FileName))
            {
                return;
            }

            XmlReaderSettings settings = new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, CloseInput = true };
            try
            {
                using (XmlReader rdr = XmlReader.Create(File.OpenRead(FileName), settings))
                {
                    // Without a SimSettings element the reader ends at EOF and nothing is read.
                    rdr.ReadToFollowing("SimSettings");
                    while (!rdr.EOF)
                    {
                        // End tags and text nodes are stepped over.
                        if (rdr.NodeType != XmlNodeType.Element)
                        {
                            rdr.Read();
                            continue;
                        }
                        // ReadElementString consumes the element and moves past it, so those cases
                        // must not call Read again. Every other element, the root and Sim
                        // included, is entered with Read, and its content is skipped.
                        switch (rdr.Name)
                        {
                            case SimPathPropertyName:
                                simPath = rdr.ReadElementString();
                                break;
                            case SimCfgPathPropertyName:
                                simCfgPath = rdr.ReadElementString();
                                break;
                            case SimSceneryCfgPathPropertyName:
                                simSceneryCfgPath = rdr.ReadElementString();
                                break;
                            case DocumentsPathPropertyName:
                                documentsPath = rdr.ReadElementString();
                                break;
                            case ActiveSkyPathPropertyName:
                                activeSkyPath = rdr.ReadElementString();
                                break;
                            case ServerPropertyName:
                                server = rdr.ReadElementString();
                                break;
                            case ServerIpAddressPropertyName:
                                serverIpAddress = rdr.ReadElementString();
                                break;
                            case ServerMacAddressPropertyName:
                                serverMacAddress = rdr.ReadElementString();
                                break;
                            case ServerPortPropertyName:
                                serverPort = rdr.ReadElementString().ToInt();
                                break;
                            case SlxServerPortPropertyName:
                                slxServerPort = rdr.ReadElementString().ToInt();
                                break;
                            case PipeNamePropertyName:
                                pipeName = rdr.ReadElementString();
                                break;
                            case NetworkModusPropertyName:
                                networkModus = rdr.ReadElementString().ToEnum<SimConnectNetworkModi>(SimConnectNetworkModi.Ipv4);
                                break;
                            case CurrentFtxRegionPropertyName:
                                // Only remembered here. CleanUp applies it once FTXCentral is
                                // found.
                                savedFtxRegion = rdr.ReadElementString().ToEnum<FtxRegionValues>(FtxRegionValues.DoNotChange);
                                break;
                            case IsDayTimePropertyName:
                                isDayTime = rdr.ReadElementString().ToBool();
                                break;
                            case "AerosoftAirport":
                                string icao = rdr.GetAttribute("Icao");
                                // Keys are lower-cased. For a repeated Icao, the last value wins.
                                aerosoftAirports[icao.ToLower()] = rdr.ReadElementString();
                                break;
                            case "OZxAirports":
                                OZxAirports = rdr.ReadElementString();
                                break;
                            case "FSAddonAirports":
                                FSAddonAirports = rdr.ReadElementString();
                                break;
                            case "NL2000Airports":
                                NL2000Airports = rdr.ReadElementString();
                                break;
                            default:
                                rdr.Read();
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A read error stops loading part way. Fields read before it keep their saved
                // values; the rest keep the detected defaults.
                logger.Error($"Error reading {FileName}", ex);
            }
        }

        public void Save()
        {
            logger.Trace("Saving {0} settings", sim.ToString());
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Replace, CloseOutput = true };
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FileName));
                // FileMode.Create replaces the old file from its start.
                using (XmlWriter writer = XmlWriter.Create(new FileStream(FileName, FileMode.Create), settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("SimSettings");
                    // Load does not read Sim back, because the file name already tells the
                    // simulator.
                    writer.WriteElementString(SimPropertyName, sim.ToString());
                    writer.WriteElementString(SimPathPropertyName, simPath);
                    writer.WriteElementString(SimCfgPathPropertyName, simCfgPath);
                    writer.WriteElementString(SimSceneryCfgPathPropertyName, simSceneryCfgPath);
                    writer.WriteElementString(DocumentsPathPropertyName, documentsPath);
                    writer.WriteElementString(ActiveSkyPathPropertyName, activeSkyPath);
                    writer.WriteElementString(ServerPropertyName, server);
                    writer.WriteElementString(ServerIpAddressPropertyName, serverIpAddress);
                    writer.WriteElementString(ServerMacAddressPropertyName, serverMacAddress);
                    writer.WriteElementString(ServerPortPropertyName, serverPort.ToString());
                    writer.WriteElementString(SlxServerPortPropertyName, slxServerPort.ToString());
                    writer.WriteElementString(PipeNamePropertyName, pipeName);
                    writer.WriteElementString(NetworkModusPropertyName, networkModus.ToString());
                    // The saved region is written rather than the current one. A region that could
                    // not be applied, with no FTXCentral, still survives a save.
                    writer.WriteElementString(CurrentFtxRegionPropertyName, savedFtxRegion.ToString());
                    writer.WriteElementString(IsDayTimePropertyName, isDayTime.ToString());
                    foreach (var airport in aerosoftAirports)
                    {
                        writer.WriteStartElement("AerosoftAirport");
                        writer.WriteAttributeString("Icao", airport.Key);
                        writer.WriteString(airport.Value);
                        writer.WriteEndElement();
                    }
                    writer.WriteElementString("OZxAirports", OZxAirports);
                    writer.WriteElementString("FSAddonAirports", FSAddonAirports);
                    writer.WriteElementString("NL2000Airports", NL2000Airports);
                    writer.WriteEndElement();
                }
                // Cleared only after a successful write; after an error the settings stay dirty.
                IsDirty = false;
            }
            catch (Exception ex)
            {
                logger.Error($"Error saving {FileName}", ex);
            }
        }

        /// <summary>
        /// The copy is edited in the settings dialog; it shares the regions and the publishers but
        /// has its own errors.
        /// </summary>
        public SimSettings Clone()
        {
            // The region list, the current region and the publishers are shared with the original.
            // The dictionaries below are copied, so dialog edits to them stay in the copy.
            SimSettings other = (SimSettings)MemberwiseClone();
            // The error dictionary is copied, but the lists in it are the same objects.
            other.errorsByProperty = new Dictionary<string, List<string>>(errorsByProperty);
            other.aerosoftAirports = new Dictionary<string, string>(aerosoftAirports);
            other.ftxAirports = new Dictionary<FtxRegionValues, string>(ftxAirports);
            // The copy starts clean whatever the state of the original.
            other.isDirty = false;
            return other;
        }

        /// <summary>
        /// Reads the simulator folder once it can be reached: the default flight, the FTXCentral
        /// regions and the add-on airports found there.
        /// </summary>
        public void CleanUp()
        {
            logger.Trace("Reading {0} folder {1}", sim.ToString(), simPath);
            if (sim == Simulator.FSX)
            {
                originalDefaultFlight = Path.Combine(simPath, "Flights", "Other", "FLTSIM.FLT");
            }
            else
            {
                // Prepar3D v2 keeps its default flight as .fxml, and the older Prepar3D as .FLT.
                originalDefaultFlight = Path.Combine(simPath, "Flights", "Other", isPrepar3Dv2 ? "Prepar3D_Default.fxml" : "Prepar3D_Default.FLT");
            }

            // Reset so that a second call, after the folder changes, keeps nothing found in the
            // old one. The saved region and the Aerosoft airports come from the settings file and
            // are not reset.
            ftxRegions = new List<FtxRegion>();
            currentFtxRegion = null;
            ftxAirports = new Dictionary<FtxRegionValues, string>();
            FsdtAirports = string.Empty;
            try
            {
                if (File.Exists(Path.Combine(simPath, "ORBX", "Scripts", "FTXCentral", "FTXCentral.exe")))
                {
                    foreach (FtxRegionValues value in new[] { FtxRegionValues.DoNotChange, FtxRegionValues.None, FtxRegionValues.Europe, FtxRegionValues.Global, FtxRegionValues.NorthAmerica, FtxRegionValues.Oceania })
                    {
                        ftxRegions.Add(new FtxRegion { Region = value });
                    }
                    // Matched without going through the setter, so nothing is applied or saved
                    // here. A saved value not in the list leaves no current region.
                    currentFtxRegion = ftxRegions.FirstOrDefault(x => x.Region == savedFtxRegion);
                }

                // An ORBX airport has a control panel orbx_cpl_<id>*.xml; its region is not known
                // from it.
                string orbxScripts = Path.Combine(simPath, "ORBX", "Scripts");
                if (Directory.Exists(orbxScripts))
                {
                    // "orbx_cpl_" is 9 characters. "orbx_cpl_ABCD_cp.xml" leaves "ABCD_cp.xml" and
                    // gives "abcd", while "orbx_cpl_ABCD.xml" leaves only 8 characters and is
                    // skipped.
                    var ids = Directory.GetFiles(orbxScripts, "orbx_cpl_*.xml").Select(x => Path.GetFileName(x).Substring(9)).Where(x => x.Length > 8).Select(x => x.Substring(0, 4).ToLower());
                    if (ids.Any())
                    {
                        // Every ORBX airport goes under Other, since its region cannot be told
                        // from the file.
                        ftxAirports[FtxRegionValues.Other] = string.Join(",", ids.Distinct());
                    }
                }

                // An FSDreamTeam airport has its folder fsdreamteam\<id>...
                string fsdt = Path.Combine(simPath, "fsdreamteam");
                if (Directory.Exists(fsdt))
                {
                    // Folder names shorter than 4 characters are skipped. "ABCDairport" gives
                    // "abcd", and duplicate ids are kept once.
                    FsdtAirports = string.Join(",", Directory.GetDirectories(fsdt).Select(x => Path.GetFileName(x)).Where(x => x.Length >= 4).Select(x => x.Substring(0, 4).ToLower()).Distinct());
                }
            }
            catch (Exception ex)
            {
                // Whatever was found before the error is kept, and the settings still count as
                // initialized.
                logger.Trace($"Unable to read {simPath}", ex);
            }

            initialized = true;
            Validate();
        }

        /// <summary>
        /// Only an installed simulator is checked. The folders of a remote simulator are not, as
        /// its machine may be off until it is woken up.
        /// </summary>
        public void Validate()
        {
            ClearErrors(null);
            if (!IsInstalled)
            {
                return;
            }

            // The folders of a local simulator must exist; those of a remote one only need to be
            // set.
            bool local = !IsRemote;
            CheckFolder(SimPathPropertyName, simPath, local);
            CheckFolder(SimCfgPathPropertyName, simCfgPath, local);
            CheckFolder(SimSceneryCfgPathPropertyName, simSceneryCfgPath, local);
            // Only checked when the folder exists, so a missing folder gets the single error from
            // CheckFolder.
            if (local && Directory.Exists(simSceneryCfgPath) && !File.Exists(Path.Combine(simSceneryCfgPath, "scenery.cfg")))
            {
                SetErrors(SimSceneryCfgPathPropertyName, new List<string> { $"{simSceneryCfgPath} holds no scenery.cfg" });
            }
            CheckFolder(DocumentsPathPropertyName, documentsPath, local);
            if (!string.IsNullOrWhiteSpace(activeSkyPath))
            {
                // ActiveSky is optional. When set, its own path decides whether it must exist,
                // whatever the simulator's.
                CheckFolder(ActiveSkyPathPropertyName, activeSkyPath, !activeSkyPath.IsRemote());
            }
            // A remote simulator needs an IP address to be reached.
            if (!local && string.IsNullOrWhiteSpace(serverIpAddress))
            {
                SetErrors(ServerIpAddressPropertyName, new List<string> { "Simulator on remote machine; its IP address must be set" });
            }
        }

        private void CheckFolder(string propertyName, string path, bool mustExist)
        {
            // An empty folder is an error even on a remote machine.
            if (string.IsNullOrWhiteSpace(path))
            {
                SetErrors(propertyName, new List<string> { "Folder must be set" });
            }
            else if (mustExist && !Directory.Exists(path))
            {
                SetErrors(propertyName, new List<string> { $"{path} does not exist" });
            }
        }

        public void Log()
        {
            logger.Info("{0} installed: {1}{2}", sim.ToString(), IsInstalled, IsInstalled ? (IsRemote ? " (remote)" : " (local)") : string.Empty);
            if (!IsInstalled)
            {
                return;
            }
            logger.Info("{0} folders: sim {1}, cfg {2}, scenery.cfg {3}, documents {4}, ActiveSky {5}", sim.ToString(), simPath, simCfgPath, simSceneryCfgPath, documentsPath, activeSkyPath);
            if (IsRemote)
            {
                logger.Info("{0} server: {1} ({2}, {3}), SimConnect {4} port {5} pipe {6}, SlxServer port {7}", sim.ToString(), server, serverIpAddress, serverMacAddress, networkModus.ToString(), serverPort, pipeName, slxServerPort);
            }
            if (HasErrors)
            {
                logger.Info("{0} settings errors: {1}", sim.ToString(), GetAllErrors());
            }
        }

        #endregion
    }
}
