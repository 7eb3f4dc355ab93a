/*
 * Receives Unity pointer and drag callbacks on its GameObject and drives every selected input
 * controller with them. Each callback becomes an InputEventType. For each non-null selected
 * controller, it asks SelectObjects for args based on root, calls the controller method that
 * GetEvent maps to that type, then raises onEventReceived. A drag flag keeps a click that follows
 * a drag from being reported.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VALROVIA.InputEventSystem
{
    public class InputEventTriggerHandlerMono : MonoBehaviour, IInputEventTriggerHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        /// <summary>
        /// Set by Register, and HandleEvent does nothing while it is null.
        /// </summary>
        protected IInputEventSystem inputEventHandlerManager;
        [SerializeField]
        protected GameObject root;
        /// <summary>
        /// Cleared on pointer down and set on begin drag, so OnPointerClick can tell a plain click
        /// from the end of a drag.
        /// </summary>
        private bool draged = false;
        public GameObject Root { get { return root; } }
        public event Action<IInputEventController, PointerEventData, object[], InputEventType> onEventReceived;
        public virtual void Register(IInputEventSystem _manager)
        {
            inputEventHandlerManager = _manager;
            inputEventHandlerManager.AddInputEventController(this);
        }

        /// <summary>
        /// Register must have run first, since the system stored there is used rather than the
        /// argument.
        /// </summary>
        public virtual void Unregister(IInputEventSystem _manager)
        {
            inputEventHandlerManager.RemoveInputEventController(this);
        }

        /// <summary>
        /// Handles one controller given directly, with the target method passed in, instead of
        /// looping over the selection.
        /// </summary>
        protected virtual void HandleEvent(IInputEventController _inputHandler, PointerEventData _eventData, Action<PointerEventData, object[]> _func)
        {
            if (_inputHandler != null)
            {
                object[] parameters = _inputHandler.SelectObjects(root);
                _func(_eventData, parameters);
            }
        }
        /// <summary>
        /// Returns null for a type not listed. HandleEvent then skips the call but still raises
        /// onEventReceived.
        /// </summary>
        protected Action<PointerEventData, object[]> GetEvent(IInputEventController _inputHandler, InputEventType _eventType)
        {
            Action<PointerEventData, object[]> toReturn = null;
            switch (_eventType)
            {
                case InputEventType.BEGIN_DRAG:
                    toReturn = _inputHandler.BeginDrag;
                    break;
                case InputEventType.DRAG:
                    toReturn = _inputHandler.Drag;
                    break;
                case InputEventType.END_DRAG:
                    toReturn = _inputHandler.EndDrag;
                    break;
                case InputEventType.POINTER_DOWN:
                    toReturn = _inputHandler.PointerDown;
                    break;
                case InputEventType.POINTER_UP:
                    toReturn = _inputHandler.PointerUp;
                    break;
                case InputEventType.CLICKED:
                    toReturn = _inputHandler.Clicked;
                    break;
            }

            return toReturn;
        }

        protected virtual void HandleEvent(PointerEventData _eventData, InputEventType _eventType)
        {
            if (inputEventHandlerManager != null)
            {
                // The live selected list from the system; each controller gets its own args from
                // SelectObjects(root).
                var handlers = inputEventHandlerManager.SelectedInputHandler;
                for (int i = 0; i < handlers.Count; i++)
                {
                    if (handlers[i] != null)
                    {
                        object[] parameters = handlers[i].SelectObjects(root);
                        Action<PointerEventData, object[]> theEventToInvoke = GetEvent(handlers[i], _eventType);
                        if (theEventToInvoke != null)
                        {
                            theEventToInvoke.Invoke(_eventData, parameters);
                        }
                        if (onEventReceived != null)
                        {
                            onEventReceived.Invoke(handlers[i], _eventData, parameters, _eventType);
                        }
                    }
                }
            }
        }
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            draged = true;
            HandleEvent(eventData, InputEventType.BEGIN_DRAG);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            HandleEvent(eventData, InputEventType.DRAG);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            HandleEvent(eventData, InputEventType.END_DRAG);
        }

        /// <summary>
        /// Unity raises the click after pointer up, so draged still holds the value set since the
        /// last pointer down.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!draged)
            {
                HandleEvent(eventData, InputEventType.CLICKED);
            }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            draged = false;
            HandleEvent(eventData, InputEventType.POINTER_DOWN);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            HandleEvent(eventData, InputEventType.POINTER_UP);
        }

    }
}
