/*
 * Keeps the mark views in step with the point lists that HeadMarksManager publishes. Each update
 * grows the pool through the DI container, places view i on point i at the position the line gives
 * for it, and deactivates the views left over. GetHeadMarkView lets other code find the active
 * view for a point.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine.HeadMarks
{
    /// <summary>
    /// One mark view per marked point, from a pool that only grows; view i always stands on point i,
    /// unused views are deactivated.
    /// </summary>
    public class HeadMarkViewManager : MonoBehaviour
    {
        [Inject] private DiContainer container;
        [Inject] private INumberLine numberLine;

        [SerializeField] private HeadMarksManager headMarksManager;
        [SerializeField] private HeadMarkView headMarkViewPrefab;
        [SerializeField] private Transform headMarkViewsContainer;

        private List<HeadMarkView> headMarkViews = new List<HeadMarkView>();

        private void Awake()
        {
            // Subscribed in Awake, so only updates raised after this object wakes reach it.
            headMarksManager.onPointsUpdated += RefreshViews;
        }

        private void OnDestroy()
        {
            // Unity's null check also skips a manager that was already destroyed in the same
            // teardown.
            if (headMarksManager != null)
            {
                headMarksManager.onPointsUpdated -= RefreshViews;
            }
        }

        private void RefreshViews(List<NumberLinePoint> _points)
        {
            while (headMarkViews.Count < _points.Count)
            {
                // Created through the container so that the view's optional value hider is
                // injected.
                var instance = container.InstantiatePrefab(headMarkViewPrefab).GetComponent<HeadMarkView>();
                // Passing false keeps the prefab's local transform rather than its world position.
                instance.transform.SetParent(headMarkViewsContainer, false);
                // Named by index, so a prefab named HeadMark gives HeadMark0, HeadMark1 and so on.
                instance.name = headMarkViewPrefab.name + headMarkViews.Count;
                headMarkViews.Add(instance);
            }

            for (int i = 0; i < headMarkViews.Count; i++)
            {
                // With 5 views and 3 points, views 0 to 2 are shown and views 3 and 4 are hidden;
                // an empty list hides them all.
                bool used = i < _points.Count;
                headMarkViews[i].gameObject.SetActive(used);
                if (used)
                {
                    headMarkViews[i].SetPoint(_points[i], numberLine.GetPointPosition(_points[i]));
                }
            }
        }

        /// <summary>
        /// The active view standing on the point, or null when there is none.
        /// </summary>
        public HeadMarkView GetHeadMarkView(NumberLinePoint _point)
        {
            foreach (var view in headMarkViews)
            {
                // The activeSelf check skips hidden views, which still hold the last point they
                // were given.
                if (view.gameObject.activeSelf && _point.Equals(view.NumberLinePoint))
                {
                    return view;
                }
            }
            return null;
        }
    }
}
