/*
 * Turns a drag on a circle part into a merge window. When a drag begins with one GameObject as its
 * argument, mergeEnabled is set on the CirclePartFractionMerger found through that object. When
 * the drag ends, the flag is cleared and the reference is dropped.
 */
using UnityEngine;
using VALROVIA.FractionTool.Circle;
using VALROVIA.InputEventSystem;
using UnityEngine.EventSystems;

namespace TalreLin.School.Activities.FractionShape_Sandbox
{
    public class CirclePartMergerInputController : MonoBehaviour
    {
        #region Fields
        [SerializeField]
        private InputEventControllerMono inputEventHandler;
        [SerializeField]
        private CirclePartFractionMerger circlePartMerger;
        #endregion

        #region MonoBehaviour
        private void Start()
        {
            inputEventHandler.onBeginDrag += OnBeginDrag;
            inputEventHandler.onEndDrag += OnEndDrag;
        }
        #endregion

        #region Private Methods
        private void OnBeginDrag(IInputEventController _input, PointerEventData _eventData, object[] _args)
        {
            if (_args != null)
            {
                // The serialized value is replaced at every drag start, so a merger from the
                // inspector or a previous drag is never reused. If the args are not exactly one
                // GameObject, nothing is enabled.
                circlePartMerger = null;

                if (_args.Length == 1 && _args[0] is GameObject cellGameObject)
                {
                    circlePartMerger = cellGameObject.GetComponentRecu<CirclePartFractionMerger>();
                }
                if (circlePartMerger != null)
                {
                    circlePartMerger.mergeEnabled = true;
                }
            }
        }
        private void OnEndDrag(IInputEventController _input, PointerEventData _eventData, object[] _args)
        {
            // Drags with null args are ignored here, as in OnBeginDrag.
            if (_args != null)
            {
                if (circlePartMerger != null)
                {
                    circlePartMerger.mergeEnabled = false;
                }
                circlePartMerger = null;
            }
        }
        #endregion
    }
}
