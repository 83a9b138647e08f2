namespace DorneZa.SimLauncherX.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ActivePane {
            get {
                return ((string)(this["ActivePane"]));
            }
            set {
                this["ActivePane"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public double AiRange {
            get {
                return ((double)(this["AiRange"]));
            }
            set {
                this["AiRange"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool AlwaysOnTop {
            get {
                return ((bool)(this["AlwaysOnTop"]));
            }
            set {
                this["AlwaysOnTop"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AutoConnect {
            get {
                return ((bool)(this["AutoConnect"]));
            }
            set {
                this["AutoConnect"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://dev.virtualearth.net/REST/v1/Elevation/List?points={0},{1}&key=YOUR_BING_MAPS_KEY")]
        public string BingMapsElevationAddress {
            get {
                return ((string)(this["BingMapsElevationAddress"]));
            }
            set {
                this["BingMapsElevationAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool BeepOnWaypointPassed {
            get {
                return ((bool)(this["BeepOnWaypointPassed"]));
            }
            set {
                this["BeepOnWaypointPassed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CalculateFuel {
            get {
                return ((bool)(this["CalculateFuel"]));
            }
            set {
                this["CalculateFuel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CheckForUpdate {
            get {
                return ((bool)(this["CheckForUpdate"]));
            }
            set {
                this["CheckForUpdate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool CloseAfterLaunch {
            get {
                return ((bool)(this["CloseAfterLaunch"]));
            }
            set {
                this["CloseAfterLaunch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double FloatingPanesDefaultHeight {
            get {
                return ((double)(this["FloatingPanesDefaultHeight"]));
            }
            set {
                this["FloatingPanesDefaultHeight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public double FloatingPanesDefaultWidth {
            get {
                return ((double)(this["FloatingPanesDefaultWidth"]));
            }
            set {
                this["FloatingPanesDefaultWidth"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool FooterVisible {
            get {
                return ((bool)(this["FooterVisible"]));
            }
            set {
                this["FooterVisible"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        public int FpsInterval {
            get {
                return ((int)(this["FpsInterval"]));
            }
            set {
                this["FpsInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Scatter")]
        public string FpsViewMode {
            get {
                return ((string)(this["FpsViewMode"]));
            }
            set {
                this["FpsViewMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool G1000ControlsFlight {
            get {
                return ((bool)(this["G1000ControlsFlight"]));
            }
            set {
                this["G1000ControlsFlight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool G1000Only {
            get {
                return ((bool)(this["G1000Only"]));
            }
            set {
                this["G1000Only"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool InstrumentsControlFlight {
            get {
                return ((bool)(this["InstrumentsControlFlight"]));
            }
            set {
                this["InstrumentsControlFlight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool InstrumentsOnly {
            get {
                return ((bool)(this["InstrumentsOnly"]));
            }
            set {
                this["InstrumentsOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsMiniMapExpanded {
            get {
                return ((bool)(this["IsMiniMapExpanded"]));
            }
            set {
                this["IsMiniMapExpanded"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool IsRibbonMinimized {
            get {
                return ((bool)(this["IsRibbonMinimized"]));
            }
            set {
                this["IsRibbonMinimized"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Kilograms {
            get {
                return ((bool)(this["Kilograms"]));
            }
            set {
                this["Kilograms"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool LoadFloatingPaneSizes {
            get {
                return ((bool)(this["LoadFloatingPaneSizes"]));
            }
            set {
                this["LoadFloatingPaneSizes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MapOnly {
            get {
                return ((bool)(this["MapOnly"]));
            }
            set {
                this["MapOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Terrain")]
        public string MapViewMode {
            get {
                return ((string)(this["MapViewMode"]));
            }
            set {
                this["MapViewMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAiTraffic {
            get {
                return ((uint)(this["MinZoomLevelAiTraffic"]));
            }
            set {
                this["MinZoomLevelAiTraffic"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelAirports {
            get {
                return ((uint)(this["MinZoomLevelAirports"]));
            }
            set {
                this["MinZoomLevelAirports"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public uint MinZoomLevelAirspaceA {
            get {
                return ((uint)(this["MinZoomLevelAirspaceA"]));
            }
            set {
                this["MinZoomLevelAirspaceA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceAlert {
            get {
                return ((uint)(this["MinZoomLevelAirspaceAlert"]));
            }
            set {
                this["MinZoomLevelAirspaceAlert"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceB {
            get {
                return ((uint)(this["MinZoomLevelAirspaceB"]));
            }
            set {
                this["MinZoomLevelAirspaceB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceC {
            get {
                return ((uint)(this["MinZoomLevelAirspaceC"]));
            }
            set {
                this["MinZoomLevelAirspaceC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public uint MinZoomLevelAirspaceCenter {
            get {
                return ((uint)(this["MinZoomLevelAirspaceCenter"]));
            }
            set {
                this["MinZoomLevelAirspaceCenter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceD {
            get {
                return ((uint)(this["MinZoomLevelAirspaceD"]));
            }
            set {
                this["MinZoomLevelAirspaceD"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceDanger {
            get {
                return ((uint)(this["MinZoomLevelAirspaceDanger"]));
            }
            set {
                this["MinZoomLevelAirspaceDanger"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceE {
            get {
                return ((uint)(this["MinZoomLevelAirspaceE"]));
            }
            set {
                this["MinZoomLevelAirspaceE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceF {
            get {
                return ((uint)(this["MinZoomLevelAirspaceF"]));
            }
            set {
                this["MinZoomLevelAirspaceF"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public uint MinZoomLevelAirspaceG {
            get {
                return ((uint)(this["MinZoomLevelAirspaceG"]));
            }
            set {
                this["MinZoomLevelAirspaceG"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceMOA {
            get {
                return ((uint)(this["MinZoomLevelAirspaceMOA"]));
            }
            set {
                this["MinZoomLevelAirspaceMOA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceModeC {
            get {
                return ((uint)(this["MinZoomLevelAirspaceModeC"]));
            }
            set {
                this["MinZoomLevelAirspaceModeC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceNationalPark {
            get {
                return ((uint)(this["MinZoomLevelAirspaceNationalPark"]));
            }
            set {
                this["MinZoomLevelAirspaceNationalPark"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceProhibited {
            get {
                return ((uint)(this["MinZoomLevelAirspaceProhibited"]));
            }
            set {
                this["MinZoomLevelAirspaceProhibited"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceRadar {
            get {
                return ((uint)(this["MinZoomLevelAirspaceRadar"]));
            }
            set {
                this["MinZoomLevelAirspaceRadar"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceRestricted {
            get {
                return ((uint)(this["MinZoomLevelAirspaceRestricted"]));
            }
            set {
                this["MinZoomLevelAirspaceRestricted"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceTraining {
            get {
                return ((uint)(this["MinZoomLevelAirspaceTraining"]));
            }
            set {
                this["MinZoomLevelAirspaceTraining"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelAirspaceWarning {
            get {
                return ((uint)(this["MinZoomLevelAirspaceWarning"]));
            }
            set {
                this["MinZoomLevelAirspaceWarning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        public uint MinZoomLevelApproach {
            get {
                return ((uint)(this["MinZoomLevelApproach"]));
            }
            set {
                this["MinZoomLevelApproach"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelHelipads {
            get {
                return ((uint)(this["MinZoomLevelHelipads"]));
            }
            set {
                this["MinZoomLevelHelipads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelIlss {
            get {
                return ((uint)(this["MinZoomLevelIlss"]));
            }
            set {
                this["MinZoomLevelIlss"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelJetAirways {
            get {
                return ((uint)(this["MinZoomLevelJetAirways"]));
            }
            set {
                this["MinZoomLevelJetAirways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelMarkers {
            get {
                return ((uint)(this["MinZoomLevelMarkers"]));
            }
            set {
                this["MinZoomLevelMarkers"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelNdbs {
            get {
                return ((uint)(this["MinZoomLevelNdbs"]));
            }
            set {
                this["MinZoomLevelNdbs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public uint MinZoomLevelParkings {
            get {
                return ((uint)(this["MinZoomLevelParkings"]));
            }
            set {
                this["MinZoomLevelParkings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public uint MinZoomLevelRunways {
            get {
                return ((uint)(this["MinZoomLevelRunways"]));
            }
            set {
                this["MinZoomLevelRunways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("14")]
        public uint MinZoomLevelTaxiways {
            get {
                return ((uint)(this["MinZoomLevelTaxiways"]));
            }
            set {
                this["MinZoomLevelTaxiways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelVictorAirways {
            get {
                return ((uint)(this["MinZoomLevelVictorAirways"]));
            }
            set {
                this["MinZoomLevelVictorAirways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8")]
        public uint MinZoomLevelVors {
            get {
                return ((uint)(this["MinZoomLevelVors"]));
            }
            set {
                this["MinZoomLevelVors"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9")]
        public uint MinZoomLevelWaypoints {
            get {
                return ((uint)(this["MinZoomLevelWaypoints"]));
            }
            set {
                this["MinZoomLevelWaypoints"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MinimizeAfterLaunch {
            get {
                return ((bool)(this["MinimizeAfterLaunch"]));
            }
            set {
                this["MinimizeAfterLaunch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string OldVersion {
            get {
                return ((string)(this["OldVersion"]));
            }
            set {
                this["OldVersion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool PauseAfterLaunch {
            get {
                return ((bool)(this["PauseAfterLaunch"]));
            }
            set {
                this["PauseAfterLaunch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1215")]
        public uint QatVisibility {
            get {
                return ((uint)(this["QatVisibility"]));
            }
            set {
                this["QatVisibility"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RadioStackControlsFlight {
            get {
                return ((bool)(this["RadioStackControlsFlight"]));
            }
            set {
                this["RadioStackControlsFlight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RadioStackIgnoreAvionicsSwitch {
            get {
                return ((bool)(this["RadioStackIgnoreAvionicsSwitch"]));
            }
            set {
                this["RadioStackIgnoreAvionicsSwitch"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool RadioStackOnly {
            get {
                return ((bool)(this["RadioStackOnly"]));
            }
            set {
                this["RadioStackOnly"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public double RangeRingRange {
            get {
                return ((double)(this["RangeRingRange"]));
            }
            set {
                this["RangeRingRange"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ResetLayout {
            get {
                return ((bool)(this["ResetLayout"]));
            }
            set {
                this["ResetLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowActiveFlightPlan {
            get {
                return ((bool)(this["ShowActiveFlightPlan"]));
            }
            set {
                this["ShowActiveFlightPlan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ShowActiveSkyTemperatures {
            get {
                return ((int)(this["ShowActiveSkyTemperatures"]));
            }
            set {
                this["ShowActiveSkyTemperatures"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowActiveSkyWeatherStations {
            get {
                return ((bool)(this["ShowActiveSkyWeatherStations"]));
            }
            set {
                this["ShowActiveSkyWeatherStations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-1")]
        public int ShowActiveSkyWinds {
            get {
                return ((int)(this["ShowActiveSkyWinds"]));
            }
            set {
                this["ShowActiveSkyWinds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAiTraffic {
            get {
                return ((bool)(this["ShowAiTraffic"]));
            }
            set {
                this["ShowAiTraffic"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAircraftGridView {
            get {
                return ((bool)(this["ShowAircraftGridView"]));
            }
            set {
                this["ShowAircraftGridView"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAirports {
            get {
                return ((bool)(this["ShowAirports"]));
            }
            set {
                this["ShowAirports"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesA {
            get {
                return ((bool)(this["ShowAirspacesA"]));
            }
            set {
                this["ShowAirspacesA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesAlert {
            get {
                return ((bool)(this["ShowAirspacesAlert"]));
            }
            set {
                this["ShowAirspacesAlert"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesB {
            get {
                return ((bool)(this["ShowAirspacesB"]));
            }
            set {
                this["ShowAirspacesB"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesC {
            get {
                return ((bool)(this["ShowAirspacesC"]));
            }
            set {
                this["ShowAirspacesC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesCenter {
            get {
                return ((bool)(this["ShowAirspacesCenter"]));
            }
            set {
                this["ShowAirspacesCenter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesD {
            get {
                return ((bool)(this["ShowAirspacesD"]));
            }
            set {
                this["ShowAirspacesD"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesDanger {
            get {
                return ((bool)(this["ShowAirspacesDanger"]));
            }
            set {
                this["ShowAirspacesDanger"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesE {
            get {
                return ((bool)(this["ShowAirspacesE"]));
            }
            set {
                this["ShowAirspacesE"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesF {
            get {
                return ((bool)(this["ShowAirspacesF"]));
            }
            set {
                this["ShowAirspacesF"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesG {
            get {
                return ((bool)(this["ShowAirspacesG"]));
            }
            set {
                this["ShowAirspacesG"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesMoa {
            get {
                return ((bool)(this["ShowAirspacesMoa"]));
            }
            set {
                this["ShowAirspacesMoa"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesModeC {
            get {
                return ((bool)(this["ShowAirspacesModeC"]));
            }
            set {
                this["ShowAirspacesModeC"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesNationalPark {
            get {
                return ((bool)(this["ShowAirspacesNationalPark"]));
            }
            set {
                this["ShowAirspacesNationalPark"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesProhibited {
            get {
                return ((bool)(this["ShowAirspacesProhibited"]));
            }
            set {
                this["ShowAirspacesProhibited"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesRadar {
            get {
                return ((bool)(this["ShowAirspacesRadar"]));
            }
            set {
                this["ShowAirspacesRadar"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesRestricted {
            get {
                return ((bool)(this["ShowAirspacesRestricted"]));
            }
            set {
                this["ShowAirspacesRestricted"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesTraining {
            get {
                return ((bool)(this["ShowAirspacesTraining"]));
            }
            set {
                this["ShowAirspacesTraining"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAirspacesWarning {
            get {
                return ((bool)(this["ShowAirspacesWarning"]));
            }
            set {
                this["ShowAirspacesWarning"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAllAircraftVariations {
            get {
                return ((bool)(this["ShowAllAircraftVariations"]));
            }
            set {
                this["ShowAllAircraftVariations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowApproach {
            get {
                return ((bool)(this["ShowApproach"]));
            }
            set {
                this["ShowApproach"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowClouds {
            get {
                return ((bool)(this["ShowClouds"]));
            }
            set {
                this["ShowClouds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowDayNight {
            get {
                return ((bool)(this["ShowDayNight"]));
            }
            set {
                this["ShowDayNight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFlightAircraft {
            get {
                return ((bool)(this["ShowFlightAircraft"]));
            }
            set {
                this["ShowFlightAircraft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFooter {
            get {
                return ((bool)(this["ShowFooter"]));
            }
            set {
                this["ShowFooter"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowFpsBands {
            get {
                return ((bool)(this["ShowFpsBands"]));
            }
            set {
                this["ShowFpsBands"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowGraticule {
            get {
                return ((bool)(this["ShowGraticule"]));
            }
            set {
                this["ShowGraticule"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowHelipads {
            get {
                return ((bool)(this["ShowHelipads"]));
            }
            set {
                this["ShowHelipads"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowIlss {
            get {
                return ((bool)(this["ShowIlss"]));
            }
            set {
                this["ShowIlss"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowJetAirways {
            get {
                return ((bool)(this["ShowJetAirways"]));
            }
            set {
                this["ShowJetAirways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowMarkers {
            get {
                return ((bool)(this["ShowMarkers"]));
            }
            set {
                this["ShowMarkers"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMef {
            get {
                return ((bool)(this["ShowMef"]));
            }
            set {
                this["ShowMef"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowMiniMap {
            get {
                return ((bool)(this["ShowMiniMap"]));
            }
            set {
                this["ShowMiniMap"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowMissedApproach {
            get {
                return ((bool)(this["ShowMissedApproach"]));
            }
            set {
                this["ShowMissedApproach"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowNamedWaypoints {
            get {
                return ((bool)(this["ShowNamedWaypoints"]));
            }
            set {
                this["ShowNamedWaypoints"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNav1 {
            get {
                return ((bool)(this["ShowNav1"]));
            }
            set {
                this["ShowNav1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNav2 {
            get {
                return ((bool)(this["ShowNav2"]));
            }
            set {
                this["ShowNav2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNdb1 {
            get {
                return ((bool)(this["ShowNdb1"]));
            }
            set {
                this["ShowNdb1"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNdb2 {
            get {
                return ((bool)(this["ShowNdb2"]));
            }
            set {
                this["ShowNdb2"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowNdbs {
            get {
                return ((bool)(this["ShowNdbs"]));
            }
            set {
                this["ShowNdbs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowOnlyFilteredAirports {
            get {
                return ((bool)(this["ShowOnlyFilteredAirports"]));
            }
            set {
                this["ShowOnlyFilteredAirports"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowOverlays {
            get {
                return ((bool)(this["ShowOverlays"]));
            }
            set {
                this["ShowOverlays"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowParkings {
            get {
                return ((bool)(this["ShowParkings"]));
            }
            set {
                this["ShowParkings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowPfd {
            get {
                return ((bool)(this["ShowPfd"]));
            }
            set {
                this["ShowPfd"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowPlacemarks {
            get {
                return ((bool)(this["ShowPlacemarks"]));
            }
            set {
                this["ShowPlacemarks"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowPressure {
            get {
                return ((bool)(this["ShowPressure"]));
            }
            set {
                this["ShowPressure"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowRain {
            get {
                return ((bool)(this["ShowRain"]));
            }
            set {
                this["ShowRain"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowRequestedFlightPlan {
            get {
                return ((bool)(this["ShowRequestedFlightPlan"]));
            }
            set {
                this["ShowRequestedFlightPlan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowRunways {
            get {
                return ((bool)(this["ShowRunways"]));
            }
            set {
                this["ShowRunways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowSelectedFlightPlan {
            get {
                return ((bool)(this["ShowSelectedFlightPlan"]));
            }
            set {
                this["ShowSelectedFlightPlan"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowSnow {
            get {
                return ((bool)(this["ShowSnow"]));
            }
            set {
                this["ShowSnow"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTaxiWays {
            get {
                return ((bool)(this["ShowTaxiWays"]));
            }
            set {
                this["ShowTaxiWays"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowTemperature {
            get {
                return ((bool)(this["ShowTemperature"]));
            }
            set {
                this["ShowTemperature"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowTimeZones {
            get {
                return ((bool)(this["ShowTimeZones"]));
            }
            set {
                this["ShowTimeZones"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowTransition {
            get {
                return ((bool)(this["ShowTransition"]));
            }
            set {
                this["ShowTransition"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowUnnamedWaypoints {
            get {
                return ((bool)(this["ShowUnnamedWaypoints"]));
            }
            set {
                this["ShowUnnamedWaypoints"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowUserAircraft {
            get {
                return ((bool)(this["ShowUserAircraft"]));
            }
            set {
                this["ShowUserAircraft"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowUserAircraftTrail {
            get {
                return ((bool)(this["ShowUserAircraftTrail"]));
            }
            set {
                this["ShowUserAircraftTrail"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowUserAircraftWind {
            get {
                return ((bool)(this["ShowUserAircraftWind"]));
            }
            set {
                this["ShowUserAircraftWind"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowVictorAirways {
            get {
                return ((bool)(this["ShowVictorAirways"]));
            }
            set {
                this["ShowVictorAirways"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowVors {
            get {
                return ((bool)(this["ShowVors"]));
            }
            set {
                this["ShowVors"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowWind {
            get {
                return ((bool)(this["ShowWind"]));
            }
            set {
                this["ShowWind"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowWorldCameras {
            get {
                return ((bool)(this["ShowWorldCameras"]));
            }
            set {
                this["ShowWorldCameras"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SpringAnimations {
            get {
                return ((bool)(this["SpringAnimations"]));
            }
            set {
                this["SpringAnimations"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SystemsControlFlight {
            get {
                return ((bool)(this["SystemsControlFlight"]));
            }
            set {
                this["SystemsControlFlight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Windows8")]
        public string Theme {
            get {
                return ((string)(this["Theme"]));
            }
            set {
                this["Theme"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TopMost {
            get {
                return ((bool)(this["TopMost"]));
            }
            set {
                this["TopMost"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://onedrive.live.com/download?resid=RESOURCE_ID_PLACEHOLDER&authkey=AUTH_KEY_PLACEHOLDER&ithint=file%2c.txt")]
        public string UpdateChangeLogUrl {
            get {
                return ((string)(this["UpdateChangeLogUrl"]));
            }
            set {
                this["UpdateChangeLogUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://onedrive.live.com/download?resid=RESOURCE_ID_PLACEHOLDER&authkey=AUTH_KEY_PLACEHOLDER&ithint=file%2c.zip")]
        public string UpdateDownloadUrl {
            get {
                return ((string)(this["UpdateDownloadUrl"]));
            }
            set {
                this["UpdateDownloadUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UpdateSettings {
            get {
                return ((bool)(this["UpdateSettings"]));
            }
            set {
                this["UpdateSettings"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://onedrive.live.com/download?resid=RESOURCE_ID_PLACEHOLDER&authkey=AUTH_KEY_PLACEHOLDER")]
        public string UpdateVersionUrl {
            get {
                return ((string)(this["UpdateVersionUrl"]));
            }
            set {
                this["UpdateVersionUrl"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Volume {
            get {
                return ((bool)(this["Volume"]));
            }
            set {
                this["Volume"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WeatherControlsFlight {
            get {
                return ((bool)(this["WeatherControlsFlight"]));
            }
            set {
                this["WeatherControlsFlight"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://weather.noaa.gov/pub/data/observations/metar/stations/{0}.TXT")]
        public string WeatherMetarAddress {
            get {
                return ((string)(this["WeatherMetarAddress"]));
            }
            set {
                this["WeatherMetarAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://weather.noaa.gov/pub/data/observations/metar/cycles/00Z.TXT")]
        public string WeatherMetarCyclesAddress {
            get {
                return ((string)(this["WeatherMetarCyclesAddress"]));
            }
            set {
                this["WeatherMetarCyclesAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://weather.noaa.gov/pub/data/observations/metar/decoded/{0}.TXT")]
        public string WeatherMetarDecodedAddress {
            get {
                return ((string)(this["WeatherMetarDecodedAddress"]));
            }
            set {
                this["WeatherMetarDecodedAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://aviationweather.gov/adds/tafs/?station_ids={0}&std_trans=standard&submit_taf=Get+TAFs")]
        public string WeatherTafAddress {
            get {
                return ((string)(this["WeatherTafAddress"]));
            }
            set {
                this["WeatherTafAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string WindowBounds {
            get {
                return ((string)(this["WindowBounds"]));
            }
            set {
                this["WindowBounds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool WindowState {
            get {
                return ((bool)(this["WindowState"]));
            }
            set {
                this["WindowState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("#FF1BA1E2")]
        public string Windows8AccentColor {
            get {
                return ((string)(this["Windows8AccentColor"]));
            }
            set {
                this["Windows8AccentColor"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ZoomInOut {
            get {
                return ((bool)(this["ZoomInOut"]));
            }
            set {
                this["ZoomInOut"] = value;
            }
        }
    }
}
