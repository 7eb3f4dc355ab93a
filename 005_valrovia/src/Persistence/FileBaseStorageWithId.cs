namespace VALROVIA.Persistence
{
    /// <summary>
    /// A file storage named by an id (a profile id, or a product's storage name).
    /// </summary>
    public class FileBaseStorageWithId : FileBaseDataStorage
    {
        public string Id { get; }

        public FileBaseStorageWithId(IObjectFileStorer storer, string id) : base(storer)
        {
            Id = id;
        }
    }
}
