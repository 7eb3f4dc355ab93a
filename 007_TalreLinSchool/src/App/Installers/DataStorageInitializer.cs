/*
 * Runs the persistence version check when the Zenject container initializes. Initialize builds a
 * DataPersistenceCleaner over the injected storage and the version returned by BuildEnv. When
 * Settings.cleanSave is true it wipes the saved data; otherwise it removes only data left by an
 * older major version.
 */
namespace TalreLin.School.App.Installers
{
    using AccountServices.Utilities;

    using Core.Environment;

    using TalreLin.AccountServices.AppVersion;
    using TalreLin.School.App.Environment;
    using TalreLin.School.Backstages;
    using TalreLin.School.Profiles.Configuration;
    using TalreLin.School.Session;
    using TalreLin.School.TimeHelpNotification;

    using UnityEngine;

    using global::Zenject;

    using VALROVIA.Persistence;

    public class DataStorageInitializer : IInitializable
    {
        public class Settings
        {
            public bool                                       cleanSave   = false;
        }

        private readonly IFullDataStorage                     dataStorage;

        private readonly Settings                             settings;

        public DataStorageInitializer(IFullDataStorage dataStorage, Settings settings = null)
        {
            this.dataStorage   = dataStorage;
            // Without Settings, cleanSave defaults to false, so only obsolete data is removed.
            this.settings      = settings ?? new Settings { cleanSave = false };
        }

        public void Initialize()
        {
            // The build version is read when Initialize runs, not at construction.
            var dataPersistence = new DataPersistenceCleaner(dataStorage, BuildEnv.instance.GetBuildVersion());
            if (settings.cleanSave)
            {
                UnityEngine.Debug.LogFormat("Clear Save Data Folder");
                dataPersistence.CleanData();
            }
            else
            {
                dataPersistence.CleanObsoleteData();
            }
        }
    }
}
