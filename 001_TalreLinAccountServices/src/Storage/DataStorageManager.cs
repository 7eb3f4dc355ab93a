using System.Collections.Generic;
using System.Linq;
using VALROVIA.Persistence;

namespace TalreLin.AccountServices.Storage
{
    /// <summary>
    /// The data storages in use (the profile's, a product's, ...) under their ids, with the ones whose changes are
    /// to be kept marked dirty. The storages here write each change to their file as it is made, so persisting
    /// checks each dirty storage's data and clears the marks.
    /// </summary>
    public class DataStorageManager
    {
        private readonly Dictionary<string, IFullDataStorage> storages = new Dictionary<string, IFullDataStorage>();
        private readonly HashSet<string> dirty = new HashSet<string>();

        /// <summary>
        /// Reads the storage (its first use loads its file) and keeps it under the id.
        /// </summary>
        public void InitializeAndAdd(IFullDataStorage storage, string id)
        {
            storage.GetAllKeys();
            storages[id] = storage;
        }

        public void Remove(string id)
        {
            storages.Remove(id);
            dirty.Remove(id);
        }

        public void SetDirty(string id, bool isDirty)
        {
            if (isDirty)
            {
                dirty.Add(id);
            }
            else
            {
                dirty.Remove(id);
            }
        }

        public void PersistChanges()
        {
            foreach (var id in dirty.Where(storages.ContainsKey).ToList())
            {
                var storage = storages[id];
                foreach (var key in storage.GetAllKeys())
                {
                    storage.Set(key, storage.Get<object>(key));
                }
            }
            dirty.Clear();
        }
    }
}
