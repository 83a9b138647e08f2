// Stand-in for Telerik OpenAccess ORM: the unit-of-work, scope, schema, identity and configuration types SimLauncherX uses.
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace Telerik.OpenAccess
{
    public interface IUnitOfWork
    {
        void Add(object entity);
        void Delete(object entity);
        void SaveChanges();
        void ClearChanges();
        IQueryable<T> GetAll<T>();
        T GetObjectByKey<T>(ObjectKey key);
    }

    public interface IObjectScope : IDisposable
    {
        Database Database { get; }
    }

    /// <summary>The database behind a scope; disposing it closes the store of its file.</summary>
    public class Database : IDisposable
    {
        private readonly string path;

        internal Database(string path)
        {
            this.path = path;
        }

        public void Dispose()
        {
            Store.Forget(path);
        }
    }

    internal sealed class ObjectScope : IObjectScope
    {
        internal ObjectScope(string path)
        {
            Database = new Database(path);
        }

        public Database Database { get; private set; }

        public void Dispose()
        {
        }
    }

    public interface ISchemaHandler
    {
        bool DatabaseExists();
        void CreateDatabase();
        string CreateDDLScript();
        string CreateUpdateDDLScript(object properties);
        void ExecuteDDLScript(string script);
    }

    /// <summary>The schema of the stand-in's store is the entity classes themselves: no DDL is needed.</summary>
    internal sealed class SchemaHandler : ISchemaHandler
    {
        private readonly OpenAccessContext context;

        internal SchemaHandler(OpenAccessContext context)
        {
            this.context = context;
        }

        public bool DatabaseExists()
        {
            return System.IO.File.Exists(context.DataSource);
        }

        public void CreateDatabase()
        {
            Store.Create(context.DataSource, context.Mapping);
        }

        public string CreateDDLScript()
        {
            return string.Empty;
        }

        /// <summary>
        /// OpenAccess returns the SQL that brings an existing schema up to the model here; this
        /// stub always returns an empty script, whatever properties are passed.
        /// </summary>
        public string CreateUpdateDDLScript(object properties)
        {
            return string.Empty;
        }

        /// <summary>
        /// This stub runs nothing and ignores the script, unlike OpenAccess, which executes it
        /// against the database.
        /// </summary>
        public void ExecuteDDLScript(string script)
        {
        }
    }

    public interface IObjectId
    {
    }

    public class ObjectId : IObjectId
    {
        private readonly object[] keys;

        public ObjectId(Type type, object[] keys)
        {
            Type = type;
            this.keys = keys;
        }

        public ObjectId(string idString, Type type)
            : this(type, new object[] { idString })
        {
        }

        public Type Type { get; private set; }

        public object this[int index]
        {
            get { return keys[index]; }
        }
    }

    /// <summary>The key of one entity: its class and the value of its key member.</summary>
    public class ObjectKey
    {
        public ObjectKey(string typeName, object id)
        {
            TypeName = typeName;
            Id = id;
        }

        public string TypeName { get; private set; }

        public object Id { get; private set; }
    }

    /// <summary>Objects are shared, not cached per context, so there is nothing to release.</summary>
    public class Level2Cache
    {
        public void ReleaseAll()
        {
        }
    }

    public class BackendConfiguration
    {
        public BackendConfiguration()
        {
            Logging = new LoggingConfiguration();
            ConnectionPool = new ConnectionPoolConfiguration();
            Runtime = new RuntimeConfiguration();
            SecondLevelCache = new SecondLevelCacheConfiguration();
        }

        public string Backend { get; set; }
        public string ProviderName { get; set; }
        public LoggingConfiguration Logging { get; private set; }
        public ConnectionPoolConfiguration ConnectionPool { get; private set; }
        public RuntimeConfiguration Runtime { get; private set; }
        public SecondLevelCacheConfiguration SecondLevelCache { get; private set; }

        public class LoggingConfiguration
        {
            public LoggingConfiguration()
            {
                Downloader = new DownloaderConfiguration();
            }

            public bool LogEventsToTrace { get; set; }
            public int MetricStoreSnapshotInterval { get; set; }
            public DownloaderConfiguration Downloader { get; private set; }
        }

        public class DownloaderConfiguration
        {
            public string Filename { get; set; }
            public bool EventText { get; set; }
        }

        public class ConnectionPoolConfiguration
        {
            public int ActiveConnectionTimeout { get; set; }
            public int MaxActive { get; set; }
            public IsolationLevel IsolationLevel { get; set; }
        }

        public class RuntimeConfiguration
        {
            public int LockTimeoutMSec { get; set; }
            public bool ReturnNullForRowNotFound { get; set; }
        }

        public class SecondLevelCacheConfiguration
        {
            public bool Enabled { get; set; }
        }
    }

    public static class ExtensionMethods
    {
        /// <summary>Deletes the entities a query of a context's set returns; they go at the context's next SaveChanges.</summary>
        public static int DeleteAll(this IQueryable query)
        {
            Expression root = query.Expression;
            while (root is MethodCallExpression)
            {
                root = ((MethodCallExpression)root).Arguments[0];
            }
            IEntitySet set = (IEntitySet)((ConstantExpression)root).Value;
            int count = 0;
            foreach (object entity in query.Cast<object>().ToList())
            {
                set.Context.Delete(entity);
                count++;
            }
            return count;
        }
    }

    internal interface IEntitySet
    {
        OpenAccessContext Context { get; }
    }

    /// <summary>A context's set of T: LINQ to objects over the committed objects of its store.</summary>
    internal sealed class EntitySet<T> : EnumerableQuery<T>, IEntitySet
    {
        internal EntitySet(OpenAccessContext context, System.Collections.Generic.IEnumerable<T> items)
            : base(items)
        {
            Context = context;
        }

        public OpenAccessContext Context { get; private set; }
    }
}

// Namespaces the code imports without using a type from them.
namespace Telerik.OpenAccess.Data.Common { internal class Placeholder { } }
namespace Telerik.OpenAccess.Query { internal class Placeholder { } }
namespace Telerik.OpenAccess.Exceptions { internal class Placeholder { } }
namespace Telerik.OpenAccess.Metadata.Fluent { internal class Placeholder { } }
namespace Telerik.OpenAccess.Metadata.Fluent.Advanced { internal class Placeholder { } }
namespace Telerik.OpenAccess.FetchOptimization { internal class Placeholder { } }
namespace Telerik.OpenAccess.DataServices { internal class Placeholder { } }
namespace Telerik.OpenAccess.Definitions { internal class Placeholder { } }
