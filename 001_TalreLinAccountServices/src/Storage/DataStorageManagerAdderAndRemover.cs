using System;
using VALROVIA.Persistence;
using Zenject;

namespace TalreLin.AccountServices.Storage
{
    /// <summary>
    /// Adds the profile's storage ("Profile") to the data storage manager under the profile's Id while its container
    /// lives.
    /// </summary>
    public class DataStorageManagerAdderAndRemover : IInitializable, IDisposable
    {
        private readonly DataStorageManager dataStorageManager;
        private readonly FileBaseStorageWithId storage;

        public DataStorageManagerAdderAndRemover(DataStorageManager dataStorageManager, [Inject(Id = "Profile")] IFullDataStorage storage)
        {
            this.dataStorageManager = dataStorageManager;
            this.storage = (FileBaseStorageWithId)storage;
        }

        public void Initialize()
        {
            dataStorageManager.InitializeAndAdd(storage, storage.Id);
        }

        public void Dispose()
        {
            dataStorageManager.Remove(storage.Id);
        }
    }
}
