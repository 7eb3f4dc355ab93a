// Stand-in for the Unity engine (UnityEngine): Renderer and its kinds (sprite, mesh, line, trail) keeping their state; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material shared;
        private MaterialPropertyBlock block = new MaterialPropertyBlock();

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";

        /// <summary>The asset material; a renderer that was given none has a default one.</summary>
        public Material sharedMaterial
        {
            get => shared ?? (shared = new Material((Shader)null) { name = "Default-Material" });
            set => shared = value;
        }

        /// <summary>This renderer's own copy of the shared material, made on first use (also by a copy made by Instantiate).</summary>
        public Material material
        {
            get
            {
                if (!ReferenceEquals(sharedMaterial.instanceOwner, this))
                    shared = new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)", instanceOwner = this };
                return shared;
            }
            set => sharedMaterial = value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties) { block = new MaterialPropertyBlock { values = properties.values }; }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { dest.values = block.values; }

        /// <summary>World-space box of the drawn shape: a unit quad on the transform unless the kind knows better.</summary>
        public Bounds bounds => Shapes.WorldBounds(transform, LocalBounds.center, LocalBounds.size);
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        private Vector2? drawSize;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>The drawn size in local units: the sprite's size until set (tiled or sliced drawing).</summary>
        public Vector2 size
        {
            get => drawSize ?? (sprite != null ? (Vector2)sprite.bounds.size : Vector2.zero);
            set => drawSize = value;
        }

        internal override Bounds LocalBounds
        {
            get
            {
                if (sprite == null) return new Bounds();
                if (!drawSize.HasValue) return sprite.bounds;
                Vector2 pivot = sprite.rect.width > 0f && sprite.rect.height > 0f ? sprite.pivot / sprite.rect.size : new Vector2(0.5f, 0.5f);
                return new Bounds(Vector2.Scale(new Vector2(0.5f, 0.5f) - pivot, drawSize.Value), drawSize.Value);
            }
        }
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[0];

        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public int positionCount
        {
            get => positions.Length;
            set { var p = new Vector3[Math.Max(0, value)]; Array.Copy(positions, p, Math.Min(p.Length, positions.Length)); positions = p; }
        }

        [Obsolete("Use positionCount instead.")]
        public void SetVertexCount(int count) { positionCount = count; }

        public void SetPosition(int index, Vector3 position)
        {
            var p = (Vector3[])positions.Clone();
            p[index] = position;
            positions = p;
        }

        public Vector3 GetPosition(int index) => positions[index];

        /// <summary>Sets the first positionCount points, as Unity does.</summary>
        public void SetPositions(Vector3[] points)
        {
            var p = (Vector3[])positions.Clone();
            Array.Copy(points, p, Math.Min(p.Length, points.Length));
            positions = p;
        }
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting { get; set; } = true;
    }
}
