/*
 * Sets a sprite renderer's size from the inherited GetSize(), adding the border only when the
 * array is larger than 1 on both axes: a base size of (3, 2) with border (0.2, 0.2) becomes (3.2,
 * 2.2).
 */
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public class SushiDimensionSpriteSizeAdapter : ArrayDimensionInfoAutoSizerThreshold
    {
        [SerializeField] private SpriteRenderer spriteRenderer;
        [SerializeField] private Vector2 border = Vector2.zero;

        protected override Vector2 GetSize()
        {
            Vector2 size = base.GetSize();
            if (arrayDimension.ArraySize.x > 1 && arrayDimension.ArraySize.y > 1)
            {
                size += border;
            }
            return size;
        }

        public override void RefreshSize()
        {
            spriteRenderer.size = GetSize();
        }
    }
}
