// Stand-in for Telerik OpenAccess ORM: the contracts of enhanced entity classes (PersistenceCapable, StateManager), the class registry and the identity types.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Telerik.OpenAccess.SPI
{
    public interface IPersistenceManager
    {
    }
}

namespace Telerik.OpenAccess.SPI.dataobjects
{
    public interface PersistenceCapable
    {
        bool OpenAccessEnhancedIsPersistent();
        bool OpenAccessEnhancedIsTransactional();
        bool OpenAccessEnhancedIsNew();
        bool OpenAccessEnhancedIsDeleted();
        bool OpenAccessEnhancedIsDirty(string fieldName);
        void OpenAccessEnhancedMakeDirty(string fieldName);
        Telerik.OpenAccess.SPI.IPersistenceManager OpenAccessEnhancedGetPersistenceManager();
        IObjectId OpenAccessEnhancedGetObjectId();
        void OpenAccessEnhancedReplaceStateManager(StateManager sm);
        void OpenAccessEnhancedReplaceField(int fieldNumber);
        void OpenAccessEnhancedReplaceFields(int[] fieldNumbers);
        void OpenAccessEnhancedProvideField(int fieldNumber);
        void OpenAccessEnhancedProvideFields(int[] fieldNumbers);
        void OpenAccessEnhancedPreSerialize();
        void OpenAccessEnhancedReplaceFlags();
        void OpenAccessEnhancedCopyKeyFieldsToObjectId(IObjectId id);
        void OpenAccessEnhancedCopyKeyFieldsFromObjectId(IObjectId id);
        IObjectId OpenAccessEnhancedNewObjectIdInstance();
        IObjectId OpenAccessEnhancedNewObjectIdInstance(string idString);
        PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm);
        PersistenceCapable OpenAccessEnhancedNewInstance(StateManager sm, IObjectId id);
    }

    /// <summary>
    /// The manager an ORM attaches to an enhanced object. The stand-in attaches none: its entities keep
    /// their values in their own fields.
    /// </summary>
    public interface StateManager
    {
        bool IsLoaded(PersistenceCapable pc, int field);
        T GetField<T>(PersistenceCapable pc, int field, T current);
        void SetField<T>(PersistenceCapable pc, int field, T current, T newValue);
        T ReplacingField<T>(PersistenceCapable pc, int field);
        void ProvidedField<T>(PersistenceCapable pc, int field, T current);
        T? GetNullableField<T>(PersistenceCapable pc, int field, T? current) where T : struct;
        void SetNullableField<T>(PersistenceCapable pc, int field, T? current, T? newValue) where T : struct;
        T? ReplacingNullableField<T>(PersistenceCapable pc, int field) where T : struct;
        void ProvidedNullableField<T>(PersistenceCapable pc, int field, T? current) where T : struct;
        string GetStringField(PersistenceCapable pc, int field, string current);
        void SetStringField(PersistenceCapable pc, int field, string current, string newValue);
        string ReplacingStringField(PersistenceCapable pc, int field);
        void ProvidedStringField(PersistenceCapable pc, int field, string current);
        object GetObjectField(PersistenceCapable pc, int field, object current);
        void SetObjectField(PersistenceCapable pc, int field, object current, object newValue);
        object ReplacingObjectField(PersistenceCapable pc, int field);
        void ProvidedObjectField(PersistenceCapable pc, int field, object current);
        short ReplacingFlags(PersistenceCapable pc);
        StateManager ReplacingStateManager(PersistenceCapable pc, StateManager sm);
        bool IsPersistent(PersistenceCapable pc);
        bool IsTransactional(PersistenceCapable pc);
        bool IsNew(PersistenceCapable pc);
        bool IsDeleted(PersistenceCapable pc);
        bool IsDirty(PersistenceCapable pc, string fieldName);
        void MakeDirty(PersistenceCapable pc, string fieldName);
        Telerik.OpenAccess.SPI.IPersistenceManager GetPersistenceManager(PersistenceCapable pc);
        IObjectId GetObjectId(PersistenceCapable pc);
        void PreSerialize(PersistenceCapable pc);
    }
}

namespace Telerik.OpenAccess.RT
{
    using Telerik.OpenAccess.SPI.dataobjects;

    /// <summary>The enhanced classes register their persistent fields here from their static constructors.</summary>
    public class PersistentClassesRegistry
    {
        public delegate PersistenceCapable CreateInstance();

        private static readonly Dictionary<Type, Registration> types = new Dictionary<Type, Registration>();

        public static void RegisterType(Type persistentType, Type idType, RegistryFieldInfo[] fields, Type baseType, CreateInstance factory)
        {
            lock (types)
            {
                types[persistentType] = new Registration { Fields = fields, Factory = factory };
            }
        }

        public static void RegisterAssembly(Type[] persistentTypes)
        {
        }

        /// <summary>The registration of a class, after running its static constructor; null for a class that registers nothing.</summary>
        internal static Registration Find(Type type)
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            lock (types)
            {
                Registration registration;
                types.TryGetValue(type, out registration);
                return registration;
            }
        }

        internal class Registration
        {
            internal RegistryFieldInfo[] Fields;
            internal CreateInstance Factory;
        }

        public class RegistryFieldInfo
        {
            public RegistryFieldInfo(FieldInfo field, bool isKey, bool defaultFetchGroup, bool alwaysFalse, string propertyName)
            {
                Field = field;
            }

            internal FieldInfo Field { get; private set; }
        }
    }
}

namespace Telerik.OpenAccess.RT.OID
{
    public class IntIdentity : IObjectId
    {
        private readonly int key;

        public IntIdentity(Type type, int key)
        {
            Type = type;
            this.key = key;
        }

        public IntIdentity(Type type, string key)
            : this(type, int.Parse(key))
        {
        }

        public Type Type { get; private set; }

        public int getKey()
        {
            return key;
        }
    }

    public class StringIdentity : IObjectId
    {
        private readonly string key;

        public StringIdentity(Type type, string key)
        {
            Type = type;
            this.key = key;
        }

        public Type Type { get; private set; }

        public string getKey()
        {
            return key;
        }
    }
}
