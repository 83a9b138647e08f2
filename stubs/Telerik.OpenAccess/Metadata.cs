// Stand-in for Telerik OpenAccess ORM: the metadata types, and XmlMetadataSource reading a model's mapping (.rlinq) from its assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Telerik.OpenAccess.Metadata.Relational;

namespace Telerik.OpenAccess.Metadata
{
    public abstract class MetadataSource
    {
        internal Mapping Mapping { get; set; }

        public MetadataContainer GetModel()
        {
            return new MetadataContainer { Mapping = Mapping };
        }
    }

    public class XmlMetadataSource : MetadataSource
    {
        /// <summary>Reads the mapping from the resource of that name in the calling assembly; throws when it is missing.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MetadataSource FromAssemblyResource(string resourceName)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            string name = assembly.GetManifestResourceNames().FirstOrDefault(n => n == resourceName || n.EndsWith("." + resourceName));
            if (name == null)
            {
                throw new FileNotFoundException("Mapping resource not found in " + assembly.GetName().Name, resourceName);
            }
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                return new XmlMetadataSource { Mapping = new Mapping(XDocument.Load(stream).Root, assembly) };
            }
        }
    }

    public class MetadataContainer
    {
        public MetadataContainer()
        {
            Tables = new List<MetaTable>();
            Indexes = new List<MetaIndex>();
            PersistentTypes = new List<MetaPersistentType>();
        }

        internal Mapping Mapping { get; set; }
        public IList<MetaTable> Tables { get; private set; }
        public IList<MetaIndex> Indexes { get; private set; }
        public IList<MetaPersistentType> PersistentTypes { get; private set; }
    }

    public class MetaPersistentType
    {
        public MetaPersistentType()
        {
            Members = new List<MetaMember>();
        }

        public string Name { get; set; }
        public bool ShouldUpdateSchema { get; set; }
        public IList<MetaMember> Members { get; private set; }
    }

    public class MetaMember
    {
        public string Name { get; set; }
    }

    public class MetaNavigationMember : MetaMember
    {
        public MetaAssociation Association { get; set; }
    }

    public class MetaAssociation
    {
    }

    public class MetaJoinTableAssociation : MetaAssociation
    {
        public bool ShouldUpdateSchema { get; set; }
    }
}

namespace Telerik.OpenAccess.Metadata.Relational
{
    public class MetaColumn
    {
        public string Name { get; set; }
    }

    public class MetaIndex
    {
        public MetaIndex(string name, MetaTable table)
        {
            Name = name;
            Table = table;
            Columns = new List<MetaIndexColumnMapping>();
        }

        public string Name { get; private set; }
        public MetaTable Table { get; private set; }
        public bool Clustered { get; set; }
        public IList<MetaIndexColumnMapping> Columns { get; private set; }
    }

    public enum SortOrder
    {
        Ascending,
        Descending
    }

    public class MetaTable
    {
        public MetaTable()
        {
            Columns = new List<MetaColumn>();
            Indexes = new List<MetaIndex>();
        }

        public string Name { get; set; }
        public IList<MetaColumn> Columns { get; private set; }
        public IList<MetaIndex> Indexes { get; private set; }
    }

    public class MetaIndexColumnMapping
    {
        public MetaIndexColumnMapping(string name, MetaColumn column, int position, SortOrder order)
        {
            Name = name;
            Column = column;
            Position = position;
            Order = order;
        }

        public string Name { get; private set; }
        public MetaColumn Column { get; private set; }
        public int Position { get; private set; }
        public SortOrder Order { get; private set; }
    }
}
