/*
 * Scales the object uniformly to the smaller sushi dimension times factorSize; a 4 by 2 sushi with
 * the default 0.75 gets scale 1.5 on every axis.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public class SushiDimensionScaleSizeAdapter : SushiDimensionSizeAdapterBase
    {
        [SerializeField] private float factorSize = 0.75f;

        public override void AdaptSize(int dimensionX, int dimensionY)
        {
            float valueMin = Mathf.Min(dimensionX, dimensionY) * factorSize;
            transform.localScale = Vector3.one * valueMin;
        }
    }
}
