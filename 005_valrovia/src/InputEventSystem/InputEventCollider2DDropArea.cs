using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.InputEventSystem
{
    /// <summary>
    /// Listens to events forwarded by the input system and calls DropedInArea when a dragged
    /// object's 2D colliders overlap this area's collider at the end of a drag.
    /// </summary>
    public class InputEventCollider2DDropArea : MonoBehaviour, IInputEventSystemListener
    {
        [SerializeField]
        private Collider2D dropAreaCollider;

        protected virtual bool OverlapColliders(List<Collider2D> _colliders)
        {
            Rect area = FlatRect(dropAreaCollider.bounds);
            return _colliders.Any(c => area.Overlaps(FlatRect(c.bounds)));
        }

        [Inject]
        public void Register(IInputEventSystem _manager)
        {
            _manager.AddInputEventListener(this);
        }

        public void Unregister(IInputEventSystem _manager)
        {
            _manager.RemoveInputEventListener(this);
        }

        public virtual void ReceiveEvent(IInputEventController _eventHandler, PointerEventData _pointerData, object[] _args, InputEventType _eventType)
        {
            if (_eventType == InputEventType.END_DRAG && _args != null && _args.Length > 0 && _args[0] is GameObject objectDroped)
            {
                List<Collider2D> colliders = GameObjectExtension.GetComponentsRecu<Collider2D>(objectDroped).ToList();
                if (colliders.Count > 0 && OverlapColliders(colliders))
                {
                    DropedInArea(_eventHandler, objectDroped);
                }
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to react to a drop.
        /// </summary>
        protected virtual void DropedInArea(IInputEventController _eventHandler, GameObject _gameobjectDroped)
        {
        }

        /// <summary>
        /// The bounds seen from the camera: depth is left out, as the colliders are 2D.
        /// </summary>
        private static Rect FlatRect(Bounds _bounds)
        {
            return new Rect(_bounds.min.x, _bounds.min.y, _bounds.size.x, _bounds.size.y);
        }
    }
}
