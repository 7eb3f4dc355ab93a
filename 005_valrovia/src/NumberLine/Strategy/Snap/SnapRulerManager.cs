/*
 * On Start, gives every ruler in the array the controller's born parameters and subscribes so that
 * each later strategy mode change reaches all of them. A mode change raised before Start is not
 * forwarded.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using Zenject;
    using UnityEngine;

    public class SnapRulerManager : MonoBehaviour
    {
        [Inject]
        INumberLineController numberLineController;
        [Inject]
        StrategyManager strategyManager;

        [SerializeField]
        SnapRuler[] snapRulers;

        void Start()
        {

            strategyManager.onStrategyModeChange += StrategyModeChange;
            foreach (var sr in snapRulers)
            {
                sr.SetBornParameters(numberLineController.NumberLineBornParameters);
            }
        }

        void StrategyModeChange(StrategyMode mode)
        {
            foreach (var sr in snapRulers)
            {
                sr.SetSnapMode(mode);
            }
        }
    }
}
