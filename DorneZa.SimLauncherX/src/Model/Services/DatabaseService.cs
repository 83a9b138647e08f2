/*
 * Builds, opens and refreshes a local database for each simulator kind, and hands out context
 * objects for querying it. LoadDatabaseAsync is the entry point. On a background task it decides
 * whether the active profile needs a reload, may delete the database file, and checks through
 * CanCreateDatabase that a build may start. It then calls CreateDatabaseAsync, which either
 * refreshes an existing file or bulk-imports navigation, airport and aircraft data parsed from the
 * scenery configuration. Schema creation and update run once per simulator in InitDatabase,
 * reached through GetDatabaseContext. Results come out through the static DatabaseReady flag,
 * Errors and FatalError, busy and alert text reaches the UI through the default Messenger, and
 * other code reads data through the per-thread GetContext and the text search
 * GetMapDatabaseObjects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorneZa.Utilities;
using DorneZa.SimLauncherX.Common;
using DorneZa.SimLauncherX.Messages;
using DorneZa.SimLauncherX.Utilities;
using NLog;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Data.Common;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Query;
using Telerik.Windows.Controls.Map;
using DorneZa.SimLauncherX.Model.Common;
using DorneZa.SimLauncherX.Model.Mef;
using ILocation = DorneZa.SimLauncherX.Model.ILocation;
using TimeZone = DorneZa.SimLauncherX.Model.TimeZone;
using System.Configuration;

namespace DorneZa.SimLauncherX.Model.Services
{
    /// <summary>
    /// One instance holds the main context, dbContext, used for building and refreshing. The static
    /// members serve per-thread contexts to any caller, whether or not it has a reference to the
    /// service.
    /// </summary>
    public class DatabaseService: ServiceBase, IDatabaseService
    {
        #region Class variables

        private static Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Schema version written into the Versions table after a full build. On a plain load, a
        /// stored Version row whose Id is below this value (for example 2 against 3) raises the
        /// outdated-database alert. A local named version in CreateDatabaseAsync shadows this
        /// field, which is why the field is reached there as DatabaseService.version.
        /// </summary>
        private const int version = 3;

        /// <summary>
        /// Static, so it is shared by every instance and readable without a service reference.
        /// LoadDatabaseAsync sets it true before the work starts; later steps lower it on a refused
        /// build, a missing context, an empty database or an exception.
        /// </summary>
        public static bool DatabaseReady = false;
        /// <summary>
        /// Set only by the constructor from MefDatabase.Initialize; it stays false when that call
        /// throws.
        /// </summary>
        public static bool MefDatabaseAvailable = false;
        /// <summary>
        /// Message of the exception that aborted the last load, or empty; reset at the start of
        /// each LoadDatabaseAsync call.
        /// </summary>
        private string fatalError = "";
        private Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// Non-fatal problems from the last load, cleared at the start of each LoadDatabaseAsync
        /// call; HasErrors reports whether any are present.
        /// </summary>
        private List<string> errors;
        private string databaseFile = string.Empty;
        /// <summary>
        /// True once InitDatabase has brought the schema up to date for the current simulator.
        /// LoadDatabaseAsync clears it when the simulator changes or a full rebuild is requested,
        /// so the schema step runs again.
        /// </summary>
        private bool initialized;
        /// <summary>
        /// Profile of the last load, compared with the next call's profile to decide whether a
        /// reload is needed.
        /// </summary>
        private Profile profile;
        private bool ezDokInstalled;
        /// <summary>
        /// Assigned inside CanCreateDatabase and read by the full-build branch of
        /// CreateDatabaseAsync. Both run under the same conditions, a full rebuild or a missing
        /// file, so the full build sees the value loaded in the same pass.
        /// </summary>
        private SceneryCfgFile sceneryCfgFile;
        /// <summary>
        /// True when the database file was absent at load time; it sends CreateDatabaseAsync into
        /// the full build and the aircraft import.
        /// </summary>
        private bool createNewDatabase;
        private bool disposed;

        /// <summary>
        /// Guards the replacement of threadContext in GetContext and RecreateThreadContext.
        /// </summary>
        private static object sync = new Object();
        /// <summary>
        /// One context per thread. Both factories create it with trackAllValues true, so Dispose
        /// can enumerate every thread's context through Values.
        /// </summary>
        private static ThreadLocal<SimLauncherDatabase> threadContext = null;
        /// <summary>
        /// Per-thread Mef contexts, created lazily in GetMefContext without value tracking.
        /// </summary>
        private static ThreadLocal<MefDatabase> mefContext = null;

        #endregion

        #region Constructor & destructor

        /// <summary>
        /// Records whether the Mef database opened. A throw from MefDatabase.Initialize is logged
        /// and leaves MefDatabaseAvailable false, so the not-found line is logged as well.
        /// </summary>
        public DatabaseService()
        {
            try
            {
                errors = new List<string>();

                MefDatabaseAvailable = MefDatabase.Initialize();
            }
            catch (Exception ex)
            {
                logger.Error("Error accesing Mef database", ex);
            }
            if (!MefDatabaseAvailable)
            {
                logger.Error("Error: Mef database not found");
            }
        }

        /// <summary>
        /// Standard dispose pattern: managed contexts are released only on this explicit path, and
        /// finalization is then suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Each tracked per-thread context is disposed along with the main one;
                    // enumerating Values relies on the holder having been created with value
                    // tracking.
                    if (dbContext != null)
                    {
                        dbContext.Dispose();
                        if (threadContext != null)
                        {
                            foreach (SimLauncherDatabase db in threadContext.Values)
                            {
                                db.Dispose();
                            }
                        }
                    }
                }
            }
            // Set on every path, including the finalizer path, so a later Dispose call does
            // nothing.
            disposed = true;
        }

        ~DatabaseService()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        public List<string> Errors
        {
            get { return errors; }
        }

        public string FatalError
        {
            get { return fatalError; }
        }

        public bool HasErrors
        {
            get { return errors.Any(); }
        }

        /// <summary>
        /// Main context used for building and refreshing. GetDatabaseContext replaces it, and
        /// DeleteDatabase sets it to null before the file is removed.
        /// </summary>
        private SimLauncherDatabase dbContext { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns at once for a null profile, without sending busy messages. Otherwise it brackets
        /// the work with busy-on and busy-off messages sent from the calling thread. The loading
        /// itself runs on a thread-pool task, so the caller's thread is not blocked while a
        /// database is built.
        /// </summary>
        public async Task LoadDatabaseAsync(Profile profile, DatabaseRebuild recreate)
        {
            if (profile == null) return;

            Messenger.Default.Send(new BusyChangedMessage(this, true, "Loading " + profile.Sim.ToString() + " database...", true));
            errors.Clear();
            fatalError = string.Empty;

            await Task.Run(async () =>
            {
                // Reloads only when there is no previous profile, the name differs ignoring case,
                // the simulator differs, or any rebuild was requested. Example: loading the same
                // profile name again with DatabaseRebuild.None skips all work, and only the
                // busy-off message is sent.
                if (this.profile == null || !string.Equals(this.profile.Name, profile.Name, StringComparison.CurrentCultureIgnoreCase) || this.profile.Sim != profile.Sim || recreate != DatabaseRebuild.None)
                {
                    // A name change alone keeps initialized, because profiles of one simulator
                    // share the same file. A simulator switch or a full rebuild forces the schema
                    // step to run again.
                    if (this.profile == null || this.profile.Sim != profile.Sim || recreate == DatabaseRebuild.All) initialized = false;
                    this.profile = profile;
                    stopwatch.Start();
                    DatabaseReady = true;
                    // A full rebuild first deletes the file, which lives under the Personal folder
                    // as SimLauncherX\SimLauncherX.FSX.sdf for Simulator.FSX and
                    // SimLauncherX.Prepar3D.sdf for any other simulator.
                    if (recreate == DatabaseRebuild.All)
                    {
                        logger.Trace("Removing {0} database", profile.Sim.ToString());
                        try
                        {
                            string f = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX"), string.Format("SimLauncherX.{0}.sdf", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")));
                            DeleteDatabase(f);
                        }
                        catch (Exception ex)
                        {
                            logger.Trace("Unable to recreate database", ex);
                            errors.Add(string.Format("Unable to remove {0} database", profile.Sim.ToString()));
                            // When deletion fails, the load stops early with an entry in Errors. A
                            // fresh main context is opened and the per-thread contexts are
                            // rebuilt, since DeleteDatabase may already have released the old main
                            // context.
                            dbContext = GetDatabaseContext();
                            RecreateThreadContext();
                            return;
                        }
                    }
                    try
                    {
                        SendUiMessage(new BusyContentChangedMessage(this, "Loading " + profile.Sim.ToString() + " database...", true));
                        databaseFile = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX"), string.Format("SimLauncherX.{0}.sdf", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")));
                        // A missing file means a new database must be built. Remote profiles
                        // cannot build one, so they get an alert and the load ends with
                        // DatabaseReady false.
                        createNewDatabase = !File.Exists(databaseFile);
                        if (createNewDatabase && profile.IsRemote)
                        {
                            AlertDialog.Alert(string.Format("Unable to create database on remote client.\nPlease install SimLauncherX on the server,\ncreate the database on the server and\nmanually copy the database [Documents]\\SimLauncherX\\SimLauncherX.{0}.sdf\nfrom the server to the client", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")));
                            DatabaseReady = false;
                            return;
                        }
                        logger.Trace(string.Format("Database file {0} " + (createNewDatabase ? "does not exist" : "exists"), databaseFile));
                        // CanCreateDatabase runs only for a full rebuild or a missing file, and
                        // its verdict replaces the true set earlier. For an existing file with no
                        // rebuild, or with an aircraft-only rebuild, DatabaseReady stays true and
                        // creation proceeds directly.
                        if (recreate == DatabaseRebuild.All || createNewDatabase) DatabaseReady = await CanCreateDatabase();
                        // CreateDatabaseAsync returns void and runs synchronously on this task; it
                        // sets DatabaseReady itself.
                        if (DatabaseReady) CreateDatabaseAsync(recreate);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the checks or the build is fatal here: its message
                        // goes to FatalError and the database is marked not ready.
                        DatabaseReady = false;
                        fatalError = ex.Message;
                        logger.Trace("Unable to create or access " + profile.Sim.ToString() + " database.", ex);
                    }
                    stopwatch.Stop();
                    // ElapsedMilliseconds / 1000 is integer division, so 2500 ms is logged as 2
                    // seconds. The reset makes the next load start timing from zero.
                    logger.Info((profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D") + " database loaded or created in {0} seconds", (stopwatch.ElapsedMilliseconds / 1000));
                    stopwatch.Reset();
                }
            });

            Messenger.Default.Send(new BusyChangedMessage(this, false, "", true));
        }

        /// <summary>
        /// Disposes the main context, then the Database behind its object scope and the scope
        /// itself, and sets dbContext to null before File.Delete runs. The scope is captured before
        /// the context is disposed.
        /// </summary>
        private void DeleteDatabase(string file)
        {
            try
            {
                logger.Trace("Disposing database scope");
                if (dbContext != null)
                {
                    IObjectScope scope = dbContext.GetObjectScope();

                    dbContext.Dispose();
                    dbContext = null;

                    if (scope != null)
                    {
                        scope.Database.Dispose();
                        scope.Dispose();
                    }
                }
                logger.Trace("Scope disposed; deleting database file");
                File.Delete(file);
                logger.Trace("Database file deleted");
            }
            catch (Exception ex)
            {
                // On failure, a new main context is opened if the old one was already released, so
                // the service keeps a context. The exception is then rethrown and reaches the
                // handlers in LoadDatabaseAsync.
                logger.Trace(string.Format("Error deleting database file {0}", file), ex);
                if (dbContext == null)
                {
                    dbContext = GetDatabaseContext();
                }
                throw;
            }
        }

        /// <summary>
        /// Replaces the per-thread holder under the lock. The calling thread's context (reading
        /// Value creates one if none exists) and the holder are disposed. A new tracking holder is
        /// then installed, so every thread gets a fresh context on its next GetContext call, and
        /// GC.Collect runs to reclaim the dropped contexts.
        /// </summary>
        public static void RecreateThreadContext()
        {
            lock (sync)
            {
                if (threadContext != null)
                {
                    if (threadContext.Value != null)
                    {
                        threadContext.Value.Dispose();
                    }
                    threadContext.Dispose();
                }
                threadContext = new ThreadLocal<SimLauncherDatabase>(() => new SimLauncherDatabase(), true);
                GC.Collect();
            }
        }

        /// <summary>
        /// Looks for a process named after the simulator kind on the machine named by
        /// profile.Server, so the check covers a remote server as well as the local machine.
        /// </summary>
        private bool SimRunning()
        {
            return (Process.GetProcessesByName(profile.Sim == Simulator.FSX ? "fsx" : "Prepar3D", profile.Server).Length > 0);
        }

        /// <summary>
        /// Returns the calling thread's context and creates the holder on first use. Reading Value
        /// runs the factory on a thread's first access, so each thread gets its own
        /// SimLauncherDatabase and keeps it until the holder is replaced.
        /// </summary>
        public static SimLauncherDatabase GetContext()
        {
            lock (sync)
            {
                if (threadContext == null || threadContext.Value == null)
                {
                    threadContext = new ThreadLocal<SimLauncherDatabase>(() => new SimLauncherDatabase(), true);
                }

                return threadContext.Value;
            }
        }

        /// <summary>
        /// Text search across airports, VORs, NDBs, waypoints and map placemarks. It runs on a
        /// thread-pool task and uses that thread's context. Each field is lower-cased and tested
        /// with Contains, so icaoId must already be lower case to match; for example, "egl" finds
        /// an airport whose IcaoId is EGLL. Each hit carries its source object in Tag, and its
        /// distance is GeoLocation.Distance to mapCenter divided by Constants.NMILE_TO_METER.
        /// Results are grouped by kind in this order and are not sorted.
        /// </summary>
        public static async Task<IEnumerable<MapDatabaseObject>> GetMapDatabaseObjects(string icaoId, Location mapCenter)
        {
            return await Task.Run(() =>
            {
                //Load airports
                ObservableCollection<Placemark> placemarks = null;
                // Messenger.Send delivers synchronously, so placemarks is filled before the next
                // line only if some recipient invokes the callback during Send. Otherwise it stays
                // null and placemarks are left out of the results.
                Messenger.Default.Send(new RequestPlacemarksMessage(null, pms => placemarks = pms));

                SimLauncherDatabase ctx = GetContext();

                // ReSharper disable AccessToModifiedClosure
                List<MapDatabaseObject> obj = ctx.Airports.Where(x => x.IcaoId.ToLower().Contains(icaoId) || x.IcaoName.ToLower().Contains(icaoId) || x.City.ToLower().Contains(icaoId) || x.State.ToLower().Contains(icaoId) || x.Country.ToLower().Contains(icaoId)).Select(x => new MapDatabaseObject
                {
                    IcaoId = x.IcaoId,
                    Name = x.IcaoName,
                    City = x.City,
                    State = x.State,
                    Country = x.Country,
                    Region = string.Empty,
                    Type = MapDatabaseObjectType.Airport,
                    Tag = x,
                    Distance = GeoLocation.Distance(x.Latitude, x.Longitude, mapCenter.Latitude, mapCenter.Longitude) / Constants.NMILE_TO_METER
                }).ToList();

                // VORs and NDBs match on identifier or name only, and carry a region instead of a
                // city, state and country.
                obj.AddRange(ctx.Vors.Where(x => x.IcaoId.ToLower().Contains(icaoId) || x.Name.ToLower().Contains(icaoId)).Select(x => new MapDatabaseObject
                {
                    IcaoId = x.IcaoId,
                    Name = x.Name,
                    City = string.Empty,
                    State = string.Empty,
                    Country = string.Empty,
                    Region = x.Region,
                    Type = MapDatabaseObjectType.Vor,
                    Tag = x,
                    Distance = GeoLocation.Distance(x.Latitude, x.Longitude, mapCenter.Latitude, mapCenter.Longitude) / Constants.NMILE_TO_METER
                }));

                obj.AddRange(ctx.Ndbs.Where(x => x.IcaoId.ToLower().Contains(icaoId) || x.Name.ToLower().Contains(icaoId)).Select(x => new MapDatabaseObject
                {
                    IcaoId = x.IcaoId,
                    Name = x.Name,
                    City = string.Empty,
                    State = string.Empty,
                    Country = string.Empty,
                    Region = x.Region,
                    Type = MapDatabaseObjectType.Ndb,
                    Tag = x,
                    Distance = GeoLocation.Distance(x.Latitude, x.Longitude, mapCenter.Latitude, mapCenter.Longitude) / Constants.NMILE_TO_METER
                }));

                // Waypoints match on identifier alone and carry no name.
                obj.AddRange(ctx.Waypoints.Where(x => x.IcaoId.ToLower().Contains(icaoId)).Select(x => new MapDatabaseObject
                {
                    IcaoId = x.IcaoId,
                    Name = string.Empty,
                    City = string.Empty,
                    State = string.Empty,
                    Country = string.Empty,
                    Region = x.Region,
                    Type = MapDatabaseObjectType.Waypoint,
                    Tag = x,
                    Distance = GeoLocation.Distance(x.Latitude, x.Longitude, mapCenter.Latitude, mapCenter.Longitude) / Constants.NMILE_TO_METER
                }));

                // Placemarks come from the UI's in-memory collection rather than the database, and
                // match on Id only.
                if (placemarks != null) obj.AddRange(placemarks.Where(x => x.Id.ToLower().Contains(icaoId)).Select(x => new MapDatabaseObject()
                {
                    IcaoId = x.Id,
                    Name = string.Empty,
                    City = string.Empty,
                    State = string.Empty,
                    Country = string.Empty,
                    Region = string.Empty,
                    Type = MapDatabaseObjectType.Placemark,
                    Tag = x,
                    Distance = GeoLocation.Distance(x.Latitude, x.Longitude, mapCenter.Latitude, mapCenter.Longitude) / Constants.NMILE_TO_METER
                }));
                return obj;

            });
        }

        /// <summary>
        /// Lazily creates the per-thread Mef holder; each thread gets its own MefDatabase on its
        /// first call.
        /// </summary>
        public static MefDatabase GetMefContext()
        {
            if (mefContext == null)
            {
                mefContext = new ThreadLocal<MefDatabase>(() => new MefDatabase());
            }

            return mefContext.Value;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The generic argument is MessageBase, so the messenger routes these messages by that type
        /// rather than by the concrete message class.
        /// </summary>
        private void SendUiMessage(MessageBase message)
        {
            Messenger.Default.Send<MessageBase>(message);
        }

        /// <summary>
        /// Decides whether a new build may start, checking in order that the simulator process is
        /// not running, that the process is elevated when SimPath lies under either Program Files
        /// folder, and that the scenery configuration loads without errors. Each refusal returns
        /// false, and most also tell the user why. On success the loaded scenery file is left in
        /// sceneryCfgFile for the build.
        /// </summary>
        private async Task<bool> CanCreateDatabase()
        {
            if (SimRunning())
            {
                logger.Trace("Trying to create database while {0} is running", profile.Sim.ToString());
                SendUiMessage(new AlertMessage(this, string.Format("Cannot create database because {0} is running. Please close {0} and try again.", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D"))));
                return false;
            }
            else
            {
                // The test is a substring match on the path. For example, a SimPath inside the
                // Program Files (x86) folder fails here for a non-administrator process, while a
                // SimPath elsewhere skips this check.
                if ((profile.SimPath.Contains(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)) || profile.SimPath.Contains(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86))) && !SystemInfo.IsAdministrator)
                {
                    logger.Trace("Restart as administrator required");
                    SendUiMessage(new AlertMessage(this, string.Format("Simulator path is: {0}. SimLauncherX needs to restart as administrator in order to create the database: right-click on the SimLauncherX shortcut,\nselect properties, select the Compatibility tab and\ncheck: Run this program as an administrator.", profile.SimPath)));
                    return false;
                }
                // A null from profile.SceneryCfg is recorded in Errors and stops the build, with a
                // trace but no alert.
                if ((sceneryCfgFile = profile.SceneryCfg) == null)
                {
                    errors.Add("Error loading scenery.cfg file");
                    logger.Trace(string.Format("Error loading {0}", profile.SceneryCfgFile));
                    return false;
                }
                else if (sceneryCfgFile.HasErrors)
                {
                    // When the file has errors, the user is alerted and sent to the editor through
                    // messages dispatched on the UI thread. HasErrors is then read again, so
                    // corrections made by the time the dispatcher calls complete can clear the
                    // condition.
                    errors.Add("Scenery.cfg file has errors");
                    logger.Trace(string.Format("{0} has errors: {1}", profile.SceneryCfgFile, sceneryCfgFile.GetAllErrors()));
                    await DispatcherHelper.UIDispatcher.InvokeAsync(() => Messenger.Default.Send(new AlertMessage(this, string.Format("{0} file has errors.\nPlease correct errors before continuing.", profile.SceneryCfgFile))));
                    await DispatcherHelper.UIDispatcher.InvokeAsync(() => Messenger.Default.Send(new EditSceneryCfgMessage(this)));
                    if (sceneryCfgFile.HasErrors)
                    {
                        // If errors remain, the user is told the application will close, and the
                        // database file is deleted, so the next start finds no file and builds
                        // anew.
                        await DispatcherHelper.UIDispatcher.InvokeAsync(() => Messenger.Default.Send(new AlertMessage(this, string.Format("{0} file has errors:\n\n{1}\n\nSimLauncherX will now close. Please correct errors before continuing.", profile.SceneryCfgFile, sceneryCfgFile.GetAllErrors()))));

                        string file = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX"), string.Format("SimLauncherX.{0}.sdf", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")));

                        DeleteDatabase(file);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Works in up to three phases, chosen by recreate and createNewDatabase. An existing file
        /// with DatabaseRebuild.None gets only a refresh and returns early. A full rebuild or a
        /// missing file gets the bulk import, and every case except the refresh then reimports
        /// aircraft. Example: DatabaseRebuild.AircraftOnly on an existing file skips both first
        /// branches and goes straight to the aircraft phase.
        /// </summary>
        private void CreateDatabaseAsync(DatabaseRebuild recreate)
        {
            // A null context means InitDatabase failed, so nothing else can run.
            dbContext = GetDatabaseContext();
            if (dbContext == null)
            {
                logger.Trace("Unable to get database context");
                DatabaseReady = false;
                return;
            }

            ezDokInstalled = profile.EzDokInstalled;

            // Refresh of an existing database. The airport count feeds the empty check below, new
            // aircraft may be added, and weather themes are rebuilt from scratch, so theme files
            // added to or removed from the simulator folder are reflected.
            if (recreate == DatabaseRebuild.None && !createNewDatabase)
            {
                int nrAirports = dbContext.Airports.Count();
                logger.Info("Nr of airports:               {0,6}", nrAirports);

                // Detection runs only when the profile asks for it and is not remote. The counts
                // logged afterwards cover the whole tables, not just the new entries.
                if (profile.CheckForNewAircraft && !profile.IsRemote)
                {
                    Stopwatch detectNewAircraft = new Stopwatch();
                    detectNewAircraft.Start();
                    logger.Trace("Detecting new aircraft");
                    SendUiMessage(new BusyContentChangedMessage(this, string.Format("Updating {0} database...\nDetecting new aircraft", profile.Sim.ToString()), true));
                    AddNewAircraft(profile);

                    detectNewAircraft.Stop();
                    logger.Info("Nr of non-AI aircraft types:  {0,6}", dbContext.AircraftTypes.Count(x => x.IsAi == false));
                    logger.Info("Nr of AI aircraft types:      {0,6}", dbContext.AircraftTypes.Count(x => x.IsAi));
                    logger.Info("Nr of aircraft variations:    {0,6}", dbContext.AircraftVariations.Count(x => true));
                    logger.Info("Detecting new aircraft took:  {0,6} msec", detectNewAircraft.ElapsedMilliseconds);
                }

                try
                {
                    // Deleting and saving before AddWeatherThemes keeps the three built-in themes
                    // from being stored twice. A failure here is only logged and does not stop the
                    // load.
                    if (dbContext.WeatherThemes.Any())
                    {
                        dbContext.WeatherThemes.DeleteAll();
                        dbContext.SaveChanges();
                    }
                    AddWeatherThemes();
                    logger.Trace("Weather themes updated");
                }
                catch (Exception ex)
                {
                    logger.Trace("Error updating weather themes", ex);
                }

                Version version = dbContext.Versions.FirstOrDefault();
                // A missing Version row raises no alert; only a stored Id lower than the class
                // constant does.
                if (version != null && version.Id < DatabaseService.version)
                {
                    AlertDialog.Alert(string.Format("Your {0} database is outdated, please perform a full rebuild of the database.", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")));
                }
                // Zero airports means the file holds no usable data; CheckEmptyDatabase then
                // deletes it and the load ends not ready.
                DatabaseReady = CheckEmptyDatabase(nrAirports);
                return;
            }
            else if (recreate == DatabaseRebuild.All || createNewDatabase)
            {
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...", profile.Sim.ToString()), true));
                logger.Info("Creating new " + profile.Sim.ToString() + " database");

                // Full build: ProcessBgls fills the in-memory lists on sceneryCfgFile, which the
                // loops below save kind by kind and then clear.
                sceneryCfgFile.ProcessBgls();

                // The second-level cache is off for the bulk inserts. It is turned back on once
                // all navigation data is saved, before the version row is written.
                SimLauncherDatabase.DisableSecondLevelCache();

                logger.Info("Saving airports");
                int airportCount = sceneryCfgFile.Airports.Count;
                // An import that parsed no airports stops here, before anything is saved, and
                // CheckEmptyDatabase deletes the file.
                if (!CheckEmptyDatabase(airportCount))
                {
                    DatabaseReady = false;
                    return;
                }
                Progress ap = new Progress(airportCount, "Saving {0} airports");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} airports", profile.Sim.ToString(), airportCount.ToString()), false));
                // Each kind follows the same pattern. Non-null items are added, and whenever the
                // index is a multiple of the batch size the changes are saved with SaveChanges and
                // the context cache is released. After the loop the remainder is saved, the source
                // list is cleared and a collection is forced. The test also fires at i = 0, so
                // with 45000 airports the saves happen at 0, 20000 and 40000, and the final
                // SaveChanges stores items 40001 to 44999.
                for (int i = 0; i < airportCount; i++)
                {
                    if (sceneryCfgFile.Airports[i] != null) dbContext.Add(sceneryCfgFile.Airports[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Airports.Clear();
                GC.Collect();

                logger.Info("Saving approaches");
                int appCount = sceneryCfgFile.Approaches.Count;
                ap = new Progress(appCount, "Saving {0} approaches");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} approaches", profile.Sim.ToString(), appCount.ToString()), false));
                for (int i = 0; i < appCount; i++)
                {
                    if (sceneryCfgFile.Approaches[i] != null) dbContext.Add(sceneryCfgFile.Approaches[i]);
                    if (i % 10000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Approaches.Clear();
                GC.Collect();

                logger.Info("Saving runways");
                int runwayCount = sceneryCfgFile.Runways.Count;
                ap = new Progress(runwayCount, "Saving {0} runways");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} runways", profile.Sim.ToString(), runwayCount.ToString()), false));
                for (int i = 0; i < runwayCount; i++)
                {
                    if (sceneryCfgFile.Runways[i] != null) dbContext.Add(sceneryCfgFile.Runways[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Runways.Clear();
                GC.Collect();

                logger.Info("Saving parkings");
                int pkCount = sceneryCfgFile.Parkings.Count;
                ap = new Progress(pkCount, "Saving {0} parkings");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} parkings", profile.Sim.ToString(), pkCount.ToString()), false));
                for (int i = 0; i < pkCount; i++)
                {
                    if (sceneryCfgFile.Parkings[i] != null) dbContext.Add(sceneryCfgFile.Parkings[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Parkings.Clear();
                GC.Collect();

                logger.Info("Saving radio stations");
                int rsCount = sceneryCfgFile.RadioStations.Count;
                ap = new Progress(rsCount, "Saving {0} radio stations");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} radio stations", profile.Sim.ToString(), rsCount.ToString()), false));
                for (int i = 0; i < rsCount; i++)
                {
                    if (sceneryCfgFile.RadioStations[i] != null) dbContext.Add(sceneryCfgFile.RadioStations[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.RadioStations.Clear();
                GC.Collect();

                logger.Info("Saving helipads");
                int hpCount = sceneryCfgFile.Helipads.Count;
                ap = new Progress(hpCount, "Saving {0} helipads");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} helipads", profile.Sim.ToString(), hpCount.ToString()), false));
                for (int i = 0; i < hpCount; i++)
                {
                    // Helipads are saved every 500 items, far more often than the 20000 used for
                    // most kinds.
                    if (sceneryCfgFile.Helipads[i] != null) dbContext.Add(sceneryCfgFile.Helipads[i]);
                    if (i % 500 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Helipads.Clear();
                GC.Collect();

                logger.Info("Saving taxiway paths");
                int twwCount = sceneryCfgFile.TaxiWaypaths.Count;
                ap = new Progress(twwCount, "Saving {0} taxiway paths");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} taxiway paths", profile.Sim.ToString(), twwCount.ToString()), false));
                for (int i = 0; i < twwCount; i++)
                {
                    if (sceneryCfgFile.TaxiWaypaths[i] != null) dbContext.Add(sceneryCfgFile.TaxiWaypaths[i]);
                    // Taxiway paths, and the taxiway points below, use a batch of 60000.
                    if (i % 60000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.TaxiWaypaths.Clear();
                GC.Collect();

                logger.Info("Saving taxiway points");
                int tpCount = sceneryCfgFile.TaxiWaypoints.Count;
                ap = new Progress(tpCount, "Saving {0} taxiway points");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1}  taxiway points", profile.Sim.ToString(), tpCount.ToString()), false));
                for (int i = 0; i < tpCount; i++)
                {
                    if (sceneryCfgFile.TaxiWaypoints[i] != null) dbContext.Add(sceneryCfgFile.TaxiWaypoints[i]);
                    if (i % 60000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.TaxiWaypoints.Clear();
                GC.Collect();

                logger.Info("Saving VOR's");
                int vorCount = sceneryCfgFile.Vors.Count;
                ap = new Progress(vorCount, "Saving {0} VOR's");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} VOR's", profile.Sim.ToString(), vorCount.ToString()), false));
                for (int i = 0; i < vorCount; i++)
                {
                    if (sceneryCfgFile.Vors[i] != null) dbContext.Add(sceneryCfgFile.Vors[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Vors.Clear();
                GC.Collect();

                logger.Info("Saving ILS's");
                int ilsCount = sceneryCfgFile.Ilss.Count;
                ap = new Progress(ilsCount, "Saving {0} ILS's");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} ILS's", profile.Sim.ToString(), ilsCount.ToString()), false));
                for (int i = 0; i < ilsCount; i++)
                {
                    if (sceneryCfgFile.Ilss[i] != null) dbContext.Add(sceneryCfgFile.Ilss[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Ilss.Clear();
                GC.Collect();

                logger.Info("Saving NDB's");
                int ndbCount = sceneryCfgFile.Ndbs.Count;
                ap = new Progress(ndbCount, "Saving {0} NDB's");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} NDB's", profile.Sim.ToString(), ndbCount.ToString()), false));
                for (int i = 0; i < ndbCount; i++)
                {
                    if (sceneryCfgFile.Ndbs[i] != null) dbContext.Add(sceneryCfgFile.Ndbs[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Ndbs.Clear();
                GC.Collect();

                logger.Info("Saving markers");
                int mkCount = sceneryCfgFile.Markers.Count;
                ap = new Progress(mkCount, "Saving {0} markers");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} markers", profile.Sim.ToString(), mkCount.ToString()), false));
                for (int i = 0; i < mkCount; i++)
                {
                    if (sceneryCfgFile.Markers[i] != null) dbContext.Add(sceneryCfgFile.Markers[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Markers.Clear();
                GC.Collect();

                logger.Info("Saving airspaces");
                int asCount = sceneryCfgFile.Boundaries.Count;
                ap = new Progress(asCount, "Saving {0} airspaces");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} airspaces", profile.Sim.ToString(), asCount.ToString()), false));
                for (int i = 0; i < asCount; i++)
                {
                    if (sceneryCfgFile.Boundaries[i] != null) dbContext.Add(sceneryCfgFile.Boundaries[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Boundaries.Clear();
                GC.Collect();

                logger.Info("Saving intersections");
                int iwCount = sceneryCfgFile.Waypoints.Count;
                ap = new Progress(iwCount, "Saving {0} intersections");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} intersections", profile.Sim.ToString(), iwCount.ToString()), false));
                for (int i = 0; i < iwCount; i++)
                {
                    if (sceneryCfgFile.Waypoints[i] != null) dbContext.Add(sceneryCfgFile.Waypoints[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                sceneryCfgFile.Waypoints.Clear();
                GC.Collect();

                logger.Info("Saving victor airway segments");
                // Airway segments are copied with ToList first, so the loop indexes a list and the
                // Clear afterwards empties that copy.
                List<VictorAirwaySegment> vas = sceneryCfgFile.VictorAirwaySegments.ToList();
                int vasCount = vas.Count;
                ap = new Progress(vasCount, "Saving {0} victor airway segments");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} victor airway segments", profile.Sim.ToString(), vasCount.ToString()), false));
                for (int i = 0; i < vasCount; i++)
                {
                    if (vas[i] != null) dbContext.Add(vas[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                vas.Clear();
                GC.Collect();

                logger.Info("Saving jet airway segments");
                List<JetAirwaySegment> jas = sceneryCfgFile.JetAirwaySegments.ToList();
                // vasCount is reused here for the jet segment count.
                vasCount = jas.Count;
                ap = new Progress(vasCount, "Saving {0} jet airway segments");
                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nSaving {1} jet airway segments", profile.Sim.ToString(), vasCount.ToString()), false));
                for (int i = 0; i < vasCount; i++)
                {
                    if (jas[i] != null) dbContext.Add(jas[i]);
                    if (i % 20000 == 0)
                    {
                        dbContext.SaveChanges();
                        dbContext.Cache.ReleaseAll();
                    }
                    ap.UpdateBusyIndicator();
                }
                dbContext.SaveChanges();
                jas.Clear();
                GC.Collect();

                SimLauncherDatabase.EnableSecondLevelCache();

                // Stamps the new file with the current schema version, which later loads compare
                // against. Date is a fixed DateTime formatted with ToString, so its text follows
                // the current culture.
                Version version = new Version { Id = DatabaseService.version, Date = new DateTime(2014, 11, 3).ToString() };
                dbContext.Add(version);
                dbContext.SaveChanges();

                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0}  database...\nProcessing airlines", profile.Sim.ToString()), true));
                logger.Info("Processing airlines.csv");
                try
                {
                    // Airline codes come from a CSV resource embedded in the application. Every
                    // line, the first included, is parsed, and only lines the Airline parser marks
                    // valid are stored. Any failure aborts the build with a generic exception,
                    // which LoadDatabaseAsync turns into FatalError.
                    using (StreamReader data = new StreamReader(Application.GetResourceStream(new Uri("/SimLauncherX;component/Resources/ContentFiles/airlinecodes.csv", UriKind.RelativeOrAbsolute)).Stream))
                    {
                        while (!data.EndOfStream)
                        {
                            Airline airline = new Airline(data.ReadLine());
                            if (airline.IsValid)
                            {
                                dbContext.Add(airline);
                            }
                        }
                        dbContext.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Error processing airline codes", ex);
                    throw new Exception("Error processing airline codes");
                }

                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing parking types", profile.Sim.ToString()), true));
                logger.Info("Processing parking types");
                // One ParkingCategory row per enum value, saved before the parking types; each
                // ParkingType receives the context in its constructor.
                foreach (var category in Enum.GetValues(typeof(ParkingCategories)))
                {
                    dbContext.Add(new ParkingCategory((ParkingCategories)category));
                }
                dbContext.SaveChanges();

                foreach (var type in Enum.GetValues(typeof(ParkingTypes)))
                {
                    dbContext.Add(new ParkingType(dbContext, (ParkingTypes)type));
                }
                dbContext.SaveChanges();

                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing parking fuel tank types", profile.Sim.ToString()), true));
                logger.Info("Processing fuel tank types");
                foreach (var type in Enum.GetValues(typeof(FuelTankTypes)))
                {
                    dbContext.Add(new FuelTankType((FuelTankTypes)type));
                }
                dbContext.SaveChanges();

                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing default cameras", profile.Sim.ToString()), true));
                logger.Info("Processing Cameras.cfg");
                try
                {
                    // Default cameras are read from Cameras.cfg in SimCfgPath. A section is stored
                    // only when both title and guid are non-blank. The title loses surrounding
                    // quotes, spaces and tabs, so a quoted Cockpit becomes Cockpit, and the guid
                    // is trimmed and upper-cased. Errors are logged and rethrown, which aborts the
                    // build.
                    SimIniData camData = new SimIniData(Path.Combine(profile.SimCfgPath, "Cameras.cfg"));
                    foreach (IniParser.Model.SectionData section in camData.Sections)
                    {
                        Camera camera = new Camera();
                        camera.IsDefault = true;
                        string title;
                        camera.Title = title = section.Keys["title"];
                        if (!string.IsNullOrWhiteSpace(title))
                        {
                            camera.Title = camera.Title.Trim(new[] { '"', ' ', '\t' });
                            string guid;
                            camera.Guid = guid = section.Keys["guid"];
                            if (!string.IsNullOrWhiteSpace(guid))
                            {
                                camera.Guid = camera.Guid.Trim().ToUpper();
                                camera.InitialZoom = section.Keys["initialzoom"].ToDouble();
                                camera.Rotation = section.Keys["InitialPbh"];
                                camera.Translation = section.Keys["InitialXyz"];
                                dbContext.Add(camera);
                            }
                        }
                    }
                    dbContext.SaveChanges();
                }
                catch (Exception ex)
                {
                    logger.Error("Error processing " + Path.Combine(profile.SimCfgPath, "Cameras.cfg"), ex);
                    throw;
                }

                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing weather themes", profile.Sim.ToString()), true));
                logger.Info("Processing weather themes");
                try
                {
                    // The same theme import as the refresh path, run on an empty table; any
                    // failure becomes a generic exception.
                    AddWeatherThemes();
                }
                catch
                {
                    throw new Exception("Error processing weather theme");
                }

                SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing time zones", profile.Sim.ToString()), true));
                logger.Info("Processing timezones.csv");
                try
                {
                    using (StreamReader data = new StreamReader(Application.GetResourceStream(new Uri("/SimLauncherX;component/Resources/ContentFiles/timezones.csv", UriKind.RelativeOrAbsolute)).Stream))
                    {
                        // The first line of the time-zone CSV is skipped as a header. Each later
                        // line is passed to TimeZone and stored, and any exception aborts the
                        // build with a generic message.
                        data.ReadLine();
                        while (!data.EndOfStream)
                        {
                            TimeZone timeZone = new TimeZone(data.ReadLine());
                            dbContext.Add(timeZone);
                        }
                        dbContext.SaveChanges();
                    }
                }
                catch (Exception)
                {
                    throw new Exception("Error processing timezones.csv");
                }
            }

            // Aircraft phase, run for any rebuild or a new file. Existing aircraft types are
            // removed and every aircraft config from the profile is imported again. An error in
            // one file is logged and that file is skipped; an error outside the per-file handler
            // aborts the build, with the original exception attached.
            if (recreate != DatabaseRebuild.None || createNewDatabase)
            {
                try
                {
                    if (recreate == DatabaseRebuild.AircraftOnly) SendUiMessage(new BusyContentChangedMessage(this, string.Format("Updating {0} database...\nDetecting aircraft", profile.Sim.ToString()), true));
                    else SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nDetecting aircraft", profile.Sim.ToString()), true));
                    logger.Info("Detecting aircraft");
                    // profile.GetAircraftList supplies the config file paths, and their count
                    // drives the progress indicator.
                    List<string> al = profile.GetAircraftList();
                    int alc = al.Count;

                    // Existing types are deleted in one call and saved before the import, so the
                    // import starts from an empty table. On a fresh file the table is empty and
                    // this step is skipped.
                    if (dbContext.AircraftTypes.Any())
                    {
                        if (recreate == DatabaseRebuild.AircraftOnly)
                        {
                            SendUiMessage(new BusyContentChangedMessage(this, string.Format("Updating {0} database...\nRemoving aircraft from database", profile.Sim.ToString()), true));
                            logger.Info("Updating database, removing aircraft");
                        }
                        else
                        {
                            SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nRemoving aircraft from database", profile.Sim.ToString()), true));
                            logger.Info("removing aircraft");
                        }
                        dbContext.Delete(dbContext.AircraftTypes);
                        dbContext.SaveChanges();
                    }

                    string cfgFile = string.Empty;

                    if (recreate == DatabaseRebuild.AircraftOnly)
                    {
                        SendUiMessage(new BusyContentChangedMessage(this, string.Format("Updating {0} database...\nProcessing {1} aircraft types", profile.Sim.ToString(), alc), false));
                    }
                    else
                    {
                        SendUiMessage(new BusyContentChangedMessage(this, string.Format("Creating {0} database...\nProcessing {1} aircraft types", profile.Sim.ToString(), alc), false));
                    }
                    logger.Info("Processing {0} aircraft types", alc);

                    Progress ap = new Progress(alc, "Saving {0} aircraft types");
                    for (int i = 0; i < alc; i++)
                    {
                        cfgFile = al.ElementAt(i);
                        try
                        {
                            // A panel.cfg anywhere under the config's folder selects one
                            // AircraftType construction, which passes the ezDokInstalled value.
                            // Folders without one are built with the flag argument inverted and
                            // that value off. A type whose CfgFile comes back blank is skipped
                            // with a trace.
                            if (Directory.GetFiles(Path.GetDirectoryName(cfgFile), "panel.cfg", SearchOption.AllDirectories).Length > 0)
                            {
                                AircraftType at = new AircraftType(dbContext, profile, cfgFile, false, ezDokInstalled);
                                if (!string.IsNullOrWhiteSpace(at.CfgFile)) dbContext.Add(at);
                                else logger.Trace("AircraftType CfgFile is empty for {0}", cfgFile);
                            }
                            else
                            {
                                dbContext.Add(new AircraftType(dbContext, profile, cfgFile, true, false));
                            }
                            // Saves every 50 types, counting from i = 0. An exception during such
                            // a save is caught by the per-file handler and logged against the
                            // current file.
                            if (i % 50 == 0)
                            {
                                dbContext.SaveChanges();
                                dbContext.Cache.ReleaseAll();
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.WarnException("Error processing file: " + cfgFile, ex);
                        }
                        ap.UpdateBusyIndicator();

                    }
                    dbContext.SaveChanges();
                    dbContext.Cache.ReleaseAll();
                    logger.Info(string.Format("Finished processing {0} aircraft types, {1} variations (including AI)", alc, dbContext.AircraftVariations.Count()));
                }
                catch (Exception ex)
                {
                    logger.Error("Error processing aircraft", ex);
                    throw new Exception("Error processing aircraft", ex);
                }
            }
            // Reached only when no branch returned early; marks the database ready.
            DatabaseReady = true;
        }

        /// <summary>
        /// Adds three built-in themes, then one theme for each .wt file under the simulator's
        /// Weather\themes folder that has a companion file named with a trailing B, for example
        /// storm.wt with storm.wtB. Each FileName is lower-cased and has the lower-cased SimPath
        /// removed, making it relative to the simulator folder.
        /// </summary>
        private void AddWeatherThemes()
        {
            WeatherTheme w = new WeatherTheme { Type = WeatherTypes.RealWorldStatic, Title = "Real world static weather", Description = "Download a static snapshot of worldwide weather from the Internet", Picture = @"\Uires\rwwtheme.bmp", FileName = "" };
            dbContext.Add(w);

            w = new WeatherTheme { Type = WeatherTypes.RealWorldDynamic, Title = "Real world dynamic weather", Description = "Download a snapshot of worldwide weather from the Internet, with automatic updates every 15 minutes", Picture = @"\Uires\rwwdtheme.bmp", FileName = "" };
            dbContext.Add(w);

            w = new WeatherTheme { Type = WeatherTypes.UserDefined, Title = "User defined weather", Description = "User defined weather; choose this setting when weather is controlled through external programs like ActiveSky, OpusFSX, REX, FS Global Real Weather etc.", Picture = @"\Uires\csttheme.bmp", FileName = "" };
            dbContext.Add(w);

            string weatherThemesDir = Path.Combine(profile.SimPath, @"Weather\themes");
            if (Directory.Exists(weatherThemesDir))
            {
                foreach (string file in Directory.GetFiles(weatherThemesDir, "*.wt", SearchOption.AllDirectories))
                {
                    if (File.Exists(string.Format("{0}B", file)))
                    {
                        w = new WeatherTheme(file, profile);
                        w.FileName = w.FileName.ToLower().Replace(profile.SimPath.ToLower(), string.Empty);
                        dbContext.Add(w);
                    }
                }
                dbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Zero airports counts as a failed build. The user is alerted, the file is deleted through
        /// DeleteDatabase, which also releases the main context, and false is returned. Any other
        /// count returns true.
        /// </summary>
        private bool CheckEmptyDatabase(int nrAirports)
        {
            if (nrAirports == 0)
            {
                string file = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX"), string.Format("SimLauncherX.{0}.sdf", (profile.Sim == Simulator.FSX ? "FSX" : "Prepar3D")));
                SendUiMessage(new AlertMessage(this, string.Format("Database {0} is empty and will be deleted. SimLauncherX will now exit.\n\nPlease restart SimLauncherX as administrator: right-click on the SimLauncherX shortcut,\nselect properties, select the Compatibility tab and\ncheck: Run this program as an administrator.", file)));
                DeleteDatabase(file);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds aircraft whose configs are not yet in the table. Nothing happens for a null or
        /// empty list, or when the table holds no aircraft at all. Each new type is saved on its
        /// own, so one failing file does not undo the others, and the context cache is released
        /// once at the end.
        /// </summary>
        private void AddNewAircraft(Profile profile)
        {
            string fileName;
            List<string> af = profile.GetAircraftList();
            if (af == null)
            {
                return;
            }

            if (!af.Any())
            {
                return;
            }

            if (!dbContext.AircraftTypes.Any())
            {
                // new/empty database
                return;
            }

            bool found = false;
            AircraftType at;
            foreach (string cfgFile in af)
            {
                // Makes the path relative before the lookup: with SimPath c:\sim, the config
                // c:\sim\aircraft\a\aircraft.cfg is looked up as \aircraft\a\aircraft.cfg. Replace
                // is case-sensitive and the sim path is lower-cased, so only a lower-case prefix
                // is removed.
                fileName = cfgFile.Replace(profile.SimPath.ToLower(), string.Empty);
                if (dbContext.AircraftTypes.FirstOrDefault(x => x.CfgFile == fileName) == null)
                {
                    found = true;
                    logger.Trace("New aircraft found: {0}", cfgFile);
                    SendUiMessage(new BusyContentChangedMessage(this, string.Format("Updating {0} database...\nNew aircraft found:\n{1}", profile.Sim.ToString(), cfgFile), true));
                    try
                    {
                        if (Directory.GetFiles(Path.GetDirectoryName(cfgFile), "panel.cfg", SearchOption.AllDirectories).Length > 0)
                        {
                            at = new AircraftType(dbContext, profile, cfgFile, false, ezDokInstalled);
                            dbContext.Add(at);
                            dbContext.SaveChanges();
                        }
                        else
                        {
                            at = new AircraftType(dbContext, profile, cfgFile, true, false);
                            dbContext.Add(at);
                            dbContext.SaveChanges();
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.WarnException(string.Format("Error processing file: {0}", cfgFile), ex);
                    }
                }

            }
            dbContext.Cache.ReleaseAll();

            if (!found)
            {
                logger.Trace("No new aircraft found");
            }
        }

        /// <summary>
        /// Runs the schema step once per simulator; when it fails, null is returned and callers
        /// treat the database as unavailable. Each call returns a new context.
        /// </summary>
        private SimLauncherDatabase GetDatabaseContext()
        {
            if (!initialized && !InitDatabase()) return null;

            return new SimLauncherDatabase();
        }

        /// <summary>
        /// Flags every persistent type and every join-table association in the model metadata for
        /// schema update, so the schema handler compares the whole model. If the database does not
        /// exist, it is created and given the full DDL. Otherwise only the update DDL is produced,
        /// and an empty script means the schema already matches. Any exception is logged and yields
        /// false, leaving initialized unchanged.
        /// </summary>
        private bool InitDatabase()
        {
            try
            {
                using (SimLauncherDatabase dbCtx = new SimLauncherDatabase())
                {
                    MetadataContainer metadataContainer = dbCtx.Metadata;
                    foreach (var type in metadataContainer.PersistentTypes)
                    {
                        type.ShouldUpdateSchema = true;
                        foreach (var member in type.Members)
                        {
                            var navMember = member as MetaNavigationMember;
                            if (navMember != null)
                            {
                                var mtm = navMember.Association as MetaJoinTableAssociation;
                                if (mtm != null)
                                {
                                    mtm.ShouldUpdateSchema = true;
                                }
                            }
                        }
                    }

                    // Must run before dbCtx2 is constructed, so the schema handler is built with
                    // the profile's connection string.
                    SetConnectionString();

                    using (SimLauncherDatabase dbCtx2 = new SimLauncherDatabase(metadataContainer))
                    {
                        ISchemaHandler sh = dbCtx2.GetSchemaHandler();

                        string ddlScript = null;
                        // DatabaseExists chooses between creating the database with the full
                        // script and producing an update script.
                        if (sh.DatabaseExists())
                            ddlScript = sh.CreateUpdateDDLScript(null);
                        else
                        {
                            sh.CreateDatabase();
                            ddlScript = sh.CreateDDLScript();
                        }

                        if (!string.IsNullOrWhiteSpace(ddlScript))
                            sh.ExecuteDDLScript(ddlScript);

                        initialized = true;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                logger.Trace("Error initializing database", ex);
                return false;
            }
        }

        /// <summary>
        /// Looks up the connection string named after the settings class plus Fsx for
        /// Simulator.FSX, or Prepar3D for any other simulator. A missing entry leaves the current
        /// connection string in place.
        /// </summary>
        private void SetConnectionString()
        {
            ConnectionStringSettings cs = ConfigurationManager.ConnectionStrings["DorneZa.SimLauncherX.Properties.Settings." + (profile.Sim == Simulator.FSX ? "Fsx" : "Prepar3D")];
            if (cs != null)
            {
                SimLauncherDatabase.SetConnectionString(cs.ConnectionString);
            }
        }

        #endregion
    }

}
