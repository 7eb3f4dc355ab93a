/*
 * Sizes a TextMeshPro rect by writing the inherited GetSize() result into its sizeDelta on each
 * RefreshSize.
 */
using TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray;
using TMPro;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public class SushiDimensionTextMeshProSizeAdapter : ArrayDimensionInfoAutoSizerThreshold
    {
        [SerializeField] private TextMeshPro text;

        public override void RefreshSize()
        {
            text.rectTransform.sizeDelta = GetSize();
        }
    }
}
