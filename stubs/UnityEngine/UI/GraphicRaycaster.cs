// Stand-in for the Unity engine (UnityEngine.UI): GraphicRaycaster, hit-testing the raycast-target graphics of its canvas.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        Canvas Canvas => GetComponent<Canvas>();

        public override Camera eventCamera => Canvas != null ? Canvas.EventCamera : null;

        // Graphics of this canvas and of nested canvases without a raycaster of their own, topmost first:
        // enabled, raycastTarget, containing the point, inside every Mask above them, not under a CanvasGroup
        // that stops raycasts.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var canvas = Canvas;
            if (canvas == null || !canvas.isActiveAndEnabled) return;
            var cam = eventCamera;
            var camPos = cam != null ? cam.transform.position : Vector3.zero;
            var hits = new List<RaycastResult>();
            // Draw order here is hierarchy order: depth is the index from GetComponentsInChildren,
            // and the reverse below puts later graphics first, whereas Unity sorts hits by each
            // graphic's render depth and by default skips back-facing graphics.
            var graphics = GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                var g = graphics[i];
                if (!g.raycastTarget || !g.enabled
                    || !RectTransformUtility.ScreenPointToPlane(g.rectTransform, eventData.position, cam, out var local, out var world)
                    || !Inside(g.rectTransform.rect, local) || g.GetComponentInParent<GraphicRaycaster>() != this
                    || !Unmasked(g.transform, eventData.position, cam) || !CanvasGroup.Allow(g.transform, true)) continue;
                hits.Add(new RaycastResult
                {
                    gameObject = g.gameObject, module = this, distance = cam != null ? Vector3.Distance(camPos, world) : 0f,
                    screenPosition = eventData.position,
                    sortingOrder = g.canvas.EffectiveSortingOrder, depth = i,
                });
            }
            hits.Reverse();
            resultAppendList.AddRange(hits);
        }

        static bool Inside(Rect r, Vector2 p) => p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;

        static bool Unmasked(Transform t, Vector2 screen, Camera cam)
        {
            for (; t != null; t = t.parent)
            {
                var mask = t.GetComponent<Mask>();
                if (mask != null && mask.isActiveAndEnabled && !RectTransformUtility.RectangleContainsScreenPoint((RectTransform)t, screen, cam))
                    return false;
            }
            return true;
        }
    }
}
