/*
 * Binds the scene's StrategyManager and StrategyCreatorManager into the Zenject container, so
 * every [Inject] field of those types in this context receives these same two instances.
 */
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    /// <summary>
    /// Numberline内のストラテジーに関わるコンポーネント群の共通インスタンス
    /// </summary>
    public class StrategyInstaller : MonoInstaller
    {
        [SerializeField]
        private StrategyManager strategyManager;

        [SerializeField]
        private StrategyCreatorManager creatorManager;

        public override void InstallBindings()
        {
            Container.BindInstance(strategyManager);
            Container.BindInstance(creatorManager);
        }
    }
}
