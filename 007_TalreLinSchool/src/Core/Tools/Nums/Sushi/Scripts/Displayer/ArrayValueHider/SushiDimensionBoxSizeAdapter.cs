/*
 * Sizes a 3D box collider: the inherited GetSize() supplies x and y, and z comes from the zSize
 * field, which defaults to 1.
 */
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public class SushiDimensionBoxSizeAdapter : ArrayDimensionInfoAutoSizerThreshold
    {
        [SerializeField] private BoxCollider boxCollider;
        [SerializeField] private float zSize = 1f;

        public override void RefreshSize()
        {
            Vector3 size = GetSize();
            size.z = zSize;
            boxCollider.size = size;
        }
    }
}
