/*
 * Base for input controllers that turn pointer calls into C# events. Each public input method,
 * such as BeginDrag or Clicked, forwards to a matching protected raiser. The raiser fires the
 * specific event first and then onEvent, tagged with an InputEventType. Select adds this
 * controller to, or removes it from, the injected input system. Selection is what subscribes that
 * system to onEvent, so listeners hear only controllers that are selected.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace VALROVIA.InputEventSystem
{
    public abstract class InputEventControllerMono : MonoBehaviour, IInputEventController
    {
        /// <summary>
        /// Zenject fills this field by injection, and Select does nothing while it is null.
        /// </summary>
        [Inject]
        private IInputEventSystem inputEventHandlerManager;
        public event Action<IInputEventController, PointerEventData, object[]> onBeginDrag;
        public event Action<IInputEventController, PointerEventData, object[]> onDrag;
        public event Action<IInputEventController, PointerEventData, object[]> onEndDrag;
        public event Action<IInputEventController, PointerEventData, object[]> onPointerDown;
        public event Action<IInputEventController, PointerEventData, object[]> onPointerUp;
        public event Action<IInputEventController, PointerEventData, object[]> onClicked;
        /// <summary>
        /// Catch-all event raised after every specific one; the input system subscribes here while
        /// this controller is selected.
        /// </summary>
        public event Action<IInputEventController, PointerEventData, object[], InputEventType> onEvent;


        /// <summary>
        /// Each raiser checks its events for null because invoking an event with no subscribers
        /// would throw. The specific event always runs before onEvent, so its handlers act first.
        /// </summary>
        protected void OnBeginDragEvent(PointerEventData _eventData, object[] _args)
        {
            if (onBeginDrag != null)
            {
                onBeginDrag.Invoke(this, _eventData, _args);
            }

            if (onEvent != null)
            {
                onEvent.Invoke(this, _eventData, _args, InputEventType.BEGIN_DRAG);
            }
        }

        protected void OnDragEvent(PointerEventData _eventData, object[] _args)
        {
            if (onDrag != null)
            {
                onDrag.Invoke(this, _eventData, _args);
            }

            if (onEvent != null)
            {
                onEvent.Invoke(this, _eventData, _args, InputEventType.DRAG);
            }
        }

        protected void OnEndDragEvent(PointerEventData _eventData, object[] _args)
        {
            if (onEndDrag != null)
            {
                onEndDrag.Invoke(this, _eventData, _args);
            }

            if (onEvent != null)
            {
                onEvent.Invoke(this, _eventData, _args, InputEventType.END_DRAG);
            }
        }

        protected void OnPointerDownEvent(PointerEventData _eventData, object[] _args)
        {
            if (onPointerDown != null)
            {
                onPointerDown.Invoke(this, _eventData, _args);
            }

            if (onEvent != null)
            {
                onEvent.Invoke(this, _eventData, _args, InputEventType.POINTER_DOWN);
            }
        }

        protected void OnPointerUpEvent(PointerEventData _eventData, object[] _args)
        {
            if (onPointerUp != null)
            {
                onPointerUp.Invoke(this, _eventData, _args);
            }

            if (onEvent != null)
            {
                onEvent.Invoke(this, _eventData, _args, InputEventType.POINTER_UP);
            }
        }

        protected void OnClickedEvent(PointerEventData _eventData, object[] _args)
        {
            if (onClicked != null)
            {
                onClicked.Invoke(this, _eventData, _args);
            }

            if (onEvent != null)
            {
                onEvent.Invoke(this, _eventData, _args, InputEventType.CLICKED);
            }
        }

        /// <summary>
        /// InputEventTriggerHandlerMono calls these public input methods through GetEvent.
        /// Overriding one without calling base stops both its specific event and onEvent from
        /// firing.
        /// </summary>
        public virtual void BeginDrag(PointerEventData _eventData, params object[] _args)
        {
            OnBeginDragEvent(_eventData, _args);
        }

        public virtual void Clicked(PointerEventData _eventData, params object[] _args)
        {
            OnClickedEvent(_eventData, _args);
        }

        public virtual void Drag(PointerEventData _eventData, params object[] _args)
        {
            OnDragEvent(_eventData, _args);
        }

        public virtual void EndDrag(PointerEventData _eventData, params object[] _args)
        {
            OnEndDragEvent(_eventData, _args);
        }

        public virtual void PointerDown(PointerEventData _eventData, params object[] _args)
        {
            OnPointerDownEvent(_eventData, _args);
        }

        public virtual void PointerUp(PointerEventData _eventData, params object[] _args)
        {
            OnPointerUpEvent(_eventData, _args);
        }

        /// <summary>
        /// True selects and false unselects; the system ignores a repeated select or an unselect of
        /// a controller that was not selected.
        /// </summary>
        public virtual void Select(bool _value)
        {
            if (inputEventHandlerManager != null)
            {
                if (_value)
                {
                    inputEventHandlerManager.SelectInputHandler(this);
                }
                else
                {
                    inputEventHandlerManager.UnselectInputHandler(this);
                }
            }
        }
        /// <summary>
        /// Supplies the args sent with each event for the given root. This default returns null,
        /// which listeners such as the drop area treat as no dropped object.
        /// </summary>
        public virtual object[] SelectObjects(GameObject _root)
        {
            return null;
        }
    }
}
