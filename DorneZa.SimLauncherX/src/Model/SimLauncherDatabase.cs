using System;
using System.Data;
using System.IO;
using System.Linq;

using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata.Relational;

namespace DorneZa.SimLauncherX.Model
{
    /// <summary>
    /// SimLauncherDatabase is a unit of work for the database context.
    /// </summary>
    public class SimLauncherDatabase : OpenAccessContext, ISimLauncherDatabaseUnitOfWork
    {
        #region Collections

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Runway class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Runway class declared in the metadata.</value>
        public IQueryable<Runway> Runways
        {
            get
            {
                // Each access builds a new deferred query; nothing is loaded until it is
                // enumerated. The other collection properties in this region behave the same way.
                return this.GetAll<Runway>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Parking class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Parking class declared in the metadata.</value>
        public IQueryable<Parking> Parkings
        {
            get
            {
                return this.GetAll<Parking>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Airline class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Airline class declared in the metadata.</value>
        public IQueryable<Airline> Airlines
        {
            get
            {
                return this.GetAll<Airline>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the RadioStation class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the RadioStation class declared in the metadata.</value>
        public IQueryable<RadioStation> RadioStations
        {
            get
            {
                return this.GetAll<RadioStation>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the AircraftType class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the AircraftType class declared in the metadata.</value>
        public IQueryable<AircraftType> AircraftTypes
        {
            get
            {
                return this.GetAll<AircraftType>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the ParkingCategory class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the ParkingCategory class declared in the metadata.</value>
        public IQueryable<ParkingCategory> ParkingCategories
        {
            get
            {
                return this.GetAll<ParkingCategory>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the ParkingType class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the ParkingType class declared in the metadata.</value>
        public IQueryable<ParkingType> ParkingTypes
        {
            get
            {
                return this.GetAll<ParkingType>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the FuelTank class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the FuelTank class declared in the metadata.</value>
        public IQueryable<FuelTank> FuelTanks
        {
            get
            {
                return this.GetAll<FuelTank>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the PayloadStation class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the PayloadStation class declared in the metadata.</value>
        public IQueryable<PayloadStation> PayloadStations
        {
            get
            {
                return this.GetAll<PayloadStation>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the AircraftVariation class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the AircraftVariation class declared in the metadata.</value>
        public IQueryable<AircraftVariation> AircraftVariations
        {
            get
            {
                return this.GetAll<AircraftVariation>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the FuelTankType class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the FuelTankType class declared in the metadata.</value>
        public IQueryable<FuelTankType> FuelTankTypes
        {
            get
            {
                return this.GetAll<FuelTankType>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Camera class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Camera class declared in the metadata.</value>
        public IQueryable<Camera> Cameras
        {
            get
            {
                return this.GetAll<Camera>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the WeatherTheme class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the WeatherTheme class declared in the metadata.</value>
        public IQueryable<WeatherTheme> WeatherThemes
        {
            get
            {
                return this.GetAll<WeatherTheme>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Engine class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Engine class declared in the metadata.</value>
        public IQueryable<Engine> Engines
        {
            get
            {
                return this.GetAll<Engine>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Vor class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Vor class declared in the metadata.</value>
        public IQueryable<Vor> Vors
        {
            get
            {
                return this.GetAll<Vor>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Ils class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Ils class declared in the metadata.</value>
        public IQueryable<Ils> Ils
        {
            // This property shares its name with the Ils type, so inside this class a bare Ils may
            // refer to the property rather than the type.
            get
            {
                return this.GetAll<Ils>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Ndb class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Ndb class declared in the metadata.</value>
        public IQueryable<Ndb> Ndbs
        {
            get
            {
                return this.GetAll<Ndb>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Marker class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Marker class declared in the metadata.</value>
        public IQueryable<Marker> Markers
        {
            get
            {
                return this.GetAll<Marker>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Boundary class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Boundary class declared in the metadata.</value>
        public IQueryable<Boundary> Boundaries
        {
            get
            {
                return this.GetAll<Boundary>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the BoundaryPoint class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the BoundaryPoint class declared in the metadata.</value>
        public IQueryable<BoundaryPoint> BoundaryPoints
        {
            get
            {
                return this.GetAll<BoundaryPoint>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Waypoint class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Waypoint class declared in the metadata.</value>
        public IQueryable<Waypoint> Waypoints
        {
            get
            {
                return this.GetAll<Waypoint>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the AirwayEntry class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the AirwayEntry class declared in the metadata.</value>
        public IQueryable<AirwayEntry> AirwayEntries
        {
            get
            {
                return this.GetAll<AirwayEntry>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Airport class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Airport class declared in the metadata.</value>
        public IQueryable<Airport> Airports
        {
            get
            {
                return this.GetAll<Airport>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Helipad class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Helipad class declared in the metadata.</value>
        public IQueryable<Helipad> Helipads
        {
            get
            {
                return this.GetAll<Helipad>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Apron class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Apron class declared in the metadata.</value>
        public IQueryable<Apron> Aprons
        {
            get
            {
                return this.GetAll<Apron>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the ApronVertex class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the ApronVertex class declared in the metadata.</value>
        public IQueryable<ApronVertex> ApronVertices
        {
            get
            {
                return this.GetAll<ApronVertex>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the TaxiWaypoint class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the TaxiWaypoint class declared in the metadata.</value>
        public IQueryable<TaxiWaypoint> TaxiWaypoints
        {
            get
            {
                return this.GetAll<TaxiWaypoint>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the TaxiWaypath class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the TaxiWaypath class declared in the metadata.</value>
        public IQueryable<TaxiWaypath> TaxiWaypaths
        {
            get
            {
                return this.GetAll<TaxiWaypath>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Approach class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Approach class declared in the metadata.</value>
        public IQueryable<Approach> Approaches
        {
            get
            {
                return this.GetAll<Approach>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the ApproachLeg class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the ApproachLeg class declared in the metadata.</value>
        public IQueryable<ApproachLeg> ApproachLegs
        {
            get
            {
                return this.GetAll<ApproachLeg>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Transition class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Transition class declared in the metadata.</value>
        public IQueryable<Transition> Transitions
        {
            get
            {
                return this.GetAll<Transition>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the VictorAirwaySegment class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the VictorAirwaySegment class declared in the metadata.</value>
        public IQueryable<VictorAirwaySegment> VictorAirwaySegments
        {
            get
            {
                return this.GetAll<VictorAirwaySegment>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the JetAirwaySegment class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the JetAirwaySegment class declared in the metadata.</value>
        public IQueryable<JetAirwaySegment> JetAirwaySegments
        {
            get
            {
                return this.GetAll<JetAirwaySegment>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the TimeZone class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the TimeZone class declared in the metadata.</value>
        public IQueryable<TimeZone> TimeZones
        {
            get
            {
                // TimeZone here is resolved against the imported namespaces; System also defines a
                // TimeZone type, so the model type in this namespace takes precedence only because
                // the class is declared inside it.
                return this.GetAll<TimeZone>();
            }
        }

        /// <summary>
        /// Gets an <see cref="IQueryable{T}"/> collection of all instances of the Version class declared in the metadata.
        /// </summary>
        /// <value>An <see cref="IQueryable{T}" /> collection of all instances of the Version class declared in the metadata.</value>
        public IQueryable<Version> Versions
        {
            get
            {
                // Version is likewise resolved against the model namespace rather than
                // System.Version.
                return this.GetAll<Version>();
            }
        }

        #endregion

        #region Connection

        /// <summary>
        /// Static variables or variable only assigned in the static constructor should be null or constant.
        /// </summary>
        private static string connectionStringName = "Connection1";

        /// <summary>
        /// C# runs static field initializers in textual order before the static constructor body.
        /// That makes backend non-null by the time the static constructor changes it. The field is
        /// readonly, but the object it holds stays mutable and is shared by every context that
        /// passes it, so EnableSecondLevelCache and DisableSecondLevelCache affect all of those
        /// contexts.
        /// </summary>
        private static readonly BackendConfiguration backend = GetBackendConfiguration();
        /// <summary>
        /// The mapping is read from an embedded resource when the type is first used. If that
        /// resource is missing or cannot be parsed, the type initializer fails, and every later use
        /// of SimLauncherDatabase throws a TypeInitializationException.
        /// </summary>
        private static readonly MetadataSource metadataSource = XmlMetadataSource.FromAssemblyResource("EntitiesModel.rlinq");

        /// <summary>
        /// Gets the backend configuration for the SimLauncherDatabase context.
        /// </summary>
        /// <returns>An instance of the <see cref="BackendConfiguration"/> class with the necessary settings initialized for the database context.</returns>
        public static BackendConfiguration GetBackendConfiguration()
        {
            BackendConfiguration config = new BackendConfiguration();
            // The backend is SQL Server Compact, so the database is a single local file named by
            // the connection string.
            config.Backend = "SqlCe";
            config.ProviderName = "System.Data.SqlServerCe.3.5";
            config.Logging.LogEventsToTrace = false;
            config.Logging.MetricStoreSnapshotInterval = 0;
            config.Logging.Downloader.Filename = @"d:\Documents\SimLauncherX\DatabaseLog";
            config.Logging.Downloader.EventText = true;
            config.ConnectionPool.ActiveConnectionTimeout = 0;
            // Up to 20 connections can be active at once in the pool.
            config.ConnectionPool.MaxActive = 20;
            // ReadUncommitted lets reads see rows that other connections have not yet committed.
            config.ConnectionPool.IsolationLevel = System.Data.IsolationLevel.ReadUncommitted;
            // A lock wait is limited to 10000 ms, which is 10 seconds.
            config.Runtime.LockTimeoutMSec = 10000;
            // With this set, looking up a row that does not exist yields null instead of throwing,
            // so callers of GetObjectByKey must check for null.
            config.Runtime.ReturnNullForRowNotFound = true;
            return config;
        }

        static String simLauncherDocumentsFolder;

        /// <summary>
        /// Static variables or variable only assigned in the static constructor should be null or constant.
        /// </summary>
        static SimLauncherDatabase()
        {
            // Environment.SpecialFolder.Personal resolves to the user's documents folder, giving,
            // for example, "C:\Users\Name\Documents\SimLauncherX". Nothing here creates the
            // folder; SetConnectionString does that.
            simLauncherDocumentsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "SimLauncherX");

            // This runs after the static field initializers, so it overrides the provider name
            // that GetBackendConfiguration set on the shared backend instance. Every context built
            // with the static backend therefore uses the 4.0 provider, but a caller who gets a
            // fresh configuration from GetBackendConfiguration still receives the 3.5 name.
            backend.ProviderName = "System.Data.SqlServerCe.4.0";

            // This replaces the log file name that GetBackendConfiguration set, so the shared
            // backend writes its log under the user's documents folder. A fresh configuration from
            // GetBackendConfiguration still carries the fixed path.
            backend.Logging.Downloader.Filename = Path.Combine(simLauncherDocumentsFolder, "SimDatabaseErrorLog");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase"/> class with the default connection.
        /// </summary>
        public SimLauncherDatabase() : base(connectionStringName, backend, metadataSource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase"/> class.
        /// </summary>
        /// <param name="connection">The connection string or connection name to use.</param>
        public SimLauncherDatabase(string connection) : base(connection, backend, metadataSource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase"/> class.
        /// </summary>
        /// <param name="backendConfiguration">The backend configuration to use.</param>
        public SimLauncherDatabase(BackendConfiguration backendConfiguration) : base(connectionStringName, backendConfiguration, metadataSource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase"/> class.
        /// </summary>
        /// <param name="connection">The connection string or connection name to use.</param>
        /// <param name="metadataSource">The metadata source to use.</param>
        public SimLauncherDatabase(string connection, MetadataSource metadataSource) : base(connection, backend, metadataSource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase"/> class.
        /// </summary>
        /// <param name="connection">The connection string or connection name to use.</param>
        /// <param name="backendConfiguration">The backend configuration to use.</param>
        /// <param name="metadataSource">The metadata source to use.</param>
        public SimLauncherDatabase(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource) : base(connection, backendConfiguration, metadataSource)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase"/> class.
        /// </summary>
        /// <param name="metadataContainer">A container for metadata that is passed to <see cref="OpenAccessContext.OnDatabaseOpen"/>.</param>
        public SimLauncherDatabase(MetadataContainer metadataContainer) : this(connectionStringName, metadataContainer)
        {
        }

        /// <summary>
        /// Sets an alternative connection string for this database context.
        /// </summary>
        /// <param name="connectionString">The connection string as used by <see cref="DataProviderConnection.ConnectionString"/>.</param>
        public static void SetConnectionString(String connectionString)
        {
            // A null string is rejected, but an empty string passes through and becomes the
            // connection value.
            if (connectionString == null)
            { throw new Exception(); }

            // The folder is created here so that a database file resolved into it by the
            // replacement below has a directory to live in.
            if (!Directory.Exists(simLauncherDocumentsFolder))
            { Directory.CreateDirectory(simLauncherDocumentsFolder); }

            // Every ".\" in the string is rewritten to point into the documents folder. For
            // example, "Data Source=.\SimLauncher.sdf" becomes "Data
            // Source=C:\Users\Name\Documents\SimLauncherX\SimLauncher.sdf". The result replaces
            // connectionStringName, which the parameterless and MetadataContainer-only
            // constructors read when they run. Contexts created before this call keep the old
            // value.
            connectionStringName = connectionString.Replace(@".\", simLauncherDocumentsFolder + @"\");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SimLauncherDatabase" /> class.
        /// </summary>
        /// <param name="connectionString">The connection string to use.</param>
        /// <param name="metadataContainer">A container for metadata that is passed to <see cref="OpenAccessContext.OnDatabaseOpen"/>.</param>
        public SimLauncherDatabase(string connectionString, MetadataContainer metadataContainer) : base(connectionString, backend, metadataContainer)
        {
        }

        /// <summary>
        /// Enables the second level cache for this database context.
        /// </summary>
        public static void EnableSecondLevelCache()
        {
            // This changes the shared static backend, so it applies to every context configured
            // with it, not only to one instance.
            backend.SecondLevelCache.Enabled = true;
        }

        /// <summary>
        /// Disables the second level cache for this database context.
        /// </summary>
        public static void DisableSecondLevelCache()
        {
            // Like the enable call, this changes the shared static backend for all contexts that
            // use it.
            backend.SecondLevelCache.Enabled = false;
        }

        /// <summary>
        /// Gets the scope for this database context.
        /// </summary>
        /// <returns>
        /// An <see cref="IObjectScope"/> object that represents the scope for this database context.
        /// </returns>
        public IObjectScope GetObjectScope()
        {
            // This exposes the scope that belongs to this context, so its lifetime ends with the
            // context.
            return GetScope();
        }

        #endregion Connection

        #region UnitOfWork

        /// <summary>
        /// Called when the database is opened.
        /// </summary>
        /// <param name="backendConfiguration">The backend configuration.</param>
        /// <param name="metadataContainer">The metadata container that is populated with the mapping information of the database.</param>
        /// <remarks>The code in this method is called after the <see cref="MetadataContainer"/> for the current database has been generated or read from the specified <see cref="MetadataSource"/> file. You can add your own code in this method to customize the mapping of types in an instance of the datbase context.</remarks>
        [Obsolete]
        protected override void OnDatabaseOpen(BackendConfiguration backendConfiguration, MetadataContainer metadataContainer)
        {
            // Each lookup uses First, so a table or column name that is not in the metadata throws
            // InvalidOperationException and stops the database from opening. These names are the
            // mapped table and column names, not the property names, which is why some lookups use
            // "typ", "stte", "indx" and "nme".
            MetaTable table = metadataContainer.Tables.First(t => t.Name.Equals("Camera"));

            // Each index is single-column, non-clustered and registered twice: on its table and in
            // the container's index list. Both registrations follow the same pattern throughout
            // this method, and a new index should add both.
            MetaIndex index = new MetaIndex("idx_Camera_Guid", table);
            MetaColumn column = table.Columns.First(c => c.Name.Equals("Guid"));
            // The value 1 is the column's position inside the index. Because every index here
            // holds one column, the value is always 1.
            index.Columns.Add(new MetaIndexColumnMapping("GuidColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Camera_IsDefault", table);
            column = table.Columns.First(c => c.Name.Equals("IsDefault"));
            index.Columns.Add(new MetaIndexColumnMapping("IsDefaultColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Camera_Title", table);
            column = table.Columns.First(c => c.Name.Equals("Title"));
            index.Columns.Add(new MetaIndexColumnMapping("TitleColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);


            table = metadataContainer.Tables.First(t => t.Name.Equals("AircraftType"));

            index = new MetaIndex("idx_AircraftType_CfgFile", table);
            column = table.Columns.First(c => c.Name.Equals("CfgFile"));
            index.Columns.Add(new MetaIndexColumnMapping("CfgFileColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_AircraftType_IsAi", table);
            column = table.Columns.First(c => c.Name.Equals("IsAi"));
            index.Columns.Add(new MetaIndexColumnMapping("IsAiColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("AircraftVariation"));

            index = new MetaIndex("idx_AircraftVariation_Title", table);
            column = table.Columns.First(c => c.Name.Equals("Title"));
            index.Columns.Add(new MetaIndexColumnMapping("TitleColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Airline"));

            index = new MetaIndex("idx_Airline_CallSign", table);
            column = table.Columns.First(c => c.Name.Equals("CallSign"));
            // Unlike the other mappings, this mapping name and the IcaoName one below carry no
            // "Column" suffix.
            index.Columns.Add(new MetaIndexColumnMapping("CallSign", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airline_IcaoName", table);
            column = table.Columns.First(c => c.Name.Equals("IcaoName"));
            index.Columns.Add(new MetaIndexColumnMapping("IcaoName", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Waypoint"));

            index = new MetaIndex("idx_Waypoint_IcaoId", table);
            column = table.Columns.First(c => c.Name.Equals("IcaoId"));
            index.Columns.Add(new MetaIndexColumnMapping("IcaoIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Waypoint_Region", table);
            column = table.Columns.First(c => c.Name.Equals("Region"));
            index.Columns.Add(new MetaIndexColumnMapping("RegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Waypoint_Type", table);
            // The Waypoint type is stored in the column named "typ", while the index name uses
            // "Type".
            column = table.Columns.First(c => c.Name.Equals("typ"));
            index.Columns.Add(new MetaIndexColumnMapping("TypeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Waypoint_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Waypoint_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Vor"));

            index = new MetaIndex("idx_Vor_IcaoId", table);
            column = table.Columns.First(c => c.Name.Equals("IcaoId"));
            index.Columns.Add(new MetaIndexColumnMapping("IcaoIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Vor_Region", table);
            column = table.Columns.First(c => c.Name.Equals("Region"));
            index.Columns.Add(new MetaIndexColumnMapping("RegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Vor_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Vor_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Ndb"));

            index = new MetaIndex("idx_Ndb_IcaoId", table);
            column = table.Columns.First(c => c.Name.Equals("IcaoId"));
            index.Columns.Add(new MetaIndexColumnMapping("IcaoIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Ndb_Region", table);
            column = table.Columns.First(c => c.Name.Equals("Region"));
            index.Columns.Add(new MetaIndexColumnMapping("RegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Ndb_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Ndb_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Airport"));

            index = new MetaIndex("idx_Airport_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airport_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airport_IcaoName", table);
            column = table.Columns.First(c => c.Name.Equals("IcaoName"));
            index.Columns.Add(new MetaIndexColumnMapping("IcaoNameColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airport_City", table);
            column = table.Columns.First(c => c.Name.Equals("City"));
            index.Columns.Add(new MetaIndexColumnMapping("CityColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airport_stte", table);
            // The index name keeps the column name "stte" as it stands.
            column = table.Columns.First(c => c.Name.Equals("stte"));
            index.Columns.Add(new MetaIndexColumnMapping("stteColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airport_Country", table);
            column = table.Columns.First(c => c.Name.Equals("Country"));
            index.Columns.Add(new MetaIndexColumnMapping("CountryColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Airport_LongestRunway", table);
            column = table.Columns.First(c => c.Name.Equals("LongestRunway"));
            index.Columns.Add(new MetaIndexColumnMapping("LongestRunwayColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Runway"));

            index = new MetaIndex("idx_Runway_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Runway_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Runway_AirportId", table);
            column = table.Columns.First(c => c.Name.Equals("AirportId"));
            index.Columns.Add(new MetaIndexColumnMapping("AirportIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Runway_RunwayId", table);
            column = table.Columns.First(c => c.Name.Equals("RunwayId"));
            index.Columns.Add(new MetaIndexColumnMapping("RunwayIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Helipad"));

            index = new MetaIndex("idx_Helipad_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Helipad_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Helipad_AirportId", table);
            column = table.Columns.First(c => c.Name.Equals("AirportId"));
            index.Columns.Add(new MetaIndexColumnMapping("AirportIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Ils"));

            index = new MetaIndex("idx_Ils_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Ils_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Marker"));

            index = new MetaIndex("idx_Marker_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Marker_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Parking"));

            index = new MetaIndex("idx_Parking_Latitude", table);
            column = table.Columns.First(c => c.Name.Equals("Latitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Parking_Longitude", table);
            column = table.Columns.First(c => c.Name.Equals("Longitude"));
            index.Columns.Add(new MetaIndexColumnMapping("LongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);


            table = metadataContainer.Tables.First(t => t.Name.Equals("TaxiWaypath"));

            index = new MetaIndex("idx_TaxiWaypath_StartIndex", table);
            column = table.Columns.First(c => c.Name.Equals("StartIndex"));
            index.Columns.Add(new MetaIndexColumnMapping("StartIndexColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_TaxiWaypath_EndIndex", table);
            column = table.Columns.First(c => c.Name.Equals("EndIndex"));
            index.Columns.Add(new MetaIndexColumnMapping("EndIndexColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("TaxiWaypoint"));

            index = new MetaIndex("idx_TaxiWaypoint_Index", table);
            // The column is named "indx" while the index name uses "Index".
            column = table.Columns.First(c => c.Name.Equals("indx"));
            index.Columns.Add(new MetaIndexColumnMapping("IndexColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("Boundary"));

            index = new MetaIndex("idx_Boundary_Type", table);
            column = table.Columns.First(c => c.Name.Equals("typ"));
            index.Columns.Add(new MetaIndexColumnMapping("TypeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_Boundary_MinimumAltitude", table);
            column = table.Columns.First(c => c.Name.Equals("MinimumAltitude"));
            // This is the only index built in descending order, so scans from the highest
            // MinimumAltitude downward follow the index order.
            index.Columns.Add(new MetaIndexColumnMapping("MinimumAltitudeColumn", column, 1, SortOrder.Descending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("JetAirwaySegment"));

            index = new MetaIndex("idx_JetAirwaySegment_AirwayId", table);
            column = table.Columns.First(c => c.Name.Equals("AirwayId"));
            index.Columns.Add(new MetaIndexColumnMapping("AirwayIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointAId", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointAId"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointAIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointARegion", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointARegion"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointARegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointALatitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointALatitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointALatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointALongitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointALongitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointALongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointBId", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBId"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointBRegion", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBRegion"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBRegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointBLatitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBLatitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBLatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_JetAirwaySegment_WaypointBLongitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBLongitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBLongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("VictorAirwaySegment"));

            index = new MetaIndex("idx_VictorAirwaySegment_AirwayId", table);
            column = table.Columns.First(c => c.Name.Equals("AirwayId"));
            index.Columns.Add(new MetaIndexColumnMapping("AirwayIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointAId", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointAId"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointAIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointARegion", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointARegion"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointARegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointALatitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointALatitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointALatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointALongitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointALongitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointALongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointBId", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBId"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBIdColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointBRegion", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBRegion"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBRegionColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointBLatitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBLatitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBLatitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            index = new MetaIndex("idx_VictorAirwaySegment_WaypointBLongitude", table);
            column = table.Columns.First(c => c.Name.Equals("WaypointBLongitude"));
            index.Columns.Add(new MetaIndexColumnMapping("WaypointBLongitudeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            table = metadataContainer.Tables.First(t => t.Name.Equals("TimeZone"));

            index = new MetaIndex("idx_TimeZone_nme", table);
            // The index name keeps the column name "nme" as it stands.
            column = table.Columns.First(c => c.Name.Equals("nme"));
            index.Columns.Add(new MetaIndexColumnMapping("nmeColumn", column, 1, SortOrder.Ascending));
            index.Clustered = false;
            table.Indexes.Add(index);
            metadataContainer.Indexes.Add(index);

            // The base call comes last so that it receives the container with all the indexes
            // above already added.
            base.OnDatabaseOpen(backendConfiguration, metadataContainer);
        }

        /// <summary>
        /// Deletes the specified item from the database.
        /// </summary>
        /// <param name="entity">The item to delete from the database.</param>
        void IUnitOfWork.Delete(object entity)
        {
            // Explicit interface members cannot be reached through this, so this call binds to the
            // context's public Delete and does not recurse. The same holds for the other
            // forwarding members below.
            this.Delete(entity);
        }

        /// <summary>
        /// Saves changes that were made in the current unit of work.
        /// </summary>
        void IUnitOfWork.SaveChanges()
        {
            this.SaveChanges();
        }

        /// <summary>
        /// Clears local cache.
        /// </summary>
        void IUnitOfWork.ClearChanges()
        {
            // This discards pending changes in this context that have not been saved.
            this.ClearChanges();
        }

        /// <summary>
        /// Inserts an item in the database.
        /// </summary>
        /// <param name="entity">The item to insert in the database.</param>
        void IUnitOfWork.Add(object entity)
        {
            this.Add(entity);
        }

        /// <summary>
        /// Gets all instances of a given class.
        /// </summary>
        /// <typeparam name="T">The type to use for the query.</typeparam>
        /// <returns>All instances of a given class</returns>
        IQueryable<T> IUnitOfWork.GetAll<T>()
        {
            // The query is deferred; it runs against the database only when it is enumerated.
            return this.GetAll<T>();
        }

        /// <summary>
        /// Gets an instance of a given class with the specified key.
        /// </summary>
        /// <typeparam name="T">The type of the instance to get.</typeparam>
        /// <param name="key">The key of the instance whose must be retrieved.</param>
        /// <returns>an instance of a given class with the specified key.</returns>
        T IUnitOfWork.GetObjectByKey<T>(ObjectKey key)
        {
            // Under ReturnNullForRowNotFound this returns null for a key with no row.
            return this.GetObjectByKey<T>(key);
        }

        #endregion UnitOfWork
    }
}
