using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace VALROVIA.Persistence
{
    /// <summary>
    /// Keeps every key in one DataPersistenceObjectModel, written whole to the storer's file at
    /// each change. The file is read on first use. OnCheckConsistency gets the model to check or
    /// repair after it is read from a file ("Load") and before each write ("Save"), so handlers
    /// added after construction see the first load. Without a storer the data stays in memory.
    /// </summary>
    public class FileBaseDataStorage : IFullDataStorage
    {
        /// <summary>
        /// A string kept by SetString.
        /// </summary>
        [Serializable]
        public class StringWrapper
        {
            public string value;
        }

        public event ConsistencyCheckCallback OnCheckConsistency;

        private readonly IObjectFileStorer storer;
        private DataPersistenceObjectModel model;

        public FileBaseDataStorage(IObjectFileStorer storer)
        {
            this.storer = storer;
        }

        private IDictionary<string, object> Data
        {
            get
            {
                if (model == null)
                {
                    Load();
                }
                return model.GetData();
            }
        }

        private void Load()
        {
            var exists = storer != null && storer.Exists();
            try
            {
                model = exists ? storer.Load<DataPersistenceObjectModel>() : null;
            }
            catch (Exception exception)
            {
                // An unreadable file starts the storage empty; the next change overwrites it.
                Debug.LogException(exception);
            }
            if (model == null || model.GetData() == null)
            {
                model = new DataPersistenceObjectModel();
            }
            if (exists)
            {
                OnCheckConsistency?.Invoke(model, "Load");
            }
        }

        private void Save()
        {
            if (storer != null)
            {
                OnCheckConsistency?.Invoke(model, "Save");
                storer.Store(model);
            }
        }

        public void Set<T>(string key, T value)
        {
            Data[key] = value;
            Save();
        }

        public T Get<T>(string key)
        {
            if (!Data.TryGetValue(key, out var value) || value == null)
            {
                return default(T);
            }
            if (value is T typed)
            {
                return typed;
            }
            if (value is StringWrapper wrapper && typeof(T) == typeof(string))
            {
                return (T)(object)wrapper.value;
            }
            // Numbers read back from a file come as long or double.
            if (typeof(T).IsEnum && value is IConvertible)
            {
                return (T)Enum.ToObject(typeof(T), value);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            throw new InvalidCastException($"Key {key} holds a {value.GetType()}, not a {typeof(T)}");
        }

        public void SetString(string key, string value)
        {
            Set(key, new StringWrapper { value = value });
        }

        public string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Get<string>(key) ?? defaultValue : defaultValue;
        }

        public bool HasKey(string key)
        {
            return Data.ContainsKey(key);
        }

        public void DeleteKey(string key)
        {
            if (Data.Remove(key))
            {
                Save();
            }
        }

        public void DeleteAll()
        {
            Data.Clear();
            Save();
        }

        public List<string> GetAllKeys()
        {
            return Data.Keys.ToList();
        }
    }
}
