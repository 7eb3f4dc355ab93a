// Stand-in for the Unity engine (UnityEngine): Sprite, a rectangle of a texture with a pivot and a pixels-per-unit scale.
namespace UnityEngine
{
    public class Sprite : Object
    {
        /// <summary>A blank asset (Resources): a 100 x 100 pixel texture at 100 pixels per unit, pivot at the centre.</summary>
        private Sprite() : this(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f) { }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = Vector2.Scale(pivot, rect.size);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        /// <summary><paramref name="pivot"/> is normalized (0.5, 0.5 is the centre).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite(texture, rect, pivot, pixelsPerUnit) { name = "" };

        public Texture2D texture { get; }
        public Rect rect { get; }
        public Rect textureRect => rect;
        /// <summary>In pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot { get; }
        public float pixelsPerUnit { get; }

        /// <summary>Local bounds in world units around the pivot.</summary>
        public Bounds bounds => new Bounds((rect.size * 0.5f - pivot) / pixelsPerUnit, rect.size / pixelsPerUnit);
    }
}
