/*
 * Links consecutive points from the head marks manager with pooled NumberLineSpline instances each
 * time the manager reports a new point list. New instances are created through the Zenject
 * container, parented under the splines container and reset. On each redraw, every pooled spline
 * is reset. Spline i is then bound to points i and i+1, recorded in a pair-to-spline dictionary
 * and given parameters copied from the reset template. The lookup methods scan that dictionary by
 * end point or by spline. onSplinesRefreshed fires once the pairs are rebuilt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.NumberLine.HeadMarks;
using Zenject;

namespace VALROVIA.NumberLine
{

    public class NumberLineSplineManager : MonoBehaviour
    {

        [Inject] private DiContainer zenjectContainer;

        [SerializeField] private NumberLineSplineParametersApplier numberLineSplineParametersApplier;
        [SerializeField] private NumberLineSplineParameters splineResetParameters;

        [SerializeField] private HeadMarksManager headMarksManager;
        [SerializeField] private NumberLineSpline splinePrefab;
        [SerializeField] private Transform splinesContainers;

        /// <summary>
        /// splinesPools holds every instance ever created. currentSplines holds only those bound in
        /// the latest redraw.
        /// </summary>
        [SerializeField] private List<NumberLineSpline> splinesPools = new List<NumberLineSpline>();
        [SerializeField] private List<NumberLineSpline> currentSplines = new List<NumberLineSpline>();

        public event Action<NumberLineSplineManager> onSplinesRefreshed;

        public List<NumberLineSpline> CurrentSplines { get => currentSplines; }

        /// <summary>
        /// Keyed by (from, to) point pair and rebuilt from scratch on every DrawSplines.
        /// </summary>
        Dictionary<KeyValuePair<NumberLinePoint, NumberLinePoint>, NumberLineSpline> pointsSplines = new Dictionary<KeyValuePair<NumberLinePoint, NumberLinePoint>, NumberLineSpline>();

        private void Awake()
        {
            headMarksManager.onPointsUpdated += DrawSplines;
        }

        private void RefreshSplinesPools(int _count)
        {
            // The pool only grows. It matches the point count, though N points use only N-1
            // splines; for example, 4 points give a pool of 4 with 3 in use.
            var difference = _count - splinesPools.Count;

            if (difference > 0)
            {
                for (int i = 0; i < difference; i++)
                {
                    var instance = zenjectContainer.InstantiatePrefab(splinePrefab).GetComponent<NumberLineSpline>();
                    instance.transform.SetParent(splinesContainers, false);
                    instance.Reset();
                    splinesPools.Add(instance);
                }
            }
        }

        private void DrawSplines(List<NumberLinePoint> _points)
        {
            RefreshSplinesPools(_points.Count);
            pointsSplines.Clear();
            currentSplines.Clear();

            // Resets every pooled spline, including ones left unused, so curves from a previous,
            // longer list disappear.
            for (int i = 0; i < splinesPools.Count; i++)
            {
                splinesPools[i].Reset();
            }

            // With zero or one point everything stays cleared, and onSplinesRefreshed is not
            // raised.
            if (_points.Count < 2)
                return;

            for (int i = 0; i < _points.Count - 1; i++)
            {
                var from = _points[i];
                var to = _points[i + 1];

                // Each pair starts from a new parameters object built from the reset template,
                // then gets its own From and To.
                var sp = new NumberLineSplineParameters(splineResetParameters);
                sp.From = from;
                sp.To = to;

                // Dictionary.Add throws if the same from/to pair occurs twice in the list.
                pointsSplines.Add(new KeyValuePair<NumberLinePoint, NumberLinePoint>(from, to), splinesPools[i]);
                currentSplines.Add(splinesPools[i]);
                numberLineSplineParametersApplier.ApplyParameters(sp, splinesPools[i]);
            }

            if (onSplinesRefreshed != null)
                onSplinesRefreshed.Invoke(this);
        }

        /// <summary>
        /// Returns the first spline whose pair ends at _point, or null when _point is the first
        /// point or absent.
        /// </summary>
        public NumberLineSpline GetSplineFromEndPoint(NumberLinePoint _point)
        {
            NumberLineSpline spline = null;

            foreach (var pair in pointsSplines.Keys)
            {
                if (pair.Value.Equals(_point))
                {
                    spline = pointsSplines[pair];
                    break;
                }
            }
            return spline;
        }

        /// <summary>
        /// Same scan as above, but returns the pair itself. A default pair with null Key and Value
        /// means no match, which callers must check.
        /// </summary>
        public KeyValuePair<NumberLinePoint, NumberLinePoint> GetSplinePointsEndOrigin(NumberLinePoint _point)
        {
            KeyValuePair<NumberLinePoint, NumberLinePoint> nullobject = new KeyValuePair<NumberLinePoint, NumberLinePoint>();
            foreach (var pair in pointsSplines.Keys)
            {
                if (pair.Value.Equals(_point))
                {
                    nullobject = pair;
                    break;
                }
            }
            return nullobject;
        }

        /// <summary>
        /// Reverse lookup by reference equality. It returns a default pair when _spline is not
        /// currently bound.
        /// </summary>
        public KeyValuePair<NumberLinePoint, NumberLinePoint> GetPointsFromSpline(NumberLineSpline _spline)
        {
            KeyValuePair<NumberLinePoint, NumberLinePoint> nullobject = new KeyValuePair<NumberLinePoint, NumberLinePoint>();
            foreach (var pair in pointsSplines.Keys)
            {
                if (pointsSplines[pair] == _spline)
                {
                    nullobject = pair;
                    break;
                }
            }

            return nullobject;
        }

        private void OnDestroy()
        {
            if (headMarksManager != null)
                headMarksManager.onPointsUpdated -= DrawSplines;
        }
    }
}
