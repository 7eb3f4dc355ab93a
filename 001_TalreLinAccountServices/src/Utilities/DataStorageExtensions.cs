using System;
using UnityEngine;
using VALROVIA.Persistence;

namespace TalreLin.AccountServices.Utilities
{
    public static class DataStorageExtensions
    {
        /// <summary>
        /// The value under the key, or the default value when it is missing or of another type.
        /// </summary>
        public static T GetSafe<T>(this IFullDataStorage storage, string key)
        {
            try
            {
                return storage.Get<T>(key);
            }
            catch (Exception exception)
            {
                Debug.LogWarning($"Could not read {key}: {exception.Message}");
                return default(T);
            }
        }

        /// <summary>
        /// False when the key is missing; false too, after calling onError with the key and the
        /// exception (null for a null value), when the value can't be read as T.
        /// </summary>
        public static bool TryGetSafe<T>(this IFullDataStorage storage, string key, out T value, Action<string, Exception> onError = null)
        {
            value = default(T);
            if (!storage.HasKey(key))
            {
                return false;
            }
            try
            {
                value = storage.Get<T>(key);
            }
            catch (Exception exception)
            {
                onError?.Invoke(key, exception);
                return false;
            }
            if (value == null)
            {
                onError?.Invoke(key, null);
                return false;
            }
            return true;
        }
    }
}
