// Stand-in for the Unity engine (UnityEngine.EventSystems): ExecuteEvents, sending an event to the handlers on a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>
        /// Only pointer and drag functions exist here; Unity also has initializePotentialDrag,
        /// drop, scroll, selection, move, submit and cancel ones.
        /// </summary>
        public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get; } = (h, d) => h.OnPointerEnter(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerExitHandler> pointerExitHandler { get; } = (h, d) => h.OnPointerExit(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerDownHandler> pointerDownHandler { get; } = (h, d) => h.OnPointerDown(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerUpHandler> pointerUpHandler { get; } = (h, d) => h.OnPointerUp(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IPointerClickHandler> pointerClickHandler { get; } = (h, d) => h.OnPointerClick(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IBeginDragHandler> beginDragHandler { get; } = (h, d) => h.OnBeginDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IDragHandler> dragHandler { get; } = (h, d) => h.OnDrag(ValidateEventData<PointerEventData>(d));
        public static EventFunction<IEndDragHandler> endDragHandler { get; } = (h, d) => h.OnEndDrag(ValidateEventData<PointerEventData>(d));

        public static T ValidateEventData<T>(BaseEventData data) where T : class =>
            data as T ?? throw new ArgumentException($"Invalid type: {data?.GetType()} passed to event expecting {typeof(T)}");

        // Calls functor on every active and enabled component of target implementing T; true when one did.
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
            {
                try { functor(h, eventData); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return handlers.Count > 0;
        }

        // Non-generic forms: a lambda `(h, b) => h.OnDrag(..)` names no type, so these let such calls bind.
        public static bool Execute(GameObject target, BaseEventData eventData, EventFunction<IPointerClickHandler> functor) => Execute<IPointerClickHandler>(target, eventData, functor);
        public static bool Execute(GameObject target, BaseEventData eventData, EventFunction<IBeginDragHandler> functor) => Execute<IBeginDragHandler>(target, eventData, functor);
        public static bool Execute(GameObject target, BaseEventData eventData, EventFunction<IDragHandler> functor) => Execute<IDragHandler>(target, eventData, functor);
        public static bool Execute(GameObject target, BaseEventData eventData, EventFunction<IEndDragHandler> functor) => Execute<IEndDragHandler>(target, eventData, functor);

        // Executes on the first GameObject from root upwards that handles T; returns it, or null.
        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            var go = GetEventHandler<T>(root);
            if (go != null) Execute(go, eventData, functor);
            return go;
        }

        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root != null ? root.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
        {
            var result = new List<T>();
            if (go == null || !go.activeInHierarchy) return result;
            foreach (var c in go.GetComponents<Component>())
                if (c is T h && (!(c is Behaviour b) || b.enabled)) result.Add(h);
            return result;
        }
    }
}
