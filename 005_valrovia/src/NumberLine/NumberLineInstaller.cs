/*
 * Registers the scene's NumberLineManager and one NumberLine component with the Zenject container;
 * the line is bound under both interfaces, so every injection receives that same object.
 */
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLineInstaller : MonoInstaller
    {
        [UnityEngine.SerializeField] private NumberLineManager numberLineManager;
        [UnityEngine.SerializeField] private NumberLine numberLine;

        public override void InstallBindings()
        {
            Container.BindInstance(numberLineManager);
            Container.Bind<INumberLine>().FromInstance(numberLine).AsSingle();
            Container.Bind<INumberLineUpdatedRequesterController>().FromInstance(numberLine).AsSingle();
        }
    }
}
