using UnityEngine;

namespace VALROVIA.Basket
{
    /// <summary>
    /// Layouts of the items a hand drops: on a circle or in a grid like a die's face.
    /// </summary>
    public static class BkHandFunc
    {
        /// <summary>
        /// The i-th of n points on a circle, starting at the top; a single item sits in the middle.
        /// </summary>
        public static Vector2 PosInWheel(int i, int n, float _Radius)
        {
            if (n <= 1)
            {
                return Vector2.zero;
            }
            float angle = Mathf.PI * 0.5f - 2f * Mathf.PI * i / n;
            return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * _Radius;
        }

        /// <summary>
        /// The i-th of n points in rows filling a square of half-side size, left to right and top
        /// to bottom.
        /// </summary>
        public static Vector3 PosInDice(int i, int n, float _Size)
        {
            int cols = Mathf.CeilToInt(Mathf.Sqrt(n));
            int rows = Mathf.CeilToInt(n / (float)cols);
            float step = 2f * _Size / Mathf.Max(1, Mathf.Max(cols, rows) - 1);
            int col = i % cols;
            int row = i / cols;
            return new Vector3((col - (cols - 1) * 0.5f) * step, ((rows - 1) * 0.5f - row) * step, 0f);
        }

        /// <summary>
        /// Adds a depth that follows the height, so lower items are drawn in front.
        /// </summary>
        public static Vector3 SetZFromXY(Vector3 _Pos)
        {
            _Pos.z += _Pos.y * 0.01f;
            return _Pos;
        }
    }
}
