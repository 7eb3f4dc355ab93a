// Stand-in for the Unity engine (UnityEngine): RectTransformUtility, screen points against rectangles through a camera.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) =>
            cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToPlane(rect, screenPoint, cam, out var local, out _)) return false;
            localPoint = local;
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            if (rect == null || !ScreenPointToPlane(rect, screenPoint, cam, out var p, out _)) return false;
            var r = rect.rect;
            return p.x >= r.x && p.x <= r.x + r.width && p.y >= r.y && p.y <= r.y + r.height;
        }

        // Casts the screen point (through cam, or straight along +z for an overlay) onto the rect's plane;
        // gives the hit in the rect's local x/y and in world space. Works whatever the rect's z scale.
        internal static bool ScreenPointToPlane(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 local, out Vector3 world)
        {
            local = Vector2.zero;
            world = Vector3.zero;
            Vector3 origin, dir;
            if (cam == null)
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -1000f);
                dir = Vector3.forward;
            }
            else
            {
                origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 1f));
                dir = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 2f)) - origin;
            }
            var o = rect.TransformPoint(Vector3.zero);
            var ax = rect.TransformPoint(Vector3.right) - o;
            var ay = rect.TransformPoint(Vector3.up) - o;
            var n = Vector3.Cross(ax, ay);
            float dn = Vector3.Dot(dir, n);
            if (Mathf.Abs(dn) < 1e-12f) return false;
            world = origin + dir * (Vector3.Dot(o - origin, n) / dn);
            // Solve world - o = a*ax + b*ay for the local coordinates (a, b).
            var d = world - o;
            float xx = Vector3.Dot(ax, ax), xy = Vector3.Dot(ax, ay), yy = Vector3.Dot(ay, ay);
            float det = xx * yy - xy * xy;
            if (Mathf.Abs(det) < 1e-20f) return false;
            float dx = Vector3.Dot(d, ax), dy = Vector3.Dot(d, ay);
            local = new Vector2((dx * yy - dy * xy) / det, (dy * xx - dx * xy) / det);
            return true;
        }
    }
}
