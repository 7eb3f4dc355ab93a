/*
 * Destroys a transform's children while keeping the first _firstChildrenToKeep by index.
 */
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class TransformExtensions
    {
        public static void DestroyChildren(this Transform thisT, int _firstChildrenToKeep = 0)
        {
            // Destroy waits until frame end, so indexes stay valid while counting down.
            for (var i = thisT.childCount - 1; i >= _firstChildrenToKeep; i--)
            {
                UnityEngine.Object.Destroy(thisT.GetChild(i).gameObject);
            }
        }
    }
}
