using System.Collections.Generic;

namespace VALROVIA.Persistence
{
    /// <summary>
    /// A store of strings under keys.
    /// </summary>
    public interface IDataStorage
    {
        void SetString(string key, string value);

        /// <summary>
        /// A missing key gives <paramref name="defaultValue"/>.
        /// </summary>
        string GetString(string key, string defaultValue = "");

        bool HasKey(string key);

        void DeleteKey(string key);

        void DeleteAll();

        List<string> GetAllKeys();
    }
}
