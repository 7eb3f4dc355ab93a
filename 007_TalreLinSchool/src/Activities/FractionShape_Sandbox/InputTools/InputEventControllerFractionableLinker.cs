/*
 * Input tool for dragging a link line from a FractionController to a Fractionable. SelectObjects
 * stores the pressed root and PointerDown clears state. BeginDrag finds the FractionController
 * under that root. Drag stretches and rotates the link sprite from the controller to the pointer,
 * tinting it green over a Fractionable. EndDrag hides the link and passes whatever Fractionable
 * lies under the pointer to the controller through SetFractionable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using VALROVIA.FractionTool;
using VALROVIA.InputEventSystem;

namespace TalreLin.School.Activities.FractionShape_Sandbox.InputTools
{
    public class InputEventControllerFractionableLinker : InputEventControllerMono
    {
        [SerializeField] private Fractionable fractionable;
        [SerializeField] private FractionController fractionController;

        [SerializeField] private SpriteRenderer link;
        private Vector3 startAnchor = Vector3.zero;

        private GameObject root;

        /// <summary>
        /// Always returns the root as the only argument and keeps it for BeginDrag and
        /// GetFractionable.
        /// </summary>
        public override object[] SelectObjects(GameObject _root)
        {
            var objects = new object[1] {_root};
            root = _root;
            return objects;
        }

        public override void PointerDown(PointerEventData _eventData, params object[] _args)
        {
            link.color = Color.black;
            // Because both fields are cleared here, a press that never reaches BeginDrag has no
            // controller, and Drag does nothing.
            fractionable = null;
            fractionController = null;
            base.PointerDown(_eventData, _args);
        }


        public override void BeginDrag(PointerEventData _eventData, params object[] _args)
        {
            if (root != null)
            {
                // If no FractionController is found, Drag does nothing and EndDrag only hides the
                // link.
                fractionController = root.GetComponentRecu<FractionController>();
            }
        }

        public override void Drag(PointerEventData _eventData, params object[] _args)
        {
            if (fractionController != null)
            {
                link.enabled = true;
                var start = fractionController.transform.position;
                // A UI element's position is treated as a screen point and converted to world
                // space, so it matches the pointer end point.
                if (fractionController.transform is RectTransform)
                {
                    start = Camera.main.ScreenToWorldPoint(fractionController.transform.position);
                }

                // Both ends share z = 1, so the difference vector lies in the XY plane.
                start.z = 1;
                var end = Camera.main.ScreenToWorldPoint(_eventData.position);
                end.z = start.z;
                link.transform.position = start;

                var diff = end - start;
                // Atan2 measures from the +X axis, while the sprite's length runs along its local
                // Y, so 90° is subtracted. Pointing straight right, diff = (1, 0), gives 0 - π/2,
                // a -90° rotation.
                var angle = Mathf.Atan2(diff.y, diff.x) - Mathf.PI / 2;
                link.transform.rotation = Quaternion.Euler(0, 0, angle * Mathf.Rad2Deg);
                // The height is divided by lossyScale.y so the drawn length matches the world
                // distance. For example, a distance of 3 under a scale of 2 gives a size of 1.5.
                link.size = new Vector2(0.2f, diff.magnitude / link.transform.lossyScale.y);

                if (GetFractionable(_eventData) != null)
                {
                    link.color = Color.green;
                    return;
                }

                link.color = Color.black;
            }
        }

        public override void EndDrag(PointerEventData _eventData, params object[] _args)
        {
            base.EndDrag(_eventData, _args);
            link.enabled = false;
            link.color = Color.black;
            // A drop over nothing linkable passes null to SetFractionable.
            fractionable = GetFractionable(_eventData);
            if (fractionController != null)
            {
                fractionController.SetFractionable(fractionable);
            }

            fractionable = null;
            fractionController = null;
        }

        /// <summary>
        /// Takes the UI raycast hit under the pointer, finds its InputEventTriggerHandlerMono and
        /// searches that handler's Root for a Fractionable. Returns null if there is no root,
        /// controller, hit or handler.
        /// </summary>
        private Fractionable GetFractionable(PointerEventData _eventData)
        {
            Fractionable fr = null;
            if (root != null && fractionController != null)
            {
                if (_eventData.pointerCurrentRaycast.gameObject)
                {
                    var inputElements =
                        _eventData.pointerCurrentRaycast.gameObject.GetComponentRecu<InputEventTriggerHandlerMono>();
                    if (inputElements != null)
                    {
                        fr = inputElements.Root.GetComponentRecu<Fractionable>();
                    }
                }
            }

            return fr;
        }
    }
}
