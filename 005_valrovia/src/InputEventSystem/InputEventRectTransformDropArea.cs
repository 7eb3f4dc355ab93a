/*
 * Detects when a dragged UI object is released over a given RectTransform. It registers as a
 * listener on the injected input system. On each END_DRAG whose first argument is a GameObject, it
 * collects that object's RectTransforms and turns each into an axis-aligned rectangle with z set
 * to 0. It calls DropedInArea when any of them overlaps the drop area's own rectangle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.InputEventSystem
{
    public class InputEventRectTransformDropArea : MonoBehaviour, IInputEventSystemListener
    {
        [SerializeField]
        private RectTransform dropAreaRectTransform;
        /// <summary>
        /// Stops at the first overlapping rectangle, and an empty list gives false.
        /// </summary>
        protected virtual bool OverlapColliders(List<RectTransform> _rectTransforms)
        {
            bool toRetrun = false;
            Rect rect = GetWorldRect(dropAreaRectTransform);
            for (int i = 0; i < _rectTransforms.Count; i++)
            {
                Rect rect2 = GetWorldRect(_rectTransforms[i]);
                if (rect.Overlaps(rect2))
                {
                    toRetrun = true;
                    break;
                }
            }

            return toRetrun;
        }

        /// <summary>
        /// [Inject] makes Zenject call this method during injection, so the area starts listening
        /// without any other setup.
        /// </summary>
        [Inject]
        public void Register(IInputEventSystem _manager)
        {
            _manager.AddInputEventListener(this);
        }

        public void Unregister(IInputEventSystem _manager)
        {
            _manager.RemoveInputEventListener(this);
        }

        /// <summary>
        /// Only END_DRAG is handled, and only when the controller supplied a GameObject as the
        /// first argument; other events and null or empty args are ignored.
        /// </summary>
        public virtual void ReceiveEvent(IInputEventController _eventHandler, PointerEventData _pointerData, object[] _args, InputEventType _eventType)
        {
            Vector3 worldPosition = Camera.main.ScreenToWorldPoint(_pointerData.position);
            if (_eventType == InputEventType.END_DRAG)
            {
                if (_args != null && _args.Length > 0 && _args[0] is GameObject)
                {
                    GameObject objectDroped = _args[0] as GameObject;
                    List<RectTransform> rectTransforms = GameObjectExtension.GetComponentsRecu<RectTransform>(objectDroped).ToList();
                    if (rectTransforms.Count > 0)
                    {
                        if (OverlapColliders(rectTransforms))
                        {
                            DropedInArea(_eventHandler, objectDroped);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty hook for subclasses, run once for each release that overlaps.
        /// </summary>
        protected virtual void DropedInArea(IInputEventController _eventHandler, GameObject _gameobjectDroped)
        {

        }
        protected Rect GetWorldRect(RectTransform _rctTransform)
        {
            Vector3[] v = RectTransformToScreenSpace(_rctTransform);
            return SquarePointsToRect(v);
        }
        /// <summary>
        /// Width is corner 3's x minus corner 0's x, and height is corner 1's y minus corner 0's y,
        /// matching the corner order built in RectTransformToScreenSpace. For example, corners
        /// (8,19), (8,21), (12,21) and (12,19) give size (4,2).
        /// </summary>
        protected Rect SquarePointsToRect(Vector3[] _points)
        {
            Vector2 size = new Vector2(_points[3].x - _points[0].x, _points[1].y - _points[0].y);
            // Uses corner 0 as the position, e.g. corner 0 at (2,4) with size (2,2) gives a
            // Rect whose position is (2,4).
            return new Rect(new Vector2(_points[0].x, _points[0].y), size);
        }
        /// <summary>
        /// Uses the last Canvas returned by GetComponentsInParent, so the transform must sit under
        /// at least one Canvas or the index is out of range.
        /// </summary>
        protected Vector3[] RectTransformToScreenSpace(RectTransform transform)
        {
            Canvas[] csArray = transform.GetComponentsInParent<Canvas>();
            Canvas parentCanvas = csArray[csArray.Length - 1];

            Vector3[] world = new Vector3[4];
            // Size is the rect size times the world scale, and the rect is centred on the
            // transform position. Position (10,20) with scaled size (4,2) gives corners 0 to 3 of
            // (8,19), (8,21), (12,21) and (12,19), going clockwise from bottom left.
            Vector2 size = Vector2.Scale(transform.rect.size, transform.lossyScale);
            Rect rect = new Rect(transform.position - (Vector3)(size * 0.5f), size);

            world[0] = rect.center + new Vector2(-rect.size.x * 0.5f, -rect.size.y * 0.5f);
            world[1] = rect.center + new Vector2(-rect.size.x * 0.5f, rect.size.y * 0.5f);
            world[2] = rect.center + new Vector2(rect.size.x * 0.5f, rect.size.y * 0.5f);
            world[3] = rect.center + new Vector2(rect.size.x * 0.5f, -rect.size.y * 0.5f);

            // For canvases that are not world space, the corners are read as screen points and
            // converted with the canvas camera, falling back to the main camera when none is set.
            if (parentCanvas.renderMode != RenderMode.WorldSpace)
            {
                Camera cam = parentCanvas.worldCamera;
                if (cam == null)
                    cam = Camera.main;

                world[0] = cam.ScreenToWorldPoint(world[0]);
                world[1] = cam.ScreenToWorldPoint(world[1]);
                world[2] = cam.ScreenToWorldPoint(world[2]);
                world[3] = cam.ScreenToWorldPoint(world[3]);
            }

            //Z need to be 0 because y is the up axis
            world[0].z = 0;
            world[1].z = 0;
            world[2].z = 0;
            world[3].z = 0;

            return world;
        }
    }
}
