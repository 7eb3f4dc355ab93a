using System;
using TalreLin.AccountServices.Backend;
using UnityEngine;
using Zenject;

namespace TalreLin.AccountServices.Installers
{
    /// <summary>
    /// Binds the user backend the sign-in calls. With useStubs on, that is the stub backend, which signs in whoever's
    /// name is typed; the settings bound by a launcher take the place of the asset's.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/AccountServices/Create BackendInstaller", fileName = "BackendInstaller")]
    public class BackendScriptableInstaller : ScriptableObjectInstaller
    {
        [SerializeField, InjectOptional] private Settings settings;

        public override void InstallBindings()
        {
            Container.BindInstance(settings);
            if (settings.useStubs)
            {
                Container.BindInterfacesTo<StubUserBackend>().AsSingle();
            }
        }

        [Serializable]
        public class Settings
        {
            public bool useStubs;
        }

        /// <summary>
        /// The browser the sign-in page opens in on iOS (Unset: the system's choice).
        /// </summary>
        public enum IOSBrowserOverrideSettings
        {
            Unset,
            SafariViewController,
            ASWebAuthenticationSession
        }

        /// <summary>
        /// The browser the sign-in page opens in on Android (Unset: the system's choice).
        /// </summary>
        public enum AndroidBrowserOverrideSettings
        {
            Unset,
            AuthTab,
            CustomTabs
        }
    }
}
