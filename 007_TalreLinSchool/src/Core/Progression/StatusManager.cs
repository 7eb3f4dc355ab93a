using TalreLin.AccountServices.Utilities;
using Zenject;

namespace TalreLin.School.Core.Progression {
    /// <summary>
    /// Holds the profile's status, saved whole in the profile storage under "Status".
    /// </summary>
    public class StatusManager : IInitializable {
        public const string storageKey = "Status";

        [Inject(Id = "Profile")]
        VALROVIA.Persistence.IFullDataStorage dataStorage;

        public StatusInfo Status { get; private set; }

        public void Initialize() {
            Load();
        }

        public void Load() {
            // A profile with no saved entry starts with a fresh status.
            if (dataStorage.HasKey(storageKey)) {
                Status = dataStorage.GetSafe<StatusInfo>(storageKey);
            } else {
                Status = new StatusInfo();
            }
        }

        public void SaveStatus() {
            dataStorage.Set(storageKey, Status);
        }

        /// <summary>
        /// Replaces the status with a fresh one and stores it, so later changes to it (such as the
        /// version a reset stamps) are what the storage persists.
        /// </summary>
        public void Reset() {
            Status = new StatusInfo();
            SaveStatus();
        }
    }
}
