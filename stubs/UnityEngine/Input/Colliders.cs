// Stand-in for the Unity engine (UnityEngine): 3D and 2D colliders with real box geometry in world space, and Rigidbody (state only).
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds => Shapes.WorldBounds(transform, LocalCenter, LocalSize);
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;

        /// <summary>Distance along the ray to where it enters the shape; a ray starting inside misses, as in Unity.</summary>
        internal bool Raycast(Ray ray, float maxDistance, out float distance)
        {
            distance = 0f;
            Vector3 s = transform.lossyScale;
            if (s.x == 0f || s.y == 0f || s.z == 0f) return false;   // scaled to nothing
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            return Shapes.RayBox(o, d, LocalCenter, LocalSize, 3, out distance) && distance >= 0f && distance <= maxDistance;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Bounds bounds => Shapes.WorldBounds(transform, offset, LocalSize);
        internal virtual Vector2 LocalSize => Vector2.zero;

        private bool Flat => transform.lossyScale.x == 0f || transform.lossyScale.y == 0f;

        public bool OverlapPoint(Vector2 point)
        {
            if (Flat) return false;
            Vector3 p = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            Vector2 h = LocalSize * 0.5f;
            return Math.Abs(p.x - offset.x) <= h.x && Math.Abs(p.y - offset.y) <= h.y;
        }

        /// <summary>Distance along a ray in the collider's plane (z ignored) to the shape; 0 when it starts inside.</summary>
        internal bool Raycast2D(Vector2 origin, Vector2 direction, out float distance)
        {
            distance = 0f;
            if (Flat) return false;
            float z = transform.position.z;
            Vector3 o = transform.InverseTransformPoint(new Vector3(origin.x, origin.y, z));
            Vector3 d = transform.InverseTransformPoint(new Vector3(origin.x + direction.x, origin.y + direction.y, z)) - o;
            if (!Shapes.RayBox(o, d, offset, LocalSize, 2, out distance)) return false;
            if (distance < 0f) distance = 0f;
            return true;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 LocalSize => size;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public Vector3 velocity { get; set; }
    }

    internal static class Shapes
    {
        /// <summary>World-space box around a local box (centre, size) carried through the transform.</summary>
        public static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            var b = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                b.Encapsulate(t.TransformPoint(center + Vector3.Scale(corner, size)));
            }
            return b;
        }

        /// <summary>
        /// Slab test of the line o + d*t against the box on the first <paramref name="axes"/> axes. Gives the entry t
        /// (negative when o is inside); false when the line misses or the box is behind.
        /// </summary>
        public static bool RayBox(Vector3 o, Vector3 d, Vector3 center, Vector3 size, int axes, out float entry)
        {
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            entry = 0f;
            for (int i = 0; i < axes; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = (i == 0 ? center.x : i == 1 ? center.y : center.z) - 0.5f * Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z);
                float hi = lo + Math.Abs(i == 0 ? size.x : i == 1 ? size.y : size.z);
                if (float.IsNaN(oi) || float.IsNaN(di)) return false;
                if (Math.Abs(di) < 1e-12f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            if (tMin > tMax || tMax < 0f) return false;
            entry = float.IsNegativeInfinity(tMin) ? -1f : tMin;
            return true;
        }
    }
}
