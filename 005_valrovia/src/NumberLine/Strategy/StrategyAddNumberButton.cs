/*
 * Wires a UI Button so each click shifts the linked drag point's current value by the serialized
 * addNum amount, through StrategyDragPoint.CurrentPointAddNumber.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALROVIA.NumberLine.Strategy
{
    [RequireComponent(typeof(Button))]
    public class StrategyAddNumberButton : MonoBehaviour
    {
        [SerializeField]
        private StrategyDragPoint dragPoint = null;
        [SerializeField]
        private float addNum = 0;

        private Button button;

        private void Start()
        {
            button = GetComponent<Button>();
            button.onClick.AddListener(OnClickAddOne);
        }

        private void OnClickAddOne()
        {
            // The drag point ignores this while it is disabled, is mid-animation or has no current
            // point.
            dragPoint.CurrentPointAddNumber(addNum);
        }
    }
}
