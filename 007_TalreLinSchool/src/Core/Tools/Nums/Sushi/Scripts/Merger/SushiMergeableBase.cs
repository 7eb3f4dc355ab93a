/*
 * Base state for mergeable sushi pieces: a multiplier and multiplicand starting at 1, an
 * orientation and the spot the piece sits on. Subclasses define Merge as a coroutine and may
 * override the setters to pass values on.
 */
using System.Collections;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts.Merger
{
    /// <summary>
    /// A piece carrying a multiplier and a multiplicand that snaps onto a spot and merges with another piece.
    /// </summary>
    public abstract class SushiMergeableBase : MonoBehaviour
    {
        protected int m_Multiplier = 1;
        protected int m_Multiplicand = 1;
        protected SushiMergeableOrientation mergeableOrientation;
        protected GameObject currentSpot;

        public int Multiplier { get { return m_Multiplier; } }
        public int Multiplicand { get { return m_Multiplicand; } }

        public virtual SushiMergeableOrientation Orientation
        {
            get { return mergeableOrientation; }
        }

        public virtual void SetOrientation(SushiMergeableOrientation _orientation)
        {
            mergeableOrientation = _orientation;
        }

        /// <summary>
        /// Returns an enumerator, so callers run it with StartCoroutine or yield it inside another
        /// coroutine.
        /// </summary>
        public abstract IEnumerator Merge(SushiMergeableBase _mergeable, MergerOrientation _mergerOrientation);

        /// <summary>
        /// Stores both as given with no range check; SushiMergeable calls this before handing the
        /// values to its sushi.
        /// </summary>
        public virtual void SetValues(int _multiplier, int _multiplicand)
        {
            m_Multiplier = _multiplier;
            m_Multiplicand = _multiplicand;
        }

        public virtual void SetCurrentSpot(GameObject _currentSpot)
        {
            currentSpot = _currentSpot;
        }
    }
}
