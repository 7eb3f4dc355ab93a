namespace VALROVIA.Persistence
{
    /// <summary>
    /// Writes one object to one file and reads it back.
    /// </summary>
    public interface IObjectFileStorer
    {
        string GetPath();

        bool Exists();

        void Store(object value);

        /// <summary>
        /// A missing file gives the default value.
        /// </summary>
        T Load<T>();

        void Delete();
    }
}
