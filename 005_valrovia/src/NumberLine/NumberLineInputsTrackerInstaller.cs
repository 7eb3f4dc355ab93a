/*
 * Registers the scene's NumberLineInputsTracker as the single INumberLineInputsTracker, so
 * anything injecting that interface receives this instance.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLineInputsTrackerInstaller : MonoInstaller
    {
        [SerializeField] private NumberLineInputsTracker numberLineInputsTracker;

        public override void InstallBindings()
        {
            Container.Bind<INumberLineInputsTracker>().FromInstance(numberLineInputsTracker).AsSingle();
        }
    }
}
