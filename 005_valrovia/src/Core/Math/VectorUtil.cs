using UnityEngine;

namespace VALROVIA.Core.Math
{
    public static class VectorUtil
    {
        /// <summary>
        /// The vector turned a quarter turn anticlockwise: (x, y) gives (-y, x).
        /// </summary>
        public static Vector2 Perpendicular(Vector2 _v)
        {
            return new Vector2(-_v.y, _v.x);
        }
    }
}
