// Stand-in for Telerik OpenAccess ORM: a model's mapping (classes and keys, one-to-many associations, join tables) and what the store keeps of each class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Telerik.OpenAccess.RT;

namespace Telerik.OpenAccess
{
    /// <summary>
    /// The mapping a model's .rlinq resource holds:
    /// <c>&lt;class name key/&gt;</c> a persistent class and its key property;
    /// <c>&lt;oneToMany parent collection child foreignKey [reference] [owned]/&gt;</c> a parent's collection whose children
    /// name the parent's key in their foreign key property (owned children go with their parent when it is deleted);
    /// <c>&lt;joinTable owner collection element inverse/&gt;</c> a many-to-many association.
    /// Classes are named relative to the root's <c>namespace</c>; a class the assembly does not hold is left out.
    /// </summary>
    internal sealed class Mapping
    {
        internal readonly Dictionary<Type, PropertyInfo> Keys = new Dictionary<Type, PropertyInfo>();
        internal readonly List<OneToMany> Associations = new List<OneToMany>();
        internal readonly List<JoinTable> JoinTables = new List<JoinTable>();
        private readonly Dictionary<Type, EntityInfo> infos = new Dictionary<Type, EntityInfo>();

        internal Mapping(XElement root, Assembly assembly)
        {
            Func<XElement, string, Type> type = (e, a) => assembly.GetType((string)root.Attribute("namespace") + "." + (string)e.Attribute(a));
            Func<Type, XElement, string, PropertyInfo> property = (t, e, a) => e.Attribute(a) == null ? null : t.GetProperty((string)e.Attribute(a));
            foreach (XElement e in root.Elements("class"))
            {
                Type t = type(e, "name");
                if (t != null)
                {
                    Keys[t] = property(t, e, "key");
                }
            }
            foreach (XElement e in root.Elements("oneToMany"))
            {
                Type parent = type(e, "parent"), child = type(e, "child");
                if (parent != null && child != null)
                {
                    Associations.Add(new OneToMany
                    {
                        Parent = parent,
                        Child = child,
                        Collection = property(parent, e, "collection"),
                        ForeignKey = property(child, e, "foreignKey"),
                        Reference = property(child, e, "reference"),
                        Owned = (bool?)e.Attribute("owned") == true
                    });
                }
            }
            foreach (XElement e in root.Elements("joinTable"))
            {
                Type owner = type(e, "owner"), element = type(e, "element");
                if (owner != null && element != null)
                {
                    JoinTables.Add(new JoinTable
                    {
                        Owner = owner,
                        Element = element,
                        Collection = property(owner, e, "collection"),
                        Inverse = property(element, e, "inverse"),
                        Name = "join " + owner.FullName + "." + (string)e.Attribute("collection")
                    });
                }
            }
        }

        internal object Key(object entity)
        {
            PropertyInfo key = Info(entity.GetType()).Key;
            return key == null ? null : key.GetValue(entity, null);
        }

        /// <summary>What the store keeps of a class: the fields it registered, else its own instance fields.</summary>
        internal EntityInfo Info(Type type)
        {
            lock (infos)
            {
                EntityInfo info;
                if (infos.TryGetValue(type, out info))
                {
                    return info;
                }
                PersistentClassesRegistry.Registration registration = PersistentClassesRegistry.Find(type);
                List<FieldInfo> fields = registration != null
                    ? registration.Fields.Select(f => f.Field).Where(f => f != null).ToList()
                    : InstanceFields(type).Where(f => !f.IsInitOnly && !f.IsNotSerialized).ToList();
                PropertyInfo key;
                Keys.TryGetValue(type, out key);
                info = new EntityInfo
                {
                    Columns = fields.Where(f => IsStorable(f.FieldType)).ToArray(),
                    Links = fields.Where(f => IsEntity(f.FieldType) || IsEntity(ElementType(f.FieldType))).ToArray(),
                    Key = key ?? type.GetProperty("Id"),
                    Create = registration != null ? (Func<object>)(() => registration.Factory()) : () => Activator.CreateInstance(type, true)
                };
                infos[type] = info;
                return info;
            }
        }

        /// <summary>An entity as a row, for the profiler's events.</summary>
        internal string Describe(object entity)
        {
            return entity.GetType().Name + ": " + string.Join(", ", Info(entity.GetType()).Columns.Select(c => c.Name + "=" + Convert.ToString(c.GetValue(entity), CultureInfo.InvariantCulture)));
        }

        internal static IEnumerable<object> Items(PropertyInfo collection, object entity)
        {
            return ((collection.GetValue(entity, null) as IEnumerable) ?? new object[0]).Cast<object>().ToList();
        }

        private bool IsEntity(Type type)
        {
            return type != null && Keys.ContainsKey(type);
        }

        private static Type ElementType(Type type)
        {
            return type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) ? type.GetGenericArguments()[0] : null;
        }

        private static bool IsStorable(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        private static IEnumerable<FieldInfo> InstanceFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly == type.Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return field;
                }
            }
        }
    }

    internal sealed class EntityInfo
    {
        internal FieldInfo[] Columns;
        internal FieldInfo[] Links;
        internal PropertyInfo Key;
        internal Func<object> Create;
    }

    internal sealed class OneToMany
    {
        internal Type Parent;
        internal Type Child;
        internal PropertyInfo Collection;
        internal PropertyInfo ForeignKey;
        internal PropertyInfo Reference;
        internal bool Owned;
    }

    internal sealed class JoinTable
    {
        internal Type Owner;
        internal Type Element;
        internal PropertyInfo Collection;
        internal PropertyInfo Inverse;
        internal string Name;
    }
}
