using UnityEngine;

/// <summary>
/// Colour signals to textures.
/// </summary>
public static class SgColor
{
    /// <summary>
    /// Writes the signal's colours into texture, creating it (or a new one if its size differs).
    /// </summary>
    public static void TextureFromColor(ref Texture2D texture, SgSignal<Color> signal)
    {
        int width = signal.GetWidth();
        int height = signal.GetHeight();
        if (texture == null || texture.width != width || texture.height != height)
        {
            texture = new Texture2D(width, height);
        }
        var colors = new Color[width * height];
        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                colors[y * width + x] = signal.Get(x, y);
            }
        }
        texture.SetPixels(colors);
        texture.Apply();
    }
}
