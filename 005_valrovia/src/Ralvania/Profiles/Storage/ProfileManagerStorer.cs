using VALROVIA.Persistence;

namespace Ralvania.Profiles.Storage
{
    /// <summary>
    /// Reads and writes the profile manager's state under one key of the app storage.
    /// </summary>
    public class ProfileManagerStorer
    {
        public const string storageKey = "ProfileManager";

        private readonly IFullDataStorage storage;

        public ProfileManagerStorer(IFullDataStorage storage)
        {
            this.storage = storage;
        }

        public ProfileManagerState Load()
        {
            return storage.Get<ProfileManagerState>(storageKey) ?? new ProfileManagerState();
        }

        public void Save(ProfileManagerState state)
        {
            storage.Set(storageKey, state);
        }
    }
}
