// Stand-in for Telerik OpenAccess ORM: the database itself, one in-memory store per Data Source file, written to that file on each save and read back when it is opened.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Telerik.OpenAccess
{
    internal sealed class Store
    {
        private const string Magic = "Telerik.OpenAccess stand-in store 1";
        private static readonly Dictionary<string, Store> open = new Dictionary<string, Store>();

        private readonly string path;
        private readonly Mapping mapping;
        private readonly EventLog log;
        private readonly object sync = new object();
        private readonly Dictionary<Type, object[]> tables = new Dictionary<Type, object[]>();
        private readonly HashSet<object> members = new HashSet<object>(SameObject.Instance);
        private readonly Dictionary<Type, int> nextIds = new Dictionary<Type, int>();
        private readonly Dictionary<Type, Dictionary<object, object>> keyIndex = new Dictionary<Type, Dictionary<object, object>>();

        private Store(string path, Mapping mapping)
        {
            this.path = path;
            this.mapping = mapping;
            log = EventLog.For(path);
        }

        /// <summary>The open store of a file; the first use reads it from the file when that exists.</summary>
        internal static Store Get(string path, Mapping mapping)
        {
            lock (open)
            {
                Store store;
                if (!open.TryGetValue(path, out store))
                {
                    store = new Store(path, mapping);
                    if (File.Exists(path))
                    {
                        store.Read();
                    }
                    open[path] = store;
                }
                return store;
            }
        }

        /// <summary>A new, empty database in that file.</summary>
        internal static void Create(string path, Mapping mapping)
        {
            lock (open)
            {
                Store store = new Store(path, mapping);
                store.Write();
                open[path] = store;
            }
        }

        internal static void Forget(string path)
        {
            lock (open)
            {
                open.Remove(path);
            }
        }

        internal IEnumerable<T> All<T>()
        {
            log.Record("query", typeof(T).Name);
            lock (sync)
            {
                List<object[]> parts = tables.Where(t => typeof(T).IsAssignableFrom(t.Key)).Select(t => t.Value).ToList();
                return (parts.Count == 1 ? parts[0] : parts.SelectMany(p => p)).Cast<T>();
            }
        }

        /// <summary>Commits a unit of work and writes the store to its file.</summary>
        internal void Save(IEnumerable<object> adds, IEnumerable<object> deletes)
        {
            lock (sync)
            {
                List<object> gone = Remove(deletes);
                List<object> added = Reach(adds);
                AssignIds(added);
                foreach (IGrouping<Type, object> group in added.GroupBy(o => o.GetType()))
                {
                    tables[group.Key] = Table(group.Key).Concat(group).ToArray();
                    keyIndex.Remove(group.Key);
                }
                members.UnionWith(added);
                FixUp(added, true);
                added.ForEach(o => log.Record("insert", o, mapping));
                gone.ForEach(o => log.Record("delete", o, mapping));
                log.Record("save", added.Count + " inserted, " + gone.Count + " deleted");
                Write();
            }
        }

        /// <summary>The deleted objects and the children they own, taken out of the store and of their parents' collections.</summary>
        private List<object> Remove(IEnumerable<object> deletes)
        {
            List<object> gone = new List<object>();
            HashSet<object> seen = new HashSet<object>(SameObject.Instance);
            Stack<object> stack = new Stack<object>(deletes);
            while (stack.Count > 0)
            {
                object o = stack.Pop();
                if (members.Contains(o) && seen.Add(o))
                {
                    gone.Add(o);
                    foreach (OneToMany a in mapping.Associations.Where(a => a.Owned && a.Parent.IsInstanceOfType(o)))
                    {
                        foreach (object child in Mapping.Items(a.Collection, o))
                        {
                            stack.Push(child);
                        }
                    }
                }
            }
            foreach (object o in gone)
            {
                Unlink(o);
            }
            foreach (IGrouping<Type, object> group in gone.GroupBy(o => o.GetType()))
            {
                tables[group.Key] = tables[group.Key].Where(o => !seen.Contains(o)).ToArray();
                keyIndex.Remove(group.Key);
            }
            members.ExceptWith(gone);
            return gone;
        }

        private void Unlink(object o)
        {
            foreach (OneToMany a in mapping.Associations.Where(a => a.Child.IsInstanceOfType(o)))
            {
                object parent = a.Reference != null ? a.Reference.GetValue(o, null) : null;
                if (parent != null || TryFind(Index(a.Parent), a.ForeignKey.GetValue(o, null), out parent))
                {
                    ((IList)a.Collection.GetValue(parent, null)).Remove(o);
                }
            }
            foreach (JoinTable j in mapping.JoinTables)
            {
                if (j.Owner.IsInstanceOfType(o))
                {
                    foreach (object element in Mapping.Items(j.Collection, o))
                    {
                        ((IList)j.Inverse.GetValue(element, null)).Remove(o);
                    }
                }
                if (j.Element.IsInstanceOfType(o))
                {
                    foreach (object owner in Mapping.Items(j.Inverse, o))
                    {
                        ((IList)j.Collection.GetValue(owner, null)).Remove(o);
                    }
                }
            }
        }

        /// <summary>The added objects and the entities they reach that are not stored yet, in the order they were added.</summary>
        private List<object> Reach(IEnumerable<object> adds)
        {
            List<object> reached = new List<object>();
            HashSet<object> seen = new HashSet<object>(SameObject.Instance);
            Stack<object> stack = new Stack<object>(adds.Reverse());
            while (stack.Count > 0)
            {
                object o = stack.Pop();
                if (o == null || members.Contains(o) || !seen.Add(o))
                {
                    continue;
                }
                reached.Add(o);
                List<object> linked = new List<object>();
                foreach (FieldInfo link in mapping.Info(o.GetType()).Links)
                {
                    object value = link.GetValue(o);
                    IEnumerable many = value as IEnumerable;
                    if (many != null)
                    {
                        linked.AddRange(many.Cast<object>());
                    }
                    else
                    {
                        linked.Add(value);
                    }
                }
                linked.Reverse();
                linked.ForEach(stack.Push);
            }
            return reached;
        }

        /// <summary>Int keys still 0 get the next free number of their class; numbers set by the code are kept.</summary>
        private void AssignIds(List<object> added)
        {
            foreach (bool given in new[] { true, false })
            {
                foreach (object o in added)
                {
                    Type type = o.GetType();
                    PropertyInfo key = mapping.Info(type).Key;
                    if (key == null || key.PropertyType != typeof(int) || !key.CanWrite || ((int)key.GetValue(o, null) != 0) != given)
                    {
                        continue;
                    }
                    int next;
                    if (!nextIds.TryGetValue(type, out next))
                    {
                        next = Table(type).Select(x => (int)key.GetValue(x, null)).DefaultIfEmpty(0).Max() + 1;
                    }
                    if (given)
                    {
                        nextIds[type] = Math.Max(next, (int)key.GetValue(o, null) + 1);
                    }
                    else
                    {
                        key.SetValue(o, next, null);
                        nextIds[type] = next + 1;
                    }
                }
            }
        }

        /// <summary>
        /// Links new objects to their relatives: a new parent's children get its key and reference, a new child
        /// takes its referenced parent's key and joins its parent's collection, found through its foreign key.
        /// </summary>
        private void FixUp(List<object> added, bool mayBeLinked)
        {
            foreach (OneToMany a in mapping.Associations)
            {
                foreach (object parent in added.Where(a.Parent.IsInstanceOfType))
                {
                    object key = mapping.Key(parent);
                    foreach (object child in Mapping.Items(a.Collection, parent))
                    {
                        a.ForeignKey.SetValue(child, key, null);
                        if (a.Reference != null)
                        {
                            a.Reference.SetValue(child, parent, null);
                        }
                    }
                }
                Dictionary<object, object> parents = Index(a.Parent);
                foreach (object child in added.Where(a.Child.IsInstanceOfType))
                {
                    object parent = a.Reference != null ? a.Reference.GetValue(child, null) : null;
                    if (parent != null)
                    {
                        a.ForeignKey.SetValue(child, mapping.Key(parent), null);
                    }
                    if (!TryFind(parents, a.ForeignKey.GetValue(child, null), out parent))
                    {
                        continue;
                    }
                    IList children = (IList)a.Collection.GetValue(parent, null);
                    if (!mayBeLinked || !children.Contains(child))
                    {
                        children.Add(child);
                    }
                    if (a.Reference != null && a.Reference.GetValue(child, null) != parent)
                    {
                        a.Reference.SetValue(child, parent, null);
                    }
                }
            }
        }

        private object[] Table(Type type)
        {
            object[] table;
            return tables.TryGetValue(type, out table) ? table : new object[0];
        }

        /// <summary>The stored objects of a class by key.</summary>
        private Dictionary<object, object> Index(Type type)
        {
            Dictionary<object, object> index;
            if (!keyIndex.TryGetValue(type, out index))
            {
                index = new Dictionary<object, object>();
                foreach (object o in Table(type))
                {
                    object key = mapping.Key(o);
                    if (key != null)
                    {
                        index[key] = o;
                    }
                }
                keyIndex[type] = index;
            }
            return index;
        }

        private static bool TryFind(Dictionary<object, object> index, object key, out object found)
        {
            found = null;
            return key != null && index.TryGetValue(key, out found);
        }

        /// <summary>
        /// Every save rewrites the whole store into one local file, through a temporary file that
        /// then replaces it. OpenAccess itself sends each commit to the database server through its
        /// ADO.NET provider.
        /// </summary>
        private void Write()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temporary = path + ".tmp";
            using (BinaryWriter writer = new BinaryWriter(File.Create(temporary)))
            {
                writer.Write(Magic);
                List<KeyValuePair<Type, object[]>> filled = tables.Where(t => t.Value.Length > 0).ToList();
                writer.Write(filled.Count + mapping.JoinTables.Count);
                foreach (KeyValuePair<Type, object[]> table in filled)
                {
                    FieldInfo[] columns = mapping.Info(table.Key).Columns;
                    WriteTable(writer, table.Key.FullName + ", " + table.Key.Assembly.GetName().Name, columns.Select(c => c.Name),
                        table.Value.Select(o => columns.Select(c => c.GetValue(o))));
                }
                foreach (JoinTable j in mapping.JoinTables)
                {
                    WriteTable(writer, j.Name, new[] { "owner", "element" },
                        Table(j.Owner).SelectMany(o => Mapping.Items(j.Collection, o).Select(e => new[] { mapping.Key(o), mapping.Key(e) })));
                }
            }
            File.Delete(path);
            File.Move(temporary, path);
        }

        private static void WriteTable(BinaryWriter writer, string name, IEnumerable<string> columns, IEnumerable<IEnumerable<object>> rows)
        {
            writer.Write(name);
            List<string> names = columns.ToList();
            writer.Write(names.Count);
            names.ForEach(writer.Write);
            List<IEnumerable<object>> all = rows.ToList();
            writer.Write(all.Count);
            foreach (IEnumerable<object> row in all)
            {
                foreach (object value in row)
                {
                    WriteValue(writer, value);
                }
            }
        }

        private void Read()
        {
            List<object[]> pairs = new List<object[]>();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
            {
                if (reader.ReadString() != Magic)
                {
                    throw new InvalidDataException(path + " is not a database of this store.");
                }
                for (int n = reader.ReadInt32(); n > 0; n--)
                {
                    string name = reader.ReadString();
                    string[] columns = new string[reader.ReadInt32()];
                    for (int c = 0; c < columns.Length; c++)
                    {
                        columns[c] = reader.ReadString();
                    }
                    JoinTable join = mapping.JoinTables.FirstOrDefault(j => j.Name == name);
                    Type type = join == null ? ResolveType(name) : null;
                    EntityInfo info = type == null ? null : mapping.Info(type);
                    FieldInfo[] fields = columns.Select(c => info == null ? null : info.Columns.FirstOrDefault(f => f.Name == c)).ToArray();
                    List<object> rows = new List<object>();
                    for (int r = reader.ReadInt32(); r > 0; r--)
                    {
                        object[] values = new object[columns.Length];
                        for (int c = 0; c < columns.Length; c++)
                        {
                            values[c] = ReadValue(reader);
                        }
                        if (join != null)
                        {
                            pairs.Add(new object[] { join, values[0], values[1] });
                        }
                        else if (info != null)
                        {
                            object o = info.Create();
                            for (int c = 0; c < columns.Length; c++)
                            {
                                if (fields[c] != null)
                                {
                                    fields[c].SetValue(o, ToFieldType(values[c], fields[c].FieldType));
                                }
                            }
                            rows.Add(o);
                        }
                    }
                    if (info != null)
                    {
                        tables[type] = rows.ToArray();
                    }
                }
            }
            List<object> all = tables.Values.SelectMany(t => t).ToList();
            members.UnionWith(all);
            FixUp(all, false);
            foreach (object[] pair in pairs)
            {
                JoinTable j = (JoinTable)pair[0];
                object owner, element;
                if (TryFind(Index(j.Owner), pair[1], out owner) && TryFind(Index(j.Element), pair[2], out element))
                {
                    ((IList)j.Collection.GetValue(owner, null)).Add(element);
                    ((IList)j.Inverse.GetValue(element, null)).Add(owner);
                }
            }
        }

        private static Type ResolveType(string name)
        {
            Type type = Type.GetType(name, false);
            if (type == null)
            {
                string typeName = name.Substring(0, name.IndexOf(','));
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            }
            return type;
        }

        /// <summary>Values travel with their TypeCode; enums as their number.</summary>
        private static void WriteValue(BinaryWriter writer, object value)
        {
            if (value is Enum)
            {
                value = Convert.ToInt64(value);
            }
            TypeCode code = value == null ? TypeCode.Empty : Type.GetTypeCode(value.GetType());
            writer.Write((byte)code);
            switch (code)
            {
                case TypeCode.Empty:
                    break;
                case TypeCode.String:
                    writer.Write((string)value);
                    break;
                case TypeCode.Boolean:
                    writer.Write((bool)value);
                    break;
                case TypeCode.Double:
                    writer.Write((double)value);
                    break;
                case TypeCode.Single:
                    writer.Write((float)value);
                    break;
                case TypeCode.Decimal:
                    writer.Write((decimal)value);
                    break;
                case TypeCode.DateTime:
                    writer.Write(((DateTime)value).ToBinary());
                    break;
                default:
                    writer.Write(Convert.ToInt64(value));
                    break;
            }
        }

        private static object ReadValue(BinaryReader reader)
        {
            TypeCode code = (TypeCode)reader.ReadByte();
            switch (code)
            {
                case TypeCode.Empty:
                    return null;
                case TypeCode.String:
                    return reader.ReadString();
                case TypeCode.Boolean:
                    return reader.ReadBoolean();
                case TypeCode.Double:
                    return reader.ReadDouble();
                case TypeCode.Single:
                    return reader.ReadSingle();
                case TypeCode.Decimal:
                    return reader.ReadDecimal();
                case TypeCode.DateTime:
                    return DateTime.FromBinary(reader.ReadInt64());
                default:
                    return Convert.ChangeType(reader.ReadInt64(), code, CultureInfo.InvariantCulture);
            }
        }

        private static object ToFieldType(object value, Type type)
        {
            if (value == null)
            {
                return null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private sealed class SameObject : IEqualityComparer<object>
        {
            internal static readonly SameObject Instance = new SameObject();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object o)
            {
                return RuntimeHelpers.GetHashCode(o);
            }
        }
    }
}
