/*
 * Maps a small set of integer indexes to fixed opaque colours given as 0–255 channel values.
 */
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class NoomColorUtililty
    {
        /// <summary>
        /// Divides each channel by 255 to reach Unity's 0–1 range: 255 becomes 1 and 50 about
        /// 0.196.
        /// </summary>
        public static Color ConvertToColor(float r, float g, float b, float a)
        {
            return new Color(r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
        }
    
        /// <summary>
        /// Only indexes 0 to 10 have a colour; any other value, negative ones included, falls
        /// through to Color.black, which differs from the near-black at index 10.
        /// </summary>
        public static Color GetNoomColor(int i)
        {
            int alphaValue = 255;
            
            if (i == 0) return ConvertToColor(50, 50, 50, alphaValue); //orc
            if (i == 1) return ConvertToColor(110, 85, 148, alphaValue); //purple
            if (i == 2) return ConvertToColor(255, 153, 0, alphaValue); //orange
            if (i == 3) return ConvertToColor(255, 3, 0, alphaValue); //red
            if (i == 4) return ConvertToColor(122, 148, 0, alphaValue); //green
            if (i == 5) return ConvertToColor(150, 146, 142, alphaValue); //taupe
            if (i == 6) return ConvertToColor(255, 79, 0, alphaValue); //vermillion
            if (i == 7) return ConvertToColor(0, 140, 230, alphaValue); //blue
            if (i == 8) return ConvertToColor(255, 103, 182, alphaValue); //pink
            if (i == 9) return ConvertToColor(118, 69, 63, alphaValue); //brown
            if (i == 10) return ConvertToColor(44, 49, 32, alphaValue); //black

            return Color.black;
        }
    }
}
