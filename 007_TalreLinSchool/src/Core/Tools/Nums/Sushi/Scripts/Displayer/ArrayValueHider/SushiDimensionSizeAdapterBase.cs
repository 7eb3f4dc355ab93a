/*
 * Base for components that resize with a sushi's dimensions. AdaptSize gets Multiplicand and
 * Multiplier at Awake, on each OnValueChange and on every enable, so the first enable runs it
 * twice.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.ArrayValueHider
{
    public abstract class SushiDimensionSizeAdapterBase : MonoBehaviour, ISushiDimensionSizeAdapter
    {
        [SerializeField] protected Sushi sushi;
        public abstract void AdaptSize(int dimensionX, int dimensionY);

        void Awake()
        {
            sushi.OnValueChange += AdaptSize;
            AdaptSize(sushi.Multiplicand, sushi.Multiplier);
        }

        void OnDestroy()
        {
            // Unsubscribes only if the sushi object still exists.
            if (sushi)
            {
                sushi.OnValueChange -= AdaptSize;
            }
        }
        
        void OnEnable()
        {
            if (sushi)
            {
                AdaptSize(sushi.Multiplicand, sushi.Multiplier);
            }
        }
    }
}
