/*
 * Keeps a list of end points whose spline labels show a placeholder string instead of their value
 * difference. Adding a point shows the placeholder at once, and removing it restores the label to
 * end FullValue minus start FullValue. After each spline redraw the placeholder is reapplied to
 * every listed point. Strategy updates drop points the new strategy no longer contains.
 */
namespace VALROVIA.NumberLine
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using VALROVIA.NumberLine.Strategy;
    using Zenject;

    public class NumberLineSplineValueHider : MonoBehaviour
    {
        /// <summary>
        /// The placeholder text written into hidden labels.
        /// </summary>
        public string hidingValue = "!";

        [Inject] private StrategyManager strategyManager;
        [SerializeField] private NumberLineSplineManager numberLineSplineLiknManager;
        [SerializeField] private Sprite backgroundImage;
        [SerializeField] private Color backgroundColor;
        [SerializeField] private List<NumberLinePoint> splinesToHide = new List<NumberLinePoint>();

        private void Awake()
        {
            numberLineSplineLiknManager.onSplinesRefreshed += OnSplinesRefreshed;
            strategyManager.onStrategyUpdated += OnStrategyUpdated;
        }

        public void ClearSplinestoHide()
        {
            splinesToHide.Clear();
        }

        private void OnStrategyUpdated(StrategyData _strategy)
        {
            // After RemoveAt the next element shifts into index i, so i-- keeps it from being
            // skipped.
            for (int i = 0; i < splinesToHide.Count; i++)
            {
                if (!_strategy.ContainsPoints(splinesToHide[i]))
                {
                    splinesToHide.RemoveAt(i);
                    i--;
                }
            }
        }

        public bool ContainSpline(NumberLinePoint _point)
        {
            return splinesToHide.Contains(_point);
        }

        public void AddPointToHide(NumberLinePoint _point)
        {
            if (!splinesToHide.Contains(_point))
            {
                splinesToHide.Add(_point);
                DisplayValue(_point, hidingValue);
            }
        }

        public void RemovePointToHide(NumberLinePoint _point)
        {
            if (splinesToHide.Contains(_point))
            {
                // The pair is looked up while the point is still listed. A default pair with null
                // ends means no spline ends here, and then the label is left unchanged.
                var pair = numberLineSplineLiknManager.GetSplinePointsEndOrigin(_point);
                splinesToHide.Remove(_point);
                // Example: start FullValue 3 and end FullValue 8 restore the label to "5".
                if (pair.Key != null && pair.Value != null)
                    DisplayValue(_point, (pair.Value.FullValue - pair.Key.FullValue).ToString());
            }
        }

        private void OnSplinesRefreshed(NumberLineSplineManager _splinesManager)
        {
            for (int i = 0; i < splinesToHide.Count; i++)
            {
                DisplayValue(splinesToHide[i], hidingValue);
            }
        }

        private void DisplayValue(NumberLinePoint _point, string _value)
        {
            // If no spline ends at _point nothing is shown, but the point stays listed and is
            // hidden again after the next redraw.
            var spline = numberLineSplineLiknManager.GetSplineFromEndPoint(_point);

            if (spline != null)
            {
                spline.DisplayInformation(_value);
            }
        }

        private void OnDestroy()
        {
            if (strategyManager != null)
                strategyManager.onStrategyUpdated -= OnStrategyUpdated;

            if (numberLineSplineLiknManager != null)
                numberLineSplineLiknManager.onSplinesRefreshed -= OnSplinesRefreshed;
        }
    }
}
