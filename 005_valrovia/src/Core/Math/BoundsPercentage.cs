using System;

namespace VALROVIA.Core.Math
{
    /// <summary>
    /// A window given as fractions of the half extents around a centre: 1 reaches the edge,
    /// 0.5 halfway to it.
    /// </summary>
    [Serializable]
    public class BoundsPercentage
    {
        public float top = 0.9f;
        public float bottom = 0.9f;
        public float left = 0.9f;
        public float right = 0.9f;
    }
}
