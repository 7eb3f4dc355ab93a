/*
 * Holds a priority-sorted list of snap creators for one context type and routes calls over it.
 * Lookups and TrySnap stop at the first creator that accepts the context, while Initialize, Cancel
 * and UnSelectAllCreators reach every creator. Creators join through AddSnapContextDragCreator,
 * which keeps the list free of duplicates and sorted, so registration order does not decide
 * priority.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using System.Collections.Generic;
    using UnityEngine;
    using System;

    [Serializable]
    public class SnapDragCreatorManager<T> : MonoBehaviour, ISnapContextRuler<T>, ICancelable
    {
        /// <summary>
        /// Kept in ascending snapPriority order by AddSnapContextDragCreator; the first-match loops
        /// below depend on that order.
        /// </summary>
        protected List<SnapContextDragCreator<T>> snapContextDragCreators = new List<SnapContextDragCreator<T>>();


        /// <summary>
        /// Returns the first creator, by priority, whose AllowSnap accepts the context, or null
        /// when none does or the list is empty.
        /// </summary>
        public SnapContextDragCreator<T> GetSnapContextDragCreator(T _context)
        {
            SnapContextDragCreator<T> snap = null;
            for (int i = 0; i < snapContextDragCreators.Count; i++)
            {
                if (snapContextDragCreators[i].AllowSnap(_context))
                {
                    snap = snapContextDragCreators[i];
                    break;
                }
            }
            return snap;
        }

        public void AddSnapContextDragCreator(SnapContextDragCreator<T> _snapContextDragCreator)
        {
            if (!snapContextDragCreators.Contains(_snapContextDragCreator))
                snapContextDragCreators.Add(_snapContextDragCreator);

            // Re-sorts on every add, even when the creator was already present.
            snapContextDragCreators.Sort();
        }

        public void RemoveAllCreators()
        {
            snapContextDragCreators.Clear();
        }

        public void RemoveSnapContextDragCreator(SnapContextDragCreator<T> _snapContextDragCreator)
        {
            if (snapContextDragCreators.Contains(_snapContextDragCreator))
                snapContextDragCreators.Remove(_snapContextDragCreator);
        }

        public void Initialize(INumberLine _numberline, NumberLinePoint _originPoint)
        {
            for (int i = 0; i < snapContextDragCreators.Count; i++)
            {
                snapContextDragCreators[i].Initialize(_numberline, _originPoint);
            }
        }

        /// <summary>
        /// Stops at the first creator that snaps, so a later creator that would also accept the
        /// context never runs; returns false when none accepts.
        /// </summary>
        public bool TrySnap(T _context, INumberLine _numberline, Vector3 _screenPosition, ref SnapDragResult _snapDragResult)
        {
            bool result = false;
            for (int i = 0; i < snapContextDragCreators.Count; i++)
            {
                if (snapContextDragCreators[i].TrySnap(_context, _numberline, _screenPosition, ref _snapDragResult))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Each creator is unselected before its validators are cancelled.
        /// </summary>
        public virtual void Cancel()
        {
            for (int i = 0; i < snapContextDragCreators.Count; i++)
            {
                snapContextDragCreators[i].UnSelect();
                snapContextDragCreators[i].Cancel();
            }
        }

        public void UnSelectAllCreators()
        {
            for (int i = 0; i < snapContextDragCreators.Count; i++)
            {
                snapContextDragCreators[i].UnSelect();
            }
        }
    }
}
