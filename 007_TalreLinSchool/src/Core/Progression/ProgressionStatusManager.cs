/*
 * Keeps the player's activity progression in memory and persists it in the profile storage under
 * one key. Zenject calls Initialize, which loads the stored status or starts an empty one. The
 * lookup and edit methods act only on that in-memory status, and only Save writes it back.
 */
using TalreLin.AccountServices.Commitments;
using TalreLin.AccountServices.Commitments.Modifications;
using TalreLin.AccountServices.Utilities;
using TalreLin.Commands;
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Core.Music;
using TalreLin.School.Core.Progression.Commands.Modifications;
using UnityEngine;
using Zenject;
using Debug = TalreLin.Diagnostics.Logs.Debug;

namespace TalreLin.School.Core.Progression {
    public class ProgressionStatusManager : IInitializable {
        /// <summary>
        /// The whole status is stored under this key, so changing it makes Load miss existing saved
        /// data and start empty.
        /// </summary>
        public const string storageKey = "Progression";

        [Inject(Id = "Profile")]
        VALROVIA.Persistence.IFullDataStorage dataStorage;

        public ProgressionStatus Status { get; private set; }

        void Awake() {
            Status = new ProgressionStatus();
        }

        public ActivityProgression GetProgression(string id) {
            return Status.GetProgression<ActivityProgression>(id);
        }

        /// <summary>
        /// Keys the lookup by the activity's fully qualified name, so it finds the same entry as
        /// the string overload given that name.
        /// </summary>
        public ActivityProgression GetProgression(IActivityInfo activity) {
            return Status.GetProgression<ActivityProgression>(activity.FullyQualifiedName());
        }

        public void SetProgression(ActivityProgression progression) {
            Status.SetProgression(progression);
        }

        public void RemoveProgression(string id) {
            Status.RemoveProgression(id);
        }

        public void Initialize() {
            Load();
        }

        public void Save() {
            dataStorage.Set(storageKey, Status);
        }

        /// <summary>
        /// Replaces Status outright, which drops any unsaved in-memory changes.
        /// </summary>
        public void Load() {
            if (dataStorage.HasKey(storageKey)) {
                Status = dataStorage.GetSafe<ProgressionStatus>(storageKey);
            } else {
                Status = new ProgressionStatus();
            }

            var map = Status.ProgressionMap;
        }

        public bool HasProgression(string id) {
            return Status.HasProgression(id);
        }

        /// <summary>
        /// Clears only the in-memory status; the stored copy stays until Save is called.
        /// </summary>
        public void Reset() {
            Status = new ProgressionStatus();
        }
    }
}
