using System.Collections;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Merger
{
    /// <summary>
    /// The mergeable side of a sushi: its values are the sushi's.
    /// </summary>
    public class SushiMergeable : SushiMergeableBase
    {
        [SerializeField] private Sushi sushi;

        private void Awake()
        {
            // Follows the sushi's values, whatever changes them.
            base.SetValues(sushi.Multiplier, sushi.Multiplicand);
            sushi.OnValueChange += (multiplicand, multiplier) => base.SetValues(multiplier, multiplicand);
        }

        public override IEnumerator Merge(SushiMergeableBase _mergeable, MergerOrientation _mergerOrientation)
        {
            // A piece such as the belt does the merging onto this sushi.
            if (!(_mergeable is SushiMergeable))
            {
                yield return _mergeable.Merge(this, _mergerOrientation);
            }
        }

        public override void SetValues(int _multiplier, int _multiplicand)
        {
            base.SetValues(_multiplier, _multiplicand);
            sushi.SetValues(_multiplier, _multiplicand);
        }

        /// <summary>
        /// Grows the multiplicand to value over the duration, one column at a time.
        /// </summary>
        public void AnimateMultiplicand(int value, float duration)
        {
            StartCoroutine(AnimateMultiplicandRoutine(value, duration));
        }

        private IEnumerator AnimateMultiplicandRoutine(int value, float duration)
        {
            int from = m_Multiplicand;
            for (float elapsed = 0; elapsed < duration; elapsed += Time.deltaTime)
            {
                SetValues(m_Multiplier, Mathf.RoundToInt(Mathf.Lerp(from, value, elapsed / duration)));
                yield return null;
            }
            SetValues(m_Multiplier, value);
        }
    }
}
