namespace VALROVIA.Persistence
{
    /// <summary>
    /// A storage that keeps its values in memory only, for the process's lifetime.
    /// </summary>
    public class MemoryDataStorage : FileBaseDataStorage
    {
        public MemoryDataStorage() : base(null)
        {
        }
    }
}
