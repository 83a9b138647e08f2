// Stands in for Telerik UI for WPF: Telerik.Windows.Persistence (custom property providers and the isolated storage provider); nothing is registered for persistence, so nothing is saved or loaded.
using System;
using System.Collections.Generic;

namespace Telerik.Windows.Persistence.Services
{
    /// <summary>Reads and restores the properties of one type of object for the persistence framework.</summary>
    public interface ICustomPropertyProvider
    {
    }

    public static class ServiceProvider
    {
        private static readonly Dictionary<Type, object> providers = new Dictionary<Type, object>();

        public static void RegisterPersistenceProvider<T>(Type type, object provider)
        {
            providers[type] = provider;
        }
    }
}

namespace Telerik.Windows.Persistence.Storage
{
    /// <summary>Saves the state of the objects marked for persistence to isolated storage; none are marked here.</summary>
    public class IsolatedStorageProvider
    {
        public void SaveToStorage(params string[] storageIds)
        {
        }

        public void LoadFromStorage(params string[] storageIds)
        {
        }

        public void DeleteIsolatedStorageFiles()
        {
        }
    }
}
