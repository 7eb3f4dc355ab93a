using System;
using UnityEngine;

namespace TalreLin.School.Core
{
    /// <summary>
    /// Names a colour by the nearest of the named colours, under a given distance.
    /// </summary>
    public static class ColorUtils
    {
        private static readonly (string name, Color col)[] namedColors =
        {
            ("Rouge", new Color(1f, 0f, 0f)),
            ("Orange", new Color(1f, 0.5f, 0f)),
            ("Jaune", new Color(1f, 0.92f, 0.02f)),
            ("Vert", new Color(0f, 0.8f, 0f)),
            ("Bleu", new Color(0f, 0.3f, 1f)),
            ("Violet", new Color(0.5f, 0f, 0.8f)),
            ("Rose", new Color(1f, 0.4f, 0.7f)),
            ("Marron", new Color(0.5f, 0.3f, 0.1f)),
            ("Blanc", new Color(1f, 1f, 1f)),
            ("Gris", new Color(0.5f, 0.5f, 0.5f)),
            ("Noir", new Color(0f, 0f, 0f)),
        };

        public static string GetClosestColName(Color _col, Func<Color, Color, float> _distance)
        {
            string closest = null;
            float best = float.MaxValue;
            foreach (var (name, col) in namedColors)
            {
                float d = _distance(_col, col);
                if (d < best)
                {
                    best = d;
                    closest = name;
                }
            }
            return closest;
        }

        /// <summary>
        /// Distance in hue (around the circle, weighted by saturation), saturation and brightness, so shades of one hue
        /// stay together and greys go by brightness.
        /// </summary>
        public static float closestHSBColor(Color _a, Color _b)
        {
            Color.RGBToHSV(_a, out float ha, out float sa, out float va);
            Color.RGBToHSV(_b, out float hb, out float sb, out float vb);
            float dh = Mathf.Abs(ha - hb);
            dh = Mathf.Min(dh, 1f - dh) * 2f * Mathf.Min(sa, sb);
            return dh * dh + (sa - sb) * (sa - sb) + (va - vb) * (va - vb);
        }
    }
}
