/*
 * Measures how far apart two sushi arrays are, from centres worked out from each one's position
 * and size.
 */
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts;
using UnityEngine;

namespace TalreLin.School.Core.Scripts.SushiExpression
{
    public static class SushiUtils
    {
        /// <summary>
        /// Distance between the centres of two arrays.
        /// </summary>
        public static float DistanceBeteewnSushis(Sushi first, Sushi second)
        {
            return Vector3.Distance(Center(first), Center(second));
        }

        private static Vector3 Center(Sushi sushi)
        {
            // Shifts x by half the multiplicand less a half, and y by half the multiplier; e.g. a
            // 4 by 3 array gives an offset of (1.5, 1.5).
            return sushi.transform.position + new Vector3(sushi.Multiplicand * 0.5f - 0.5f, sushi.Multiplier * 0.5f);
        }
    }
}
