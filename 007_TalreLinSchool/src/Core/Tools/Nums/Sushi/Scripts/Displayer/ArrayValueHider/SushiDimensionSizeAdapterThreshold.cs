/*
 * Gives subclasses a size that stays zero unless both dimensions exceed 1. Otherwise a positive
 * maxDimensions bound caps its axis, and the result is scaled by factor. For example, (7, 3) with
 * max (5, 0) and factor 0.5 gives (2.5, 1.5), while (1, 4) gives zero.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public abstract class SushiDimensionSizeAdapterThreshold : SushiDimensionSizeAdapterBase
    {
        [SerializeField] protected float factor = 1;
        [SerializeField] protected Vector2Int maxDimensions = Vector2Int.zero;

        protected virtual Vector2 GetSize(int dimensionX, int dimensionY)
        {
            Vector2 size = Vector2.zero;
            if (dimensionX >1 && dimensionY>1)
            {
                // Ensure dimension is lower or equals to max.
                size = new Vector2(maxDimensions.x > 0 ? Mathf.Min(dimensionX, maxDimensions.x) : dimensionX, maxDimensions.y > 0 ? Mathf.Min(dimensionY, maxDimensions.y) : dimensionY)*factor;
            }
            return size;
        }
    }
}
