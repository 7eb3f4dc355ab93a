// Stand-in for the Unity engine (UnityEngine.EventSystems): EventSystem with its pointer input module built in.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem first;
        readonly Dictionary<int, PointerEventData> pointers = new Dictionary<int, PointerEventData>();

        // The first enabled EventSystem (others stay idle, as in Unity).
        public static EventSystem current
        {
            get
            {
                if (first == null || !first.isActiveAndEnabled) first = FindObjectsOfType<EventSystem>().FirstOrDefault(e => e.enabled);
                return first;
            }
        }

        public int pixelDragThreshold { get; set; } = 10;

        // Every active raycaster's hits, topmost first: overlay canvases first, then the others nearest first; within one
        // raycaster (or among overlays) a higher sorting order, then the later drawn, first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var r in FindObjectsOfType<BaseRaycaster>())
                if (r.enabled) r.Raycast(eventData, raycastResults);
            var keyed = raycastResults.Select(r => (hit: r, overlay: r.module.eventCamera == null)).ToList();
            keyed.Sort((a, b) =>
                a.overlay != b.overlay ? (a.overlay ? -1 : 1)
                : !a.overlay && a.hit.module != b.hit.module && a.hit.distance != b.hit.distance ? a.hit.distance.CompareTo(b.hit.distance)
                : a.hit.sortingOrder != b.hit.sortingOrder ? b.hit.sortingOrder.CompareTo(a.hit.sortingOrder)
                : a.hit.depth != b.hit.depth ? b.hit.depth.CompareTo(a.hit.depth)
                : a.hit.distance.CompareTo(b.hit.distance));
            raycastResults.Clear();
            raycastResults.AddRange(keyed.Select(k => k.hit));
        }

        void Update()
        {
            if (current != this) return;
            if (Input.touchCount > 0)
            {
                foreach (var t in Input.touches)
                {
                    bool released = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                    Process(t.fingerId, t.position, t.phase == TouchPhase.Began, released, !released);
                    // A lifted finger leaves what it was over (its data stays, for a double tap's click count).
                    if (released) Enter(pointers[t.fingerId], null);
                }
            }
            else Process(-1, Input.mousePosition, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), Input.GetMouseButton(0));
        }

        void Process(int id, Vector2 position, bool pressed, bool released, bool held)
        {
            if (!pointers.TryGetValue(id, out var e))
                pointers[id] = e = new PointerEventData(this) { position = position };
            // A still, idle pointer keeps its last hit (no raycast).
            bool idle = !pressed && !released && !held && position == e.position && PointerDevice.target == null;
            Step(e, position, idle ? e.pointerCurrentRaycast : RaycastFirst(e, position), pressed, released, held, pixelDragThreshold);
        }

        // One pointer's frame, as Unity's standalone input module does it: press (down, remembered for the click),
        // release (up, click when released over the pressed object, end of drag), hover enter/exit, drag past the threshold.
        internal static void Step(PointerEventData e, Vector2 position, RaycastResult hit, bool pressed, bool released, bool held, float threshold)
        {
            e.delta = position - e.position;
            e.position = position;
            e.pointerCurrentRaycast = hit;
            var over = hit.gameObject;
            if (pressed)
            {
                e.eligibleForClick = true;
                e.delta = Vector2.zero;
                e.dragging = false;
                e.pressPosition = position;
                var press = ExecuteEvents.ExecuteHierarchy(over, e, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                float now = Time.unscaledTime;
                e.clickCount = press != null && press == e.lastPress && now - e.clickTime < 0.3f ? e.clickCount + 1 : 1;
                e.clickTime = now;
                e.pointerPress = e.lastPress = press;
                e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
            }
            if (released)
            {
                if (e.pointerPress != null) ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                if (e.pointerPress != null && e.eligibleForClick && e.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
                    ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
                if (e.pointerDrag != null && e.dragging) ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
                e.eligibleForClick = e.dragging = false;
                e.pointerPress = e.pointerDrag = null;
            }
            Enter(e, over);
            if (pressed || released || !held || e.pointerDrag == null || e.delta == Vector2.zero) return;
            if (!e.dragging && (e.position - e.pressPosition).magnitude >= threshold)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                e.dragging = true;
            }
            if (!e.dragging) return;
            // Once a drag starts, the press is cancelled: up without click.
            if (e.pointerPress != null && e.pointerPress != e.pointerDrag)
            {
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
                e.eligibleForClick = false;
                e.pointerPress = null;
            }
            ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
        }

        RaycastResult RaycastFirst(PointerEventData e, Vector2 position)
        {
            if (PointerDevice.target != null) return PointerDevice.Hit(position);
            var results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = position }, results);
            return results.FirstOrDefault();
        }

        // Exit for the objects the pointer left, enter for those it now is over (the hovered object and its parents).
        static void Enter(PointerEventData e, GameObject over)
        {
            if (over == e.pointerEnter) return;
            var before = Chain(e.pointerEnter);
            var after = Chain(over);
            e.pointerEnter = over;
            foreach (var go in before.Except(after)) ExecuteEvents.Execute(go, e, ExecuteEvents.pointerExitHandler);
            foreach (var go in after.Except(before)) ExecuteEvents.Execute(go, e, ExecuteEvents.pointerEnterHandler);
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }
    }
}
