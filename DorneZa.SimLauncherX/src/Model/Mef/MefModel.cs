using System;
using System.IO;
using System.Linq;

using Telerik.OpenAccess;
using Telerik.OpenAccess.Exceptions;
using Telerik.OpenAccess.Query;
using Telerik.OpenAccess.FetchOptimization;
using Telerik.OpenAccess.DataServices;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata.Fluent;
using Telerik.OpenAccess.Metadata.Fluent.Advanced;

using MefModelMetadataSource = DorneZa.SimLauncherX.Model.Mef.MefDatabase;

namespace DorneZa.SimLauncherX.Model.Mef
{
    #region Contexts

    /// <summary>
    /// <para>Represents a context that manages a mapped database schema and manages POCO classes that you map to and persist to database tables in your database.</para>
    /// <para>This class is an implementation of the Unit Of Work pattern.</para>
    /// <para>Instances of this class are lightweight; create instances of this context per user, per unit of work.</para>
    /// </summary>
    /// <remarks>
    /// <para>POCO domain classes do not need to inherit from a base class or implement interfaces. Because your domain model is easier to reuse, your application is more adaptable to change. Timely responses to change are critical to agile development projects.</para>
    /// <para>In addition to handling POCO naming conventions (id property, type name), the Data Access layer also handles referential integrity according to the rules you specify. The wizards, tools, and designers you use to create the database schema identify and use these relationships, and provide a variety of options for implementing relational integrity.</para>
    /// <para>Inheritance is an extremely important consideration in domain models, applications, and data access. Your POCO class hierarchy can now include most types of inheritance, including interface, abstract class, and sealed class inheritance.</para>
    /// <para>Much of the power behind domain classes comes from their attributes, which can include constraints, features, and relationships. You can define these attributes for your domain model during development, and the Telerik Data Access Code Generation and Mapping Utilities use this information to generate a database schema that can be multi-tiered or relational with constraints (foreign keys, primary keys, unique constraints, etc.), and map your domain classes to that schema.</para>
    /// <para>For more information, see Creating and Mapping a POCO Domain Model.
    /// </para>
    /// </remarks>
    public partial class MefDatabase : OpenAccessContext, IMefDatabaseUnitOfWork
    {
		#region Constructors

		/// <summary>
		/// Empty until SetConnectionString runs. Every constructor reads this when it is called, so
		/// contexts built before the connection string is set use the empty value.
		/// </summary>
		private static string  connectionStringName = @"";

        // BackendConfiguration is a class that provides information required by the OpenAccess runtime to work with a specific database backend. 
		// The database vendor, connection properties and other database specific settings are available as properties of this object.
        private static BackendConfiguration backend = GetBackendConfiguration();

        /// <summary>
        /// The mapping comes from the embedded MefModel.rlinq resource, so that resource name must
        /// match the name in the assembly.
        /// </summary>
        private static MetadataSource metadataSource = XmlMetadataSource.FromAssemblyResource("MefModel.rlinq");

        static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Both the database file and the error log live in the SimLauncherX folder under the
        /// user's documents folder.
        /// </summary>
        private static string simLauncherDocumentsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"SimLauncherX");

        partial void OnCreated();

        /// <summary>
        /// Constructs a new instance of the context using the connection string found in the 'MefDatabase' section of the application configuration file.
        /// </summary>
        public MefDatabase()
            : 
            base(connectionStringName, backend, metadataSource)
        {
            OnCreated();
        }
		
        /// <summary>
        /// Constructs a new instance of the context using the supplied Telerik.OpenAccess.BackendConfiguration class that provides information required by the OpenAccess runtime to work with a specific database backend.
        /// </summary>
        public MefDatabase(BackendConfiguration backendConfiguration)
            :
            base(connectionStringName, backendConfiguration, metadataSource)
        {
            OnCreated();
        }

        /// <summary>
        /// Constructs a new instance of the context using the supplied Telerik.OpenAccess.Metadata.MetadataSource that communicates the metadata that maps Plain Old CLR Object (POCO) classes to database table and columns to the OpenAccess runtime.
        /// </summary>
        public MefDatabase(string connection, MetadataSource metadataSource)
            : base(connection, backend, metadataSource)
        {
            OnCreated();
        }

        /// <summary>
        /// Constructs a new instance of the context using the connection string provided. You can use this in scenarios where the user needs to specify their own connection. For example, an end used needs to specify the database to connect to.
        /// </summary>
        public MefDatabase(string connection)
            : 
            base(connection, backend, metadataSource)
        {
            OnCreated();
        }

        /// <summary>
        /// Constructs a new instance of the context using the supplied connection string, Telerik.OpenAccess.BackendConfiguration and Telerik.OpenAccess.Metadata.MetadataSource.
        /// </summary>
        public MefDatabase(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
            :
            base(connection, backendConfiguration, metadataSource)
        {
            OnCreated();
        }

        /// <summary>
        /// Builds the SQL CE backend settings. The provider name set here is replaced in the static
        /// constructor for the shared instance.
        /// </summary>
        public static BackendConfiguration GetBackendConfiguration()
        {
            BackendConfiguration backend = new BackendConfiguration();

            backend.Backend = "SqlCe";
            backend.ProviderName = "Microsoft.SqlServerCe.Client.3.5";
            backend.Logging.MetricStoreSnapshotInterval = 0;
            backend.ConnectionPool.ActiveConnectionTimeout = 0;

            return backend;
        }

        // Static Constructor
        static MefDatabase()
        {
            // Overrides the 3.5 provider from GetBackendConfiguration. This applies only to the
            // shared static backend, not to new instances returned by that method.
            backend.ProviderName = "System.Data.SqlServerCe.4.0";

            // The runtime log file goes to the documents folder next to the database.
            backend.Logging.Downloader.Filename = Path.Combine(simLauncherDocumentsFolder, "MefDatabaseErrorLog");
        }

        /// <summary>
        /// Constructs a new instance of the context using the Telerik.OpenAccess.Metadata.MetadataContainer class. This is useful in scenarios where the POCO domain model is defined in two or more assemblies and you need to map all types of a model to a single database.
        /// </summary>
        public MefDatabase(MetadataContainer metadataContainer)
            : 
            this(MefDatabase.connectionStringName, metadataContainer)
        {
            OnCreated();
        }

        /// <summary>
        /// Returns false without setting a connection string if the .sdf file is missing or the
        /// named connection string is absent. Call this before creating any context, because the
        /// constructors read connectionStringName when they run.
        /// </summary>
        public static bool Initialize()
        {
            // Only the file's existence is checked here. Its contents are not.
            if (!File.Exists(Path.Combine(simLauncherDocumentsFolder, "SimLauncherX.Mef.sdf")))
            {
                logger.Trace("{0} file not found", Path.Combine(simLauncherDocumentsFolder, "SimLauncherX.Mef.sdf"));
                return false;
            }

            System.Configuration.ConnectionStringSettings connStr = System.Configuration.ConfigurationManager.ConnectionStrings["DorneZa.SimLauncherX.Properties.Settings.MefConnectionString"];
            if ((connStr != null))
            {
                MefDatabase.SetConnectionString(connStr.ConnectionString);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A null input throws. Any ".\" in the connection string becomes the documents folder, so
        /// a relative data source resolves to that folder. For example, "Data
        /// Source=.\SimLauncherX.Mef.sdf" becomes "Data
        /// Source=&lt;documents&gt;\SimLauncherX\SimLauncherX.Mef.sdf".
        /// </summary>
        public static void SetConnectionString(string connectionString)
        {
            if (connectionString == null)
                throw new Exception();

            // Creates the folder so that a relative path rewritten to it points into an existing
            // directory.
            if (!Directory.Exists(simLauncherDocumentsFolder))
            {
                Directory.CreateDirectory(simLauncherDocumentsFolder);
            }

            connectionStringName = connectionString.Replace(@".\", simLauncherDocumentsFolder + @"\");
        }

        /// <summary>
        /// Constructs a new instance of the context using the supplied Telerik.OpenAccess.Metadata.MetadataContainer that communicates the metadata that maps Plain Old CLR Object (POCO) classes to database table and columns to the OpenAccess runtime. This overload also accepts a connection string you specify.
        /// </summary>
        public MefDatabase(string connectionString, MetadataContainer metadataContainer)
            : 
            base(connectionString, backend, metadataContainer)
        {
            OnCreated();
        }

        /// <summary>
        /// This changes the shared static backend, so it affects every context created afterwards
        /// with the default backend. Contexts created earlier are not affected.
        /// </summary>
        public static void EnableSecondLevelCache()
        {
            backend.SecondLevelCache.Enabled = true;
        }

        public static void DisableSecondLevelCache()
        {
            backend.SecondLevelCache.Enabled = false;
        }

		#endregion

        #region IMefDatabaseUnitOfWork

        /// <summary>
        /// Gets the MefEntries.
        /// </summary>
        public IQueryable<MefEntry> MefEntries
        { 
            // Returns a deferred query. It runs against the database only when it is enumerated.
            get 
            {
                return this.GetAll<MefEntry>();
            } 
        } 
         
        #endregion  

        #region IUnitOfWork Implementation  

        /// <summary>
        /// Gives callers the underlying object scope for operations the unit-of-work interface does
        /// not wrap.
        /// </summary>
        public IObjectScope GetObjectScope()
        {
            return base.GetScope();
        }

        void IUnitOfWork.Delete(object entity)
        {
            base.Delete(entity);
        }

        void IUnitOfWork.SaveChanges()
        {
            base.SaveChanges();
        }

        void IUnitOfWork.ClearChanges()
        {
            base.ClearChanges();
        }

        void IUnitOfWork.Add(object entity)
        {
            base.Add(entity);
        }

        IQueryable<T> IUnitOfWork.GetAll<T>()
        {
            return base.GetAll<T>();
        }

        T IUnitOfWork.GetObjectByKey<T>(ObjectKey key)
        {
            return base.GetObjectByKey<T>(key);
        }
        #endregion

    }

    #endregion

    #region IUnitOfWork

    /// <summary>
    /// Unit of work for the MEF entries. MefDatabase implements it by forwarding to
    /// OpenAccessContext.
    /// </summary>
    public interface IMefDatabaseUnitOfWork : IUnitOfWork
    {
        IObjectScope GetObjectScope();

        IQueryable<MefEntry> MefEntries { get; }
    }

    #endregion
}
