/*
 * Converts between textures and per-pixel bit masks, and fills textures with one colour.
 * ToBitArray thresholds each pixel's red channel into one bit in GetPixels32 order; LoadImage
 * paints set bits white and clear bits a chosen colour, then uploads with Apply. The texture must
 * be readable for pixel access.
 */
using System;
using System.Collections;
using UnityEngine;
using Uniblink;

namespace TalreLin.School.Utilities
{
    public static class Texture2DExtensions
    {
        public static BitArray ToBitArray(this Texture2D texture, int threshold = 125)
        {
            Color32[] pixels = texture.GetPixels32();
            var bitArray = new BitArray(pixels.Length);
            for (var index = 0; index < pixels.Length; index++)
            {
                var pixel = pixels[index];

                // Only red is tested: with the default 125, r = 126 sets the bit and r = 125
                // clears it.
                bitArray[index] = pixel.r > threshold;
            }
            return bitArray;
        }

        public static void LoadImage(
            this Texture2D texture,
            BitArray bitArray,
            Color color = default(Color))
        {
            // A null array, or one whose GetArrayLength differs from that of the pixel count
            // passed to GetArrayLength(32), throws ArgumentException.
            if (bitArray == null || bitArray.GetArrayLength() != (texture.width * texture.height).GetArrayLength(32))
            {
                throw new ArgumentException($"Texture size {texture.width}x{texture.height}={texture.width*texture.height} and bit array size {bitArray?.Length} are incompatible ");
            }

            // default(Color) is transparent black and is replaced by opaque black, so transparent
            // black cannot be requested.
            color = color == default(Color) ? Color.black : color;
            var colors = new Color[texture.width * texture.height];
            for (var i = 0; i < colors.Length; i++)
            {
                // Set bits become white, clear bits the given colour; pixels past the last bit are clear.
                colors[i] = i < bitArray.Length && bitArray[i] ? Color.white : color;
            }

            texture.SetPixels(colors);
            texture.Apply();
        }
        
        
        public static void LoadImage(
            this Texture2D texture,
            int[] bitArray,
            Color color = default(Color))
        {
            // BitArray takes 32 bits from each int, lowest bit first.
            texture.LoadImage(new BitArray(bitArray), color);
        }
        
        public static void Fill(
            this Texture2D texture,
            Color color)
        {
            var pixels = texture.GetPixels();
            for (var i = 0; i < pixels.Length; i++)
            {
                pixels[i] = color;
            }

            texture.SetPixels(pixels);
            texture.Apply();
        }

    }
}
