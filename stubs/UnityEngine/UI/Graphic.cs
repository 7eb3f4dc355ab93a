// Stand-in for the Unity engine (UnityEngine.UI): Graphic and its kinds (Image, RawImage, Text), Mask; they keep state and draw nothing.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        static Material defaultMaterial;
        Material customMaterial;

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();

        // Unity's shared default UI material when none is set.
        public Material material
        {
            get => customMaterial != null ? customMaterial : defaultMaterial != null ? defaultMaterial : defaultMaterial = new Material((Shader)null);
            set => customMaterial = value;
        }

        /// <summary>
        /// Unity marks the geometry for rebuild here; this stub does nothing, as nothing is drawn.
        /// </summary>
        public void SetVerticesDirty() { }
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        float fill = 1f;

        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public bool preserveAspect { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }

        // The sprite's pixel size (one canvas unit per pixel).
        public override void SetNativeSize()
        {
            if (sprite == null) return;
            var r = sprite.textureRect;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string value = "";

        public string text { get => value; set => this.value = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = font,
            color = color,
            fontSize = fontSize,
            fontStyle = fontStyle,
            lineSpacing = 1f,
            textAnchor = alignment,
            resizeTextMinSize = resizeTextMinSize,
            resizeTextMaxSize = resizeTextMaxSize,
            generationExtents = extents,
            pivot = rectTransform.pivot,
            scaleFactor = canvas != null ? canvas.scaleFactor : 1f,
            richText = true,
        };

        // The height of the text laid out in the rect's width, and the width of its longest line.
        internal float PreferredSize(int axis)
        {
            var settings = GetGenerationSettings(new Vector2(axis == 0 ? 0f : rectTransform.rect.width, 0f));
            var gen = new TextGenerator();
            return (axis == 0 ? gen.GetPreferredWidth(text, settings) : gen.GetPreferredHeight(text, settings)) / settings.scaleFactor;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : MonoBehaviour { }
}
