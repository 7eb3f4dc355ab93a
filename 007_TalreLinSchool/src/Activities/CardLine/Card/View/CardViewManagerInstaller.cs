/*
 * Binds CardViewManager as one shared instance. The inspector Settings are bound only when enabled
 * and no Settings binding exists yet, so another installer can supply its own.
 */
using UnityEngine;

using Zenject;

namespace TalreLin.School.Activities.CardLine.Card.View
{
    public class CardViewManagerInstaller : MonoInstaller
    {
        [SerializeField]
        private bool installSettings = true;
        [SerializeField]
        private CardViewManager.Settings settings;

        public override void InstallBindings()
        {
            if (installSettings && !Container.HasBinding<CardViewManager.Settings>())
            {
                Container.Bind<CardViewManager.Settings>().FromInstance(settings);
            }

            Container.Bind<CardViewManager>().ToSelf().AsSingle();
        }
    }

}
