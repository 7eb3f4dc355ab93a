/*
 * Sizes a 2D box collider from the inherited threshold sizer: RefreshSize copies the GetSize()
 * result straight into the collider size.
 */
using UnityEngine;

using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray;
namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public class SushiDimensionBox2DSizeAdapter : ArrayDimensionInfoAutoSizerThreshold
    {
        [SerializeField] private BoxCollider2D boxCollider;

        public override void RefreshSize()
        {
            boxCollider.size = GetSize();
        }
    }
}
