/*
 * Keeps the two equation labels in step with the strategy being built. It redraws them when
 * StrategyManager reports a change, when the cancelable manager cancels, and each time the drag
 * point moves. In the drag case the dragged point is passed as a provisional next step. The
 * strategy's mode picks the generators: Normal mode uses the plain full and short generators, and
 * every other mode uses the target-mode ones. Subscriptions made in Start are removed in
 * OnDestroy, so the injected managers and the drag point must still exist then.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyEquationView : MonoBehaviour
    {
        [Inject]
        private StrategyManager strategyManager;
        [Inject]
        private ICancelableManager cancelableManager;
        [SerializeField]
        private StrategyDragPoint dragPoint;

        [SerializeField]
        private Text fullEquation;

        [SerializeField]
        private Text shortEquation;

        [SerializeField]
        private StrategyEquationGenerator fullEquationGennerator;
        [SerializeField]
        private StrategyEquationGenerator shortEquationGennerator;
        [SerializeField]
        private StrategyEquationGenerator fullEquationTargetModeGennerator;
        [SerializeField]
        private StrategyEquationGenerator shortEquationTargetModeGennerator;

        void Start()
        {
            strategyManager.onStrategyUpdated += OnstrategyUpdated;
            cancelableManager.onCancel += OnCancel;
            dragPoint.onPositionUpdate += DragPointPositionUpdate;
        }

        void OnDestroy()
        {
            strategyManager.onStrategyUpdated -= OnstrategyUpdated;
            cancelableManager.onCancel -= OnCancel;
            dragPoint.onPositionUpdate -= DragPointPositionUpdate;
        }

        private void OnstrategyUpdated(StrategyData _strategy)
        {
            RefreshEquations(_strategy);
        }

        private void OnCancel()
        {
            // Rebuilding without a drag point shows only the stored strategy's points again after
            // a cancel.
            RefreshEquations(strategyManager.CurrentStrategy);
        }

        private void DragPointPositionUpdate()
        {
            var strategy = strategyManager.CurrentStrategy;
            // CurrentPoint may be null, and the two-argument overload then leaves both labels
            // unchanged.
            RefreshEquations(strategy, dragPoint.CurrentPoint);
        }

        /// <summary>
        /// ストラテジー式を再生成
        /// </summary>
        /// <param name="_strategy"></param>
        public void RefreshEquations(StrategyData _strategy, NumberLinePoint newPoint)
        {
            if (newPoint == null)
                return;
            switch (_strategy.mode)
            {
                case StrategyMode.Normal:
                    fullEquation.text = fullEquationGennerator.GenerateEquation(_strategy, newPoint);
                    shortEquation.text = shortEquationGennerator.GenerateEquation(_strategy, newPoint);
                    break;
                // Every mode other than Normal lands here, and only the full label is rewritten
                // while dragging.
                default:
                    fullEquation.text = fullEquationTargetModeGennerator.GenerateEquation(_strategy, newPoint);
                    //shortは更新しない仕様、必ず最後にセットされた目標で確定で隠すため
                    break;
            }
        }

        /// <summary>
        /// ストラテジー式を再生成
        /// </summary>
        /// <param name="_strategy"></param>
        public void RefreshEquations(StrategyData _strategy)
        {
            switch (_strategy.mode)
            {
                case StrategyMode.Normal:
                    shortEquation.text = shortEquationGennerator.GenerateEquation(_strategy);
                    fullEquation.text = fullEquationGennerator.GenerateEquation(_strategy);
                    break;
                // Every non-Normal mode rebuilds both labels here, unlike the drag overload, which
                // keeps the short label as it was.
                default:
                    // The target short equation reads the target end, which is unset until both
                    // target points are chosen; until then the jump generator writes it.
                    shortEquation.text = _strategy.HasTargetPoints()
                        ? shortEquationTargetModeGennerator.GenerateEquation(_strategy)
                        : shortEquationGennerator.GenerateEquation(_strategy);
                    fullEquation.text = fullEquationTargetModeGennerator.GenerateEquation(_strategy);
                    break;
            }
        }
    }
}
