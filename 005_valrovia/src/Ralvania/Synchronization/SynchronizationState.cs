namespace Ralvania.Synchronization
{
    /// <summary>
    /// The steps of a synchronization. Comparing decides between Uploading (local is newer or
    /// remote is missing), Downloading (remote is newer or local is missing) and Synchronized;
    /// Synchronized and Faulted end it.
    /// </summary>
    public enum SynchronizationState
    {
        Unsynchronized,
        Comparing,
        Uploading,
        Downloading,
        Synchronized,
        Faulted
    }
}
