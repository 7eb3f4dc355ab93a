using System;
using VALROVIA.Persistence;

namespace TalreLin.AccountServices.AppVersion
{
    /// <summary>
    /// The running build's version, recorded in the app storage as the version the saved data
    /// was last written by.
    /// </summary>
    public class AppVersionManager
    {
        private const string storageKey = "AppVersion";

        /// <summary>
        /// Read from the build on first use.
        /// </summary>
        public Lazy<Version> CurrentVersion { get; } = new Lazy<Version>(() => new Version(BuildEnv.instance.GetBuildVersion()));

        public AppVersionManager(IFullDataStorage storage)
        {
            storage.Set(storageKey, new State { version = CurrentVersion.Value.ToString() });
        }

        [Serializable]
        public class State
        {
            public string version;
        }
    }
}
