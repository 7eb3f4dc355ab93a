// Stand-in for the Unity engine (UnityEngine.UI): ScrollRect, content moved by normalized positions and by dragging.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's ScrollRect, this stub has no scroll-wheel handling, no inertia after a drag
    /// and no scrollbars.
    /// </summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        Vector2 dragStart, contentStart;

        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;

        // 0: content's left/bottom edge on the view's; 1: its right/top edge on the view's.
        public float horizontalNormalizedPosition { get => Get(0); set => Set(0, value); }
        public float verticalNormalizedPosition { get => Get(1); set => Set(1, value); }

        RectTransform View => viewport != null ? viewport : transform as RectTransform;

        // Along the axis, in the view's local space: the view's min and size, the content's min and size.
        void Bounds(int axis, out float viewMin, out float hidden, out float contentMin)
        {
            var vr = View.rect;
            var cr = content.rect;
            var a = View.InverseTransformPoint(content.TransformPoint(new Vector3(cr.x, cr.y)));
            var b = View.InverseTransformPoint(content.TransformPoint(new Vector3(cr.x + cr.width, cr.y + cr.height)));
            viewMin = axis == 0 ? vr.x : vr.y;
            contentMin = axis == 0 ? Mathf.Min(a.x, b.x) : Mathf.Min(a.y, b.y);
            hidden = (axis == 0 ? Mathf.Abs(b.x - a.x) - vr.width : Mathf.Abs(b.y - a.y) - vr.height);
        }

        float Get(int axis)
        {
            if (content == null) return 0f;
            Bounds(axis, out var viewMin, out var hidden, out var contentMin);
            if (hidden <= 0f) return viewMin > contentMin + 0.001f ? 1f : 0f;
            return (viewMin - contentMin) / hidden;
        }

        void Set(int axis, float value)
        {
            if (content == null) return;
            Bounds(axis, out var viewMin, out var hidden, out var contentMin);
            float offset = viewMin - value * hidden - contentMin;
            var p = content.anchoredPosition;
            if (axis == 0) p.x += offset; else p.y += offset;
            content.anchoredPosition = p;
        }

        Vector2 LocalPointer(PointerEventData e)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(View, e.position, GetComponentInParent<Canvas>()?.EventCamera, out var p);
            return p;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Unity ignores drags with buttons other than the left, and drags on an inactive
            // scroll rect; this stub starts a drag for any button.
            if (content == null) return;
            dragStart = LocalPointer(eventData);
            contentStart = content.anchoredPosition;
        }

        // Follows the pointer, kept inside the scrollable range (where Unity's elastic movement settles).
        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            var d = LocalPointer(eventData) - dragStart;
            content.anchoredPosition = contentStart + new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? horizontal : vertical)) continue;
                Bounds(axis, out _, out var hidden, out _);
                float n = Get(axis);
                if (hidden <= 0f) Set(axis, axis);
                else if (n < 0f || n > 1f) Set(axis, Mathf.Clamp01(n));
            }
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }
}
