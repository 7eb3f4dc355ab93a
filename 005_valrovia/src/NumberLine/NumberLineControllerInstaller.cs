/*
 * Zenject installer that binds the scene's NumberLineController as the single
 * INumberLineController instance for injection.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLineControllerInstaller : MonoInstaller
    {
        [SerializeField]
        private NumberLineController numberLineController;

        public override void InstallBindings()
        {
            Container.Bind<INumberLineController>().FromInstance(numberLineController).AsSingle();
        }

    }
}
