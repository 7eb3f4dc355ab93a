/*
 * While an input handler drags something, keeps a FractionController pointed at the IFraction
 * object nearest to it. OnBeginDrag clears state and, when the drag's single argument is a
 * GameObject holding a FractionController, gathers every IFraction MonoBehaviour in the scene.
 * Each OnDrag picks the nearest of these by XY distance and switches the controller only when the
 * choice changes. OnEndDrag clears everything again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.FractionTool;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox
{
    public class FractionableControllerLinker : MonoBehaviour
    {
        [SerializeField] private InputEventControllerMono inputEventHandler;
        [SerializeField] private FractionController       fractionController;
        [SerializeField] private List<IFraction>          fractionables = new List<IFraction>();

        private void Start()
        {
            inputEventHandler.onBeginDrag += OnBeginDrag;
            inputEventHandler.onDrag      += OnDrag;
            inputEventHandler.onEndDrag   += OnEndDrag;
        }

        private void Init(object[] _args)
        {
            // _args must not be null, since its Length is read directly; any other argument shape
            // leaves fractionController null after Reset, so nothing gets linked.
            if (_args.Length == 1 && _args[0] is GameObject)
            {
                var go = _args[0] as GameObject;
                fractionController = go.GetComponentRecu<FractionController>();
            }


            if (fractionController != null)
            {
                fractionables.Clear();
                // The scene scan runs once per drag start, not on every drag frame.
                fractionables = FindObjectsOfType<MonoBehaviour>().OfType<IFraction>().ToList();
            }
        }

        private void Reset()
        {
            fractionables.Clear();
            fractionController = null;
        }

        private void OnBeginDrag(IInputEventController _input, PointerEventData _eventData, object[] _args)
        {
            Reset();
            Init(_args);
        }

        private void OnDrag(IInputEventController _input, PointerEventData _eventData, object[] _args)
        {
            if (fractionController != null && fractionables.Count > 0)
            {
                var rt =
                    fractionController
                       .GetComponent<RectTransform>();

                // Both positions have z set to 0, so distance is measured in the XY plane only.
                var fratctionControlPos = Camera.main.ScreenToWorldPoint(rt.position);
                fratctionControlPos.z = 0;

                IFraction nearest = null;
                float     minDist = float.PositiveInfinity;

                for (var i = 0; i < fractionables.Count; i++)
                {
                    if (fractionables[i] is MonoBehaviour)
                    {
                        var fractionPos = (fractionables[i] as MonoBehaviour).transform.position;
                        fractionPos.z = 0;
                        var dist      = Vector3.Distance(fratctionControlPos, fractionPos);
                        // Strict comparison keeps the first of equal distances: with the
                        // controller at (0,0), items at (3,4) and (1,1) give 5 and about 1.41, so
                        // the second wins.
                        if (dist < minDist)
                        {
                            minDist = dist;
                            nearest = fractionables[i];
                        }
                    }
                }

                if (nearest != null)
                {
                    if (fractionController.Fractionable != nearest)
                    {
                        fractionController.SetFractionable(nearest);
                    }
                }
            }
        }

        private void OnEndDrag(IInputEventController _input, PointerEventData _eventData, object[] _args)
        {
            Reset();
        }
    }
}
