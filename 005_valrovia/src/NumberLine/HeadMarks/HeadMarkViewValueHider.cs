/*
 * Tracks a list of number-line points whose head marks are treated as hidden, and relays selection
 * of those marks through onSelectHeadMark. Adding a point subscribes this component to its head
 * mark view's onSelected event, and removing or clearing points unsubscribes it. When the injected
 * strategy manager reports an update, points that are no longer in the strategy are dropped from
 * the list, but their views are left alone. OnSelectHeadMark then unsubscribes such a view the
 * first time it fires.
 */
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.NumberLine.Strategy;
using Zenject;

namespace VALROVIA.NumberLine.HeadMarks
{
    public class HeadMarkViewValueHider : MonoBehaviour
    {
        [Inject]
        private StrategyManager strategyManager;

        [SerializeField]
        private List<NumberLinePoint> pointsToHide = new List<NumberLinePoint>();
        [SerializeField]
        private HeadMarkViewManager headMarkViewManager;

        public event System.Action<HeadMarkView> onSelectHeadMark;

        private void Awake()
        {
            // The matching unsubscribe happens in OnDestroy.
            strategyManager.onStrategyUpdated += OnStrategyUpdated;
        }

        private void OnStrategyUpdated(StrategyData _strategy)
        {
            for (int i = 0; i < pointsToHide.Count; i++)
            {
                if (!_strategy.ContainsPoints(pointsToHide[i]))
                {
                    pointsToHide.RemoveAt(i);
                    // Stepping back one index rechecks the element that RemoveAt shifted into slot
                    // i. For example, with [A, B] and both gone, A is removed at i = 0, i becomes
                    // -1, the loop moves it back to 0, and B is checked.
                    i--;
                }
            }
        }

        public void ClearPointstoHide()
        {
            // Each view is unsubscribed before the list is emptied. Points with no view are
            // skipped inside SetValueVisibility.
            foreach (NumberLinePoint point in pointsToHide)
            {
                SetValueVisibility(point, false);
            }
            pointsToHide.Clear();
        }

        public bool ContainPoints(NumberLinePoint _point)
        {
            return pointsToHide.Contains(_point);
        }

        public void AddPointToHide(NumberLinePoint _point)
        {
            // A duplicate add is ignored, so a point's view is subscribed only once.
            if (!pointsToHide.Contains(_point))
            {
                pointsToHide.Add(_point);
                SetValueVisibility(_point, true);
            }
        }

        public void RemovePointToHide(HeadMarkView headMarkView)
        {
            NumberLinePoint point = headMarkView.NumberLinePoint;

            if (pointsToHide.Contains(point))
            {
                pointsToHide.Remove(point);
                SetValueVisibility(point, false);
            }
        }

        private void SetValueVisibility(NumberLinePoint _point, bool hide)
        {
            // When the manager has no view for the point, nothing is subscribed or unsubscribed,
            // but the list change made by the caller still stands.
            HeadMarkView headMarkView = headMarkViewManager.GetHeadMarkView(_point);
            if (headMarkView == null)
            {
                return;
            }

            // In the code shown, the flag only decides whether onSelected is relayed: true
            // subscribes and false unsubscribes.
            if (hide)
            {
                // A pooled view may still hold the subscription it got for a point that left the
                // strategy (undo, clear), so it is taken off first.
                headMarkView.onSelected -= OnSelectHeadMark;
                headMarkView.onSelected += OnSelectHeadMark;
            }
            else
            {
                headMarkView.onSelected -= OnSelectHeadMark;
            }
        }

        /// <summary>
        /// Only a hidden point's mark is relayed; a view left subscribed for a point that has gone
        /// is unsubscribed.
        /// </summary>
        private void OnSelectHeadMark(HeadMarkView _mark)
        {
            if (!pointsToHide.Contains(_mark.NumberLinePoint))
            {
                _mark.onSelected -= OnSelectHeadMark;
                return;
            }
            onSelectHeadMark?.Invoke(_mark);
        }

        private void OnDestroy()
        {
            // The injected reference is checked before the subscription from Awake is removed.
            if (strategyManager != null)
            {
                strategyManager.onStrategyUpdated -= OnStrategyUpdated;
            }
        }
    }
}
