/*
 * Models one aircraft variation read from a section of an aircraft configuration file and exposes
 * it to WPF bindings. The main constructor parses the section's keys and resolves relative
 * thumbnail, checklist and reference paths against the configuration file's folder. It stores
 * those paths lowercased and relative to the profile's SimPath, and links the variation to Airline
 * and ParkingCategory rows from the database context. Lazy getters later turn the stored paths
 * back into a bitmap and Telerik documents, asking the current profile by message for SimPath.
 * Save writes the ATC and tail-number keys back to the same section, and the private Get* helpers
 * feed FuelFlow and RequiredThrust with drag, lift and density figures.
 */
namespace DorneZa.SimLauncherX.Model {
#pragma warning disable 1591

	#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Model.Common;
#endregion Using Directives

public class AircraftVariation : ObservableINotifyDataErrorInfoObject , System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
        #region Private Data

        /// <summary>
        /// Directory of the entry assembly's CodeBase, converted from a URI to a local path; it is
        /// evaluated once per instance when the object is constructed.
        /// </summary>
        private readonly string applicationDirectory = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath);
    /// <summary>
    /// Shared by all instances; load and save failures in this class are written only at trace
    /// level.
    /// </summary>
    private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    /// <summary>
    /// NaN marks that GetCd0 has not yet produced a value. Once a number is computed it is reused,
    /// including 0 for a missing or unreadable .air file.
    /// </summary>
    private double Cd0 = double.NaN;
    /// <summary>
    /// Empty until AiAircraftImage first runs; that getter then fills it and keeps the chosen
    /// resource path.
    /// </summary>
    private string aiAircraftImage = string.Empty;
    /// <summary>
    /// Both lists are created here so the constructors can add to them; the getters have no
    /// setters, so callers change the contents, not the list instances.
    /// </summary>
    private IList<ParkingCategory> parkingCategories = new List<ParkingCategory>();
    private IList<Airline> airlineParkings = new List<Airline>();
    private string title;
    private string sim;
    private string model;
    private string panel;
    private string sound;
    private string texture;
    private string checklist;
    private string reference;
    private string thumbnail;
    private string tailNumber;
    private bool? tailNumberEnabled;
    private string tailNumberColor;
    private string atcFlightNumber;
    private bool? atcHeavy;
    private string atcModel;
    private string description;
    private string airlineId;
    private int typeId;
    private string cfgFileSection;
    private string uiPublisher;
    private string uiManufacturer;
    private string uiType;
    private string uiRole;
    private string uiVariation;
    private bool isPmdg;
    private string pmdgSaveFolder;
    private AircraftType aircraftType;
    private Airline airline;
    #endregion Private Data
    #region Cstor

    /// <summary>
    ///     This constructor is added to all of the entity classes declared in
    ///     this model. It allows you to create a new object in two ways:
    ///     <para>
    ///         1 - With no parameters,
    ///     </para>
    ///     <para>
    ///         2 - Or you specify initial values for the key properties.
    ///     </para>
    ///     <para>You can use the empty constructor when using fixups.</para>
    /// </summary>
    public AircraftVariation() {
	}
    /// <summary>
    /// Lightweight variant with only a title. The thumbnail points at the generic airplane image
    /// under SimPath and stays absolute, unlike the lowercased SimPath-relative path the
    /// configuration-driven constructor stores.
    /// </summary>
    public AircraftVariation(DorneZa.SimLauncherX.Model.Common.Profile profile, string title) {
        this.title = title;
        this.thumbnail = System.IO.Path.Combine(profile.SimPath, "Uires\\airplane.jpg");
    }
    /// <summary>
    /// Builds a variation from one section of the aircraft type's configuration file. cfgData
    /// supplies fallback checklist and reference keys from section fltsim.0, and dbContext supplies
    /// Airline and ParkingCategory rows that are linked in both directions.
    /// </summary>
    public AircraftVariation(SimLauncherDatabase dbContext, DorneZa.SimLauncherX.Model.Common.Profile profile, SimIniData cfgData, IniParser.Model.SectionData section, AircraftType aircraftType) {
        string tmp = string.Empty;
        // Every relative path in the section is resolved against this folder, the one that holds
        // the type's configuration file.
        string aircraftTypePath = System.IO.Path.GetDirectoryName(aircraftType.CfgFileProxy);
        this.CfgFileSection = section.SectionName;
        this.AircraftType = aircraftType;
        this.thumbnail = string.Empty;
        // Each text key is read once into tmp; a missing key becomes an empty string. The title
        // has only spaces and tabs trimmed, while the other text keys also lose surrounding
        // quotes.
        this.Title = (tmp = section.Keys["title"]) == null ? string.Empty : tmp.Trim(' ','\t');
        this.Sim = (tmp = section.Keys["sim"]) == null ? string.Empty : tmp.Trim('"',' ','\t');
        this.UiVariation = (tmp = section.Keys["ui_variation"]) == null ? string.Empty : tmp.Trim('"',' ','\t');
        this.UiManufacturer = (tmp = section.Keys["ui_manufacturer"]) == null ? string.Empty : tmp.Trim('"',' ','\t');
        this.UiPublisher = (tmp = section.Keys["ui_createdBy"]) == null ? string.Empty : tmp.Trim('"',' ','\t');
        this.UiType = (tmp = section.Keys["ui_type"]) == null ? string.Empty : tmp.Trim('"',' ','\t');
        this.UiRole = (tmp = section.Keys["ui_typerole"]) == null ? string.Empty : tmp.Trim('"',' ','\t');
        // Model, panel, sound and texture are kept raw and may be null when absent; Texture is
        // rewritten below when the thumbnail has to be derived from it.
        this.Model = section.Keys["model"];
        this.Panel = section.Keys["panel"];
        this.Sound = section.Keys["sound"];
        this.Texture = section.Keys["texture"];
        this.Thumbnail = section.Keys["ui_thumbnailfile"];
        // Without an explicit ui_thumbnailfile key, the image is looked for in the texture folder
        // named after the Texture value.
        if (string.IsNullOrWhiteSpace(this.Thumbnail)) {
            string thumbnailPath = aircraftTypePath;
            if (!string.IsNullOrWhiteSpace(this.Texture)) {
                // Each leading ..\ moves thumbnailPath up one directory and drops three
                // characters. Example: type folder C:\S\Air\A with texture ..\B gives folder
                // C:\S\Air and texture B, so the candidate becomes
                // C:\S\Air\texture.B\thumbnail.jpg.
                while (this.Texture.StartsWith("..\\")) {
                    thumbnailPath = System.IO.Path.GetDirectoryName(thumbnailPath);
                    if (this.Texture.Length > 3) {
                        this.Texture = this.Texture.Substring(3);
                    }
                    else {
                        this.Texture = string.Empty;
                    }
                }
                // Leftover backslashes are removed so Path.Combine does not treat a leading
                // backslash as a rooted path that discards thumbnailPath.
                this.Texture = this.Texture.Trim('\\');
            }
            try {
                // An empty Texture yields texture\thumbnail.jpg; otherwise the folder is
                // texture.<Texture>. Path.Combine throws on illegal path characters, and the catch
                // turns that into an empty path that the existence check below replaces.
                this.Thumbnail = System.IO.Path.Combine(thumbnailPath, string.Format("texture{0}{1}\\thumbnail.jpg", string.IsNullOrWhiteSpace(this.Texture) ? string.Empty : ".", this.Texture));
            }
            catch {
                this.Thumbnail = string.Empty;
            }
        }
        else {
            // An explicit ui_thumbnailfile value gets the same ..\ walking as Texture, relative to
            // the configuration folder.
            string thumbnailPath = aircraftTypePath;
            while (this.Thumbnail.StartsWith("..\\")) {
                thumbnailPath = System.IO.Path.GetDirectoryName(thumbnailPath);
                if (this.Thumbnail.Length > 3) {
                    this.Thumbnail = this.Thumbnail.Substring(3);
                }
                else {
                    this.Thumbnail = string.Empty;
                }
            }
            this.Thumbnail = this.Thumbnail.Trim('\\');
            try {
                this.Thumbnail = System.IO.Path.Combine(thumbnailPath, this.Thumbnail);
            }
            catch {
                this.Thumbnail = string.Empty;
            }
        }
        // A blank or non-existent thumbnail falls back to one of two generic images in SimPath's
        // Uires folder, chosen by whether the type is a helicopter.
        if (string.IsNullOrWhiteSpace(this.Thumbnail) || !System.IO.File.Exists(this.Thumbnail)) {
            this.Thumbnail = System.IO.Path.Combine(profile.SimPath, string.Format("Uires\\{0}.jpg", aircraftType.Category == AircraftCategories.Helicopter ? "helicopter" : "thumbnail"));
        }
        // Stores the path lowercased with the SimPath text removed, making it relative to SimPath;
        // ThumbnailProxy later trims the leading backslash and recombines it. Example: SimPath
        // C:\Sim and C:\Sim\Air\A\texture\thumbnail.jpg become \air\a\texture\thumbnail.jpg.
        this.Thumbnail = this.Thumbnail.ToLower().Replace(profile.SimPath.ToLower(), string.Empty);
        this.TailNumber = string.Empty;
        // TailNumber stays an empty string, not null, when atc_id is missing or blank.
        tmp = section.Keys["atc_id"];
        if (!string.IsNullOrWhiteSpace(tmp)) {
            this.TailNumber = tmp.Trim('"',' ','\t');
        }
        // The flag text is converted to an integer first, so any nonzero value gives true and zero
        // gives false.
        this.TailNumberEnabled = Convert.ToBoolean((section.Keys["atc_id_enable"]).ToInt());
        this.TailNumberColor = section.Keys["atc_id_color"];
        // The publisher comparison is exact and case-sensitive; only a match triggers the
        // save-folder search below.
        this.IsPmdg = this.UiPublisher == "PMDG";
        this.PmdgSaveFolder = string.Empty;
        if (this.IsPmdg) {
            if (!string.IsNullOrWhiteSpace(this.TailNumber)) {
                // First attempt: find <TailNumber>.ini anywhere below the folder under SimPath
                // named after the publisher, then take that file's grandparent folder plus
                // PanelState. Example: ...\X\Y\N1.ini gives ...\X\PanelState. If that folder does
                // not exist, the enumeration throws and the exception leaves the constructor.
                tmp = System.IO.Directory.EnumerateFiles(System.IO.Path.Combine(profile.SimPath, "PMDG"), string.Format("{0}.ini", this.TailNumber), System.IO.SearchOption.AllDirectories).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(tmp)) {
                    this.PmdgSaveFolder = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetDirectoryName(tmp)), "PanelState");
                }
            }
            // Second attempt, when nothing was found or the folder is absent: the first directory
            // directly under the publisher folder whose name contains the type number found in
            // Sim, tested in the order shown, plus PanelState.
            if (string.IsNullOrWhiteSpace(this.PmdgSaveFolder) || !System.IO.Directory.Exists(this.PmdgSaveFolder)) {
                if (this.Sim.Contains("737")) {
                    tmp = System.IO.Directory.EnumerateDirectories(System.IO.Path.Combine(profile.SimPath, "PMDG"), "*737*").FirstOrDefault();
                    if (!string.IsNullOrWhiteSpace(tmp)) {
                        this.PmdgSaveFolder = System.IO.Path.Combine(tmp, "PanelState");
                    }
                }
                else if (this.Sim.Contains("747")) {
                    tmp = System.IO.Directory.EnumerateDirectories(System.IO.Path.Combine(profile.SimPath, "PMDG"), "*747*").FirstOrDefault();
                    if (!string.IsNullOrWhiteSpace(tmp)) {
                        this.PmdgSaveFolder = System.IO.Path.Combine(tmp, "PanelState");
                    }
                }
                else if (this.Sim.Contains("777")) {
                    tmp = System.IO.Directory.EnumerateDirectories(System.IO.Path.Combine(profile.SimPath, "PMDG"), "*777*").FirstOrDefault();
                    if (!string.IsNullOrWhiteSpace(tmp)) {
                        this.PmdgSaveFolder = System.IO.Path.Combine(tmp, "PanelState");
                    }
                }
            }
            // A candidate that does not exist on disk is cleared, so for these variations
            // PmdgSaveFolder ends up either an existing folder or empty.
            if (!string.IsNullOrWhiteSpace(this.PmdgSaveFolder) && !System.IO.Directory.Exists(this.PmdgSaveFolder)) {
                this.PmdgSaveFolder = string.Empty;
            }
        }
        this.AtcFlightNumber = section.Keys["atc_flight_number"];
        // Same integer-to-boolean conversion as atc_id_enable.
        this.AtcHeavy = Convert.ToBoolean((section.Keys["atc_heavy"]).ToInt());
        this.AtcModel = section.Keys["atc_model"];
        // The airline is matched on IcaoName, the same field Save writes back; a blank or
        // unmatched atc_airline leaves Airline unchanged.
        tmp = section.Keys["atc_airline"];
        if (!string.IsNullOrWhiteSpace(tmp)) {
            Airline airline;
            if ((airline = dbContext.Airlines.Where(al => al.IcaoName == tmp).FirstOrDefault()) != null) {
                this.Airline = airline;
            }
        }
        // Checklist, reference, description and parking data are read only for non-AI types; AI
        // variations keep these null or as empty lists.
        if (!aircraftType.IsAi) {
            this.Checklist = section.Keys["kb_checklists"];
            if (string.IsNullOrWhiteSpace(this.Checklist)) {
                // Falls back to the type-wide value in section fltsim.0 of the already parsed
                // configuration.
                this.Checklist = cfgData.Read<string>("fltsim.0", "kb_checklist");
            }
            if (!string.IsNullOrWhiteSpace(this.Checklist)) {
                string checklistPath = aircraftTypePath;
                // Same ..\ resolution as the thumbnail, after which .htm is appended to the bare
                // name.
                while (this.Checklist.StartsWith("..\\")) {
                    checklistPath = System.IO.Path.GetDirectoryName(checklistPath);
                    if (this.Checklist.Length > 3) {
                        this.Checklist = this.Checklist.Substring(3);
                    }
                    else {
                        this.Checklist = string.Empty;
                    }
                }
                this.Checklist = this.Checklist.Trim('\\');
                try {
                    this.Checklist = System.IO.Path.Combine(checklistPath, this.Checklist + ".htm");
                }
                catch {
                    this.Checklist = string.Empty;
                }
                // Resolution order is <name>.htm, then the same name with .txt, then the packaged
                // EmptyChecklist.htm resource URI, which ChecklistProxy recognises by its prefix.
                if (string.IsNullOrWhiteSpace(this.Checklist)) {
                    this.Checklist = "/SimLauncherX;component/Resources/ContentFiles/EmptyChecklist.htm";
                }
                else if (!System.IO.File.Exists(this.Checklist)) {
                    try {
                        this.Checklist = System.IO.Path.ChangeExtension(this.Checklist, ".txt");
                        if (!System.IO.File.Exists(this.Checklist)) {
                            this.Checklist = "/SimLauncherX;component/Resources/ContentFiles/EmptyChecklist.htm";
                        }
                    }
                    catch {
                        this.Checklist = "/SimLauncherX;component/Resources/ContentFiles/EmptyChecklist.htm";
                    }
                }
            }
            else {
                this.Checklist = "/SimLauncherX;component/Resources/ContentFiles/EmptyChecklist.htm";
            }
            // Lowercasing also applies to the resource URI, which is why ChecklistProxy compares
            // against an all-lowercase prefix; file paths become SimPath-relative as for
            // Thumbnail.
            this.Checklist = this.Checklist.ToLower().Replace(profile.SimPath.ToLower(), string.Empty);
            // Reference goes through exactly the same lookup, extension fallback and relativising
            // steps as Checklist, with EmptyReference.htm as its fallback.
            this.Reference = section.Keys["kb_reference"];
            if (string.IsNullOrWhiteSpace(this.Reference)) {
                this.Reference = cfgData.Read<string>("fltsim.0", "kb_reference");
            }
            if (!string.IsNullOrWhiteSpace(this.Reference)) {
                string referencePath = aircraftTypePath;
                while (this.Reference.StartsWith("..\\")) {
                    referencePath = System.IO.Path.GetDirectoryName(referencePath);
                    if (this.Reference.Length > 3) {
                        this.Reference = this.Reference.Substring(3);
                    }
                    else {
                        this.Reference = string.Empty;
                    }
                }
                this.Reference = this.Reference.Trim('\\');
                try {
                    this.Reference = System.IO.Path.Combine(referencePath, this.Reference + ".htm");
                }
                catch {
                    this.Reference = string.Empty;
                }
                if (string.IsNullOrWhiteSpace(this.Reference)) {
                    this.Reference = "/SimLauncherX;component/Resources/ContentFiles/EmptyReference.htm";
                }
                else if (!System.IO.File.Exists(this.Reference)) {
                    try {
                        this.Reference = System.IO.Path.ChangeExtension(this.Reference, ".txt");
                        if (!System.IO.File.Exists(this.Reference)) {
                            this.Reference = "/SimLauncherX;component/Resources/ContentFiles/EmptyReference.htm";
                        }
                    }
                    catch {
                        this.Reference = "/SimLauncherX;component/Resources/ContentFiles/EmptyReference.htm";
                    }
                }
            }
            else {
                this.Reference = "/SimLauncherX;component/Resources/ContentFiles/EmptyReference.htm";
            }
            this.Reference = this.Reference.ToLower().Replace(profile.SimPath.ToLower(), string.Empty);
            this.Description = string.Empty;
            tmp = section.Keys["description"];
            if (!string.IsNullOrWhiteSpace(tmp)) {
                // Two-character \n sequences in the file become real line breaks; the text is then
                // cut to at most 4000 characters.
                this.Description = tmp.Trim('"',' ','\t').Replace("\\n", "\n");
            }
            if (!string.IsNullOrWhiteSpace(this.Description) && this.Description.Length > 4000) {
                this.Description = this.Description.Substring(0, 4000);
            }
            tmp = (section.Keys["atc_parking_types"]);
            if (!string.IsNullOrWhiteSpace(tmp)) {
                // Distinct runs before trimming, so "A, A" yields two pieces that both trim to A;
                // the Contains checks keep each category once on both sides. Names that do not
                // parse as ParkingCategories are skipped, and the matching row is used without a
                // null check, so each parsed category is expected to have a row.
                foreach (string key in tmp.Split(',').Distinct().ToArray()) {
                    tmp = key.Trim();
                    ParkingCategories parkingCategory;
                    if (Enum.TryParse(tmp, out parkingCategory)) {
                        var result = dbContext.ParkingCategories.Where(p => p.Category == parkingCategory).FirstOrDefault();
                        if (!result.AircraftVariations.Contains(this)) {
                            result.AircraftVariations.Add(this);
                        }
                        if (!this.ParkingCategories.Contains(result)) {
                            this.ParkingCategories.Add(result);
                        }
                    }
                }
            }
            tmp = section.Keys["atc_parking_codes"];
            if (!string.IsNullOrWhiteSpace(tmp)) {
                // Each code is matched against Airline.IcaoId and linked both ways. There is no
                // Contains check here, so a code repeated with different spacing, such as "AB,
                // AB", is added twice.
                foreach (string key in tmp.Split(',').Distinct().ToArray()) {
                    tmp = key.Trim();
                    var result = dbContext.Airlines.Where(al => al.IcaoId == tmp).FirstOrDefault();
                    if (result != null) {
                        result.ParkingAircraftVariations.Add(this);
                        this.AirlineParkings.Add(result);
                    }
                }
            }
        }
    }
    #endregion Cstor
    /// <summary>
    /// Creates a copy of the variation
    /// </summary>
    /// <returns></returns>
    public AircraftVariation Clone()
    {
        // Shallow copy: the clone shares the parking and airline lists, the AircraftType and
        // Airline objects, any cached bitmap, documents and VSpeeds, and the current event
        // subscribers, because MemberwiseClone also copies the delegate fields.
        return (AircraftVariation) this.MemberwiseClone();
    }
    #region Getter / Setter

        public const string IsActiveVariationPropertyName = "IsActiveVariation";

        /// <summary>
        /// In-memory UI flag; it is not read from the configuration section and Save does not write
        /// it.
        /// </summary>
        private bool isActiveVariation;

        /// <summary>
        /// Sets and gets the IsActiveVariation property.
        /// </summary>
        public bool IsActiveVariation
        {
            get
            {
                return isActiveVariation;
            }

            set
            {
                if (isActiveVariation == value)
                {
                    return;
                }

                OnPropertyChanging(IsActiveVariationPropertyName);
                isActiveVariation = value;
                OnPropertyChanged(IsActiveVariationPropertyName);
            }
        }

    /// <summary>
    /// Picks a packaged image once and caches it: helicopters first, then piston engines, otherwise
    /// AiAircraft.png. It reads the aircraftType field directly, so AircraftType must be set before
    /// the first read.
    /// </summary>
    public string AiAircraftImage
    {
        get
        {
            if (string.IsNullOrWhiteSpace(aiAircraftImage))
            {
                return aiAircraftImage = this.aircraftType.Category == AircraftCategories.Helicopter ? "/Resources/Images/Large/AiAircraftGARotor.png" : this.aircraftType.EngineType == EngineTypes.Piston ? "/Resources/Images/Large/AiAircraftGA.png" : "/Resources/Images/Large/AiAircraft.png";
            }
            return aiAircraftImage;
        }
    }

    /// <summary>
    /// Hidden from property grids by Browsable(false); assignments are ignored, and the text is
    /// UiType and UiVariation joined by a space.
    /// </summary>
    [Browsable(false)]
    public string TileContentText
    {
        get {
            return this.UiType + " " + this.UiVariation;
        }
        set { }

    }

        public const string TailNumberColorProxyPropertyName = "TailNumberColorProxy";

        /// <summary>
        /// Caches the parsed colour. After the first read it is not recomputed from
        /// tailNumberColor, so a later TailNumberColor change does not show through this property.
        /// </summary>
        private System.Windows.Media.Color? tailNumberColorProxy;

        /// <summary>
        /// Sets and gets the TailNumberColorProxy property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        [Browsable(false)]
        public System.Windows.Media.Color TailNumberColorProxy
        {
            get
            {
                if ((!this.tailNumberColorProxy.HasValue))
                {
                    // The stored colour text must be exactly 10 characters, such as 0xRRGGBB00,
                    // with the RGB hex digits at positions 2 to 7. Anything blank or of another
                    // length becomes red.
                    if (string.IsNullOrWhiteSpace(this.tailNumberColor) || (!(this.tailNumberColor.Length == 10)))
                    {
                        this.tailNumberColorProxy = System.Windows.Media.Colors.Red;
                        return this.tailNumberColorProxy.Value;
                    }
                    int val;
                    // TryParse only validates the six hex digits; the colour itself comes from
                    // ColorConverter with an opaque FF alpha. Example: 0x00FF0000 gives #FF00FF00,
                    // opaque green.
                    if (!int.TryParse(this.tailNumberColor.Substring(2, 6), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.CurrentCulture, out val))
                    {
                        this.tailNumberColorProxy = System.Windows.Media.Colors.Red;
                    }
                    else
                    {
                        this.tailNumberColorProxy = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF" + this.tailNumberColor.Substring(2, 6));
                    }
                    return this.tailNumberColorProxy.Value;
                }
                else {
                    return this.tailNumberColorProxy.Value;
                }
            }

            set
            {
                if (this.tailNumberColorProxy == value)
                {
                    return;
                }

                OnPropertyChanging(TailNumberColorProxyPropertyName);
                this.tailNumberColorProxy = value;
                // Color.ToString gives #AARRGGBB, so characters 3 to 8 are RRGGBB, stored in the
                // 0x...00 layout the getter parses. Example: opaque red #FFFF0000 becomes
                // 0xFF000000. The backing field is written directly, so no TailNumberColor change
                // events fire.
                this.tailNumberColor = "0x" + value.ToString().Substring(3, 6) + "00";

                OnPropertyChanged(TailNumberColorProxyPropertyName);
            }
        }

        /// <summary>
        /// Null until a readable thumbnail file is found; while the file is missing it stays null
        /// and the lookup repeats on every get.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage thumbnailProxy;

        /// <summary>
        /// Gets the ThumbnailProxy property.
        /// </summary>
        public System.Windows.Media.Imaging.BitmapImage ThumbnailProxy
        {
            get
            {
                if (thumbnailProxy == null)
                {
                    var filePath = string.Empty;
                    // When the first Versions row has an Id below 2, the stored thumbnail is used
                    // as a path directly; otherwise, including when no row exists, it is treated
                    // as relative to the current profile's SimPath.
                    var version = Services.DatabaseService.GetContext().Versions.FirstOrDefault();
                    if (version != null && version.Id < 2) {
                        filePath = this.thumbnail;
                    }
                    else{
                        // filePath is filled only if a recipient of the message invokes the
                        // callback before Send returns; otherwise it stays empty and no image is
                        // loaded.
                        GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new Messages.RequestCurrentProfileMessage(this,
                        profile => { filePath = System.IO.Path.Combine(profile.SimPath, this.thumbnail.TrimStart('\\')); }));
                    }
                    if (System.IO.File.Exists(filePath))
                    {
                        var img = new System.Windows.Media.Imaging.BitmapImage();
                        img.BeginInit();
                        // OnLoad reads the whole file during EndInit so the file is not kept open,
                        // and freezing makes the bitmap usable from other threads.
                        img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        img.UriSource = new Uri(filePath, UriKind.RelativeOrAbsolute);
                        img.EndInit();
                        if (img.CanFreeze) {
                            img.Freeze();
                        }
                        thumbnailProxy = img;
                    }
                }
                return thumbnailProxy;
            }
        }

        public const string ReferenceProxyPropertyName = "ReferenceProxy";

        /// <summary>
        /// Lazily built document for the reference; once created, even as an empty document after a
        /// failure, it is reused and not rebuilt.
        /// </summary>
        private Telerik.Windows.Documents.Model.RadDocument referenceProxy;

        /// <summary>
        /// Gets the ReferenceProxy property.
        /// </summary>
        public Telerik.Windows.Documents.Model.RadDocument ReferenceProxy
        {
            get
            {
                if ((this.referenceProxy == null)) {
                    string filePath = string.Empty;
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(this.reference))
                        {
                            // Packaged fallback URIs are read from the application's resources;
                            // the comparison ignores case, matching the lowercased value the
                            // constructor stored.
                            if (this.reference.ToLower().StartsWith("/simLauncherx;component/resources/contentfiles/", StringComparison.InvariantCultureIgnoreCase))
                            {
                                var resourceInfo = System.Windows.Application.GetResourceStream(new Uri(this.reference, UriKind.RelativeOrAbsolute));
                                if (resourceInfo != null)
                                {
                                    using (var sr = new System.IO.StreamReader(resourceInfo.Stream))
                                    {
                                        // Uppercase STYLE text is lowercased before the HTML
                                        // import, which takes font properties from the default
                                        // stylesheet.
                                        this.referenceProxy = new Telerik.Windows.Documents.FormatProviders.Html.HtmlFormatProvider() { ImportSettings = new Telerik.Windows.Documents.FormatProviders.Html.HtmlImportSettings() { UseDefaultStylesheetForFontProperties = true } }.Import(sr.ReadToEnd().Replace("STYLE", "style"));
                                    }
                                }
                                else
                                {
                                    this.referenceProxy = new Telerik.Windows.Documents.Model.RadDocument();
                                }
                            }
                            else
                            {
                                var version = Services.DatabaseService.GetContext().Versions.FirstOrDefault();
                                if (version != null && version.Id < 2) {
                                    filePath = this.reference;
                                }
                                else{
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new Messages.RequestCurrentProfileMessage(this,
                                    profile => { filePath = System.IO.Path.Combine(profile.SimPath, this.reference.TrimStart('\\')); }));
                                }
                                // A missing file, or an empty filePath when no profile answered,
                                // makes StreamReader throw; the catch logs at trace level and
                                // substitutes an empty document.
                                using (var sr = new System.IO.StreamReader(filePath))
                                {
                                    this.referenceProxy = new Telerik.Windows.Documents.FormatProviders.Html.HtmlFormatProvider() { ImportSettings = new Telerik.Windows.Documents.FormatProviders.Html.HtmlImportSettings() { UseDefaultStylesheetForFontProperties = true } }.Import(sr.ReadToEnd().Replace("STYLE", "style"));
                                }
                            }
                        }
                        else
                        {
                            this.referenceProxy = new Telerik.Windows.Documents.Model.RadDocument();
                        }
                    }
                    catch (Exception ex)
                    {
                        // filePath is still empty when the failure happened before it was
                        // assigned, as in the resource branch.
                        logger.Trace(string.Format("Error converting reference {0} to html", filePath), ex);
                        this.referenceProxy = new Telerik.Windows.Documents.Model.RadDocument();
                    }
                }
                return this.referenceProxy;
            }
        }

        public const string ChecklistProxyPropertyName = "ChecklistProxy";

        private Telerik.Windows.Documents.Model.RadDocument checklistProxy;

        /// <summary>
        /// Gets the ChecklistProxy property.
        /// </summary>
        public Telerik.Windows.Documents.Model.RadDocument ChecklistProxy
        {
            get
            {
                if ((this.checklistProxy == null))
                {
                    // Starts as the stored checklist so old-version databases read it directly;
                    // newer ones overwrite it through the profile callback.
                    string filePath = this.checklist;
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(this.checklist))
                        {
                            // The value is lowercased before comparing, so it matches the
                            // lowercase prefix that the constructor's fallback URI becomes.
                            if (this.checklist.ToLower().StartsWith("/simlauncherx;component/resources/contentfiles/"))
                            {
                                var resourceInfo = System.Windows.Application.GetResourceStream(new Uri(this.checklist, UriKind.RelativeOrAbsolute));
                                if (resourceInfo != null) {
                                    using (var sr = new System.IO.StreamReader(resourceInfo.Stream))
                                    {
                                        this.checklistProxy = new Telerik.Windows.Documents.FormatProviders.Html.HtmlFormatProvider() { ImportSettings = new Telerik.Windows.Documents.FormatProviders.Html.HtmlImportSettings() { UseDefaultStylesheetForFontProperties = true } }.Import(sr.ReadToEnd().Replace("STYLE", "style"));
                                    }
                                }
                                else{
                                    this.checklistProxy = new Telerik.Windows.Documents.Model.RadDocument();
                                }
                            }
                            else
                            {
                                var version = Services.DatabaseService.GetContext().Versions.FirstOrDefault();
                                // Mirrors the version rule in ThumbnailProxy: with no Versions row
                                // or an Id above 1, the path is combined with the current
                                // profile's SimPath.
                                if (version == null || version.Id > 1)
                                {
                                    GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new Messages.RequestCurrentProfileMessage(this,
                                    profile => { filePath = System.IO.Path.Combine(profile.SimPath, this.checklist.TrimStart('\\')); }));
                                }
                                using (var sr = new System.IO.StreamReader(filePath))
                                {
                                    this.checklistProxy = new Telerik.Windows.Documents.FormatProviders.Html.HtmlFormatProvider() { ImportSettings = new Telerik.Windows.Documents.FormatProviders.Html.HtmlImportSettings() { UseDefaultStylesheetForFontProperties = true } }.Import(sr.ReadToEnd().Replace("STYLE", "style"));
                                }
                            }
                        }
                        else
                        {
                            this.checklistProxy = new Telerik.Windows.Documents.Model.RadDocument();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged only at trace level and leave an empty document in
                        // the cache instead of propagating.
                        logger.Trace(string.Format("Error converting checklist {0} to html", filePath), ex);
                        this.checklistProxy = new Telerik.Windows.Documents.Model.RadDocument();
                    }
                }
                return this.checklistProxy;
            }
        }


        /// <summary>
        /// Reopens the configuration file, overwrites only the six ATC and tail-number keys in this
        /// variation's own section, and saves the whole file. Null flags are written as 0 and a
        /// missing Airline as an empty value. Any exception, such as an unwritable file, is logged
        /// and reported as false.
        /// </summary>
        public bool Save()
        {
            try
            {
                SimIniData cfgData = new SimIniData(this.AircraftType.CfgFileProxy, string.Empty);
                cfgData.Write<string>(this.CfgFileSection, "atc_id", this.TailNumber);
                cfgData.Write<string>(this.CfgFileSection, "atc_id_color", this.TailNumberColor);
                cfgData.Write<string>(this.CfgFileSection, "atc_id_enable", this.TailNumberEnabled == true ? "1" : "0");
                cfgData.Write<string>(this.CfgFileSection, "atc_airline", this.Airline == null ? string.Empty : this.Airline.IcaoName);
                cfgData.Write<string>(this.CfgFileSection, "atc_flight_number", this.AtcFlightNumber);
                cfgData.Write<string>(this.CfgFileSection, "atc_heavy", this.AtcHeavy == true ? "1" : "0");
                new DorneZa.Utilities.IniParser.FileIniParser().SaveFile(this.AircraftType.CfgFileProxy, cfgData.IniData, true);
                return true;
            }
            catch (Exception ex)
            {
                logger.Trace(string.Format("Unable to save {0}", this.AircraftType.CfgFileProxy), ex);
                return false;
            }
        }
        /// <summary>
        /// Estimates fuel use from the drag-to-lift ratio, a mid-load weight and a specific fuel
        /// consumption read from the configuration file. Example: empty weight 2000 and maximum
        /// gross weight 3000 give w = (2000 + 0.8 × 3000) / 2 = 2200. Piston and turboprop results
        /// also scale with speed and divide by 276.25; jets and other engines use glide_factor × w
        /// × sfc. Helicopters return 0.
        /// </summary>
        public double FuelFlow(double speed, double altitude)
        {
            double Cd = this.GetCd0() + this.GetCdi(speed, altitude);
            double Cl = this.GetCl(speed, altitude);
            // When Cl is 0 (zero speed, wing area, density or empty weight) the ratio is taken as
            // 1 instead of dividing by zero.
            double glide_factor = Cl == 0 ? 1 : Cd / Cl;
            double w = (this.AircraftType.EmptyWeight + 0.8 * this.AircraftType.MaximumGrossWeight) / 2;
            double sfc = 0;
            switch (this.AircraftType.EngineType)
            {
                case EngineTypes.Piston:
                    // A zero value from the matching engine section falls back to 0.5, or 0.6 for
                    // jets; the check after the switch catches any zero that remains.
                    sfc = (SimIniData.IniRead<double>(this.AircraftType.CfgFileProxy, "piston_engine", "bestpowerspecificfuelconsumption", ""));
                    if (sfc == 0)
                    {
                        sfc = 0.5; //lb/hr/bhp
                    }
                    break;
                case EngineTypes.Jet:
                    sfc = (SimIniData.IniRead<double>(this.AircraftType.CfgFileProxy, "turbineengineData", "thrustspecificfuelconsumption", ""));
                    if (sfc == 0)
                    {
                        sfc = 0.6; //lb/hr/lb
                    }
                    break;
                case EngineTypes.TurboProp:
                    sfc = SimIniData.IniRead<double>(this.AircraftType.CfgFileProxy, "turboprop_engine", "powerspecificfuelconsumption", "");
                    if (sfc == 0)
                    {
                        sfc = 0.5; //lb/hr/bhp
                    }
                    break;
                default:
                    sfc = 0.5; //arbitrary
                    break;
            }
            if (sfc == 0)
            {
                sfc = 0.5;
            }
            if (this.aircraftType.Category == AircraftCategories.Helicopter)
            {
                return 0;
            }
            switch (this.AircraftType.EngineType)
            {
                case EngineTypes.Piston:
                    return glide_factor * speed * w * sfc / 276.25;
                case EngineTypes.TurboProp:
                    return glide_factor * speed * w * sfc / 276.25;
                case EngineTypes.Jet:
                    return glide_factor * w * sfc;
                default:
                    return glide_factor * w * sfc;
            }
        }
        /// <summary>
        /// Drag from dynamic pressure, wing area and the total coefficient; the local Cd0 hides the
        /// cached field of the same name but holds the value GetCd0 returned.
        /// </summary>
        public double RequiredThrust(double speed, double altitude) {
            double density = this.GetRho(altitude);
            double Cd0 = this.GetCd0();
            double Cdi = this.GetCdi(speed, altitude);

            return density * Math.Pow(speed * 1.68780986, 2) * (Cd0 + Cdi) * this.AircraftType.WingArea / 2;
        }

        #endregion Getter / Setter

        #region Additional Methods
        /// <summary>
        /// Finds the type's .air file, scans it for the first byte pair 0x01, 0x11 and derives Cd0
        /// from the bytes 56 and 57 positions after it. Example: bytes 32 and 1 give (32 + 16 × 1)
        /// / 2048 = 0.0234375. The result is cached in the Cd0 field.
        /// </summary>
        private double GetCd0()
        {
            if (!double.IsNaN(Cd0))
            {
                return Cd0;
            }

            string airpath = System.IO.Path.GetDirectoryName(this.AircraftType.CfgFileProxy);
            // Sim may name the .air file relative to the configuration folder; each leading ..\
            // climbs one folder. The sim field is shortened directly, so Sim changes without
            // change events.
            while (this.Sim != null && this.Sim.StartsWith("..\\"))
            {
                airpath = System.IO.Path.GetDirectoryName(airpath);
                this.sim = this.sim.Substring(3);
            }
            string airFilePath = System.IO.Path.Combine(airpath, string.Format("{0}.air", this.sim));
            // When Sim is blank or names no existing file, the first .air file in the
            // configuration folder is used; a folder read error gives an empty path.
            if (string.IsNullOrWhiteSpace(this.sim) || !System.IO.File.Exists(airFilePath))
            {
                try
                {
                    airFilePath = System.IO.Directory.GetFiles(System.IO.Path.GetDirectoryName(this.AircraftType.CfgFileProxy), "*.air", System.IO.SearchOption.TopDirectoryOnly).FirstOrDefault();
                }
                catch { airFilePath = string.Empty; }
            }
            // With no .air file at all, 0 is cached, so Cd0 adds nothing to drag in FuelFlow and
            // RequiredThrust.
            if (string.IsNullOrWhiteSpace(airFilePath))
            {
                Cd0 = 0;
                return Cd0;
            }
            try
            {
                byte[] byteArray = System.IO.File.ReadAllBytes(airFilePath);
                // The bound keeps i + 57 inside the array. If the pair never occurs, Cd0 stays
                // NaN, GetCd0 returns NaN and the next call scans the file again.
                for (int i = 0; i < byteArray.Length - 57; i++)
                {
                    if ((byteArray[i] == '\x0001') && (byteArray[i + 1] == '\x0011'))
                    {
                        Cd0 = (byteArray[i + 56] + 16 * byteArray[i + 57]) / 2048.0;
                        break;
                    }
                }
            }
            catch (Exception ex) {
                logger.Trace(string.Format("Cannot read from file {0}", airFilePath), ex);
                Cd0 = 0;
            }
            return Cd0;
        }
        /// <summary>
        /// Induced drag coefficient Cl² / (π × 0.9 × aspect ratio). Aspect ratio is span over root
        /// chord when a root chord is known, otherwise span² over wing area; with neither, 0 is
        /// returned. Example: span 36 and area 160 give 1296 / 160 = 8.1.
        /// </summary>
        private double GetCdi(double speed, double altitude)
        {
            double Cl = this.GetCl(speed, altitude);
            double aspect_ratio = 0;
            if (this.AircraftType.WingRootCord > 0) //from http://www.srh.noaa.gov/jetstream/flight/drag.htm
            {
                aspect_ratio = this.AircraftType.WingSpan / this.AircraftType.WingRootCord;
            }
            else if (this.AircraftType.WingArea > 0)
            {
                aspect_ratio = Math.Pow(this.AircraftType.WingSpan, 2) / this.AircraftType.WingArea;
            }
            else
            {
                return 0.0;
            }
            return Math.Pow(Cl, 2) / (Math.PI * 0.9 * aspect_ratio);
        }
        /// <summary>
        /// Lift coefficient needed to carry the empty weight: EmptyWeight divided by dynamic
        /// pressure times wing area. A zero divisor returns 0, which FuelFlow handles separately.
        /// </summary>
        private double GetCl(double speed, double altitude)
        {
            double lift = this.GetRho(altitude) * Math.Pow(speed * 1.68780986, 2) * this.AircraftType.WingArea / 2.0;
            if (lift == 0)
            {
                return 0;
            }
            return this.AircraftType.EmptyWeight / lift;
        }
        /// <summary>
        /// Air density from the standard-atmosphere barometric formula in SI units, rescaled by
        /// 0.3048³ and 14.5939029. At altitude 0 the result is about 0.002377.
        /// </summary>
        private double GetRho(double altitude)
        {
            // convert feet to meters
            double h = altitude * 0.3048;
            double P = 101325 * Math.Pow(1.0 - 0.0065 * h / 288.15, 5.255781292873008);
            return Math.Pow(0.3048, 3) * P * 0.0289644 / (8.31447 * (288.15 - 0.0065 * h) * 14.5939029);
        }
        #endregion Additional Methods
        #region Getter/Setter

        /// <summary>
        /// Computed once and cached: the type's CruiseSpeed, else 1.2 × FlapsUpStallSpeed (stall 50
        /// gives 60), else 80. With no AircraftType at the first read it caches 120 and keeps it
        /// even after AircraftType is set.
        /// </summary>
        private double? cruiseSpeed;
        /// <summary>
        /// Gets the CruiseSpeed property.
        /// </summary>
        public double? CruiseSpeed
        {
            get
            {
                if (!cruiseSpeed.HasValue)
                {
                    if (this.AircraftType != null)
                    {
                        cruiseSpeed = this.AircraftType.CruiseSpeed;
                        if (cruiseSpeed == 0)
                        {
                            cruiseSpeed = this.AircraftType.FlapsUpStallSpeed * 1.2;
                            if (cruiseSpeed == 0)
                            {
                                cruiseSpeed = 80;
                            }
                        }
                    }
                    else
                    {
                        cruiseSpeed = 120;
                    }
                }
                return cruiseSpeed;
            }
        }

        public const string VSpeedsPropertyName = "VSpeeds";
                /// <summary>
                /// Null until SetVSpeeds or a caller assigns a value.
                /// </summary>
                private VSpeeds vspeeds = null;


        /// <summary>
        /// Sets and gets the VSpeeds property.
        /// Changes to that property's value raise the PropertyChanged event. 
        /// </summary>
        public VSpeeds VSpeeds
        {
            get
            {
                return vspeeds;
            }

            set
            {
                if (vspeeds == value)
                {
                    return;
                }

                OnPropertyChanging(VSpeedsPropertyName);
                vspeeds = value;
                OnPropertyChanged(VSpeedsPropertyName);
            }
        }

        /// <summary>
        /// Builds V-speeds only once: defaults from the configuration file, then overrides from an
        /// XML file in the user's Personal folder. IsDirty is cleared so the loaded values start
        /// out clean, and the assignment raises the VSpeeds change events.
        /// </summary>
        public void SetVSpeeds()
        {
            if (this.vspeeds != null) {
                return;
            }
            var vspeed = new VSpeeds();
            this.SetDefaultVSpeeds(vspeed);
            DorneZa.SimLauncherX.Model.Common.Profile profile = null;
            // profile stays null when no recipient answers the callback, and then only the
            // defaults are kept.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(new Messages.RequestCurrentProfileMessage(this,
            p => { profile = p; }));
            if (profile != null) {
                // One of two file names is chosen by profile.Sim; every value other than the first
                // simulator maps to the second name.
                var xmlFile = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), string.Format("SimLauncherX\\SimLauncherX.{0}.AircraftSpeeds.xml", profile.Sim == DorneZa.SimLauncherX.Model.Common.Simulator.FSX ? "FSX" : "P3D"));
                this.LoadVSpeeds(xmlFile, vspeed);
            }
            vspeed.IsDirty = false;
            this.VSpeeds = vspeed;
        }
        /// <summary>
        /// Overrides fields of result from the first Aircraft element whose first Title descendant
        /// equals this Title exactly, case included. Each speed element present replaces its value
        /// and absent ones keep what result already holds. A missing file, null result or unmatched
        /// title leaves result untouched.
        /// </summary>
        public void LoadVSpeeds(string xmlFile, VSpeeds result) {
            if (result != null && System.IO.File.Exists(xmlFile))
            {
                try
                {
                    // DTD processing is prohibited and no resolver is set, so a document
                    // containing a DTD fails to load and is logged instead of parsed.
                    using (var reader = System.Xml.XmlReader.Create(xmlFile, new System.Xml.XmlReaderSettings() { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                    var xdoc = System.Xml.Linq.XDocument.Load(reader);
                    var el = xdoc.Descendants("Aircraft").FirstOrDefault(x => x.Descendants("Title").FirstOrDefault() != null && x.Descendants("Title").FirstOrDefault().Value == this.Title);
                    if (el != null)
                    {
                        System.Xml.Linq.XElement xel;
                        result.Vs = (xel = el.Descendants("Vs").FirstOrDefault()) != null ? xel.Value.ToDouble() : result.Vs;
                        result.Vs0 = (xel = el.Descendants("Vs0").FirstOrDefault()) != null ? xel.Value.ToDouble() : result.Vs0;
                        result.Vfe = (xel = el.Descendants("Vfe").FirstOrDefault()) != null ? xel.Value.ToDouble() : result.Vfe;
                        result.Vne = (xel = el.Descendants("Vne").FirstOrDefault()) != null ? xel.Value.ToDouble() : result.Vne;
                        result.Vno = (xel = el.Descendants("Vno").FirstOrDefault()) != null ? xel.Value.ToDouble() : result.Vno;
                        result.Vmaxvsi = (xel = el.Descendants("Vmaxvsi").FirstOrDefault()) != null ? xel.Value.ToDouble() : result.Vmaxvsi;
                    }
                    }
                }
                catch (Exception ex)
                {
                    // Values already assigned before an exception remain in result.
                    logger.Trace(string.Format("Error loading speed settings from {0}", xmlFile), ex);
                }
            }
        }
        /// <summary>
        /// Fills result from the aircraft type: stall speeds only when the type has flaps, Vfe and
        /// Vne from the configuration file, then clamps and derives the rest. A null result or
        /// type, a blank configuration path or no SimPath leaves result as it was.
        /// </summary>
        private void SetDefaultVSpeeds(VSpeeds result)
        {
            if (result == null || this.AircraftType == null || string.IsNullOrEmpty(this.AircraftType.CfgFileProxy) || Services.ProfileService.SimPath == null)
                return;

            result.Vs = this.AircraftType.HasFlaps ? this.AircraftType.FlapsUpStallSpeed : 0;
            result.Vs0 = this.AircraftType.HasFlaps ? this.AircraftType.FullFlapsStallSpeed : 0;
            // Path.Combine returns CfgFileProxy unchanged when it is already absolute, so both
            // relative and absolute configuration paths resolve.
            var path = System.IO.Path.Combine(Services.ProfileService.SimPath, this.AircraftType.CfgFileProxy);
            try
            {
                if (System.IO.File.Exists(path))
                {
                    // Vfe is the flap damaging speed minus 30; a read failure is logged and the
                    // speeds not yet read keep their prior values.
                    result.Vfe = SimIniData.IniRead<double>(path, "flaps.0", "damaging-speed", "") - 30;
                    result.Vne = SimIniData.IniRead<double>(path, "Reference Speeds", "max_indicated_speed", "");
                }
            }
            catch (Exception)
            {
                logger.Trace("Unable to read V-speeds from {0}", path);
            }
            // Clamping example: if damaging-speed reads as 0, Vfe is -30 and becomes 90; with
            // FullFlapsStallSpeed 55 the Max raises it to 105. Types without flaps end with Vfe 0.
            if (result.Vfe <= 0 || result.Vfe > 900)
                result.Vfe = 90;
            result.Vfe = Math.Max(result.Vfe, this.AircraftType.FullFlapsStallSpeed + 50);
            if (!this.AircraftType.HasFlaps)
                result.Vfe = 0;
            // Vne defaults to 160 when not positive; Vno is 80 % of Vne (160 gives 128), and Vne
            // is then raised to at least Vno.
            if (result.Vne <= 0)
                result.Vne = 160;
            result.Vno = result.Vne * 0.8;
            if (result.Vno <= 0)
                result.Vno = 120;
            result.Vne = Math.Max(result.Vne, result.Vno);

            // Maximum vertical speed is 2000 for piston engines and 8000 for every other engine
            // type.
            result.Vmaxvsi = this.AircraftType.EngineType == EngineTypes.Piston ? 2000 : 8000;
        }


        #endregion Getter/Setter

        #region Persistent Properties

        /// <summary>
        /// Returns the title, which is null for an object from the parameterless constructor until
        /// Title is set.
        /// </summary>
        public override string ToString()
        {
            return this.title;
        }

        /// <summary>
        /// The persistent properties share one pattern: compare with the field, raise
        /// PropertyChanging, assign, raise PropertyChanged, so assigning an equal value raises
        /// nothing.
        /// </summary>
        public virtual string Title
        {
            get { return this.title; }
            set
            {
                if (this.title != value)
                {
                    this.OnPropertyChanging("Title");
                    this.title = value;
                    this.OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Names the .air file used by GetCd0, which may shorten the underlying field by stripping
        /// leading ..\ segments.
        /// </summary>
        public virtual string Sim
        {
            get { return this.sim; }
            set
            {
                if (this.sim != value)
                {
                    this.OnPropertyChanging("Sim");
                    this.sim = value;
                    this.OnPropertyChanged("Sim");
                }
            }
        }

        public virtual string Model
        {
            get { return this.model; }
            set
            {
                if (this.model != value)
                {
                    this.OnPropertyChanging("Model");
                    this.model = value;
                    this.OnPropertyChanged("Model");
                }
            }
        }

        public virtual string Panel
        {
            get { return this.panel; }
            set
            {
                if (this.panel != value)
                {
                    this.OnPropertyChanging("Panel");
                    this.panel = value;
                    this.OnPropertyChanged("Panel");
                }
            }
        }

        public virtual string Sound
        {
            get { return this.sound; }
            set
            {
                if (this.sound != value)
                {
                    this.OnPropertyChanging("Sound");
                    this.sound = value;
                    this.OnPropertyChanged("Sound");
                }
            }
        }

        public virtual string Texture
        {
            get { return this.texture; }
            set
            {
                if (this.texture != value)
                {
                    this.OnPropertyChanging("Texture");
                    this.texture = value;
                    this.OnPropertyChanged("Texture");
                }
            }
        }

        /// <summary>
        /// Holds a lowercased SimPath-relative file path or a packaged resource URI, both of which
        /// ChecklistProxy resolves; setting it does not clear an already built ChecklistProxy.
        /// </summary>
        public virtual string Checklist
        {
            get { return this.checklist; }
            set
            {
                if (this.checklist != value)
                {
                    this.OnPropertyChanging("Checklist");
                    this.checklist = value;
                    this.OnPropertyChanged("Checklist");
                }
            }
        }

        /// <summary>
        /// Holds a lowercased SimPath-relative file path or a packaged resource URI; setting it
        /// does not clear an already built ReferenceProxy.
        /// </summary>
        public virtual string Reference
        {
            get { return this.reference; }
            set
            {
                if (this.reference != value)
                {
                    this.OnPropertyChanging("Reference");
                    this.reference = value;
                    this.OnPropertyChanged("Reference");
                }
            }
        }

        /// <summary>
        /// Relative and lowercased from the configuration constructor, absolute from the title
        /// constructor; ThumbnailProxy caches the first image it loads and ignores later changes
        /// here.
        /// </summary>
        public virtual string Thumbnail
        {
            get { return this.thumbnail; }
            set
            {
                if (this.thumbnail != value)
                {
                    this.OnPropertyChanging("Thumbnail");
                    this.thumbnail = value;
                    this.OnPropertyChanged("Thumbnail");
                }
            }
        }

        public virtual string TailNumber
        {
            get { return this.tailNumber; }
            set
            {
                if (this.tailNumber != value)
                {
                    this.OnPropertyChanging("TailNumber");
                    this.tailNumber = value;
                    this.OnPropertyChanged("TailNumber");
                }
            }
        }

        public virtual bool? TailNumberEnabled
        {
            get { return this.tailNumberEnabled; }
            set
            {
                if (this.tailNumberEnabled != value)
                {
                    this.OnPropertyChanging("TailNumberEnabled");
                    this.tailNumberEnabled = value;
                    this.OnPropertyChanged("TailNumberEnabled");
                }
            }
        }

        /// <summary>
        /// Raw colour text in the 10-character 0xRRGGBB00 layout parsed by TailNumberColorProxy and
        /// written back by Save.
        /// </summary>
        public virtual string TailNumberColor
        {
            get { return this.tailNumberColor; }
            set
            {
                if (this.tailNumberColor != value)
                {
                    this.OnPropertyChanging("TailNumberColor");
                    this.tailNumberColor = value;
                    this.OnPropertyChanged("TailNumberColor");
                }
            }
        }

        public virtual string AtcFlightNumber
        {
            get { return this.atcFlightNumber; }
            set
            {
                if (this.atcFlightNumber != value)
                {
                    this.OnPropertyChanging("AtcFlightNumber");
                    this.atcFlightNumber = value;
                    this.OnPropertyChanged("AtcFlightNumber");
                }
            }
        }

        public virtual bool? AtcHeavy
        {
            get { return this.atcHeavy; }
            set
            {
                if (this.atcHeavy != value)
                {
                    this.OnPropertyChanging("AtcHeavy");
                    this.atcHeavy = value;
                    this.OnPropertyChanged("AtcHeavy");
                }
            }
        }

        public virtual string AtcModel
        {
            get { return this.atcModel; }
            set
            {
                if (this.atcModel != value)
                {
                    this.OnPropertyChanging("AtcModel");
                    this.atcModel = value;
                    this.OnPropertyChanged("AtcModel");
                }
            }
        }

        public virtual string Description
        {
            get { return this.description; }
            set
            {
                if (this.description != value)
                {
                    this.OnPropertyChanging("Description");
                    this.description = value;
                    this.OnPropertyChanged("Description");
                }
            }
        }

        public virtual string AirlineId
        {
            get { return this.airlineId; }
            set
            {
                if (this.airlineId != value)
                {
                    this.OnPropertyChanging("AirlineId");
                    this.airlineId = value;
                    this.OnPropertyChanged("AirlineId");
                }
            }
        }

        public virtual int TypeId
        {
            get { return this.typeId; }
            set
            {
                if (this.typeId != value)
                {
                    this.OnPropertyChanging("TypeId");
                    this.typeId = value;
                    this.OnPropertyChanged("TypeId");
                }
            }
        }

        /// <summary>
        /// Name of the configuration section this variation was read from; Save writes its keys
        /// into this same section.
        /// </summary>
        public virtual string CfgFileSection
        {
            get { return this.cfgFileSection; }
            set
            {
                if (this.cfgFileSection != value)
                {
                    this.OnPropertyChanging("CfgFileSection");
                    this.cfgFileSection = value;
                    this.OnPropertyChanged("CfgFileSection");
                }
            }
        }

        public virtual string UiPublisher
        {
            get { return this.uiPublisher; }
            set
            {
                if (this.uiPublisher != value)
                {
                    this.OnPropertyChanging("UiPublisher");
                    this.uiPublisher = value;
                    this.OnPropertyChanged("UiPublisher");
                }
            }
        }

        public virtual string UiManufacturer
        {
            get { return this.uiManufacturer; }
            set
            {
                if (this.uiManufacturer != value)
                {
                    this.OnPropertyChanging("UiManufacturer");
                    this.uiManufacturer = value;
                    this.OnPropertyChanged("UiManufacturer");
                }
            }
        }

        public virtual string UiType
        {
            get { return this.uiType; }
            set
            {
                if (this.uiType != value)
                {
                    this.OnPropertyChanging("UiType");
                    this.uiType = value;
                    this.OnPropertyChanged("UiType");
                }
            }
        }

        public virtual string UiRole
        {
            get { return this.uiRole; }
            set
            {
                if (this.uiRole != value)
                {
                    this.OnPropertyChanging("UiRole");
                    this.uiRole = value;
                    this.OnPropertyChanged("UiRole");
                }
            }
        }

        public virtual string UiVariation
        {
            get { return this.uiVariation; }
            set
            {
                if (this.uiVariation != value)
                {
                    this.OnPropertyChanging("UiVariation");
                    this.uiVariation = value;
                    this.OnPropertyChanged("UiVariation");
                }
            }
        }

        /// <summary>
        /// Set by the constructor from an exact match on UiPublisher; it decides whether
        /// PmdgSaveFolder is searched.
        /// </summary>
        public virtual bool IsPmdg
        {
            get { return this.isPmdg; }
            set
            {
                if (this.isPmdg != value)
                {
                    this.OnPropertyChanging("IsPmdg");
                    this.isPmdg = value;
                    this.OnPropertyChanged("IsPmdg");
                }
            }
        }

        public virtual string PmdgSaveFolder
        {
            get { return this.pmdgSaveFolder; }
            set
            {
                if (this.pmdgSaveFolder != value)
                {
                    this.OnPropertyChanging("PmdgSaveFolder");
                    this.pmdgSaveFolder = value;
                    this.OnPropertyChanged("PmdgSaveFolder");
                }
            }
        }

        /// <summary>
        /// Paths, performance figures and V-speeds are read from this type; AiAircraftImage and the
        /// helicopter test in FuelFlow use the backing field directly.
        /// </summary>
        public virtual AircraftType AircraftType
        {
            get { return this.aircraftType; }
            set
            {
                if (this.aircraftType != value)
                {
                    this.OnPropertyChanging("AircraftType");
                    this.aircraftType = value;
                    this.OnPropertyChanged("AircraftType");
                }
            }
        }

        public virtual Airline Airline
        {
            get { return this.airline; }
            set
            {
                if (this.airline != value)
                {
                    this.OnPropertyChanging("Airline");
                    this.airline = value;
                    this.OnPropertyChanged("Airline");
                }
            }
        }

        /// <summary>
        /// No setter: the list created with the object is the one the constructor and callers fill.
        /// </summary>
        public virtual IList<ParkingCategory> ParkingCategories
        {
            get { return this.parkingCategories; }
        }

        public virtual IList<Airline> AirlineParkings
        {
            get { return this.airlineParkings; }
        }

        #endregion Persistent Properties

        #region INotifyPropertyChanging / INotifyPropertyChanged

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Every property notifies through these events, which the bindings listen to.
        /// </summary>
        protected virtual void OnPropertyChanging(string propertyName)
        {
            if (this.PropertyChanging != null)
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the property name to all current subscribers; with none
        /// attached it does nothing.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion INotifyPropertyChanging / INotifyPropertyChanged
    }
#pragma warning restore 1591
}
