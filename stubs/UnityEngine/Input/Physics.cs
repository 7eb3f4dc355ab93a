// Stand-in for the Unity engine (UnityEngine): raycasts over the live colliders (Physics, Physics2D), hits and LayerMask.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        /// <summary>The built-in layers only; any other name is -1, as an undefined layer is in Unity.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < names.Length ? names[layer] ?? "" : "";

        public static int GetMask(params string[] layerNames) =>
            layerNames.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);

        internal static bool Contains(int mask, GameObject go) => (mask & 1 << go.layer) != 0;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Hits nearest first, over enabled colliders of active objects in the layer mask.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled && LayerMask.Contains(layerMask, c.gameObject) && c.Raycast(ray, maxDistance, out float d))
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// The nearest collider along the ray in the XY plane; one containing the origin is hit at distance 0. A zero
        /// direction or distance makes it a test of the point. No hit gives a hit whose collider is null.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            Vector2 dir = direction.normalized;
            var best = new RaycastHit2D();
            float bestZ = 0f;
            foreach (Collider2D c in Live(layerMask))
            {
                if (!c.Raycast2D(origin, dir, out float d) || d > distance || dir == Vector2.zero && d > 0f) continue;
                float z = c.transform.position.z;
                if (best.collider == null || d < best.distance || d == best.distance && z < bestZ)
                {
                    best = new RaycastHit2D { collider = c, distance = d, point = origin + dir * d };
                    bestZ = z;
                }
            }
            return best;
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers) =>
            Live(layerMask).Where(c => c.OverlapPoint(point)).OrderBy(c => c.transform.position.z).FirstOrDefault();

        /// <summary>Where a 3D ray crosses each 2D collider's plane (its z) inside the shape, nearest first.</summary>
        public static RaycastHit2D[] GetRayIntersectionAll(Ray ray, float distance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Live(layerMask))
            {
                if (Math.Abs(ray.direction.z) < 1e-12f) continue;
                float t = (c.transform.position.z - ray.origin.z) / ray.direction.z;
                Vector3 p = ray.GetPoint(t);
                if (t >= 0f && t <= distance && c.OverlapPoint(p))
                    hits.Add(new RaycastHit2D { collider = c, distance = t, point = p });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        private static IEnumerable<Collider2D> Live(int layerMask) =>
            Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && LayerMask.Contains(layerMask, c.gameObject));
    }
}
