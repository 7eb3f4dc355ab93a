// Stand-in hook of the Unity engine stand-in (UnityEngine.EventSystems): the Player's pointer, pressing GameObjects over real frames.
namespace UnityEngine.EventSystems
{
    public static class PointerDevice
    {
        const int DragSteps = 10;

        // While set, the input module takes this as the object under the pointer instead of raycasting.
        internal static GameObject target;
        // The pointer used when no EventSystem is there to deliver the events.
        static PointerEventData direct = new PointerEventData(null);

        // Centre of its RectTransform on screen, else of its collider's bounds (or its position) through the main camera.
        public static Vector2 ScreenPointOf(GameObject go)
        {
            var canvas = go.GetComponentInParent<Canvas>();
            if (go.transform is RectTransform rt && canvas != null)
            {
                var r = rt.rect;
                return RectTransformUtility.WorldToScreenPoint(canvas.EventCamera, rt.TransformPoint(new Vector3(r.x + r.width / 2f, r.y + r.height / 2f)));
            }
            var c3 = go.GetComponent<Collider>();
            var c2 = go.GetComponent<Collider2D>();
            var p = c3 != null ? c3.bounds.center : c2 != null ? c2.bounds.center : go.transform.position;
            var cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(p) : (Vector2)p;
        }

        public static void Down(GameObject target) => Frame(target, ScreenPointOf(target), true, false);
        public static void Up(GameObject target) => Frame(target, ScreenPointOf(target), false, true);

        public static void Click(GameObject target)
        {
            Down(target);
            Up(target);
        }

        public static void Drag(GameObject target, Vector2 delta) => DragBy(target, delta, target);

        public static void DragTo(GameObject target, GameObject destination) =>
            DragBy(target, ScreenPointOf(destination) - ScreenPointOf(target), destination);

        // Press on target, move a pixel past the event system's drag threshold (where a device's drag begins), then on in
        // steps (the last one over `end`), release there.
        static void DragBy(GameObject target, Vector2 delta, GameObject end)
        {
            var start = ScreenPointOf(target);
            Frame(target, start, true, false);
            float threshold = EventSystem.current != null ? EventSystem.current.pixelDragThreshold : 10;
            var begin = start + delta * Mathf.Min(1f, (threshold + 1) / delta.magnitude);
            Frame(target, begin, false, false);
            for (int i = 1; i <= DragSteps; i++)
                Frame(i == DragSteps ? end : target, begin + (start + delta - begin) * ((float)i / DragSteps), false, false);
            Frame(end, start + delta, false, true);
        }

        internal static RaycastResult Hit(Vector2 position) =>
            new RaycastResult { gameObject = target, screenPosition = position };

        // Moves the mouse and touch 0 there, presses or releases, and runs the frame that delivers it with `over`
        // as the pointer's hit. With no EventSystem the same steps are run on the handlers directly.
        static void Frame(GameObject over, Vector2 position, bool press, bool release)
        {
            bool held = press || (!release && Input.GetMouseButton(0));
            target = over;
            Input.SetMousePosition(position);
            Input.SetMouseButton(0, held);
            Input.SetTouch(0, position, held);
            try
            {
                EngineLoop.Frame();
                if (EventSystem.current != null || over == null) return;
                if (press) direct = new PointerEventData(null) { position = position, lastPress = direct.lastPress, clickTime = direct.clickTime, clickCount = direct.clickCount };
                EventSystem.Step(direct, position, Hit(position), press, release, held, 10);
            }
            finally
            {
                if (release) target = null;
            }
        }
    }
}
