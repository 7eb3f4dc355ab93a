/*
 * Maps a small colour index to fixed opaque colours for pieces and cells. Channel values from 0 to
 * 255 are converted to Unity's 0 to 1 range.
 */
using UnityEngine;

namespace TalreLin.School.Activities.NoomTetris_MiniGame.Script {
    public class NTColor
    {

        /// <summary>
        /// Each channel, alpha included, is divided by 255; for example, 255 becomes 1 and 153
        /// becomes 0.6.
        /// </summary>
        public static Color ConvertToColor(float r, float g, float b, float a)
        {
            return new Color(r / 255, g / 255, b / 255, a / 255);
        }

        public static Color GetColorNoom(int i)
        {
            int a = 255;

            // Index 0 gives a dark grey of 50 per channel, about 0.196 after conversion.
            if (i == 0)
            {
                // Vide --> voir meme dehors la grille.
                return ConvertToColor(0.25f * 200, 0.25f * 200, 0.25f * 200, a);
            }
            if (i == 1)
            {
                // Carre
                return ConvertToColor(110, 85, 148, a);
            }
            if (i == 2)
            {
                return ConvertToColor(255, 153, 0, a); // orange
            }
            if (i == 3)
            {
                return ConvertToColor(255, 3, 0, a); // rouge
            }
            if (i == 4)
            {
                return ConvertToColor(122, 148, 0, a); // vert
            }
            if (i == 5)
            {
                return ConvertToColor(150, 146, 142, a); // gris
            }
            if (i == 6)
            {
                // ORANGE
                return ConvertToColor(255, 79, 0, a);
            }
            if (i == 7)
            {
                return ConvertToColor(0, 140, 230, a); // bleu
            }
            if (i == 8)
            {
                return ConvertToColor(255, 103, 182, a);
            }
            if (i == 9)
            {
                return ConvertToColor(118, 69, 63, a); // brun
            }
            if (i == 10)
            {
                return ConvertToColor(44, 49, 32, a); // vert foncé
            }

            // Indexes outside 0 to 10 fall back to opaque black.
            return Color.black;
        }
    }
}
