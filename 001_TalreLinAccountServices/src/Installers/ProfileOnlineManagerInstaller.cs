using System;
using Ralvania.Profiles;
using Ralvania.Profiles.Storage;
using TalreLin.AccountServices.Profiles;
using TalreLin.AccountServices.Profiles.Synchronization.Triggers;
using UnityEngine;
using Zenject;

namespace TalreLin.AccountServices.Installers
{
    /// <summary>
    /// The profiles of the device (kept in the app storage) as IProfileManager and ISyncProfileManager, and the
    /// settings of the synchronizations on resume: with the launcher's debug setting on they run on every resume,
    /// whatever the pause.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/AccountServices/Create ProfileOnlineManagerInstaller", fileName = "ProfileOnlineManagerInstaller")]
    public class ProfileOnlineManagerInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private ProfileSyncStorageOnResume.Settings syncStorageOnResume;
        [SerializeField] private SynchronizeOnResumeTrigger.Settings synchronizeOnResume;
        [InjectOptional] private DebugSettings debugSettings;

        public override void InstallBindings()
        {
            Container.Bind<ProfileManagerStorer>().AsSingle();
            Container.BindInterfacesAndSelfTo<ProfileManager>().AsSingle();

            if (debugSettings != null && debugSettings.debug)
            {
                syncStorageOnResume.inactivityTimeBeforeTrigger = 0;
                synchronizeOnResume.intervalThreshold = 0;
            }
            Container.BindInstance(syncStorageOnResume);
            Container.BindInstance(synchronizeOnResume);
        }

        [Serializable]
        public class DebugSettings
        {
            public bool debug;
        }
    }
}
