// Stand-in for Telerik OpenAccess ORM: OpenAccessContext, a unit of work over the store of its connection's Data Source file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Telerik.OpenAccess.Metadata;

namespace Telerik.OpenAccess
{
    public class OpenAccessContext : IDisposable
    {
        private readonly string connection;
        private readonly global::Telerik.OpenAccess.Metadata.MetadataContainer metadata;
        private readonly Level2Cache cache = new Level2Cache();
        private readonly List<object> added = new List<object>();
        private readonly List<object> deleted = new List<object>();
        private string dataSource;

        public OpenAccessContext(string connectionStringName, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
            : this(connectionStringName, backendConfiguration, metadataSource.GetModel())
        {
        }

        /// <summary>The connection (a connection string, or the name of one in the configuration) is resolved at the first use.</summary>
        public OpenAccessContext(string connectionStringName, BackendConfiguration backendConfiguration, global::Telerik.OpenAccess.Metadata.MetadataContainer metadataContainer)
        {
            connection = connectionStringName;
            metadata = metadataContainer;
        }

        public global::Telerik.OpenAccess.Metadata.MetadataContainer Metadata
        {
            get { return metadata; }
        }

        public Level2Cache Cache
        {
            get { return cache; }
        }

        internal Mapping Mapping
        {
            get { return metadata.Mapping; }
        }

        /// <summary>The full path of the connection's Data Source file.</summary>
        internal string DataSource
        {
            get
            {
                if (dataSource == null)
                {
                    string text = connection;
                    if (!text.Contains("="))
                    {
                        ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[text];
                        if (settings == null)
                        {
                            throw new InvalidOperationException("No connection string named '" + text + "' in the configuration.");
                        }
                        text = settings.ConnectionString;
                    }
                    string source = text.Split(';').Select(p => p.Split(new[] { '=' }, 2))
                        .Where(p => p.Length == 2 && p[0].Replace(" ", "").Equals("DataSource", StringComparison.OrdinalIgnoreCase))
                        .Select(p => p[1].Trim()).FirstOrDefault();
                    if (source == null)
                    {
                        throw new InvalidOperationException("The connection string '" + text + "' names no Data Source.");
                    }
                    dataSource = Path.GetFullPath(source.Replace('\\', Path.DirectorySeparatorChar));
                }
                return dataSource;
            }
        }

        private Store Store
        {
            get { return Store.Get(DataSource, Mapping); }
        }

        public IQueryable<T> GetAll<T>()
        {
            return new EntitySet<T>(this, Store.All<T>());
        }

        /// <summary>The entity, and the entities it reaches, are stored at the next SaveChanges.</summary>
        public void Add(object entity)
        {
            added.Add(entity);
        }

        /// <summary>The entity (or each of a query's entities) and the children it owns go at the next SaveChanges.</summary>
        public void Delete(object entity)
        {
            IEnumerable entities = entity as IEnumerable;
            if (entities != null)
            {
                deleted.AddRange(entities.Cast<object>().ToList());
            }
            else
            {
                deleted.Add(entity);
            }
        }

        public void SaveChanges()
        {
            Store.Save(added, deleted);
            ClearChanges();
        }

        public void ClearChanges()
        {
            added.Clear();
            deleted.Clear();
        }

        public T GetObjectByKey<T>(ObjectKey key)
        {
            return GetAll<T>().AsEnumerable().FirstOrDefault(o => Equals(Mapping.Key(o), key.Id));
        }

        public ISchemaHandler GetSchemaHandler()
        {
            return new SchemaHandler(this);
        }

        protected IObjectScope GetScope()
        {
            return new ObjectScope(DataSource);
        }

        /// <summary>The stand-in builds no relational model, so it never calls this.</summary>
        protected virtual void OnDatabaseOpen(BackendConfiguration backendConfiguration, global::Telerik.OpenAccess.Metadata.MetadataContainer metadataContainer)
        {
        }

        public void Dispose()
        {
            ClearChanges();
        }
    }
}
