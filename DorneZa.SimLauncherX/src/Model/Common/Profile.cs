/*
 * Holds one launch profile for a flight simulator: the paths of its configuration, scenery.cfg,
 * dll.xml, exe.xml and graphics settings files, its startup program, and a set of region and reset
 * options, with change notification and per-property validation errors kept through SetErrors. A
 * profile is built either from defaults for a Simulator value or from XML through Load. In the XML
 * case UpdateSimSettings must run before UpdateOtherSettings, because the latter reads FtxRegions,
 * SimCfgPath and other values that go through the shared simSettings object. Option setters mark
 * the profile dirty and re-run Validate, Save writes the element names Load reads, and Apply
 * writes the chosen reset values into the profile's configuration file before CopyFiles copies the
 * profile's files over the simulator's active ones, while the MVVM Light Messenger carries
 * scenery.cfg requests, remote commands and user notifications.
 */
using GalaSoft.MvvmLight.Messaging;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Model.Services;
using DorneZa.Utilities;
using DorneZa.Utilities.IniParser;
using Microsoft.Win32;

namespace DorneZa.SimLauncherX.Model.Common
{
    /// <summary>
    /// Two profiles count as equal when Name and Sim match, and IsCurrent picks which one answers
    /// scenery.cfg requests; the rest of the state is paths and options that Apply and CopyFiles
    /// push into the simulator's folders.
    /// </summary>
    public class Profile : ObservableINotifyDataErrorInfoObject
    {
        //------------------------------------------------------
        //
        //  Private variables
        //
        //------------------------------------------------------

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared settings object taken from ProfileService, not a private copy. IsRemote,
        /// FtxRegions, SimPath, SimCfgPath, SimSceneryCfgPath, Server and the network properties
        /// all read through it, so reading any of them while it is null throws a
        /// NullReferenceException. A profile built by the XmlReader constructor keeps it null until
        /// UpdateSimSettings is called.
        /// </summary>
        private SimSettings simSettings;
        /// <summary>
        /// Region kind as read by Load. It only becomes a real FtxRegion object in
        /// UpdateOtherSettings, which looks it up in FtxRegions.
        /// </summary>
        private FtxRegionValues ftxRegionValue = FtxRegionValues.DoNotChange;
        /// <summary>
        /// Regular expression passed to SimIniData reads and writes as the comment marker: a
        /// semicolon, a double slash, or an underscore or hyphen at the start.
        /// </summary>
        private string commentDelimiter = @"(;|//|^_|^-)";
        public const string EzDokInstalledPropertyName = "EzDokInstalled";
        private bool ezDokInstalled = false;
        public const string HasEzDokWorldCameraPropertyName = "HasEzDokWorldCamera";
        private bool hasEzDokWorldCamera = false;
        public const string IsDirtyPropertyName = "IsDirty";
        /// <summary>
        /// Set to true by most option setters and cleared by Save and ReloadSceneryCfg. Load and
        /// the default methods write fields directly, so a freshly built profile starts clean.
        /// </summary>
        private bool isDirty = false;
        /// <summary>
        /// This flag and the next one are set together by UpdateSimSettings and the default
        /// methods: for Simulator.FSX both are false, otherwise v1 is the negation of v2. Their
        /// public setters change each one alone with no events.
        /// </summary>
        private bool isPrepar3Dv2 = false;
        private bool isPrepar3Dv1 = false;
        /// <summary>
        /// Lower-cased full path of the flight used at start-up, or an empty string;
        /// SetDefaultFlight fills it from the configuration file.
        /// </summary>
        private string defaultFlight;

        //------------------------------------------------------
        //
        //  Constructors
        //
        //------------------------------------------------------

        public Profile()
        {
            // Register for relevant messages:
            // 1. RequestSceneryCfgFileMessage
            Messenger.Default.Register<RequestSceneryCfgFileMessage>(this, (message) =>
            {
                // Every Profile built through a constructor registers this handler, so only the
                // profile flagged current replies, by handing its loaded scenery.cfg object to the
                // message's callback. That object is null if no scenery.cfg has been loaded yet.
                if (isCurrent)
                {
                    message.Action.Invoke(sceneryCfg);
                }
            });
        }

        /// <summary>
        /// Chains to the parameterless constructor first so the scenery.cfg request handler is
        /// registered, then fills every field from the simulator's shared settings.
        /// UpdateSimSettings and UpdateOtherSettings are not called here.
        /// </summary>
        public Profile(Simulator sim)
            : this()
        {
            this.sim = sim;

            // Any Simulator value other than FSX takes the Prepar3D defaults.
            if (sim == Simulator.FSX)
            {
                SetDefaultFsxSettings();
            }
            else
            {
                SetDefaultPrepar3DSettings();

            }
        }

        /// <summary>
        /// Only reads the saved values. simSettings stays null, so the caller must call
        /// UpdateSimSettings and then UpdateOtherSettings before reading anything that goes through
        /// it. Load also closes the reader it is given.
        /// </summary>
        public Profile(XmlReader rdr) : this()
        {
            Load(rdr);
        }

        //------------------------------------------------------
        //
        //  Public Properties
        //
        //------------------------------------------------------

        #region SimSettings Property

        /// <summary>
        /// Gets or sets simulator specific settings
        /// </summary>
        public SimSettings SimSettings
        {
            get
            {
                return simSettings;
            }

            // Replaces the settings object without notification, dirty flag or validation; the
            // simulator-derived fields are only recomputed by UpdateSimSettings.
            set
            {
                simSettings = value;
            }
        }

        /// <summary>
        /// Updates simulator speciffic settings of this profile
        /// </summary>
        public void UpdateSimSettings()
        {
            // Attaches the shared settings object for the current Sim and recomputes the
            // simulator-derived fields. IfrOnlyFix and SimYear loaded from XML are overwritten
            // here: IfrOnlyFix becomes false for Simulator.FSX and true for every other simulator.
            logger.Trace("Adding basic {0} settings to {1}", sim.ToString(), name);

            // Create new simulator specific settings
            if (sim == Simulator.FSX)
            {
                // Simulator.FSX case: SimYear 2003 and all three Prepar3D flags false.
                simSettings = ProfileService.FsxSettings;
                simYear = 2003;
                ifrOnlyFix = false;
                isPrepar3dProfile = false;
                isPrepar3Dv2 = false;
                isPrepar3Dv1 = false;
            }
            else
            {
                simSettings = ProfileService.P3dSettings;
                ifrOnlyFix = true;
                isPrepar3dProfile = true;
                // Example: if the shared settings report v2, isPrepar3Dv2 is true, isPrepar3Dv1
                // false and SimYear 2013; otherwise isPrepar3Dv1 is true and SimYear 2009.
                isPrepar3Dv2 = simSettings.IsPrepar3Dv2;
                isPrepar3Dv1 = !isPrepar3Dv2;
                if (isPrepar3Dv2)
                {
                    simYear = 2013;
                }
                else
                {
                    simYear = 2009;
                }
            }
        }

        /// <summary>
        /// Updates other settings of this profile
        /// </summary>
        public void UpdateOtherSettings()
        {
            // Needs simSettings, so UpdateSimSettings must have run first: this method reads
            // FtxRegions, IsDayTime and SimCfgPath through it, and SetDefaultFlight reads SimPath
            // and the settings' original default flight.
            logger.Trace("Adding remaining {0} settings to {1}", sim.ToString(), name);

            SetDefaultFlight();

            // Regions are resolved only when the shared settings list some. With an empty list,
            // ftxRegion keeps whatever it held (null after Load) and the three Can and
            // IsFtxGlobalActive flags keep their current values.
            if (FtxRegions.Any())
            {
                // Set region to saved value
                ftxRegion = FtxRegions.FirstOrDefault(x => x.Region == this.ftxRegionValue);
                // The saved kind is not in the list, so the first entry is used. Example: saved
                // Global while the list holds only DoNotChange and NorthAmerica gives DoNotChange.
                // A value Load couldn't parse becomes FtxRegionValues.None and ends up here unless
                // the list contains None.
                if (ftxRegion == null)
                {
                    ftxRegion = FtxRegions[0];
                }
                SetCanSwitchDayNight();
                // Same derivation as in the FtxRegion setter. Example: Global allows trees and
                // road lights and sets IsFtxGlobalActive; NorthAmerica allows road lights only;
                // DoNotChange allows neither.
                CanSetOrbxTrees = ftxRegion != null && ftxRegion.Region != FtxRegionValues.DoNotChange && ftxRegion.Region != FtxRegionValues.NorthAmerica;
                CanSetVectorRoadLights = ftxRegion != null && ftxRegion.Region != FtxRegionValues.DoNotChange;
                IsFtxGlobalActive = ftxRegion != null && ftxRegion.Region == FtxRegionValues.Global;
            }
            // The DayTime value read from XML is replaced by the shared settings' current day or
            // night state. The field is written directly, so IsDirty and change events are not
            // touched.
            dayTime = (simSettings.IsDayTime ? FtxDayNightValues.Day : FtxDayNightValues.Night);
            // SetCanSwitchDayNight always clears CanSwitchDayNight; because it goes through the
            // setter, it also sets IsDirty if the flag was true.
            SetCanSwitchDayNight();

            // Written to the field, so no PropertyChanged is raised for EzDokInstalled here.
            ezDokInstalled = IsEzDokInstalled();

            // Add these settings only if they haven't been set before
            SimIniData simIniData = new SimIniData(Path.Combine(SimCfgPath, "Cameras.cfg"),"");
            // Reads Cameras.cfg from the simulator configuration folder and lower-cases each
            // section name before comparing, so the match ignores case. Like the line above, it
            // bypasses the property setter.
            hasEzDokWorldCamera = simIniData.Sections.Any(x => x.SectionName.ToLower() == "cameradefinition.202");

            // Validate is async void: it returns at its first await, so errors for remote paths
            // may be recorded after this method has returned.
            Validate();
        }

        /// <summary>
        /// MemberwiseClone copies fields without running a constructor, so the clone is not
        /// registered for RequestSceneryCfgFileMessage. It shares simSettings, ftxRegion and,
        /// unless it is reloaded below, the same SceneryCfgFile object as the original. IsDirty and
        /// IsCurrent are copied as they are.
        /// </summary>
        public async Task<Profile> CloneAsync(string name, string sceneryCfgFile = null, bool loadSceneryCfgFile = true)
        {
            Profile profile = (Profile)this.MemberwiseClone();
            // The clone gets its own error dictionary. Otherwise MemberwiseClone would leave both
            // profiles filling the same one.
            profile.errorsByProperty = new Dictionary<string, List<string>>();
            // A blank name keeps the original name, and the clone then compares equal to the
            // original under Equals and ==, which look only at name and sim.
            profile.name = string.IsNullOrWhiteSpace(name) ? this.name:name;

            if (sceneryCfgFile != null)
            {
                // Written to the field, so the setter's synchronous load, dirty flag and
                // validation do not run here; a null argument keeps the original's path.
                profile.sceneryCfgFile = sceneryCfgFile;
            }

            // Remote profiles never load scenery.cfg here. For local ones the SceneryCfg setter
            // sends SceneryCfgChangedMessage naming the clone.
            if (loadSceneryCfgFile && !this.IsRemote)
            {
                // The new SceneryCfgFile reads the clone's own sceneryCfgFile, so the override
                // above has to be assigned before this call.
                profile.SceneryCfg = await profile.GetSceneryCfgFileAsync();
            }

            // Fills the clone's fresh error dictionary; being async void, it may still be running
            // when the clone is returned.
            profile.Validate();

            return profile;
        }

        /// <summary>
        /// Not saved by Save and does not mark the profile dirty; UpdateOtherSettings fills it from
        /// IsEzDokInstalled.
        /// </summary>
        public bool EzDokInstalled
        {
            get
            {
                return ezDokInstalled;
            }
            set
            {
                if (ezDokInstalled == value)
                {
                    return;
                }

                RaisePropertyChanging(EzDokInstalledPropertyName);
                ezDokInstalled = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(EzDokInstalledPropertyName);
            }
        }

        /// <summary>
        /// Checks in a fixed order and returns at the first hit: the same relative executable path
        /// under Program Files (x86), under Program Files and under SimPath, then uninstall subkey
        /// names with the given prefix in three registry locations. The result is true if any check
        /// succeeds.
        /// </summary>
        private bool IsEzDokInstalled()
        {
            bool ezDokInstalled = false;

            // Check if EZdok is installed in Program Files (x86)
            ezDokInstalled = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"EZCA\EZCA.exe"));
            if (ezDokInstalled)
            {
                return true;
            }

            // Check if EZdok is installed in Program Files
            ezDokInstalled = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"EZCA\EZCA.exe"));
            if (ezDokInstalled)
            {
                return true;
            }

            // Check if EZdok is installed in simulator folder
            ezDokInstalled = File.Exists(Path.Combine(SimPath, @"EZCA\EZCA.exe"));
            if (ezDokInstalled)
            {
                return true;
            }

            // When a registry key is absent, OpenSubKey returns null, the chained GetSubKeyNames
            // call throws, and the empty catch leaves the flag false so that location counts as
            // not found.
            try
            {
                // The Wow6432Node location holds the uninstall entries of 32-bit programs on
                // 64-bit Windows. StartsWith here is case-sensitive, so the prefix must match
                // exactly.
                ezDokInstalled = (Registry.LocalMachine.OpenSubKey("Software\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Uninstall").GetSubKeyNames().FirstOrDefault(x => x.StartsWith("EZdok")) != null);
            }
            catch { }

            if (ezDokInstalled)
            {
                return true;
            }

            try
            {
                ezDokInstalled = (Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall").GetSubKeyNames().FirstOrDefault(x => x.StartsWith("EZdok")) != null);
            }
            catch { }

            if (ezDokInstalled)
            {
                return true;
            }

            try
            {
                // The current user's uninstall entries, for installations made for one user only.
                ezDokInstalled = (Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Uninstall").GetSubKeyNames().FirstOrDefault(x => x.StartsWith("EZdok")) != null);
            }
            catch { }

            return ezDokInstalled;
        }

        /// <summary>
        /// Set from Cameras.cfg by UpdateOtherSettings; the setter raises events but does not mark
        /// the profile dirty.
        /// </summary>
        public bool HasEzDokWorldCamera
        {
            get
            {
                return hasEzDokWorldCamera;
            }
            set
            {
                if (hasEzDokWorldCamera == value)
                {
                    return;
                }

                RaisePropertyChanging(HasEzDokWorldCameraPropertyName);
                hasEzDokWorldCamera = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(HasEzDokWorldCameraPropertyName);
            }
        }

        /// <summary>
        /// Reads through simSettings, so it throws while the settings object is null, for example
        /// between Load and UpdateSimSettings. Validate, Start, CopyFile and the SceneryCfgFile
        /// setter all branch on it.
        /// </summary>
        public bool IsRemote
        {
            get
            {
                return simSettings.IsRemote;
            }
        }

        /// <summary>
        /// The setter raises PropertyChanging and PropertyChanged only when the value actually
        /// flips, so repeated sets to true from other setters do not cause extra events.
        /// </summary>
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

                // Notify observers that the property has changed
                RaisePropertyChanged(IsDirtyPropertyName);
            }
        }

        /// <summary>
        /// Plain field access with no events; Apply and Log read it to decide whether the IFROnly
        /// handling applies.
        /// </summary>
        public bool IsPrepar3Dv2
        {
            get
            {
                return isPrepar3Dv2;
            }
            set
            {
                isPrepar3Dv2 = value;
            }
        }

        public bool IsPrepar3Dv1
        {
            get
            {
                return isPrepar3Dv1;
            }
            set
            {
                isPrepar3Dv1 = value;
            }
        }

        /// <summary>
        /// Non-null values are stored lower-cased, and null is stored as null; ChangeDefaultFlight
        /// writes the field directly and keeps the case it is given.
        /// </summary>
        public string DefaultFlight
        {
            get
            {
                return defaultFlight;
            }
            set
            {
                defaultFlight = (value == null ? value : value.ToLower());
            }
        }
        #endregion

        #region DllXml Property
        /// <summary>
        /// The <see cref="DllXml" /> property's name.
        /// </summary>
        public const string DllXmlPropertyName = "DllXml";

        /// <summary>
        /// An empty string means no dll.xml is used: Validate skips it, and CopyFiles and
        /// BackupFiles do nothing for it.
        /// </summary>
        private string dllXml = string.Empty;

        /// <summary>
        /// Sets and gets the DllXml property.
        /// </summary>
        public string DllXml
        {
            get
            {
                return dllXml;
            }
            // The early return compares the incoming text with the stored text, which has already
            // been passed through ToUnc. After storing, the setter marks the profile dirty and
            // starts Validate before raising PropertyChanged, so listeners see at least the errors
            // found before Validate's first await.
            set
            {
                if (dllXml == value)
                {
                    return;
                }

                RaisePropertyChanging(DllXmlPropertyName);
                dllXml = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(DllXmlPropertyName);
            }
        }

        #endregion DllXml Property

        #region ExeXml Property
        /// <summary>
        /// The <see cref="ExeXml" /> property's name.
        /// </summary>
        public const string ExeXmlPropertyName = "ExeXml";

        private string exeXml = string.Empty;

        /// <summary>
        /// Sets and gets the ExeXml property.
        /// </summary>
        public string ExeXml
        {
            get
            {
                return exeXml;
            }
            // Same pattern as DllXml; an empty value means no exe.xml is used, and Validate,
            // CopyFiles and BackupFiles skip it.
            set
            {
                if (exeXml == value)
                {
                    return;
                }

                RaisePropertyChanging(ExeXmlPropertyName);
                exeXml = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(ExeXmlPropertyName);
            }
        }
        #endregion ExeXml Property

        #region GrahpicsSettings Property
        /// <summary>
        /// The <see cref="GraphicsSettings" /> property's name.
        /// </summary>
        public const string GraphicsSettingsPropertyName = "GraphicsSettings";

        /// <summary>
        /// Path to a settings file whose sections and keys CopyFiles writes into the profile's
        /// configuration file. The file must contain a GRAPHICS section, and an empty value turns
        /// that step off.
        /// </summary>
        private string graphicsSettings = string.Empty;

        /// <summary>
        /// Gets or sets the grahpicsSettings property.
        /// </summary>
        public string GraphicsSettings
        {
            get
            {
                return graphicsSettings;
            }
            set
            {
                if (graphicsSettings == value)
                {
                    return;
                }

                RaisePropertyChanging(GraphicsSettingsPropertyName);
                graphicsSettings = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(GraphicsSettingsPropertyName);
            }
        }
        #endregion GrahpicsSettings Property

        #region FlightsPath Property
        /// <summary>
        /// The <see cref="FlightsPath" /> property's name.
        /// </summary>
        public const string FlightsPathPropertyName = "FlightsPath";

        /// <summary>
        /// Must not be blank: Validate reports an error and sets HasBasicErrors when it is. Load
        /// also accepts the older DocumentsPath element for this field.
        /// </summary>
        private string flightsPath = string.Empty;

        /// <summary>
        /// Sets and gets the FlightsPath property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string FlightsPath
        {
            get
            {
                return flightsPath;
            }
            set
            {
                if (flightsPath == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightsPathPropertyName);
                flightsPath = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(FlightsPathPropertyName);
            }
        }
        #endregion

        #region FlightPlansPath Property
        /// <summary>
        /// The <see cref="FlightPlansPath" /> property's name.
        /// </summary>
        public const string FlightPlansPathPropertyName = "FlightPlansPath";

        /// <summary>
        /// Like FlightsPath: a blank value is a validation error, and an existing folder in the
        /// right place (remote or local) is required.
        /// </summary>
        private string flightPlansPath = string.Empty;

        /// <summary>
        /// Sets and gets the FlightPlansPath property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string FlightPlansPath
        {
            get
            {
                return flightPlansPath;
            }
            set
            {
                if (flightPlansPath == value)
                {
                    return;
                }

                RaisePropertyChanging(FlightPlansPathPropertyName);
                flightPlansPath = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(FlightPlansPathPropertyName);
            }
        }
        #endregion

        #region FtxRegions Property

        /// <summary>
        /// Gets the list of all available regions that can be validated
        /// </summary>
        public List<FtxRegion> FtxRegions
        {
            // Returns the shared settings' own list, so every profile using the same settings sees
            // the same region objects; it throws while simSettings is null.
            get { return simSettings.FtxRegions; }
        }

        public bool HasFtxRegions
        {
            get { return simSettings.HasFtxRegions; }
        }
        #endregion

        #region Region Property
        /// <summary>
        /// The <see cref="FtxRegion" /> property's name.
        /// </summary>
        public const string FtxRegionPropertyName = "FtxRegion";

        /// <summary>
        /// One of the objects in FtxRegions, or null for no region. Save stores only its Region
        /// kind, and UpdateOtherSettings looks the kind up again after Load.
        /// </summary>
        private FtxRegion ftxRegion;

        /// <summary>
        /// Sets and gets the FtxRegion property.
        /// </summary>
        public FtxRegion FtxRegion
        {
            get
            {
                return ftxRegion;
            }
            set
            {
                // Assignments are ignored while no regions are known, including an assignment of
                // null. The comparison is by reference, so another object with the same Region
                // kind still counts as a change.
                if ((FtxRegions == null) || !FtxRegions.Any() || ftxRegion == value)
                {
                    return;
                }

                RaisePropertyChanging(FtxRegionPropertyName);
                ftxRegion = value;
                IsDirty = true;
                SetCanSwitchDayNight();
                // Example: assigning a NorthAmerica region leaves trees off and road lights on;
                // assigning null clears all three flags.
                CanSetOrbxTrees = ftxRegion != null && ftxRegion.Region != FtxRegionValues.DoNotChange && ftxRegion.Region != FtxRegionValues.NorthAmerica;
                CanSetVectorRoadLights = ftxRegion != null && ftxRegion.Region != FtxRegionValues.DoNotChange;
                IsFtxGlobalActive = ftxRegion != null && ftxRegion.Region == FtxRegionValues.Global;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(FtxRegionPropertyName);
            }
        }
        #endregion

        #region DayTime Property
        /// <summary>
        /// The <see cref="DayTime" /> property's name.
        /// </summary>
        public const string DayTimePropertyName = "DayTime";

        /// <summary>
        /// Loaded from XML but replaced by the shared settings' day or night state in
        /// UpdateOtherSettings.
        /// </summary>
        private FtxDayNightValues dayTime;

        /// <summary>
        /// Sets and gets the DayTime property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public FtxDayNightValues DayTime
        {
            get
            {
                return dayTime;
            }
            set
            {
                // Marks the profile dirty but does not re-run Validate, since no validation rule
                // reads this value.
                if (dayTime == value)
                {
                    return;
                }

                RaisePropertyChanging(DayTimePropertyName);
                dayTime = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(DayTimePropertyName);
            }
        }
        #endregion

        #region IsFtxGlobalActive Property
        /// <summary>
        /// The <see cref="IsFtxGlobalActive" /> property's name.
        /// </summary>
        public const string IsFtxGlobalActivePropertyName = "IsFtxGlobalActive";

        /// <summary>
        /// Derived from the chosen region and never saved; the setter raises events without marking
        /// the profile dirty.
        /// </summary>
        private bool isFtxGlobalActive = false;

        /// <summary>
        /// Sets and gets the IsFtxGlobalActive property.
        /// </summary>
        public bool IsFtxGlobalActive
        {
            get
            {
                return isFtxGlobalActive;
            }
            set
            {
                if (isFtxGlobalActive == value)
                {
                    return;
                }

                RaisePropertyChanging(IsFtxGlobalActivePropertyName);
                isFtxGlobalActive = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(IsFtxGlobalActivePropertyName);
            }
        }
        #endregion

        #region HybridMode Property
        /// <summary>
        /// The <see cref="HybridMode" /> property's name.
        /// </summary>
        public const string HybridModePropertyName = "HybridMode";

        /// <summary>
        /// Defaults to true. Apply writes it, lower-cased, into the region configuration file only
        /// when the Global region is being applied.
        /// </summary>
        private bool hybridMode = true;

        /// <summary>
        /// Sets and gets the HybridMode property.
        /// </summary>
        public bool HybridMode
        {
            get
            {
                return hybridMode;
            }
            set
            {
                if (hybridMode == value)
                {
                    return;
                }

                RaisePropertyChanging(HybridModePropertyName);
                hybridMode = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(HybridModePropertyName);
            }
        }
        #endregion

        #region UseVectorRoadLights Property

        /// <summary>
        /// The <see cref="UseVectorRoadLights" /> property's name.
        /// </summary>
        public const string UseVectorRoadLightsPropertyName = "UseVectorRoadLights";

        /// <summary>
        /// Defaults to false; like HybridMode, Apply writes it only when the Global region is being
        /// applied.
        /// </summary>
        private bool useVectorRoadLights = false;

        /// <summary>
        /// Sets and gets the UseVectorRoadLights property.
        /// </summary>
        public bool UseVectorRoadLights
        {
            get
            {
                return useVectorRoadLights;
            }
            set
            {
                if (useVectorRoadLights == value)
                {
                    return;
                }

                RaisePropertyChanging(UseVectorRoadLightsPropertyName);
                useVectorRoadLights = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(UseVectorRoadLightsPropertyName);
            }
        }
        #endregion

        #region UseOrbxTrees Property
        /// <summary>
        /// The <see cref="UseOrbxTrees" /> property's name.
        /// </summary>
        public const string UseOrbxTreesPropertyName = "UseOrbxTrees";

        /// <summary>
        /// Defaults to true; also written only when Apply switches to the Global region.
        /// </summary>
        private bool useOrbxTrees = true;

        /// <summary>
        /// Sets and gets the UseOrbxTrees property.
        /// </summary>
        public bool UseOrbxTrees
        {
            get
            {
                return useOrbxTrees;
            }
            set
            {
                if (useOrbxTrees == value)
                {
                    return;
                }

                RaisePropertyChanging(UseOrbxTreesPropertyName);
                useOrbxTrees = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(UseOrbxTreesPropertyName);
            }
        }
        #endregion

        #region CanSwitchDayNight Property

        /// <summary>
        /// The <see cref="CanSwitchDayNight" /> property's name.
        /// </summary>
        public const string CanSwitchDayNightPropertyName = "CanSwitchDayNight";

        private bool canSwitchDayNight = false;

        /// <summary>
        /// Always sets the flag to false, whatever region or simulator is selected.
        /// </summary>
        private void SetCanSwitchDayNight()
        {
            CanSwitchDayNight = false;
        }

        /// <summary>
        /// Sets and gets the CanSwitchDayNight property.
        /// </summary>
        public bool CanSwitchDayNight
        {
            get
            {
                return canSwitchDayNight;
            }
            // Unlike the other Can flags, this setter also marks the profile dirty when the value
            // changes.
            set
            {
                if (canSwitchDayNight == value)
                {
                    return;
                }

                RaisePropertyChanging(CanSwitchDayNightPropertyName);
                canSwitchDayNight = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(CanSwitchDayNightPropertyName);
            }
        }
        #endregion

        #region CanSetOrbxTrees Property

        /// <summary>
        /// The <see cref="CanSetOrbxTrees" /> property's name.
        /// </summary>
        public const string CanSetOrbxTreesPropertyName = "CanSetOrbxTrees";

        /// <summary>
        /// Derived from the chosen region by the FtxRegion setter and UpdateOtherSettings; not
        /// saved and does not mark the profile dirty.
        /// </summary>
        private bool canSetOrbxTrees = false;

        /// <summary>
        /// Sets and gets the CanSetOrbxTrees property.
        /// </summary>
        public bool CanSetOrbxTrees
        {
            get
            {
                return canSetOrbxTrees;
            }
            set
            {
                if (canSetOrbxTrees == value)
                {
                    return;
                }

                RaisePropertyChanging(CanSetOrbxTreesPropertyName);
                canSetOrbxTrees = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(CanSetOrbxTreesPropertyName);
            }
        }
        #endregion

        #region CanSetVectorRoadLights Property

        /// <summary>
        /// The <see cref="CanSetVectorRoadLights" /> property's name.
        /// </summary>
        public const string CanSetVectorRoadLightsPropertyName = "CanSetVectorRoadLights";

        /// <summary>
        /// Derived the same way as CanSetOrbxTrees: true for any region other than DoNotChange.
        /// </summary>
        private bool canSetVectorRoadLights = false;

        /// <summary>
        /// Sets and gets the CanSetVectorRoadLights property.
        /// </summary>
        public bool CanSetVectorRoadLights
        {
            get
            {
                return canSetVectorRoadLights;
            }
            set
            {
                if (canSetVectorRoadLights == value)
                {
                    return;
                }

                RaisePropertyChanging(CanSetVectorRoadLightsPropertyName);
                canSetVectorRoadLights = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(CanSetVectorRoadLightsPropertyName);
            }
        }
        #endregion

        #region FtxAutoDayNight Property
        /// <summary>
        /// The <see cref="FtxAutoDayNight" /> property's name.
        /// </summary>
        public const string FtxAutoDayNightPropertyName = "FtxAutoDayNight";

        /// <summary>
        /// Read by Load; the setter marks the profile dirty but does not validate.
        /// </summary>
        private bool ftxAutoDayNight = false;

        /// <summary>
        /// Sets and gets the FtxAutoDayNight property.
        /// </summary>
        public bool FtxAutoDayNight
        {
            get
            {
                return ftxAutoDayNight;
            }
            set
            {
                if (ftxAutoDayNight == value)
                {
                    return;
                }

                RaisePropertyChanging(FtxAutoDayNightPropertyName);
                ftxAutoDayNight = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(FtxAutoDayNightPropertyName);
            }
        }
        #endregion

        #region IfrOnlyFix Property
        /// <summary>
        /// The <see cref="IfrOnlyFix" /> property's name.
        /// </summary>
        public const string IfrOnlyFixPropertyName = "IfrOnlyFix";

        /// <summary>
        /// Apply uses it only for a Prepar3D profile that is not v2. UpdateSimSettings overwrites
        /// any loaded value, and Log prints it only when the profile is not v2.
        /// </summary>
        private bool ifrOnlyFix = true;

        /// <summary>
        /// Sets and gets the IfrOnlyFix property.
        /// </summary>
        public bool IfrOnlyFix
        {
            get
            {
                return ifrOnlyFix;
            }
            set
            {
                if (ifrOnlyFix == value)
                {
                    return;
                }

                RaisePropertyChanging(IfrOnlyFixPropertyName);
                ifrOnlyFix = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(IfrOnlyFixPropertyName);
            }
        }
        #endregion

        #region IsCurrent Property
        /// <summary>
        /// Decides which profile answers RequestSceneryCfgFileMessage. The setter is a plain
        /// assignment with no events; Save and Load keep it.
        /// </summary>
        private bool isCurrent = false;

        /// <summary>
        /// Sets and gets the <see cref="IsCurrent" /> property.
        /// </summary>
        public bool IsCurrent
        {
            get
            {
                return isCurrent;
            }
            set
            {
                isCurrent = value;
            }
        }
        #endregion IsCurrent Property

        #region Name Property
        /// <summary>
        /// The <see cref="Name" /> property's name.
        /// </summary>
        public const string NamePropertyName = "Name";

        /// <summary>
        /// Identity of the profile together with sim for Equals and the == and != operators. The
        /// setter raises events but neither marks the profile dirty nor validates.
        /// </summary>
        private string name = string.Empty;

        /// <summary>
        /// Sets and gets the Name property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name == value)
                {
                    return;
                }

                RaisePropertyChanging(NamePropertyName);
                name = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(NamePropertyName);
            }
        }
        #endregion Name Property

        #region SceneryCfgFile Property
        /// <summary>
        /// The <see cref="SceneryCfgFile" /> property's name.
        /// </summary>
        public const string SceneryCfgFilePropertyName = "SceneryCfgFile";

        private string sceneryCfgFile = string.Empty;

        /// <summary>
        /// Sets and gets the SceneryCfgFile property.
        /// </summary>
        public string SceneryCfgFile
        {
            get
            {
                return sceneryCfgFile;
            }
            // For a local profile a new SceneryCfgFile is built synchronously and assigned through
            // SceneryCfg before Validate runs, so validation sees the new file. A remote profile
            // keeps its previous scenery.cfg object.
            set
            {
                if (sceneryCfgFile == value)
                {
                    return;
                }

                RaisePropertyChanging(SceneryCfgFilePropertyName);
                sceneryCfgFile = value.ToUnc();

                if (!IsRemote)
                {
                    SceneryCfg = new SceneryCfgFile(this);
                }

                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(SceneryCfgFilePropertyName);
            }
        }

        /// <summary>
        /// Does nothing while no scenery.cfg has been loaded. After the reload finishes, IsDirty is
        /// cleared and the profile is validated again.
        /// </summary>
        public async Task ReloadSceneryCfg()
        {
            if (sceneryCfg != null)
            {
                await sceneryCfg.Reload();
                IsDirty = false;
                Validate();
            }
        }

        /// <summary>
        /// Runs the SceneryCfgFile constructor on the thread pool with this profile's current
        /// fields. It does not assign SceneryCfg, so the caller decides whether to keep the result.
        /// </summary>
        public async Task<SceneryCfgFile> GetSceneryCfgFileAsync()
        {
            return await Task.Run(() => new SceneryCfgFile(this));
        }
        #endregion

        #region SceneryCfg Property
        /// <summary>
        /// The <see cref="SceneryCfg" /> property's name.
        /// </summary>
        public const string SceneryCfgPropertyName = "SceneryCfg";

        /// <summary>
        /// Null until a scenery.cfg is loaded. While it is set, HasErrors and Validate include its
        /// own errors.
        /// </summary>
        private SceneryCfgFile sceneryCfg;

        /// <summary>
        /// Sets and gets the SceneryCfg property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public SceneryCfgFile SceneryCfg
        {
            get
            {
                return sceneryCfg;
            }
            set
            {
                // Compares by reference. The SceneryCfgChangedMessage goes out before
                // PropertyChanged, so message listeners see the new object before bound views do.
                if (sceneryCfg == value)
                {
                    return;
                }

                RaisePropertyChanging(SceneryCfgPropertyName);
                sceneryCfg = value;

                // Notify client instances that scenery.cfg file has changed
                Messenger.Default.Send(new SceneryCfgChangedMessage(this));

                // Notify observers that the property has changed
                RaisePropertyChanged(SceneryCfgPropertyName);
            }
        }
        #endregion

        #region Sim Property
        /// <summary>
        /// Defaults to Simulator.FSX, which is also what Load falls back to when the saved text
        /// doesn't parse.
        /// </summary>
        private Simulator sim = Simulator.FSX;

        /// <summary>
        /// The <see cref="Sim" /> property's name.
        /// </summary>
        public const string SimPropertyName = "Sim";

        /// <summary>
        /// Sets and gets the Sim property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public Simulator Sim
        {
            get
            {
                return sim;
            }
            // Keeps IsPrepar3dProfile in step with the new value, but reloads no settings and does
            // not mark the profile dirty; UpdateSimSettings has to be called to switch the shared
            // settings.
            set
            {
                if (sim == value)
                {
                    return;
                }

                RaisePropertyChanging(SimPropertyName);
                sim = value;
                IsPrepar3dProfile = (sim == Simulator.Prepar3D);

                // Notify observers that the property has changed
                RaisePropertyChanged(SimPropertyName);
            }
        }
        #endregion Sim Property

        #region SimGridText Property
        /// <summary>
        /// The <see cref="SimGridText" /> property's name.
        /// </summary>
        public const string SimGridTextPropertyName = "SimGridText";

        private string simGridText = null;

        /// <summary>
        /// Sets and gets the SimGridText property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SimGridText
        {
            get
            {
                // Built on first read and cached. Example: for Simulator.FSX the format gives "FSX
                // " and Trim leaves "FSX"; for a Prepar3D profile it gives "Prepar3D v2". Later
                // changes to Sim don't refresh it until the setter assigns null.
                if (simGridText == null)
                {
                    simGridText = string.Format("{0} {1}", sim.ToString(), (isPrepar3dProfile ? "v2" : string.Empty)).Trim();
                }
                return simGridText;
            }
            set
            {
                if (simGridText == value)
                {
                    return;
                }

                RaisePropertyChanging(SimGridTextPropertyName);
                simGridText = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(SimGridTextPropertyName);
            }
        }
        #endregion

        #region IsPrepar3dProfile Property
        /// <summary>
        /// The <see cref="IsPrepar3dProfile" /> property's name.
        /// </summary>
        public const string IsPrepar3dProfilePropertyName = "IsPrepar3dProfile";

        /// <summary>
        /// Set by the Sim setter, UpdateSimSettings and the default methods; not saved by Save.
        /// </summary>
        private bool isPrepar3dProfile = false;

        /// <summary>
        /// Sets and gets the IsPrepar3dProfile property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool IsPrepar3dProfile
        {
            get
            {
                return isPrepar3dProfile;
            }
            set
            {
                if (isPrepar3dProfile == value)
                {
                    return;
                }

                RaisePropertyChanging(IsPrepar3dProfilePropertyName);
                isPrepar3dProfile = value;

                // Notify observers that the property has changed
                RaisePropertyChanged(IsPrepar3dProfilePropertyName);
            }
        }
        #endregion IsPrepar3dProfile

        #region SimCfgFile Property
        /// <summary>
        /// The <see cref="SimCfgFile" /> property's name.
        /// </summary>
        public const string SimCfgFilePropertyName = "SimCfgFile";

        /// <summary>
        /// The profile's own copy of the simulator configuration file. SetDefaultFlight,
        /// GetAircraftList and CanProcessAircraft read it, Apply and ChangeDefaultFlight write into
        /// it, and CopyFiles copies it over the active configuration file.
        /// </summary>
        private string simCfgFile = string.Empty;

        /// <summary>
        /// Sets and gets the SimCfgFile property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string SimCfgFile
        {
            get
            {
                return simCfgFile;
            }
            set
            {
                if (simCfgFile == value)
                {
                    return;
                }

                RaisePropertyChanging(SimCfgFilePropertyName);
                simCfgFile = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(SimCfgFilePropertyName);
            }
        }
        #endregion

        #region SimCfgPath Property
        /// <summary>
        /// Gets simulator configuration file path
        /// </summary>
        public string SimCfgPath
        {
            // Folder that holds the active configuration file, dll.xml, exe.xml and Cameras.cfg.
            get { return simSettings.SimCfgPath; }
        }
        #endregion

        #region SimPath Property
        /// <summary>
        /// Gets simulator path
        /// </summary>
        public string SimPath
        {
            get { return simSettings.SimPath; }
        }
        #endregion

        #region SimVersionYear Property
        /// <summary>
        /// Set by UpdateSimSettings and the default methods and never saved, so after Load it stays
        /// 0 until UpdateSimSettings runs.
        /// </summary>
        private int simYear;

        /// <summary>
        /// Gets/sets simulator version year
        /// </summary>
        public int SimYear
        {
            get
            {
                return simYear;
            }
            set
            {
                simYear = value;
            }
        }
        #endregion

        #region StartupProgram Property
        /// <summary>
        /// The <see cref="StartupProgram" /> property's name.
        /// </summary>
        public const string StartupProgramPropertyName = "StartupProgram";

        /// <summary>
        /// Validate requires this to end in .exe or .bat, to exist when reachable, and to be remote
        /// exactly when the profile is remote.
        /// </summary>
        private string startupProgram = string.Empty;

        /// <summary>
        /// Sets and gets the StartupProgram property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public string StartupProgram
        {
            get
            {
                return startupProgram;
            }
            set
            {
                if (startupProgram == value)
                {
                    return;
                }

                RaisePropertyChanging(StartupProgramPropertyName);
                startupProgram = value.ToUnc();
                IsDirty = true;
                Validate();

                // Notify observers that the property has changed
                RaisePropertyChanged(StartupProgramPropertyName);
            }
        }
        #endregion

        #region StartupProgramAcceptsFlt Property
        /// <summary>
        /// The <see cref="StartupProgramAcceptsFlt" /> property's name.
        /// </summary>
        public const string StartupProgramAcceptsFltPropertyName = "StartupProgramAcceptsFlt";

        /// <summary>
        /// Defaults to true and is kept through Save and Load.
        /// </summary>
        private bool startupProgramAcceptsFlt = true;

        /// <summary>
        /// Sets and gets the StartupProgramAcceptsFlt property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public bool StartupProgramAcceptsFlt
        {
            get
            {
                return startupProgramAcceptsFlt;
            }
            set
            {
                if (startupProgramAcceptsFlt == value)
                {
                    return;
                }

                RaisePropertyChanging(StartupProgramAcceptsFltPropertyName);
                startupProgramAcceptsFlt = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(StartupProgramAcceptsFltPropertyName);
            }
        }
        #endregion

        #region Server Property
        /// <summary>
        /// Server specification in UNC (Universal Naming Convention) format, e.g. \\server
        /// </summary>
        public string Server
        {
            // Read straight from the shared settings, like IsRemote.
            get { return simSettings.Server; }
        }
        #endregion

        #region Start method
        /// <summary>
        /// Starts the startup program as a remote or local process
        /// </summary>
        /// <param name="arguments">Optional arguments to pass with startup program</param>
        public void Start(string arguments)
        {
            // Any exception, from message sending or from Process.Start, is logged and reported to
            // the user through a NotifyMessage rather than rethrown.
            try
            {
                if (IsRemote)
                {
                    logger.Trace("Starting remote startup program {0}{1}", startupProgram, (!string.IsNullOrWhiteSpace(arguments) ? string.Format(" with arguments {0}",arguments) : string.Empty));

                    // A remote start is only a command string sent through the messenger. Example:
                    // program \\server\sim\sim.exe with arguments -x gives
                    // "run,\\server\sim\sim.exe,-x"; with null arguments the text simply ends in a
                    // comma.
                    Messenger.Default.Send(new SendStringToServerMessage(this, string.Format("run,{0},{1}", startupProgram.ToUnc(), arguments)));
                }
                else
                {
                    logger.Trace("Starting local startup program {0}{1}", startupProgram, (!string.IsNullOrWhiteSpace(arguments) ? string.Format(" with arguments {0}", arguments) : string.Empty));

                    ProcessStartInfo startInfo = new ProcessStartInfo(startupProgram, arguments);
                    // The working directory is the program's own folder, so paths relative to the
                    // program resolve next to it.
                    startInfo.WorkingDirectory = Path.GetDirectoryName(startupProgram);
                    startInfo.UseShellExecute = false;
                    Process.Start(startInfo);
                }
            }
            catch (Exception ex)
            {
                logger.Trace(string.Format("Unable to start {0}", startupProgram), ex);
                Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", string.Format("Unable to start {0}", startupProgram), 5));
            }
        }
        #endregion

        #region SimSceneryCfgPath Property
        /// <summary>
        /// Gets simulator scenery.cfg file path
        /// </summary>
        public string SimSceneryCfgPath
        {
            get { return simSettings.SimSceneryCfgPath; }
        }
        #endregion

        #region ResetTextureMaxLoad Property
        /// <summary>
        /// The <see cref="ResetTextureMaxLoad" /> property's name.
        /// </summary>
        public const string ResetTextureMaxLoadPropertyName = "ResetTextureMaxLoad";

        /// <summary>
        /// DoNotReset makes Apply skip this value; any other choice is written as its description
        /// text to GRAPHICS/TEXTURE_MAX_LOAD.
        /// </summary>
        private ResetTextureMaxLoadValues resetTextureMaxLoad;

        public ResetTextureMaxLoadValues ResetTextureMaxLoad
        {
            get
            {
                return resetTextureMaxLoad;
            }
            set
            {
                if (resetTextureMaxLoad == value)
                {
                    return;
                }

                RaisePropertyChanging(ResetTextureMaxLoadPropertyName);
                resetTextureMaxLoad = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(ResetTextureMaxLoadPropertyName);
            }
        }
        #endregion

        #region ResetLodRadius Property
        /// <summary>
        /// The <see cref="ResetLodRadius" /> property's name.
        /// </summary>
        public const string ResetLodRadiusPropertyName = "ResetLodRadius";

        /// <summary>
        /// Starts at 0. Apply writes it to TERRAIN/LOD_RADIUS only when it is greater than 0, so 0
        /// or a negative value means leave unchanged.
        /// </summary>
        private double resetLodRadius;

        public double ResetLodRadius
        {
            get
            {
                return resetLodRadius;
            }
            set
            {
                if (resetLodRadius == value)
                {
                    return;
                }

                RaisePropertyChanging(ResetLodRadiusPropertyName);
                resetLodRadius = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(ResetLodRadiusPropertyName);
            }
        }
        #endregion

        #region ResetWindowedMode Property
        /// <summary>
        /// The <see cref="ResetWindowedMode" /> property's name.
        /// </summary>
        public const string ResetWindowedModePropertyName = "ResetWindowedMode";

        /// <summary>
        /// Apply writes any value that compares below DoNotReset, as its integer value, to
        /// Main/Maximized; DoNotReset and anything above it are skipped.
        /// </summary>
        private SimWindowModes resetWindowedMode = SimWindowModes.DoNotReset;

        public SimWindowModes ResetWindowedMode
        {
            get
            {
                return resetWindowedMode;
            }
            set
            {
                if (resetWindowedMode == value)
                {
                    return;
                }

                RaisePropertyChanging(ResetWindowedModePropertyName);
                resetWindowedMode = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(ResetWindowedModePropertyName);
            }
        }
        #endregion

        #region JoystickMode Property
        /// <summary>
        /// The <see cref="JoystickMode" /> property's name.
        /// </summary>
        public const string JoystickModePropertyName = "JoystickMode";

        /// <summary>
        /// DoNotChange makes Apply skip it; Disabled writes 0 and any other value writes 1 to
        /// CONTROLS/JOYSTICKS.
        /// </summary>
        private JoystickModes joystickMode;

        public JoystickModes JoystickMode
        {
            get
            {
                return joystickMode;
            }
            set
            {
                if (joystickMode == value)
                {
                    return;
                }

                RaisePropertyChanging(JoystickModePropertyName);
                joystickMode = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(JoystickModePropertyName);
            }
        }
        #endregion

        #region TargetFrameRate Property
        /// <summary>
        /// The <see cref="TargetFrameRate" /> property's name.
        /// </summary>
        public const string TargetFrameRatePropertyName = "TargetFrameRate";

        /// <summary>
        /// -1 means leave the frame rate unchanged. Apply writes any value of 0 or more, rounded to
        /// a whole number: 29.6 is written as "30".
        /// </summary>
        private double targetFrameRate = -1;

        public double TargetFrameRate
        {
            get
            {
                return targetFrameRate;
            }
            set
            {
                if (targetFrameRate == value)
                {
                    return;
                }

                RaisePropertyChanging(TargetFrameRatePropertyName);
                targetFrameRate = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(TargetFrameRatePropertyName);
            }
        }
        #endregion

        #region LastUsedFlight Property
        /// <summary>
        /// Only carried through Save and Load; Save writes null as an empty element.
        /// </summary>
        private string lastUsedFlight = string.Empty;

        /// <summary>
        /// Get/set last used flight
        /// </summary>
        public string LastUsedFlight
        {
            get
            {
                return lastUsedFlight;
            }
            set
            {
                lastUsedFlight = value;
            }
        }
        #endregion

        #region LastUsedFlightPlan Property
        private string lastUsedFlightPlan = string.Empty;

        /// <summary>
        /// Get/set last used flight plan
        /// </summary>
        public string LastUsedFlightPlan
        {
            get
            {
                return lastUsedFlightPlan;
            }
            set
            {
                lastUsedFlightPlan = value;
            }
        }
        #endregion LastUsedFlightPlan Property

        #region CheckForNewAircraft Property
        /// <summary>
        /// The <see cref="CheckForNewAircraft" /> property's name.
        /// </summary>
        public const string CheckForNewAircraftPropertyName = "CheckForNewAircraft";

        /// <summary>
        /// Defaults to false for a loaded profile, while both default methods set it to true.
        /// </summary>
        private bool checkForNewAircraft = false;

        /// <summary>
        /// Sets and gets the CheckForNewAircraft property.
        /// </summary>
        public bool CheckForNewAircraft
        {
            get
            {
                return checkForNewAircraft;
            }
            set
            {
                if (checkForNewAircraft == value)
                {
                    return;
                }

                RaisePropertyChanging(CheckForNewAircraftPropertyName);
                checkForNewAircraft = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(CheckForNewAircraftPropertyName);
            }
        }
        #endregion

        #region AutoAddEzDokCamera Property
        /// <summary>
        /// The <see cref="AutoAddEzDokCamera" /> property's name.
        /// </summary>
        public const string AutoAddEzDokCameraPropertyName = "AutoAddEzDokCamera";

        /// <summary>
        /// Marks the profile dirty when changed and is kept through Save and Load.
        /// </summary>
        private bool autoAddEzDokCamera = false;

        /// <summary>
        /// Sets and gets the AutoAddEzDokCamera property.
        /// </summary>
        public bool AutoAddEzDokCamera
        {
            get
            {
                return autoAddEzDokCamera;
            }
            set
            {
                if (autoAddEzDokCamera == value)
                {
                    return;
                }

                RaisePropertyChanging(AutoAddEzDokCameraPropertyName);
                autoAddEzDokCamera = value;
                IsDirty = true;

                // Notify observers that the property has changed
                RaisePropertyChanged(AutoAddEzDokCameraPropertyName);
            }
        }
        #endregion

        //------------------------------------------------------
        //
        //  Public Methods
        //
        //------------------------------------------------------
        #region void Load()
        private void Load(XmlReader rdr)
        {
            // Walks the reader to its end, matching each element by name. Fields are written
            // directly, so no setter runs: no change events, no dirty flag and no validation.
            while (!rdr.EOF)
            {
                if (rdr.NodeType == XmlNodeType.Element)
                {
                    // ReadElementString consumes the whole element and moves on, so the matched
                    // cases need no extra Read. Any other element, including the enclosing Profile
                    // element, falls to default, which steps one node forward so its children are
                    // still examined.
                    switch (rdr.Name)
                    {
                        case NamePropertyName:
                            name = rdr.ReadElementString();
                            break;
                        case SimPropertyName:
                            // Text that does not parse as a Simulator value falls back to
                            // Simulator.FSX.
                            sim = rdr.ReadElementString().ToEnum<Simulator>(Simulator.FSX);
                            break;
                        // Some element names are written as literals rather than constants and
                        // must stay identical to the ones Save writes.
                        case "IsCurrent":
                            isCurrent = rdr.ReadElementString().ToBool();
                            break;
                        case StartupProgramPropertyName:
                            startupProgram = rdr.ReadElementString().ToUnc();
                            break;
                        case StartupProgramAcceptsFltPropertyName:
                            startupProgramAcceptsFlt = rdr.ReadElementString().ToBool();
                            break;
                        case SimCfgFilePropertyName:
                            simCfgFile = rdr.ReadElementString().ToUnc();
                            break;
                        case SceneryCfgFilePropertyName:
                            sceneryCfgFile = rdr.ReadElementString().ToUnc();
                            break;
                        // Both names fill the same field, so files that use the older element name
                        // still load.
                        case "DocumentsPath":        // Element name used by older versions
                        case FlightsPathPropertyName:
                            flightsPath = rdr.ReadElementString().ToUnc();
                            break;
                        case FlightPlansPathPropertyName:
                            flightPlansPath = rdr.ReadElementString().ToUnc();
                            break;
                        case DllXmlPropertyName:
                            dllXml = rdr.ReadElementString().ToUnc();
                            break;
                        case ExeXmlPropertyName:
                            exeXml = rdr.ReadElementString().ToUnc();
                            break;
                        case GraphicsSettingsPropertyName:
                        // The misspelled name is accepted as well, so files written with it still
                        // fill graphicsSettings.
                        case "GrahpicsSettings":     // Misspelled element name used by older versions
                            graphicsSettings = rdr.ReadElementString().ToUnc();
                            break;
                        case FtxRegionPropertyName:
                            // Only the kind is kept here; text that doesn't parse becomes
                            // FtxRegionValues.None.
                            ftxRegionValue = rdr.ReadElementString().ToEnum<FtxRegionValues>(FtxRegionValues.None);
                            break;
                        case FtxAutoDayNightPropertyName:
                            ftxAutoDayNight = rdr.ReadElementString().ToBool();
                            break;
                        case DayTimePropertyName:
                            // Unparsed text becomes DoNotChange, though UpdateOtherSettings later
                            // replaces this value anyway.
                            dayTime = rdr.ReadElementString().ToEnum<FtxDayNightValues>(FtxDayNightValues.DoNotChange);
                            break;
                        case HybridModePropertyName:
                            hybridMode = rdr.ReadElementString().ToBool();
                            break;
                        case UseOrbxTreesPropertyName:
                            useOrbxTrees = rdr.ReadElementString().ToBool();
                            break;
                        case UseVectorRoadLightsPropertyName:
                            useVectorRoadLights = rdr.ReadElementString().ToBool();
                            break;
                        case "LastUsedFlight":
                            lastUsedFlight = rdr.ReadElementString();
                            break;
                        case "LastUsedFlightPlan":
                            lastUsedFlightPlan = rdr.ReadElementString();
                            break;
                        case CheckForNewAircraftPropertyName:
                            checkForNewAircraft = rdr.ReadElementString().ToBool();
                            break;
                        case ResetTextureMaxLoadPropertyName:
                            resetTextureMaxLoad = rdr.ReadElementString().ToEnum<ResetTextureMaxLoadValues>(ResetTextureMaxLoadValues.DoNotReset);
                            break;
                        case ResetLodRadiusPropertyName:
                            resetLodRadius = rdr.ReadElementString().ToDouble();
                            break;
                        case ResetWindowedModePropertyName:
                            resetWindowedMode = rdr.ReadElementString().ToEnum<SimWindowModes>(SimWindowModes.DoNotReset);
                            break;
                        case TargetFrameRatePropertyName:
                            targetFrameRate = rdr.ReadElementString().ToDouble();
                            break;
                        case IfrOnlyFixPropertyName:
                            ifrOnlyFix = rdr.ReadElementString().ToBool();
                            break;
                        case AutoAddEzDokCameraPropertyName:
                            autoAddEzDokCamera = rdr.ReadElementString().ToBool();
                            break;
                        // The element is named "Joysticks" rather than after
                        // JoystickModePropertyName; Save uses the same literal.
                        case "Joysticks":
                            joystickMode = rdr.ReadElementString().ToEnum<JoystickModes>(JoystickModes.DoNotChange);
                            break;
                        default:
                            rdr.Read();
                            break;
                    }
                }
                else
                {
                    rdr.Read();
                }
            }
            // Closes the reader passed in, so the caller cannot keep reading from it afterwards.
            rdr.Close();
        }
        #endregion void Load()

        #region void Save()
        /// <summary>
        /// Writes one Profile element. The order of children doesn't matter to Load, which matches
        /// them by name.
        /// </summary>
        public void Save(XmlWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }

            // IsDirty is cleared before anything is written, so it is already false even if the
            // writer throws afterwards.
            IsDirty = false;
            writer.WriteStartElement("Profile");

            writer.WriteElementString(NamePropertyName, Name);
            writer.WriteElementString(SimPropertyName, sim.ToString());
            writer.WriteElementString("IsCurrent", isCurrent.ToString());
            writer.WriteElementString(StartupProgramPropertyName, startupProgram);
            writer.WriteElementString(StartupProgramAcceptsFltPropertyName, startupProgramAcceptsFlt.ToString());
            writer.WriteElementString(SimCfgFilePropertyName, simCfgFile);
            writer.WriteElementString(SceneryCfgFilePropertyName, sceneryCfgFile);
            writer.WriteElementString(FlightsPathPropertyName, flightsPath);
            writer.WriteElementString(FlightPlansPathPropertyName, flightPlansPath);
            writer.WriteElementString(DllXmlPropertyName, dllXml);
            writer.WriteElementString(ExeXmlPropertyName, exeXml);
            writer.WriteElementString(GraphicsSettingsPropertyName, graphicsSettings);

            // With no region the element is left out, and Load then keeps ftxRegionValue at its
            // DoNotChange default.
            if (ftxRegion != null)
            {
                writer.WriteElementString(FtxRegionPropertyName, ftxRegion.Region.ToString());
            }

            writer.WriteElementString(HybridModePropertyName, hybridMode.ToString());
            writer.WriteElementString(UseOrbxTreesPropertyName, useOrbxTrees.ToString());
            writer.WriteElementString(UseVectorRoadLightsPropertyName, useVectorRoadLights.ToString());
            writer.WriteElementString(DayTimePropertyName, dayTime.ToString());

            // Null last-used values are written as empty elements.
            writer.WriteElementString("LastUsedFlight", (this.lastUsedFlight == null ? string.Empty : this.lastUsedFlight));
            writer.WriteElementString("LastUsedFlightPlan", (this.lastUsedFlightPlan == null ? string.Empty : this.lastUsedFlightPlan));
            writer.WriteElementString(CheckForNewAircraftPropertyName, this.checkForNewAircraft.ToString());
            writer.WriteElementString(ResetTextureMaxLoadPropertyName, this.resetTextureMaxLoad.ToString());
            writer.WriteElementString(ResetLodRadiusPropertyName, this.resetLodRadius.ToString());
            writer.WriteElementString(ResetWindowedModePropertyName, resetWindowedMode.ToDescription());
            writer.WriteElementString(TargetFrameRatePropertyName, this.targetFrameRate.ToString());
            writer.WriteElementString(IfrOnlyFixPropertyName, ifrOnlyFix.ToString());
            writer.WriteElementString(AutoAddEzDokCameraPropertyName, autoAddEzDokCamera.ToString());
            writer.WriteElementString("Joysticks", joystickMode.ToString());

            writer.WriteEndElement();
        }
        #endregion void Save()

        #region SetDefaultFlight method
        /// <summary>
        /// Sets default flight
        /// </summary>
        public void SetDefaultFlight()
        {
            // Reads USERINTERFACE/SITUATION from the profile's configuration file and turns it
            // into a full, lower-cased path, falling back to the settings' original default flight
            // when the entry is unusable. It also picks the default aircraft title for the
            // simulator.
            logger.Trace(string.Format("Setting default {0} flight", (sim == Simulator.FSX ? "FSX" : "Prepar3D")));

            defaultFlight = SimIniData.IniRead<string>(simCfgFile, "USERINTERFACE", "SITUATION", commentDelimiter);
            // Example: an empty or one-character value falls back. "flights\a.flt" has no colon as
            // its second character, so it is joined to SimPath; "C:\f\a.flt" is kept as it is,
            // except on a remote profile, where it falls back.
            if (string.IsNullOrWhiteSpace(defaultFlight) || defaultFlight.Length < 2)
            {
                defaultFlight = simSettings.OriginalDefaultFlight;
            }
            else if (defaultFlight.Substring(1, 1) != ":")
            {
                defaultFlight = Path.Combine(SimPath, defaultFlight);
            }
            else if (IsRemote)
            {
                defaultFlight = simSettings.OriginalDefaultFlight;
            }
            // File.Exists also returns false for null or empty text, so any path that cannot be
            // found locally ends up as the original default flight.
            if (!File.Exists(defaultFlight))
            {
                defaultFlight = simSettings.OriginalDefaultFlight;
            }

            // A null original default flight is turned into an empty string, so defaultFlight is
            // never null after this method.
            if (defaultFlight != null)
            {
                defaultFlight = defaultFlight.ToLower();
            }
            else
            {
                defaultFlight = string.Empty;
            }

            logger.Trace(string.Format("Current  default flight: {0}", defaultFlight));
            // The title is chosen only by Sim: one fixed value for Simulator.FSX and another for
            // every other simulator.
            defaultAircraft = (sim == Simulator.FSX ? "Aircreation582SL red" : "Mooney Bravo With G1000");
        }
        #endregion SetDefaultFlight method

        #region ChangeDefaultFlight method
        /// <summary>
        /// Change the default (first) flight for this profile on start-up
        /// </summary>
        /// <param name="fileName">Name of the new default flight file</param>
        public void ChangeDefaultFlight(string fileName)
        {
            // Writes the new entry straight into the profile's configuration file. The field keeps
            // the file name as given, without lower-casing or any existence check.
            SimIniData.IniWrite<string>(simCfgFile, "USERINTERFACE", "SITUATION", fileName, commentDelimiter);
            defaultFlight = fileName;
        }
        #endregion ChangeDefaultFlight method

        #region OriginalDefaultFlight Property
        private string originalDefaultFlight;

        /// <summary>
        /// Gets/sets underlying field of OriginalDefaultFlight property
        /// </summary>
        public string OriginalDefaultFlight
        {
            get
            {
                return originalDefaultFlight;
            }
            set
            {
                originalDefaultFlight = value;
            }
        }
        #endregion

        #region DefaultAircraft Property
        private string defaultAircraft;

        /// <summary>
        /// Gets/sets underlying field of DefaultAircraft property
        /// </summary>
        public string DefaultAircraft
        {
            get
            {
                return defaultAircraft;
            }
            set
            {
                defaultAircraft = value;
            }
        }
        #endregion

        #region NetworkModus Property
        /// <summary>
        /// Provides access to the underlying field of the NetworkModus Property
        /// </summary>
        public SimConnectNetworkModi NetworkModus
        {
            get { return simSettings.NetworkModus; }
        }
        #endregion NetworkModus Property

        #region ServerIpAddress Property
        /// <summary>
        /// Provides access to the underlying field of the ServerIpAddress Property
        /// </summary>
        public string ServerIpAddress
        {
            get { return simSettings.ServerIpAddress; }
        }
        #endregion ServerIpAddress Property

        #region ServerPort Property
        /// <summary>
        /// Provides access to the underlying field of the ServerPort Property
        /// </summary>
        public int ServerPort
        {
            get { return simSettings.ServerPort; }
        }
        #endregion ServerPort Property

        #region SlxServerPort Property
        /// <summary>
        /// Provides access to the underlying field of the SlxServerPort Property
        /// </summary>
        public int SlxServerPort
        {
            get { return simSettings.SlxServerPort; }
        }
        #endregion SlxServerPort Property

        #region PipeName Property
        /// <summary>
        /// Provides access to the underlying field of the PipeName Property
        /// </summary>
        public string PipeName
        {
            get { return simSettings.PipeName; }
        }
        #endregion PipeName Property

        //------------------------------------------------------
        //
        //  Non-Public Properties, Indexers
        //
        //------------------------------------------------------
        #region SetDefaultFsxSettings method
        private void SetDefaultFsxSettings()
        {
            // Fills every field directly for a new FSX profile, so no setter runs: no events, no
            // dirty flag, and only the single Validate call at the end.
            logger.Trace("Setting default FSX settings");

            try
            {
                name = "Default FSX profile";
                sim = Simulator.FSX;
                simYear = 2006;
                simSettings = ProfileService.FsxSettings;
                // Both folders start as the documents path from the shared settings.
                flightsPath = simSettings.DocumentsPath;
                flightPlansPath = simSettings.DocumentsPath;

                if (simSettings.FtxRegions.Any())
                {
                    // With no saved choice, the first listed region is used; ftxRegionValue is
                    // left at DoNotChange.
                    ftxRegion = simSettings.FtxRegions[0];
                }

                dayTime = FtxDayNightValues.DoNotChange;
                canSwitchDayNight = false;
                canSetOrbxTrees = false;
                canSetVectorRoadLights = false;
                // The default files sit under the configuration folder and the scenery folder
                // reported by the shared settings.
                simCfgFile = Path.Combine(SimCfgPath, @"fsx.cfg");
                sceneryCfgFile = Path.Combine(SimSceneryCfgPath, @"scenery.cfg");
                dllXml = Path.Combine(SimCfgPath, @"dll.xml");
                exeXml = Path.Combine(SimCfgPath, @"exe.xml");
                // A missing dll.xml or exe.xml becomes empty, which means not used, so Validate
                // reports no error for it.
                if (!File.Exists(dllXml))
                {
                    dllXml = string.Empty;
                }
                exeXml = Path.Combine(SimCfgPath, @"exe.xml");
                if (!File.Exists(exeXml))
                {
                    exeXml = string.Empty;
                }
                // The default startup program is the simulator executable in SimPath.
                startupProgram = Path.Combine(SimPath, "fsx.exe");
                startupProgramAcceptsFlt = true;
                ifrOnlyFix = false;
                autoAddEzDokCamera = false;
                isPrepar3dProfile = false;
                isPrepar3Dv2 = false;
                isPrepar3Dv1 = false;
                isCurrent = false;
                checkForNewAircraft = true;

                Validate();
            }
            catch (Exception ex)
            {
                // Any exception is only logged, so the profile can be left partly filled.
                logger.Trace("Error setting default FSX settings", ex);
            }
        }
        #endregion SetDefaultFsxSettings method

        #region SetDefaultPrepar3DSettings method
        /// <summary>
        /// Same steps as SetDefaultFsxSettings, but with the Prepar3D settings, configuration file
        /// and executable names, IfrOnlyFix set to true, and SimYear taken from the v2 flag (2013
        /// for v2, otherwise 2009).
        /// </summary>
        private void SetDefaultPrepar3DSettings()
        {
            logger.Trace("Setting default Prepar3D settings");

            try
            {
                name = "Default Prepar3D profile";
                sim = Simulator.Prepar3D;
                simSettings = ProfileService.P3dSettings;

                isPrepar3Dv2 = simSettings.IsPrepar3Dv2;
                isPrepar3Dv1 = !isPrepar3Dv2;
                if (isPrepar3Dv2)
                {
                    simYear = 2013;
                }
                else
                {
                    simYear = 2009;
                }
                flightsPath = simSettings.DocumentsPath;
                flightPlansPath = simSettings.DocumentsPath;

                if (simSettings.FtxRegions.Any())
                {
                    ftxRegion = simSettings.FtxRegions[0];
                }

                dayTime = FtxDayNightValues.DoNotChange;
                canSwitchDayNight = false;
                canSetOrbxTrees = false;
                canSetVectorRoadLights = false;
                simCfgFile = Path.Combine(SimCfgPath, @"Prepar3D.cfg");
                sceneryCfgFile = Path.Combine(SimSceneryCfgPath, @"scenery.cfg");
                dllXml = Path.Combine(SimCfgPath, @"dll.xml");
                exeXml = Path.Combine(SimCfgPath, @"exe.xml");
                if (!File.Exists(dllXml))
                {
                    dllXml = string.Empty;
                }
                if (!File.Exists(exeXml))
                {
                    exeXml = string.Empty;
                }
                startupProgram = Path.Combine(SimPath, "Prepar3D.exe");
                startupProgramAcceptsFlt = true;
                ifrOnlyFix = true;
                autoAddEzDokCamera = false;
                isPrepar3dProfile = true;
                isCurrent = false;
                checkForNewAircraft = true;

                Validate();
            }
            catch (Exception ex)
            {
                logger.Trace("Error setting default Prepar3D settings", ex);
            }
        }
        #endregion SetDefaultPrepar3DSettings method

        #region GetAircraftList
        /// <summary>
        /// Find all aircraft installed for this profile
        /// </summary>
        /// <returns>List of aircraft.cfg files that are in use for this profile</returns>
        public List<string> GetAircraftList()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            List<string> aircraftList = new List<string>();
            // Builds the list from the SimObjectPaths entries in the Main section of the profile's
            // configuration file, returning lower-cased paths of aircraft.cfg files.
            SimIniData simIniData = new SimIniData(simCfgFile, "");
            try
            {
                if (!simIniData.HasErrors)
                {
                    // Every key whose lower-cased name contains "simobjectpaths." counts as one
                    // object folder.
                    foreach (var vKey in simIniData.Sections["Main"])
                    {
                        if (vKey.KeyName.ToLower().Contains("simobjectpaths."))
                        {
                            string path = vKey.Value;
                            // A value without a colon is taken as relative to SimPath; for example
                            // "SimObjects\Airplanes" becomes that folder under SimPath. Absolute
                            // values are skipped on remote profiles.
                            if (!path.Contains(@":"))
                            {
                                path = Path.Combine(SimPath, path);
                            }
                            else if (IsRemote)
                            {
                                continue;
                            }
                            if (Directory.Exists(path))
                            {
                                // Files are scanned in parallel, and the lock is required because
                                // List is not safe for concurrent Add calls.
                                Parallel.ForEach(
                                    Directory.EnumerateFiles(path, "aircraft.cfg", SearchOption.AllDirectories),
                                    aircraftFile =>
                                    {
                                        // Keeps only aircraft.cfg files exactly one folder below
                                        // the object path: "<path>\A\aircraft.cfg" is added,
                                        // "<path>\A\B\aircraft.cfg" is not. The comparison is
                                        // plain string equality with the value built above.
                                        if (Path.GetDirectoryName(Path.GetDirectoryName(aircraftFile)) == path)
                                        {
                                            lock (aircraftList)
                                            {
                                                aircraftList.Add(aircraftFile.ToLower());
                                            }
                                        }
                                    }
                                    );
                            }
                            else
                            {
                                logger.Warn("Directory not found: {0}", path);
                            }
                        }
                    }
                }
                else
                {
                    logger.Trace("Unable to read file: {0}", simCfgFile);
                }
            }
            catch (Exception ex)
            {
                // An exception stops the scan, but the aircraft found so far are still returned.
                logger.Trace("Error creating aircraft list", ex);
            }

            // An empty result is logged as an error and still returned as an empty list.
            if (!aircraftList.Any())
            {
                logger.Error("No aircraft found");
            }

            return aircraftList;
        }
        #endregion GetAircraftList

        #region CanProcessAircraft method
        /// <summary>
        /// Checks if the aircraft path is local or remote
        /// </summary>
        /// <returns>True for local paths or false for remote paths</returns>
        public bool CanProcessAircraft()
        {
            // Local profiles can always process aircraft. Remote ones can only if every non-blank
            // SimObjectPaths value is relative, meaning it has no colon.
            if (!IsRemote) return true;

            SimIniData simIniData = new SimIniData(simCfgFile, "");
            try
            {
                if (!simIniData.HasErrors)
                {
                    foreach (var vKey in simIniData.Sections["Main"])
                    {
                        if (vKey.KeyName.ToLower().Contains("simobjectpaths."))
                        {
                            string path = vKey.Value;
                            // Example: a remote profile whose configuration file lists
                            // "D:\Aircraft" returns false, while one listing only
                            // "SimObjects\Airplanes" returns true.
                            if (!string.IsNullOrWhiteSpace(path) && path.Contains(@":")) return false;
                        }
                    }
                }
                else
                {
                    // An unreadable configuration file, or any exception below, also yields false.
                    return false;
                }
            }
            catch (Exception)
            {
                logger.Trace("Error determining if aircraft can be processed");
                return false;
            }

            return true;
        }
        #endregion CanProcessAircraft method

        #region ToString method
        public override string ToString()
        {
            // Returns the name, which is empty for a new profile and null if a caller assigned
            // null.
            return name;
        }
        #endregion

        #region CopyFiles
        /// <summary>
        /// Copies the profile's files over the simulator's active ones in a fixed order:
        /// configuration file, scenery.cfg, then dll.xml and exe.xml when set. Each copy goes
        /// through CopyFile, which skips identical files and keeps a one-time backup of the first
        /// file it replaces.
        /// </summary>
        public void CopyFiles()
        {
            logger.Trace("Copying profile files");
            Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Copying profile files ...", 5));

            // Copy fsx.cfg or Prepar3D.cfg
            string destination = Path.Combine(SimCfgPath, (Sim == Simulator.FSX ? "fsx.CFG" : "Prepar3D.CFG"));
            // The file name's case makes no difference on Windows, so this replaces the active
            // configuration file.
            CopyFile(simCfgFile, destination, true);

            // Copy scenery.cfg
            CopyFile(sceneryCfgFile, Path.Combine(SimSceneryCfgPath, "scenery.cfg"), true);

            // Copy dll.xml
            if (!string.IsNullOrWhiteSpace(dllXml))
            {
                CopyFile(dllXml, Path.Combine(SimCfgPath, "dll.xml"), true);
            }

            // Copy exe.xml
            if (!string.IsNullOrWhiteSpace(exeXml))
            {
                CopyFile(exeXml, Path.Combine(SimCfgPath, "exe.xml"), true);
            }

            // Copy graphics settings
            if (!string.IsNullOrWhiteSpace(graphicsSettings))
            {
                // The graphics step runs last. It needs a file containing a section named exactly
                // GRAPHICS (the comparison is case-sensitive); otherwise the user is notified and
                // nothing is written.
                SimIniData simIniData = new SimIniData(simCfgFile, "");
                SimIniData simIniDataGraphicsSettings = new SimIniData(graphicsSettings, "");

                if (!simIniDataGraphicsSettings.Sections.Any(x => x.SectionName == "GRAPHICS"))
                {
                    logger.Trace("{0} is not a valid settings file", graphicsSettings);
                    Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", string.Format("{0} is not a valid settings file", graphicsSettings), 5));
                    return;
                }

                foreach (var vSection in simIniDataGraphicsSettings.Sections)
                {
                    foreach (var vKey in vSection.Keys)
                    {
                        // Every key of every section in the graphics file, not just GRAPHICS, is
                        // written into the profile's configuration file, with no comment marker.
                        SimIniData.IniWrite<string>(simCfgFile, vSection.SectionName, vKey.KeyName, vKey.Value, "");
                    }
                }
            }
        }
        #endregion CopyFiles

        #region CopyFile
        /// <summary>
        /// Copies path1 over path2. It returns without doing anything if either path is blank, if
        /// the source does not exist, or if both files already have the same lines.
        /// </summary>
        private void CopyFile(string path1, string path2, bool backup)
        {
            // Valid paths?
            if (string.IsNullOrWhiteSpace(path1) || string.IsNullOrWhiteSpace(path2))
            {
                return;
            }

            // Source exists?
            if (!File.Exists(path1))
            {
                return;
            }

            // Are source and destination files equal?
            if (FilesAreEqual(path1, path2))
            {
                return;
            }

            try
            {
                if (File.Exists(path2) & backup)
                {
                    // Example: replacing C:\Sim\dll.xml first copies it to
                    // C:\Sim\dll.xml.SimLauncherX_Backup.xml. That backup is only written when it
                    // does not exist yet, so it keeps the very first file that was replaced.
                    string odfPath = string.Format(@"{0}.SimLauncherX_Backup{1}", path2, Path.GetExtension(path2));
                    if (!File.Exists(odfPath))
                    {
                        File.Copy(path2, odfPath);
                    }
                }
                // Overwrites the destination.
                File.Copy(path1, path2, true);
            }
            catch
            {
                // Failures are logged. For a remote profile, a filecopy command with both paths
                // and a 1 or 0 backup flag is then sent through the messenger, and for a local
                // profile the failure is only logged.
                logger.Trace("Unable to copy file {0} to {1}", path1, path2);

                if (IsRemote)
                {
                    logger.Trace("Now trying to copy file via client-server connection");
                    // Ask client-server to copy file
                    Messenger.Default.Send(new SendStringToServerMessage(this, string.Format("filecopy,{0},{1},{2}", path1, path2, (backup ? "1" : "0"))));
                }
            }
        }
        #endregion CopyFile

        #region BackupFiles
        /// <summary>
        /// Copies the active configuration file, scenery.cfg, and dll.xml and exe.xml (when the
        /// profile uses them) to .bak files next to them. The backup flag is off here, and each
        /// .bak is overwritten on every call unless it already has the same content.
        /// </summary>
        public void BackupFiles()
        {
            logger.Trace("Making backups of profile files");
            Messenger.Default.Send(new NotifyMessage(this, "SimLauncherX", "Making backups of profile files ...", 3));

            // Backup fsx.cfg or Prepar3D.cfg
            CopyFile(Path.Combine(SimCfgPath, (sim == Simulator.FSX ? "fsx.cfg" : "Prepar3D.cfg")), Path.Combine(SimCfgPath, (sim == Simulator.FSX ? "fsx.cfg.bak" : "Prepar3D.cfg.bak")), false);

            // Backup scenery.cfg
            CopyFile(Path.Combine(SimSceneryCfgPath, "scenery.cfg"), Path.Combine(SimSceneryCfgPath, "scenery.cfg.bak"), false);

            // Backup dll.xml
            if (!string.IsNullOrWhiteSpace(dllXml))
            {
                CopyFile(Path.Combine(SimCfgPath, "dll.xml"), Path.Combine(SimCfgPath, "dll.xml.bak"), false);
            }

            // Backup exe.xml
            if (!string.IsNullOrWhiteSpace(exeXml))
            {
                CopyFile(Path.Combine(SimCfgPath, "exe.xml"), Path.Combine(SimCfgPath, "exe.xml.bak"), false);
            }
        }
        #endregion BackupFiles

        #region FilesAreEqual
        private bool FilesAreEqual(string path1, string path2)
        {
            // Compares line by line, so files that differ only in line endings count as equal. If
            // either file is missing, the result is false.
            return (File.Exists(path1) && File.Exists(path2) && File.ReadLines(path1).SequenceEqual(File.ReadLines(path2)));
        }
        #endregion FilesAreEqual

        #region Apply method
        /// <summary>
        /// Applies the profile to the simulator: first the region change, then the reset values
        /// written into the profile's configuration file, and last CopyFiles. That order matters
        /// because the configuration file is only copied over the active one at the end, carrying
        /// the edits with it.
        /// </summary>
        public void Apply()
        {
            // Region settings
            if (FtxRegions.Any())
            {
                // Looks up the listed region with the same kind as the chosen one, so the
                // comparison below works with the shared settings' own object.
                FtxRegion currentFtxRegion = FtxRegions.FirstOrDefault(x => x.Region == this.FtxRegion.Region);

                // Nothing is applied when no match is found, when the choice is DoNotChange, or
                // when the region is already current in the shared settings (compared by
                // reference).
                if ((currentFtxRegion != null) && (currentFtxRegion.Region != FtxRegionValues.DoNotChange) && (currentFtxRegion != simSettings.CurrentFtxRegion))
                {
                    simSettings.CurrentFtxRegion = currentFtxRegion;

                    // Only the Global region needs the hybrid, road lights and trees options
                    // written by this code, into the region configuration file under SimPath.
                    if (currentFtxRegion.Region == FtxRegionValues.Global)
                    {
                        // We have to change settings ourselves in the LastAppliedConfig.ftx file
                        string odfLastAppliedConfigFile = Path.Combine(Path.Combine(SimPath, @"ORBX\Scripts\FTXCentral\Regions"), "LastAppliedConfig.ftx");
                        if (File.Exists(odfLastAppliedConfigFile))
                        {
                            try
                            {
                                XDocument odfDocument = XDocument.Load(odfLastAppliedConfigFile);
                                // Single throws if an element is missing or appears more than
                                // once. The catch then logs and shows an alert, and the file is
                                // left unsaved.
                                odfDocument.Descendants("FTXGHybrid").Single().Value = HybridMode.ToString().ToLower();
                                odfDocument.Descendants("VectorRoads").Single().Value = UseVectorRoadLights.ToString().ToLower();
                                odfDocument.Descendants("FTX_Trees").Single().Value = UseOrbxTrees.ToString().ToLower();
                                odfDocument.Save(odfLastAppliedConfigFile);
                            }
                            catch
                            {
                                logger.Trace("Unable to set 'Hybrid Mode' setting to {0}", HybridMode.ToString().ToLower());
                                AlertDialog.Alert(string.Format("Unable to set 'Hybrid Mode' setting to {0}", HybridMode.ToString().ToLower()));
                            }
                        }
                        else
                        {
                            logger.Trace("Unable to set 'Hybrid Mode' setting to {0}: cannot find {1}", HybridMode.ToString().ToLower(), odfLastAppliedConfigFile);
                            AlertDialog.Alert(string.Format("Unable to set 'Hybrid Mode' to {0}: cannot find {1}", HybridMode.ToString().ToLower(), odfLastAppliedConfigFile));
                        }
                    }
                }
            }

            // Prepar3D IFROnly
            if (Sim == Simulator.Prepar3D && !IsPrepar3Dv2 && IfrOnlyFix)
            {
                SimIniData.IniWrite(SimCfgFile, "TrafficManager", "IFROnly", "0", commentDelimiter);
            }

            // TEXTURE_MAX_LOAD
            if (ResetTextureMaxLoad != ResetTextureMaxLoadValues.DoNotReset)
            {
                // Each reset value is written only when it differs from its do-not-change marker:
                // TEXTURE_MAX_LOAD as its description text, LOD_RADIUS when greater than 0.
                SimIniData.IniWrite(SimCfgFile, "GRAPHICS", "TEXTURE_MAX_LOAD", ResetTextureMaxLoad.ToDescription(), commentDelimiter);
            }
            if (ResetLodRadius > 0)
            {
                SimIniData.IniWrite(SimCfgFile, "TERRAIN", "LOD_RADIUS", ResetLodRadius, commentDelimiter);
            }
            if (ResetWindowedMode < SimWindowModes.DoNotReset)
            {
                // The window mode is written as its integer value.
                SimIniData.IniWrite(SimCfgFile, "Main", "Maximized", (int)ResetWindowedMode, commentDelimiter);
            }
            if (TargetFrameRate>=0)
            {
                // Written with no decimals, so 59.5 is written as "60".
                SimIniData.IniWrite(SimCfgFile, "Display", "UPPER_FRAMERATE_LIMIT", TargetFrameRate.ToString("F0"), commentDelimiter);
            }
            if (joystickMode != JoystickModes.DoNotChange)
            {
                // Disabled writes 0 and any other mode writes 1, using an empty comment marker
                // unlike the other writes.
                SimIniData.IniWrite(SimCfgFile, "CONTROLS", "JOYSTICKS", (joystickMode == JoystickModes.Disabled ? "0" : "1"), "");
            }

            // Copy files
            CopyFiles();
        }
        #endregion Apply method

        #region HasErrors Property
        /// <summary>
        /// Gets is this profile contains validation errors
        /// </summary>
        public new bool HasErrors
        {
            // Declared with new, so it hides the base property: code holding the profile through
            // the base type gets the base value, without the scenery.cfg errors.
            get
            {
                return base.HasErrors || (sceneryCfg != null && sceneryCfg.HasErrors);
            }
        }
        #endregion HasErrors Property

        #region HasBasicErrors Property
        /// <summary>
        /// Gets is this profile contains basic validation errors that prevent start up of the simulator
        /// </summary>
        public bool HasBasicErrors { get; set; }
        #endregion HasBasicErrors Property

        #region Validate method
        /// <summary>
        /// Make sure object is consistent. Validate is called by property setters.
        /// </summary>
        public async void Validate()
        {
            // Rebuilds every property's errors, one group at a time, and sets HasBasicErrors when
            // any group besides the scenery.cfg contents reports an error. Being async void, it
            // returns to the caller at the first await, and the remaining groups are filled in
            // afterwards.
            logger.Trace("Validating profile: {0}", name);
            // Passing null clears the errors of all properties, so groups whose checks no longer
            // fail end up empty.
            ClearErrors(null);
            HasBasicErrors = false;
            List<string> errors = new List<string>();
            bool isAvailable;

            // Validate dll.xml file
            if (!string.IsNullOrWhiteSpace(dllXml))
            {
                // Local profiles always count as available. For remote ones, the path is only
                // checked for existence when the connection test succeeds; otherwise only the
                // remote or local placement of the path is checked.
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(dllXml);
                if (isAvailable && !File.Exists(dllXml))
                {
                    errors.Add(string.Format("{0} does not exist", dllXml));
                }
                else if (IsRemote && !dllXml.IsRemote())
                {
                    errors.Add("Simulator on remote machine; dll.xml file must be on remote machine as well");
                }
                else if (!IsRemote && dllXml.IsRemote())
                {
                    errors.Add("Simulator on local machine; dll.xml file must be on local machine as well");
                }
                else
                {
                    // The connection is tested again before reading the file's content, which then
                    // has to be valid XML.
                    isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(dllXml);
                    if (isAvailable && !dllXml.IsValidXmlFile())
                    {
                        errors.Add(string.Format("{0} is not a valid xml file", dllXml));
                    }
                }
            }
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            // An empty list is still stored, which clears any earlier error for this property.
            SetErrors(DllXmlPropertyName, errors);


            // Validate exe.xml file
            errors = new List<string>();
            if (!string.IsNullOrWhiteSpace(exeXml))
            {
                // Same checks as dll.xml, in the same order: existence, placement, then valid XML.
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(exeXml);
                if (isAvailable && !File.Exists(exeXml))
                {
                    errors.Add(string.Format("{0} does not exist", exeXml));
                }
                else if (IsRemote && !exeXml.IsRemote())
                {
                    errors.Add("Simulator on remote machine; exe.xml file must be on remote machine as well");
                }
                else if (!IsRemote && exeXml.IsRemote())
                {
                    errors.Add("Simulator on local machine; exe.xml file must be on local machine as well");
                }
                else
                {
                    isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(exeXml);
                    if (isAvailable && !exeXml.IsValidXmlFile())
                    {
                        errors.Add(string.Format("{0} is not a valid xml file", exeXml));
                    }
                }
            }
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            SetErrors(ExeXmlPropertyName, errors);


            // Validate graphics settings file
            errors = new List<string>();
            if (!string.IsNullOrWhiteSpace(graphicsSettings))
            {
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(graphicsSettings);
                // This group fills its own error list, which is stored under GraphicsSettings
                // below.
                if (isAvailable && !File.Exists(graphicsSettings))
                {
                    errors.Add(string.Format("{0} does not exist", graphicsSettings));
                }
                else if (IsRemote && !graphicsSettings.IsRemote())
                {
                    errors.Add("Simulator on remote machine. graphics settings file must be on remote machine as weel");
                }
                else if (!IsRemote && graphicsSettings.IsRemote())
                {
                    errors.Add("Simulator on local machine; graphics settings file must be on local machine as well");
                }
            }
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            SetErrors(GraphicsSettingsPropertyName, errors);


            // Validate flights location
            errors = new List<string>();
            if (string.IsNullOrWhiteSpace(flightsPath))
            {
                // A flights folder is required, so blank is an error here, unlike the optional
                // files above.
                errors.Add("You must specify a flights folder");
            }
            else
            {
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(flightsPath);
                if (isAvailable && !Directory.Exists(flightsPath))
                {
                    // Folders are checked with Directory.Exists, so a file at that path does not
                    // satisfy the check.
                    errors.Add(string.Format("{0} does not exist", flightsPath));
                }
                else if (IsRemote && !flightsPath.IsRemote())
                {
                    errors.Add("Simulator on remote machine; flights folder must be on remote machine as well");
                }
                else if (!IsRemote && flightsPath.IsRemote())
                {
                    errors.Add("Simulator on local machine; flights folder must be on local machine as well");
                }
            }
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            SetErrors(FlightsPathPropertyName, errors);


            // Validate Flight plans location
            errors = new List<string>();
            if (string.IsNullOrWhiteSpace(flightPlansPath))
            {
                errors.Add("You must specify a flight plans folder");
            }
            else
            {
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(flightPlansPath);
                if (isAvailable && !Directory.Exists(flightPlansPath))
                {
                    errors.Add(string.Format("{0} does not exist", flightPlansPath));
                }
                else if (IsRemote && !flightPlansPath.IsRemote())
                {
                    errors.Add("Simulator on remote machine; flight plans folder must be on remote machine as well");
                }
                else if (!IsRemote && flightPlansPath.IsRemote())
                {
                    errors.Add("Simulator on local machine; flight plans folder must be on local machine as well");
                }
            }
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            SetErrors(FlightPlansPathPropertyName, errors);


            // Validate Region
            errors = new List<string>();
            try
            {
                // Reports an error only when regions are known, one is chosen, and no listed
                // region has the same kind. An exception is logged, and the error list is still
                // stored.
                if (FtxRegions.Any() && this.ftxRegion != null && !FtxRegions.Any(x => x.Region == ftxRegion.Region))
                {
                    errors.Add(string.Format("FTX region {0} not installed in {1}", this.ftxRegion.Region.ToDescription(), (this.sim == Simulator.FSX ? "FSX" : "Prepar3D")));
                }
                if (errors.Any())
                {
                    HasBasicErrors = true;
                }
            }
            catch (Exception ex)
            {
                logger.Trace("Error validating FTX region", ex);
            }
            SetErrors(FtxRegionPropertyName, errors);

            // Validate simulator configuration file
            errors = new List<string>();
            if (string.IsNullOrWhiteSpace(simCfgFile))
            {
                errors.Add("You must specify a configuration file");
            }
            else
            {
                // After the existence and placement checks, the extension must be .cfg once
                // trimmed and lower-cased: "fsx.CFG" passes, "fsx.ini" fails.
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(simCfgFile);
                if (isAvailable && !File.Exists(simCfgFile))
                {
                    errors.Add(string.Format("{0} does not exist", simCfgFile));
                }
                else if (IsRemote && !simCfgFile.IsRemote())
                {
                    errors.Add(string.Format("Simulator on remote machine; {0} configuration file must be on remote machine as well", sim.ToDescription()));
                }
                else if (!IsRemote && simCfgFile.IsRemote())
                {
                    errors.Add(string.Format("Simulator on local machine; {0} configuration file must be on local machine as well", sim.ToDescription()));
                }
                else if (Path.GetExtension(simCfgFile).Trim().ToLower() != ".cfg")
                {
                    errors.Add(string.Format("{0} is not a .cfg file", simCfgFile));
                }
            }
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            SetErrors(SimCfgFilePropertyName, errors);

            // Validate scenery.cfg file
            errors = new List<string>();
            if (string.IsNullOrWhiteSpace(sceneryCfgFile))
            {
                errors.Add("You must specify a scenery.cfg file");
            }
            else
            {
                // Same checks as the configuration file, including the .cfg extension.
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(sceneryCfgFile);
                if (isAvailable && !File.Exists(sceneryCfgFile))
                {
                    errors.Add(string.Format("{0} does not exist", sceneryCfgFile));
                }
                else if (IsRemote && !sceneryCfgFile.IsRemote())
                {
                    errors.Add(string.Format("Simulator on remote machine; {0} scenery.cfg file must be on remote machine as well", sim.ToDescription()));
                }
                else if (!IsRemote && sceneryCfgFile.IsRemote())
                {
                    errors.Add(string.Format("Simulator on local machine; {0} scenery.cfg file must be on local machine as well", sim.ToDescription()));
                }
                else if (Path.GetExtension(sceneryCfgFile).Trim().ToLower() != ".cfg")
                {
                    errors.Add(string.Format("{0} is not a .cfg file", sceneryCfgFile));
                }
            }

            // The loaded scenery.cfg object is only validated when its path passed the basic
            // checks. Its errors are merged into this property's list but do not set
            // HasBasicErrors.
            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            else if (sceneryCfg != null)
            {
                // Validate scenery.cfg file
                sceneryCfg.Validate();
                if (sceneryCfg.HasErrors)
                {
                    errors.AddRange(sceneryCfg.GetErrors(null).Cast<string>());
                }
            }
            SetErrors(SceneryCfgFilePropertyName, errors);


            // Validate startup program
            errors = new List<string>();
            if (string.IsNullOrWhiteSpace(startupProgram))
            {
                errors.Add("You must specify a startup program");
            }
            else
            {
                isAvailable = !IsRemote || await DorneZa.Utilities.NetworkStringExtensions.IsConnected(startupProgram);
                if (isAvailable && !File.Exists(startupProgram))
                {
                    errors.Add(string.Format("{0} does not exist", startupProgram));
                }
                else if (!IsRemote && startupProgram.IsRemote())
                {
                    errors.Add(string.Format("Simulator on local machine; {0} startup program must be on local machine as well", sim.ToDescription()));
                }
                else if (IsRemote && !startupProgram.IsRemote())
                {
                    errors.Add(string.Format("Simulator on remote machine; {0} startup program must be on remote machine as well", sim.ToDescription()));
                }
                else
                {
                    // The extension is compared after lower-casing, so "run.BAT" passes and
                    // "run.cmd" fails.
                    string fileExtension = Path.GetExtension(startupProgram.ToLower());
                    if (!fileExtension.Equals(@".exe") && !fileExtension.Equals(@".bat"))
                    {
                        errors.Add("Startup program must have a .exe or .bat extension");
                    }
                }
            }

            if (errors.Any())
            {
                HasBasicErrors = true;
            }
            SetErrors(StartupProgramPropertyName, errors);

            // Log errors
            if (HasErrors)
            {
                // Uses the HasErrors declared above, so scenery.cfg errors also cause the
                // profile's errors to be logged.
                logger.Trace("Profile {0} is invalid:", name);
                foreach (var error in GetErrors(null))
                {
                    logger.Trace(error);
                }
            }
        }
        #endregion Validate method

        #region Log method
        /// <summary>
        /// Writes the profile's paths and options to the log at Info level. The region line appears
        /// only for local profiles, and the IFROnly line only when the profile is not v2.
        /// </summary>
        public void Log()
        {
            logger.Info(string.Format("Profile: {0}", name));
            logger.Info(string.Format("  flights folder: {0}", flightsPath));
            logger.Info(string.Format("  flight plans folder: {0}", flightPlansPath));
            logger.Info(string.Format("  configuration file: {0}", simCfgFile));
            logger.Info(string.Format("  scenery.cfg file: {0}", sceneryCfgFile));
            logger.Info(string.Format("  dll.xml file: {0}", dllXml));
            logger.Info(string.Format("  exe.xml file: {0}", exeXml));
            logger.Info(string.Format("  startup program: {0}", startupProgram));
            logger.Info(string.Format("  startup program accepts flight: {0}", (startupProgramAcceptsFlt ? "yes" : "no")));

            if (!IsRemote)
            {
                if (ftxRegion != null)
                {
                    logger.Info(string.Format("  FTX region: {0}", ftxRegion.Region.ToDescription()));
                }
                else
                {
                    logger.Info(string.Format("  No FTX region"));
                }
            }
            logger.Info(string.Format("  check for new aircraft: {0}", (checkForNewAircraft ? "yes" : "no")));
            logger.Info(string.Format("  reset 'TEXTURE_MAX_LOAD' to: {0}", resetTextureMaxLoad.ToDescription()));
            logger.Info(string.Format("  reset 'LOD_RADIUS' to: {0}", resetLodRadius.ToString()));
            logger.Info(string.Format("  reset window mode to: {0}", resetWindowedMode.ToDescription()));
            logger.Info(string.Format("  joysticks: {0}", joystickMode.ToDescription()));
            if (!isPrepar3Dv2)
            {
                logger.Info(string.Format("  IFROnly fix: {0}", (ifrOnlyFix ? "yes" : "no")));
            }
            logger.Info(string.Format("  add EZdok universal cameras: {0}", (autoAddEzDokCamera ? "yes" : "no")));
        }
        #endregion Log method

        #region GetHashCode()
        public override int GetHashCode()
        {
            // Delegates to the base class rather than combining name and sim.
            return base.GetHashCode();
        }
        #endregion

        #region Equals
        /// <summary>
        /// Determine if two profiles are equal
        /// </summary>
        /// <param name="obj">Object to compare</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Equal when the name (compared case-sensitively) and sim match; every other field,
            // including paths, is ignored.
            if (obj == null) return false;
            Profile p = obj as Profile;
            if ((object)p == null) return false;

            // Example: two profiles named "Default FSX profile" with Simulator.FSX are equal even
            // when their configuration files differ.
            return (p.name == this.name && p.sim == this.sim);
        }
        #endregion

        #region ==
        public static bool operator ==(Profile p1, Profile p2)
        {
            // The casts to object compare references directly; without them, these null tests
            // would call this operator again and recurse.
            if (((object)p1 == null) && ((object)p2 == null))
            {
                return true;
            }
            if (((object)p1 == null) || ((object)p2 == null))
            {
                return false;
            }

            // Both operands are non-null at this point, so the result is name and sim equality,
            // the same rule as Equals.
            return (((object)p1 == null) || ((object)p2 == null) ? false : p1.name == p2.name && p1.sim == p2.sim);
        }
        #endregion

        #region !=
        public static bool operator !=(Profile p1, Profile p2)
        {
            // Mirror of ==: two nulls are not different, one null is, and otherwise any difference
            // in name or sim makes the profiles unequal.
            if (((object)p1 == null) && ((object)p2 == null))
            {
                return false;
            }
            if (((object)p1 == null) || ((object)p2 == null))
            {
                return true;
            }

            return (((object)p1 == null) || ((object)p2 == null) ? true : p1.name != p2.name || p1.sim != p2.sim);
        }
        #endregion
    }
}
