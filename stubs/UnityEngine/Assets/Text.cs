// Stand-in for the Unity engine (UnityEngine): text types (Font, TextMesh, TextGenerator with fixed-advance glyph geometry).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum HorizontalWrapMode { Wrap, Overflow }

    public enum VerticalWrapMode { Truncate, Overflow }

    public class Font : Object
    {
        /// <summary>A blank asset (Resources).</summary>
        private Font() { }

        private Material fontMaterial;

        /// <summary>The glyph atlas material; a font that was given none has its own.</summary>
        public Material material
        {
            get => fontMaterial ?? (fontMaterial = new Material((Shader)null) { name = "Font Material" });
            set => fontMaterial = value;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
        public int fontSize { get; set; }
        public TextAnchor anchor { get; set; }
        public Font font { get; set; }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool alignByGeometry;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
        public bool generateOutOfBounds;
    }

    /// <summary>
    /// Lays text out as a monospaced font would: every character advances half the font size, lines are one font size
    /// (times lineSpacing) apart, words wrap to the extents when horizontalOverflow is Wrap. Positions are in pixels
    /// (units times scaleFactor) around the rect's pivot, y up. Each visible character (not space, tab or line break)
    /// gets a quad of four vertices: top-left, top-right, bottom-right, bottom-left. With richText, the tags
    /// (b, i, size, color, material, quad) take no room and get no quad.
    /// </summary>
    public class TextGenerator
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();

        public TextGenerator() { }
        public TextGenerator(int initialCapacity) { }

        public IList<UIVertex> verts => vertices.AsReadOnly();

        public bool Populate(string str, TextGenerationSettings settings)
        {
            vertices.Clear();
            float scale = Scale(settings), size = FontSize(settings) * scale, advance = size * 0.5f, lineHeight = LineHeight(settings);
            Vector2 extents = settings.generationExtents * scale;
            List<string> lines = Lines(str, settings);
            int anchor = (int)settings.textAnchor;
            float left = -settings.pivot.x * extents.x, top = (1f - settings.pivot.y) * extents.y;
            float blockHeight = lines.Count * lineHeight;
            float y = anchor / 3 == 0 ? top : anchor / 3 == 1 ? top - (extents.y - blockHeight) / 2f : top - extents.y + blockHeight;
            foreach (string line in lines)
            {
                float width = line.Length * advance;
                float x = anchor % 3 == 0 ? left : anchor % 3 == 1 ? left + (extents.x - width) / 2f : left + extents.x - width;
                Color32 color = settings.color;
                foreach (char c in line)
                {
                    if (c != ' ' && c != '\t')
                    {
                        vertices.Add(new UIVertex { position = new Vector3(x, y), color = color });
                        vertices.Add(new UIVertex { position = new Vector3(x + advance, y), color = color });
                        vertices.Add(new UIVertex { position = new Vector3(x + advance, y - size), color = color });
                        vertices.Add(new UIVertex { position = new Vector3(x, y - size), color = color });
                    }
                    x += advance;
                }
                y -= lineHeight;
            }
            return true;
        }

        /// <summary>The widest line, unwrapped, in pixels.</summary>
        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            float max = 0f;
            foreach (string line in Lines(str, settings)) max = Math.Max(max, line.Length);
            return max * FontSize(settings) * Scale(settings) * 0.5f;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings) =>
            Lines(str, settings).Count * LineHeight(settings);

        private static float Scale(TextGenerationSettings s) => s.scaleFactor > 0f ? s.scaleFactor : 1f;
        private static float FontSize(TextGenerationSettings s) => s.fontSize > 0 ? s.fontSize : 14;
        private static float LineHeight(TextGenerationSettings s) =>
            FontSize(s) * Scale(s) * (s.lineSpacing > 0f ? s.lineSpacing : 1f);

        /// <summary>The text's lines, wrapped at spaces (or mid-word when a word is too long) to the extents' width.</summary>
        private static List<string> Lines(string str, TextGenerationSettings s)
        {
            var lines = new List<string>();
            int fit = s.horizontalOverflow == HorizontalWrapMode.Wrap && s.generationExtents.x > 0f
                ? Math.Max(1, (int)(s.generationExtents.x / (FontSize(s) * 0.5f))) : int.MaxValue;
            string text = (str ?? "").Replace("\r", "");
            if (s.richText) text = Regex.Replace(text, "</?(b|i|size|color|material|quad)(=[^>]*)?>", "");
            foreach (string raw in text.Split('\n'))
            {
                string rest = raw;
                while (rest.Length > fit)
                {
                    int cut = rest.LastIndexOf(' ', fit);
                    if (cut <= 0) cut = fit;
                    lines.Add(rest.Substring(0, cut));
                    rest = rest.Substring(cut).TrimStart(' ');
                }
                lines.Add(rest);
            }
            return lines;
        }
    }
}
