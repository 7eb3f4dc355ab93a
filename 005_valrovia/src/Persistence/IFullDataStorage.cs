namespace VALROVIA.Persistence
{
    /// <summary>
    /// A store of objects under keys; each value keeps its own type, subtypes included.
    /// </summary>
    public interface IFullDataStorage : IDataStorage
    {
        void Set<T>(string key, T value);

        /// <summary>
        /// A missing key gives the default value; a value of another type throws
        /// InvalidCastException (see GetSafe and TryGetSafe).
        /// </summary>
        T Get<T>(string key);
    }
}
