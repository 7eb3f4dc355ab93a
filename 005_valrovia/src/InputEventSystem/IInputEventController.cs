/*
 * Declares the contract of an input tool: six calls, one for each pointer or drag step, each
 * paired with its own event, plus onEvent, which also carries the InputEventType. Select turns the
 * tool on or off. SelectObjects picks, from a trigger handler's root, the objects passed on as
 * args.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace VALROVIA.InputEventSystem
{
    /// <summary>
    /// A tool that, while selected, receives the pointer and drag events of the trigger handlers
    /// with the objects it chose from their root.
    /// </summary>
    public interface IInputEventController
    {
        event Action<IInputEventController, PointerEventData, object[]> onBeginDrag;
        event Action<IInputEventController, PointerEventData, object[]> onDrag;
        event Action<IInputEventController, PointerEventData, object[]> onEndDrag;
        event Action<IInputEventController, PointerEventData, object[]> onPointerDown;
        event Action<IInputEventController, PointerEventData, object[]> onPointerUp;
        event Action<IInputEventController, PointerEventData, object[]> onClicked;
        event Action<IInputEventController, PointerEventData, object[], InputEventType> onEvent;

        void BeginDrag(PointerEventData _eventData, params object[] _args);
        void Drag(PointerEventData _eventData, params object[] _args);
        void EndDrag(PointerEventData _eventData, params object[] _args);
        void PointerDown(PointerEventData _eventData, params object[] _args);
        void PointerUp(PointerEventData _eventData, params object[] _args);
        void Clicked(PointerEventData _eventData, params object[] _args);
        void Select(bool _value);
        /// <summary>
        /// InputEventCollider2DDropArea reads the first of these args as the dragged GameObject
        /// when an END_DRAG event reaches it.
        /// </summary>
        object[] SelectObjects(GameObject _root);
    }
}
