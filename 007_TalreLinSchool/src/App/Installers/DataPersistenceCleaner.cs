/*
 * Wipes persisted data when the stored major version is older than the running build's, then
 * records the current major. The constructor parses the build version, and GetState wraps its
 * Major for storage under storageKey. CleanData always wipes. CleanObsoleteData reads the stored
 * version through TryGetSavedVersion and wipes, PlayerPrefs included, only when that version is
 * below the build's and is not -1. Both methods end with SaveDataVersion, so the next run compares
 * against this build.
 */
namespace TalreLin.School.App.Installers
{
    using System;
    using System.IO;

    using AccountServices.Utilities;

    using Core.Environment;

    using TalreLin.AccountServices.AppVersion;
    using TalreLin.School.App.Environment;
    using TalreLin.School.Backstages;
    using TalreLin.School.Profiles.Configuration;
    using TalreLin.School.Session;
    using TalreLin.School.TimeHelpNotification;

    using UnityEngine;

    using VALROVIA.Persistence;

    public class DataPersistenceCleaner
    {
        private IFullDataStorage storage;
        private Version runtimeVersion;

        public const string storageKey = "DataPersistence.CurrentMajorVersion";

        [global::Zenject.Inject]
        public DataPersistenceCleaner(IFullDataStorage storage, string buildVersion)
        {
            this.storage = storage;
            // System.Version throws on a malformed string; "2.3.1" gives Major 2.
            runtimeVersion = new Version(buildVersion);
        }

        public VersionState GetState()
        {
            return new VersionState { Major = runtimeVersion.Major };
        }

        /// <summary>
        /// Clears the storage, optionally clears PlayerPrefs, and then recursively deletes the
        /// "data" folder under persistentDataPath if it exists.
        /// </summary>
        private void DeleteAll(bool deletePlayerPrefs = false)
        {
            storage.DeleteAll();
            if (deletePlayerPrefs)
            {
                PlayerPrefs.DeleteAll();
            }

            var dataPath = System.IO.Path.Combine(Application.persistentDataPath, "data");
            UnityEngine.Debug.LogFormat("Deleting {0}", dataPath);
            if (System.IO.Directory.Exists(dataPath))
            {
                System.IO.Directory.Delete(dataPath, true);
            }
        }

        public void CleanData()
        {
            // PlayerPrefs survive this forced clean; only the obsolete-version path clears them.
            DeleteAll(false);
            SaveDataVersion();
        }

        public void CleanObsoleteData()
        {
            // Example: stored major 1 with build 2.0.0 is neither >= 2 nor -1, so everything is
            // deleted. A missing key yields -1, so nothing is deleted.
            int version               = -1;
            bool hasSavedDataVersion = TryGetSavedVersion(out version);
            if (hasSavedDataVersion && version >= runtimeVersion.Major)
                Debug.Log("---> " + GetType().Name + " current data persistence must NOT be cleaned");
            else if (version != -1)
            {
                Debug.LogWarning("---> " + GetType().Name + " current data persistence HAS been cleaned");
                this.DeleteAll(true);
            }

            // Runs on every branch, so a first run is also stamped with the current major.
            SaveDataVersion();
        }

        public void SaveDataVersion()
        {
            storage.Set(storageKey, GetState());
        }

        public bool TryGetSavedVersion(out int version)
        {
            if (!storage.HasKey(storageKey))
            {
                version = -1;
                return false;
            }

            // A stored entry that reads as null, together with an "AppVersion" entry that also
            // reads as null, reports -1 as a saved version, which CleanObsoleteData does not wipe.
            if (storage.Get<VersionState>(storageKey) == null && storage.HasKey("AppVersion") && storage.Get<AppVersionManager.State>("AppVersion") == null)
            {
                version = -1;
                return true;
            }

            VersionState data = null;
            // If the entry cannot be read, the build's own major is assumed, which keeps the data.
            if (!storage.TryGetSafe(storageKey, out data))
            {
                version = runtimeVersion.Major;
            }
            else
            {
                version = data.Major;
            }

            return true;
        }

        /// <summary>
        /// Stored under storageKey; equality and hash depend on Major alone.
        /// </summary>
        [System.Serializable]
        public class VersionState : System.IEquatable<VersionState>
        {
            public int Major;

            public bool Equals(VersionState other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                return Major == other.Major;
            }

            public override bool Equals(object obj)
            {
                if (obj == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }
                else if (obj.GetType() != GetType())
                {
                    return false;
                }

                return Equals((VersionState)obj);
            }

            public override int GetHashCode()
            {
                return Major;
            }
        }
    }
}
