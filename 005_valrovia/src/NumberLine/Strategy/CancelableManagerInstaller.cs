/*
 * Binds the serialized CancelableManager to ICancelableManager as a single instance, so components
 * that inject the interface receive this object.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class CancelableManagerInstaller : MonoInstaller
    {
        [SerializeField]
        private CancelableManager cancelableManager;

        public override void InstallBindings()
        {
            Container.Bind<ICancelableManager>().FromInstance(cancelableManager).AsSingle();
        }
    }
}
