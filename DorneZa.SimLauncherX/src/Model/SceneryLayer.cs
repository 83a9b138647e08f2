/*
 * Models one section of a scenery.cfg file as a bindable object. The reading constructor parses a
 * General or Area section from SimIniData into backing fields. Save writes the fields back, and
 * ProcessBgls scans the layer's scenery folder for BGL files and merges their navigation data into
 * lists inherited from BglCollection. Most editable setters raise PropertyChanging and
 * PropertyChanged and mark both the layer and its parent file dirty. The constructor assigns
 * fields directly, so loading marks nothing dirty. Validate fills a per-property error dictionary
 * that GetErrors, HasErrors and ErrorsChanged expose to the UI, and CompareTo orders layers by
 * layer number.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Threading;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.Utilities;
using DorneZa.Utilities.IniParser;
using IniParser.Model;
using NLog;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Telerik.Windows.Controls.Map;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// This class represents a scenery layer within the scenery.cfg file,
    /// with properties wrapped in INotifyPropertyChanged with backing fields.
    /// </summary>
    public class SceneryLayer : BglCollection, IComparable<SceneryLayer>, INotifyPropertyChanging, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        #region Properties
        /// <summary>
        /// Unlike the other setters, this one has no equality check, so both events fire even when
        /// the value does not change. Setting true also sets the parent file's flag. Setting false
        /// leaves the parent's flag as it is.
        /// </summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                RaisePropertyChanging(IsDirtyPropertyName);
                isDirty = value;
                if (isDirty) parentSceneryCfgFile.IsDirty = true;
                RaisePropertyChanged(IsDirtyPropertyName);
            }
        }
        /// <summary> The backing field for property IsDirty </summary>
        private bool isDirty = false;
        /// <summary> The property's name for bindings, integrity, etc.  </summary>
        public const string IsDirtyPropertyName = "IsDirty";

        /// <summary>
        /// Title, Folder, Layer, Active, Required, SectionName, CleanOnExit and Priority share one
        /// pattern: return early on an equal value, raise PropertyChanging, assign, set IsDirty,
        /// then raise PropertyChanged.
        /// </summary>
        public string Title
        {
            get { return title; }
            set
            {
                if (title == value) return;
                RaisePropertyChanging(TitlePropertyName);
                title = value;
                IsDirty = true;
                RaisePropertyChanged(TitlePropertyName);
            }
        }
        /// <summary> The backing field for property Title </summary>
        private string title = string.Empty;
        /// <summary> The property's name for bindings, integrity, etc.  </summary>
        public const string TitlePropertyName = "Title";

        public string Folder
        {
            get { return folder; }
            set
            {
                if (folder == value) return;
                RaisePropertyChanging(FolderPropertyName);
                folder = value;
                IsDirty = true;
                RaisePropertyChanged(FolderPropertyName);
            }
        }
        /// <summary> The backing field for property Folder </summary>
        private string folder = string.Empty;
        /// <summary> The property's name for bindings, integrity, etc.  </summary>
        public const string FolderPropertyName = "Folder";

        public int Layer
        {
            get { return layer; }
            set
            {
                if (layer == value) return;
                RaisePropertyChanging(LayerPropertyName);
                layer = value;
                IsDirty = true;
                RaisePropertyChanged(LayerPropertyName);
            }
        }
        /// <summary> The backing field for property Layer </summary>
        private int layer = 0;
        /// <summary> The property's name for bindings, integrity, etc.  </summary>
        public const string LayerPropertyName = "Layer";

        public bool Active
        {
            get { return active; }
            set
            {
                if (active == value) return;
                RaisePropertyChanging(ActivePropertyName);
                active = value;
                IsDirty = true;
                RaisePropertyChanged(ActivePropertyName);
            }
        }
        /// <summary> The backing field for property Active </summary>
        private bool active = false;
        /// <summary> The property's name for bindings, integrity, etc.  </summary>
        public const string ActivePropertyName = "Active";

        public bool Required
        {
            get { return required; }
            set
            {
                if (required == value) return;
                RaisePropertyChanging(RequiredPropertyName);
                required = value;
                IsDirty = true;
                RaisePropertyChanged(RequiredPropertyName);
            }
        }
        /// <summary> The backing field for property Required </summary>
        private bool required = false;
        /// <summary> The property's name for bindings, integrity, etc.  </summary>
        public const string RequiredPropertyName = "Required";

        /// <summary>
        /// This property and the three Exclude flags below raise no notifications and do not mark
        /// the layer dirty. Save does not write them explicitly; an exclude key reaches the output
        /// only by being copied from the original section.
        /// </summary>
        public string Exclude
        {
            get { return exclude; }
            set { exclude = value; }
        }
        /// <summary> The backing field for property Exclude </summary>
        private string exclude;

        public bool ExcludeAirports
        {
            get { return excludeAirports; }
            set { excludeAirports = value; }
        }
        /// <summary> The backing field for property ExcludeAirports </summary>
        private bool excludeAirports = false;

        public bool ExcludeVors
        {
            get { return excludeVors; }
            set { excludeVors = value; }
        }
        /// <summary> The backing field for property ExcludeVors </summary>
        private bool excludeVors = false;

        public bool ExcludeNdbs
        {
            get { return excludeNdbs; }
            set { excludeNdbs = value; }
        }
        /// <summary> The backing field for property ExcludeNdbs </summary>
        private bool excludeNdbs = false;

        /// <summary>
        /// Stays a zero rectangle unless the constructor parses a valid exclude entry.
        /// </summary>
        public LocationRect ExcludeArea
        {
            get { return excludeArea; }
            set { excludeArea = value; }
        }
        /// <summary> The backing field for property ExcludeArea </summary>
        private LocationRect excludeArea = new LocationRect(0, 0, 0, 0);

        public string SectionName
        {
            get { return sectionName; }
            set
            {
                if (sectionName == value) return;
                RaisePropertyChanging(SectionNamePropertyName);
                sectionName = value;
                IsDirty = true;
                RaisePropertyChanged(SectionNamePropertyName);
            }
        }
        /// <summary> The backing field for property SectionName </summary>
        private string sectionName = string.Empty;
        public const string SectionNamePropertyName = "SectionName";

        /// <summary>
        /// Changing the number raises notifications but does not mark the layer dirty. The reading
        /// constructor sets -1 for the General section and -2 when the Area suffix cannot be
        /// parsed.
        /// </summary>
        public int SectionNumber
        {
            get { return sectionNumber; }
            set
            {
                if (sectionNumber == value) return;
                RaisePropertyChanging(SectionNumberPropertyName);
                sectionNumber = value;
                RaisePropertyChanged(SectionNumberPropertyName);
            }
        }
        /// <summary> The backing field for property SectionNumber </summary>
        private int sectionNumber = 0;
        public const string SectionNumberPropertyName = "SectionNumber";

        /// <summary>
        /// Setting LocalPath also sets Path, so Path holds whichever of LocalPath and RemotePath
        /// was set last. This setter does not mark the layer dirty.
        /// </summary>
        public string LocalPath
        {
            get { return localPath; }
            set
            {
                if (localPath == value) return;
                RaisePropertyChanging(LocalPathPropertyName);
                localPath = value;
                Path = localPath;
                RaisePropertyChanged(LocalPathPropertyName);
            }
        }
        /// <summary> The backing field for property LocalPath </summary>
        private string localPath = string.Empty;
        public const string LocalPathPropertyName = "Path";

        /// <summary>
        /// Like LocalPath, setting RemotePath overwrites Path and does not mark the layer dirty.
        /// </summary>
        public string RemotePath
        {
            get { return remotePath; }
            set
            {
                if (remotePath == value) return;
                RaisePropertyChanging(RemotePathPropertyName);
                remotePath = value;
                Path = remotePath;
                RaisePropertyChanged(RemotePathPropertyName);
            }
        }
        /// <summary> The backing field for property RemotePath </summary>
        private string remotePath = string.Empty;
        public const string RemotePathPropertyName = "RemotePath";

        public string Path
        {
            get { return path; }
            set
            {
                if (path == value) return;
                RaisePropertyChanging(PathPropertyName);
                path = value;
                RaisePropertyChanged(PathPropertyName);
            }
        }
        /// <summary> The backing field for property Path </summary>
        private string path = string.Empty;
        public const string PathPropertyName = "Path";

        /// <summary>
        /// Turning this on clears LocalPath, and the LocalPath setter then sets Path to empty. Any
        /// change marks the layer dirty.
        /// </summary>
        public bool IsRemotePath
        {
            get { return isRemotePath; }
            set
            {
                if (isRemotePath == value) return;
                RaisePropertyChanging(IsRemotePathPropertyName);
                isRemotePath = value;
                if (isRemotePath)
                    LocalPath = string.Empty;
                else
                    RemotePath = path;
                IsDirty = true;
                RaisePropertyChanged(IsRemotePathPropertyName);
            }
        }
        /// <summary> The backing field for property IsRemotePath </summary>
        private bool isRemotePath = false;
        public const string IsRemotePathPropertyName = "IsRemotePath";

        /// <summary>
        /// Set by the reading constructor when the section is named General. Save and Validate use
        /// it to choose which keys to write and check.
        /// </summary>
        public bool IsGeneralLayer
        {
            get { return isGeneralLayer; }
            set
            {
                if (isGeneralLayer == value) return;
                RaisePropertyChanging(IsGeneralLayerPropertyName);
                isGeneralLayer = value;
                RaisePropertyChanged(IsGeneralLayerPropertyName);
            }
        }
        /// <summary> The backing field for property IsGeneralLayer </summary>
        private bool isGeneralLayer = false;
        public const string IsGeneralLayerPropertyName = "IsGeneralLayer";

        public string Description
        {
            get { return description; }
            set
            {
                if (description == value) return;
                RaisePropertyChanging(DescriptionPropertyName);
                description = value;
                RaisePropertyChanged(DescriptionPropertyName);
            }
        }
        /// <summary> The backing field for property Description </summary>
        private string description = string.Empty;
        public const string DescriptionPropertyName = "Description";

        public bool CleanOnExit
        {
            get { return cleanOnExit; }
            set
            {
                if (cleanOnExit == value) return;
                RaisePropertyChanging(CleanOnExitPropertyName);
                cleanOnExit = value;
                IsDirty = true;
                RaisePropertyChanged(CleanOnExitPropertyName);
            }
        }
        /// <summary> The backing field for property CleanOnExit </summary>
        private bool cleanOnExit = false;
        public const string CleanOnExitPropertyName = "CleanOnExit";

        public int Priority
        {
            get { return priority; }
            set
            {
                if (priority == value) return;
                RaisePropertyChanging(PriorityPropertyName);
                priority = value;
                IsDirty = true;
                RaisePropertyChanged(PriorityPropertyName);
            }
        }
        /// <summary> The backing field for property Priority </summary>
        private int priority = 0;
        public const string PriorityPropertyName = "Priority";

        /// <summary>
        /// Defaults to true. When it is false, Validate clears the errors and checks nothing.
        /// </summary>
        public bool CanDrag
        {
            get { return canDrag; }
            set
            {
                if (canDrag == value) return;
                RaisePropertyChanging(CanDragPropertyName);
                canDrag = value;
                RaisePropertyChanged(CanDragPropertyName);
            }
        }
        /// <summary> The backing field for property CanDrag </summary>
        private bool canDrag = true;
        public const string CanDragPropertyName = "CanDrag";
        #endregion

        #region Public Methods
        /// <summary>
        /// UI Designer friendly constructor
        /// </summary>
        public SceneryLayer(Profile profile, SceneryCfgFile parentSceneryCfgFile)
        {
            // Stores only the two references; every other field keeps its declared default.
            this.profile = profile;
            this.parentSceneryCfgFile = parentSceneryCfgFile;
        }

        /// <summary>
        /// Read a section from scenery.cfg and parse data
        /// </summary>
        /// <param name="iniData">SimIni data object</param>
        /// <param name="sectionName">Section name to read</param>
        /// <param name="profile">Simulator profile to use</param>
        /// <param name="parentSceneryCfgFile">Parent scenery.cfg file</param>
        /// <remarks>
        /// Throws an exception when an error occurs
        /// </remarks>
        public SceneryLayer(SimIniData iniData, string sectionName, Profile profile, SceneryCfgFile parentSceneryCfgFile)
        {
            // The whole parse is wrapped, so any failure, including a too-short section name, is
            // logged and rethrown with the section name attached.
            try
            {
                this.profile = profile;
                this.parentSceneryCfgFile = parentSceneryCfgFile;
                this.sectionName = sectionName;
                // Keeps the original section so Save can copy its keys back. It is null when no
                // section has this name, and Save then copies nothing.
                section = iniData.Sections.Where(x => x.SectionName == this.sectionName).FirstOrDefault();
                title = iniData.Read<string>(sectionName, "title");
                string sn = this.sectionName.ToLower();
                // Lowercasing makes the match case-insensitive, so General and GENERAL are both
                // treated as the general section.
                if (sn == "general")
                {
                    isGeneralLayer = true;
                    layer = -1;
                    sectionNumber = -1;
                    description = iniData.Read<string>(sectionName, "description");
                    cleanOnExit = iniData.Read<bool>(sectionName, "clean_on_exit");
                }
                else
                {
                    int n;
                    // Substring(5) drops the five-character prefix, and leading zeros are trimmed
                    // before parsing. For example, Area.042 gives 042, then 42. Area.000 trims to
                    // an empty string, TryParse fails, and the number becomes -2, which Validate
                    // reports. A name shorter than five characters makes Substring throw.
                    sectionNumber = (int.TryParse(sn.Substring(5).TrimStart('0'), out n)) ? n : -2;
                    ClearErrors();
                    localPath = iniData.Read<string>(sectionName, "local");
                    remotePath = iniData.Read<string>(sectionName, "remote");
                    // Prefers the local path and falls back to the remote one. Folder starts from
                    // the same choice.
                    path = !string.IsNullOrWhiteSpace(localPath) ? localPath : remotePath;
                    folder = localPath;
                    // With a blank local path the layer is treated as remote, even when the remote
                    // path is blank too.
                    if (string.IsNullOrWhiteSpace(localPath))
                    {
                        isRemotePath = true;
                        folder = remotePath;
                    }

                    if (!string.IsNullOrWhiteSpace(folder))
                    {
                        // Lowercases the folder and strips trailing backslashes, then appends a
                        // scenery subfolder unless one is already last. For example, Scenery\World
                        // becomes scenery\world\scenery, which has no colon and is not a UNC path,
                        // so it is combined with profile.SimPath.
                        folder = folder.ToLower().TrimEnd('\\');
                        if (!folder.EndsWith(@"\scenery"))
                            folder = System.IO.Path.Combine(folder, "scenery");
                        // A path with a colon is passed through ToUnc. Other relative paths are
                        // rooted at the simulator path. Paths already starting with two
                        // backslashes are kept.
                        if (folder.Contains(":"))
                            folder = folder.ToUnc();
                        else if (!folder.StartsWith(@"\\"))
                            folder = System.IO.Path.Combine(profile.SimPath, folder);
                    }

                    // Parse other properties
                    layer = iniData.Read<int>(sectionName, "layer");
                    active = iniData.Read<bool>(sectionName, "active");
                    required = iniData.Read<bool>(sectionName, "required");
                    exclude = iniData.Read<string>(sectionName, "exclude");

                    // The exclude entry is split on commas and needs more than four parts: four
                    // coordinates plus at least one type keyword. Any shorter entry sets exclude
                    // to null, so the flags stay false and the area stays zero.
                    if (!string.IsNullOrWhiteSpace(exclude))
                    {
                        exclude = exclude.ToLower().Trim();
                        string[] split = exclude.Split(new char[] { ',' });
                        if (split.Length > 4)
                        {
                            // The first two parts are the start latitude and longitude, and the
                            // next two are the end latitude and longitude. Each is converted by
                            // GeoLocation.DegrMinToDouble.
                            double startLat = GeoLocation.DegrMinToDouble(split[0].Trim());
                            double startLon = GeoLocation.DegrMinToDouble(split[1].Trim());
                            double endLat = GeoLocation.DegrMinToDouble(split[2].Trim());
                            double endLon = GeoLocation.DegrMinToDouble(split[3].Trim());

                            //Verify validity of area coordinates
                            if (endLon - startLon <= 90 && startLat - endLat <= 45)
                            {
                                // Reached only when the longitude span is at most 90 and the
                                // latitude drop is at most 45. For example, start 50,-10 and end
                                // 40,5 give 15 and 10, which passes. Keywords are matched anywhere
                                // in the whole lowercased entry, and all sets every flag.
                                excludeArea = new LocationRect(new Location(startLat, startLon), new Location(endLat, endLon));
                                excludeAirports = exclude.Contains("objects") || exclude.Contains("all");
                                excludeVors = exclude.Contains("vors") || exclude.Contains("all");
                                excludeNdbs = exclude.Contains("ndbs") || exclude.Contains("all");
                            }
                            else
                            {
                                // An area over the size limits discards the entry, so Exclude
                                // reads null and no flags are set.
                                exclude = null;
                            }
                        }
                        else
                        {
                            exclude = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged at Trace level; the wrapped exception keeps the original as its inner
                // exception.
                logger.Trace("Error processing scenery layer: " + sectionName, e);
                throw new Exception("Error processing scenery layer: " + sectionName, e);
            }
        }

        /// <summary>
        /// Writes the layer's properties to the iniData object
        /// </summary>
        /// <param name="iniData">iniData object containing contents of scenery.cfg</param>
        public void Save(SimIniData iniData)
        {
            // A null target writes nothing.
            if (iniData == null) return;

            // Copy original key data from the source file
            if (section != null)
                foreach (KeyData k in section.Keys)
                    if (!string.Equals(k.KeyName, "local", StringComparison.OrdinalIgnoreCase) && !string.Equals(k.KeyName, "remote", StringComparison.OrdinalIgnoreCase))
                        iniData.Write<string>(sectionName, k.KeyName, k.Value);

            // Title and the keys below are written after the copied original keys. The local and
            // remote keys are skipped in the copy, so only non-blank current paths reach the
            // output.
            iniData.Write<string>(sectionName, "title", title);
            if (IsGeneralLayer)
            {
                // The General section writes only clean_on_exit explicitly; its description is
                // carried over only through the copied keys.
                iniData.Write<bool>(sectionName, "clean_on_exit", cleanOnExit);
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(localPath)) iniData.Write<string>(sectionName, "local", localPath);
                if (!string.IsNullOrWhiteSpace(remotePath)) iniData.Write<string>(sectionName, "remote", remotePath);
                iniData.Write<int>(sectionName, "layer", layer);
                iniData.Write<bool>(sectionName, "active", active);
                iniData.Write<bool>(sectionName, "required", required);
            }
        }

        /// <summary>
        /// The profile parameter is not read; the scan uses the folder derived in the constructor.
        /// Folders containing tzfiles are skipped, and only *.bgl files directly in the folder are
        /// scanned.
        /// </summary>
        public void ProcessBgls(Profile profile)
        {
            if (!folder.Contains("tzfiles"))
                if (Directory.Exists(folder))
                {
                    foreach (string s in Directory.GetFiles(folder, "*.bgl", SearchOption.TopDirectoryOnly))
                    {
                        FileInfo file = new FileInfo(s);
                        string name = System.IO.Path.GetFileName(s).ToLower();
                        // Skips files by name prefix or a disable marker, and skips empty files
                        // and files over 100,000,000 bytes.
                        bool excludeFile = name.StartsWith("obx") || name.StartsWith("brx") || name.StartsWith("cvx")
                            || name.StartsWith("fsgdem") || name.StartsWith("_fsgdem") || name.StartsWith("dem")
                            || name.StartsWith("image") || name.StartsWith("traffic") || name.Contains("disable")
                            || file.Length == 0 || file.Length > 100000000;

                        if (!excludeFile)
                        {
                            BglFile bglFile = new BglFile(s);
                            if (!bglFile.HasErrors)
                            {
                                // The shared lists are appended under sync, this instance's lock
                                // object. Afterwards the BglFile's list references are nulled so
                                // they are dropped from it once copied.
                                lock (sync)
                                {
                                    airports.AddRange(bglFile.Airports);
                                    vors.AddRange(bglFile.Vors);
                                    ilss.AddRange(bglFile.Ilss);
                                    ndbs.AddRange(bglFile.Ndbs);
                                    markers.AddRange(bglFile.Markers);
                                    boundaries.AddRange(bglFile.Boundaries);
                                    waypoints.AddRange(bglFile.Waypoints);
                                }
                                // Release memory
                                bglFile.Airports = null;
                                bglFile.Vors = null;
                                bglFile.Ilss = null;
                                bglFile.Ndbs = null;
                                bglFile.Markers = null;
                                bglFile.Boundaries = null;
                                bglFile.Waypoints = null;
                            }
                        }
                    }

                    // Check for duplicate airports, caused by one airport spanning multiple BGL files
                    for (int i = 0; i < airports.Count; i++)
                    {
                        // Each airport is compared with every earlier one using Airport's ==
                        // operator. On a match, its sub-lists are appended to the earlier entry
                        // and it is removed, and i steps back so the next airport is not skipped.
                        // For example, [A from file 1, B, A from file 2] becomes [A merged, B].
                        Airport c1 = airports[i];
                        for (int j = 0; j < i; j++)
                        {
                            Airport c2 = airports[j];
                            if (c2 == c1)
                            {
                                (c2.Approaches as List<Approach>).AddRange(c1.Approaches);
                                (c2.RadioStations as List<RadioStation>).AddRange(c1.RadioStations);
                                (c2.Helipads as List<Helipad>).AddRange(c1.Helipads);
                                (c2.Runways as List<Runway>).AddRange(c1.Runways);
                                c2.StartPoints.AddRange(c1.StartPoints);
                                (c2.TaxiWaypaths as List<TaxiWaypath>).AddRange(c1.TaxiWaypaths);
                                (c2.TaxiWaypoints as List<TaxiWaypoint>).AddRange(c1.TaxiWaypoints);
                                (c2.Parkings as List<Parking>).AddRange(c1.Parkings);
                                // The earlier airport keeps its own delete record and takes the
                                // later one's only when it has none.
                                if (c2.DeleteAirportRecord == null) c2.DeleteAirportRecord = c1.DeleteAirportRecord;

                                airports.RemoveAt(i);
                                i--;
                            }
                        }
                    }
                }


        }
        #endregion

        #region IComparable Members
        /// <summary>
        /// A null other returns -1, so this layer sorts before null. For example, layer 3 compared
        /// with layer 5 gives -1. The General layer has layer -1 and so sorts before areas numbered
        /// zero or more.
        /// </summary>
        public int CompareTo(SceneryLayer other)
        {
            if (other == null)
                return -1;
            else if (other.layer > layer)
                return -1;
            else if (other.layer == layer)
                return 0;
            else
                return 1;
        }
        #endregion

        #region IDataErrorInfo
        /// <summary>
        /// Validates the scenery layer, used only after adding or editing a layer
        /// </summary>
        public void Validate()
        {
            // Skip revalidation when errors are known and the layer is unchanged
            if (HasErrors && !isDirty)
                return;

            // Errors are cleared before the early returns, so remote profiles, inactive layers and
            // undraggable layers end with no errors at all.
            ClearErrors();
            if (profile.IsRemote || !active)
                return;

            if (!canDrag)
                return;

            List<string> error = new List<string>();
            // Section names are checked in order, and only the first failing rule is recorded. A
            // name that passes the prefix check but parsed to -2, such as Area.000, gets the
            // section number message.
            string sn = sectionName.ToLower();
            //Validate SectionName
            if (string.IsNullOrWhiteSpace(sectionName))
                error.Add("section name is empty");
            else if (!sn.StartsWith("area.") && sn != "general")
                error.Add("section name must be 'General' or start with 'Area.'");
            else if (sectionNumber == -2)
                error.Add("section number invalid");
            // An empty list removes the key in SetErrors, so a property that passes leaves no
            // entry behind.
            SetErrors(SectionNamePropertyName, error);

            //Validate Title
            error = new List<string>();
            if (string.IsNullOrWhiteSpace(title))
                error.Add("title cannot be empty");
            SetErrors(TitlePropertyName, error);

            // The path rules apply only to Area layers. The existence check uses the derived
            // folder, including the appended scenery subfolder, not the raw local path.
            if (!isGeneralLayer)
            {
                //Validate Path
                error = new List<string>();
                if (string.IsNullOrWhiteSpace(localPath) && string.IsNullOrWhiteSpace(remotePath) && !profile.IsRemote)
                    error.Add("local and remote path are both empty");
                else if (!string.IsNullOrWhiteSpace(localPath) && !string.IsNullOrWhiteSpace(remotePath))
                    error.Add("both local and remote path specified");
                else if (!profile.IsRemote && !Directory.Exists(folder))
                    error.Add(string.Format("folder {0} does not exist", folder));
                SetErrors(PathPropertyName, error);
            }
        }

        /// <summary>
        /// A null or empty name returns a new flattened list with one line per error, for example
        /// Layer Area.001, My Title: title cannot be empty. A named property returns the stored
        /// list itself rather than a copy.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            List<string> result = new List<string>();
            if (string.IsNullOrEmpty(propertyName))
            {
                if (HasErrors)
                {
                    foreach (KeyValuePair<string, List<string>> pair in errors)
                        foreach (string s in pair.Value)
                            result.Add(string.Format("Layer {0}, {1}: {2}", sectionName, title, s));
                }
                return result;
            }
            else
            {
                if (errors == null || !errors.ContainsKey(propertyName))
                    return result;
                return errors[propertyName];
            }
        }

        public string GetAllErrors()
        {
            // The cast holds because GetErrors(null) always returns a List<string>, so an
            // error-free layer yields an empty string.
            return String.Join("\n", GetErrors(null) as List<string>);
        }

        public bool HasErrors
        {
            // Only non-empty lists are stored, so any entry means at least one error.
            get { return errors != null && errors.Any(); }
        }

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Replaces the errors for one property. ErrorsChanged is raised on the UI thread through
        /// DispatcherHelper, and any exception from scheduling it is swallowed.
        /// </summary>
        public void SetErrors(string propertyName, List<string> propertyErrors)
        {
            if (errors == null) return;
            errors.Remove(propertyName);
            if (propertyErrors != null && propertyErrors.Any())
                errors.Add(propertyName, propertyErrors);

            try
            {
                if (ErrorsChanged != null)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                    });
                }
            }
            catch { }
        }

        /// <summary>
        /// Appends to any existing list instead of replacing it, and raises ErrorsChanged even when
        /// nothing was added.
        /// </summary>
        public void AddErrors(string propertyName, List<string> propertyErrors)
        {
            if (errors == null) return;

            if (propertyErrors != null && propertyErrors.Any())
            {
                if (errors.ContainsKey(propertyName))
                {
                    errors[propertyName].AddRange(propertyErrors);
                }
                else
                    errors.Add(propertyName, propertyErrors);
            }

            if (ErrorsChanged != null)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                });
            }
        }

        /// <summary>
        /// A null or blank name clears every property, and the event then carries that same name to
        /// signal a change to the whole object.
        /// </summary>
        protected void ClearErrors(string propertyName = null)
        {
            if (errors == null) return;

            if (string.IsNullOrWhiteSpace(propertyName))
            {
                errors.Clear();
            }
            else
                errors.Remove(propertyName);

            try
            {
                if (ErrorsChanged != null)
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
                    });
                }
            }
            catch { }
        }

        /// <summary>
        /// Created with the instance; the null checks in the error methods cover a derived class
        /// setting it to null.
        /// </summary>
        protected Dictionary<string, List<string>> errors =
          new Dictionary<string, List<string>>();
        #endregion

        #region Raise Property Changed
#pragma warning disable 0067
        /// <summary>
        /// Both change events are raised synchronously on the calling thread, unlike ErrorsChanged,
        /// which goes through the UI dispatcher.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;
        protected virtual void RaisePropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
#pragma warning restore

        #endregion
        #region Refresh Bindings
        public void RefreshBindings()
        {
            // An empty property name tells bound views that every property may have changed.
            RaisePropertyChanged(string.Empty);
        }
        #endregion
        #region Private Attributes
        /// <summary>
        /// Per-instance lock, so it orders appends only within this layer's lists.
        /// </summary>
        private object sync = new object();
        /// <summary>
        /// The original section as read, or null from the designer constructor or when the section
        /// was not found.
        /// </summary>
        private SectionData section;
        private Profile profile;
        private SceneryCfgFile parentSceneryCfgFile;
        /// <summary>
        /// Shared by all instances; used only to trace parse failures.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        #endregion
    }
}
