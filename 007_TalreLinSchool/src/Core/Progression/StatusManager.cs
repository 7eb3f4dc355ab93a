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
        /// The stars of an activity, by its fully qualified name; 0 for one never scored.
        /// </summary>
        public int GetActivityStars(string fullyQualifiedName) {
            Status.ActivityStarMap.TryGetValue(fullyQualifiedName, out var stars);
            return stars;
        }

        /// <summary>
        /// Sets the stars of an activity and saves the status at once unless the caller says it saves later.
        /// </summary>
        public void SetActivityStars(string fullyQualifiedName, int stars, bool saveLater) {
            Status.ActivityStarMap[fullyQualifiedName] = stars;
            Status.updatedStarAmount = true;
            if (!saveLater) {
                SaveStatus();
            }
        }

        public float AllSessionListScroll {
            get { return Status.allSessionListScroll; }
            set { Status.allSessionListScroll = value; }
        }

        public float StartedSessionListScroll {
            get { return Status.startedSessionListScroll; }
            set { Status.startedSessionListScroll = value; }
        }

        /// <summary>
        /// Opens a closed theme of the hub's lists or closes an open one.
        /// </summary>
        public void ToggleTheme(int id) {
            Status.themeExpansionMap[id] = !GetToggleThemeState(id);
        }

        public bool GetToggleThemeState(int id) {
            Status.themeExpansionMap.TryGetValue(id, out var open);
            return open;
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
