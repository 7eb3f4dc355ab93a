/*
 * Derives a size from a sibling IArrayDimensionInfo and leaves subclasses to apply it through
 * RefreshSize, recomputing on every size change it reports. Awake subscribes and sizes once;
 * OnDestroy unsubscribes.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Displayer.DotsArray
{
    /// <summary>
    /// Twin of SushiDimensionSizeAdapterThreshold driven by the array dimension info on the same object: resized on
    /// each array size change.
    /// </summary>
    public abstract class ArrayDimensionInfoAutoSizerThreshold : MonoBehaviour, IArrayDimensionInfoAutoSizer
    {
        [SerializeField] protected float factor = 1;
        [SerializeField] protected Vector2Int maxDimensions = Vector2Int.zero;

        protected IArrayDimensionInfo arrayDimension;

        public abstract void RefreshSize();

        /// <summary>
        /// An IArrayDimensionInfo must sit on the same object; without one the subscription throws
        /// a NullReferenceException.
        /// </summary>
        protected virtual void Awake()
        {
            arrayDimension = GetComponent<IArrayDimensionInfo>();
            arrayDimension.onArraySizeChange += OnArraySizeChange;
            RefreshSize();
        }

        protected virtual Vector2 GetSize()
        {
            Vector2Int dimension = arrayDimension.ArraySize;
            Vector2 size = Vector2.zero;
            // An array one wide or one tall yields zero size; for example, 1×5 gives (0,0).
            if (dimension.x > 1 && dimension.y > 1)
            {
                // A positive max caps that axis and zero leaves it uncapped: 7×3 with max (5,0)
                // and factor 2 gives (10,6).
                size = new Vector2(maxDimensions.x > 0 ? Mathf.Min(dimension.x, maxDimensions.x) : dimension.x, maxDimensions.y > 0 ? Mathf.Min(dimension.y, maxDimensions.y) : dimension.y) * factor;
            }
            return size;
        }

        private void OnArraySizeChange(IArrayDimensionInfo info)
        {
            RefreshSize();
        }

        protected virtual void OnDestroy()
        {
            if (arrayDimension != null)
            {
                arrayDimension.onArraySizeChange -= OnArraySizeChange;
            }
        }
    }
}
