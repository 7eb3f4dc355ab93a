// Stand-in for the Unity engine (UnityEngine): Texture, Texture2D and RenderTexture holding real pixel data (nothing is drawn).
using System;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    /// <summary>Pixels row by row from the bottom-left, all clear until set; coordinates outside wrap round (Repeat).</summary>
    public class Texture : Object
    {
        private Color[] pixels;

        public int width { get; private set; }
        public int height { get; private set; }

        internal Color[] Pixels => pixels ?? (pixels = new Color[width * height]);

        internal void Reshape(int w, int h)
        {
            width = w;
            height = h;
            pixels = null;
        }

        internal Color Pixel(int x, int y)
        {
            if (width == 0 || height == 0) return Color.clear;
            x %= width; if (x < 0) x += width;
            y %= height; if (y < 0) y += height;
            return Pixels[y * width + x];
        }

        /// <summary>Bilinear sample at normalized coordinates, pixel centres at (i + 0.5) / size.</summary>
        internal Color Bilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            Color bottom = Color.Lerp(Pixel(x0, y0), Pixel(x0 + 1, y0), fx);
            Color top = Color.Lerp(Pixel(x0, y0 + 1), Pixel(x0 + 1, y0 + 1), fx);
            return Color.Lerp(bottom, top, fy);
        }

        /// <summary>Fills this texture from another one, resampled to this size.</summary>
        internal void CopyFrom(Texture source)
        {
            Color[] target = Pixels;
            if (source.width == width && source.height == height) { Array.Copy(source.Pixels, target, target.Length); return; }
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    target[y * width + x] = source.Bilinear((x + 0.5f) / width, (y + 0.5f) / height);
        }
    }

    public class Texture2D : Texture
    {
        private static Texture2D black, white;

        /// <summary>A blank asset (Resources): 100 x 100 pixels.</summary>
        private Texture2D() : this(100, 100) { }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Reshape(width, height);
            format = textureFormat;
        }

        public TextureFormat format { get; private set; }

        /// <summary>The encoded file last given to LoadImage (its pixels are not decoded).</summary>
        internal byte[] EncodedImage { get; private set; }

        public static Texture2D blackTexture => black ?? (black = Filled(Color.black));
        public static Texture2D whiteTexture => white ?? (white = Filled(Color.white));

        private static Texture2D Filled(Color c)
        {
            var t = new Texture2D(4, 4);
            Array.Fill(t.Pixels, c);
            return t;
        }

        public Color GetPixel(int x, int y) => Pixel(x, y);

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) Pixels[y * width + x] = color;
        }

        public Color GetPixelBilinear(float u, float v) => Bilinear(u, v);

        public Color[] GetPixels(int miplevel = 0)
        {
            CheckMip(miplevel);
            return (Color[])Pixels.Clone();
        }

        public Color32[] GetPixels32() => Array.ConvertAll(Pixels, c => (Color32)c);

        public void SetPixels(Color[] colors, int miplevel = 0)
        {
            CheckMip(miplevel);
            if (colors == null || colors.Length != width * height)
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data available");
            Array.Copy(colors, Pixels, colors.Length);
        }

        /// <summary>Pixels are kept CPU-side only, so there is nothing to upload.</summary>
        public void Apply() { }

        /// <summary>Nothing is rendered, so the screen read back is blank: the texture is left as it is.</summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        /// <summary>
        /// Keeps the bytes and takes the size from a PNG or JPEG header; the pixels are NOT decoded (they become clear).
        /// False for data that is neither.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (!ImageSize(data, out int w, out int h)) return false;
            EncodedImage = data;
            Reshape(w, h);
            return true;
        }

        private static bool ImageSize(byte[] d, out int w, out int h)
        {
            w = h = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
            {
                w = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
                h = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
                return true;
            }
            if (d[0] != 0xFF || d[1] != 0xD8) return false;
            for (int i = 2; i + 8 < d.Length && d[i] == 0xFF; i += 2 + (d[i + 2] << 8 | d[i + 3]))
            {
                int m = d[i + 1];
                if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
                {
                    h = d[i + 5] << 8 | d[i + 6];
                    w = d[i + 7] << 8 | d[i + 8];
                    return true;
                }
            }
            return false;
        }

        private static void CheckMip(int miplevel)
        {
            if (miplevel != 0) throw new ArgumentException("Only mip level 0 is kept by the stand-in.");
        }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            Reshape(width, height);
            this.depth = depth;
            this.format = format;
        }

        public static RenderTexture active { get; set; }
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        public bool autoGenerateMips { get; set; } = true;

        public bool Create() => true;
        public void Release() { }
    }

    public static class Graphics
    {
        /// <summary>Copies (resampled) the source's pixels into dest; a material's shader is not run, and a null dest (the screen) gets nothing.</summary>
        public static void Blit(Texture source, RenderTexture dest)
        {
            if (source != null && dest != null) dest.CopyFrom(source);
        }

        public static void Blit(Texture source, RenderTexture dest, Material mat) => Blit(source, dest);
    }
}
