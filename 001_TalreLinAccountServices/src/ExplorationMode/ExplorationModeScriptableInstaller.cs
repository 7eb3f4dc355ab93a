using System;
using UnityEngine;
using Zenject;

namespace TalreLin.AccountServices.ExplorationMode
{
    /// <summary>
    /// Binds the controller of the exploration claims (what the account may explore beyond its own content). With the
    /// stub on, or the mode off, no server is asked and the account has no claim; the settings bound by a launcher
    /// take the place of the asset's.
    /// </summary>
    [CreateAssetMenu(menuName = "TalreLin/AccountServices/Create ExplorationModeInstaller", fileName = "ExplorationModeInstaller")]
    public class ExplorationModeScriptableInstaller : ScriptableObjectInstaller
    {
        [SerializeField, InjectOptional] private Settings settings;

        public override void InstallBindings()
        {
            Container.BindInstance(settings);
            Container.BindInterfacesAndSelfTo<StubExplorationClaimController>().AsSingle();
        }

        [Serializable]
        public class Settings
        {
            public bool enabled;
            public bool stub;
        }
    }
}
