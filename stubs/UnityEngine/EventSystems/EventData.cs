// Stand-in for the Unity engine (UnityEngine.EventSystems): event data passed to the pointer handlers.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        /// <summary>
        /// The event system is dropped here, unlike Unity, which keeps it for currentInputModule
        /// and selectedObject.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public GameObject lastPress { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public int sortingOrder;
        public int depth;
        public Vector2 screenPosition;
    }
}
