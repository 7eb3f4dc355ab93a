/*
 * Holds the limits on the number line's ten power and origin value, its start values and the zoom
 * thresholds, and applies them to a parameter set. Setters raise onChanged; the limit and flag
 * setters do so only when the stored value actually changes. While the matching flag is off, the
 * limit getters report the widest int or double range, so callers can compare without checking the
 * flag. CalculateTenPowerTransitionFromZoom ties these together: it clamps the zoom with the
 * current-scale limits and, at a threshold, swaps zoom and ten power through BornTenPower.
 */
using System;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    [Serializable]
    public class NumberLineBornParameters : INumberLineBornParameters
    {
        [SerializeField]
        private int minTenPower;
        [SerializeField]
        private int maxTenPower;
        [SerializeField]
        private bool bornMinMaxTenPower;
        [SerializeField]
        private double valueMin;
        [SerializeField]
        private double valueMax;
        [SerializeField]
        private bool bornMinMaxValue;

        [SerializeField] private int startTenPower;
        [SerializeField] private double startPosition;
        /// <summary>
        /// Zoom values at which CalculateTenPowerTransitionFromZoom moves to another ten power;
        /// with a step factor of 1 + 0.91 × zoom, 5 stretches a step to 5.55 times and -0.5 shrinks
        /// it to 0.545 times.
        /// </summary>
        [SerializeField] private double maximumZoomBeforeTransition = 5;
        [SerializeField] private double minimuZoomBeforeTransition = -0.5d;

        public bool BornMinMaxTenPower
        {
            get { return bornMinMaxTenPower; }
            set
            {
                if (bornMinMaxTenPower != value)
                {
                    bornMinMaxTenPower = value;
                    OnChanged();
                }
            }
        }
        public bool BornMinMaxValue
        {
            get { return bornMinMaxValue; }
            set
            {
                if (bornMinMaxValue != value)
                {
                    bornMinMaxValue = value;
                    OnChanged();
                }
            }
        }


        public int MinimumTenPower
        {
            get { return bornMinMaxTenPower ? minTenPower : int.MinValue; }
            set
            {
                if (minTenPower != value)
                {
                    minTenPower = value;
                    OnChanged();
                }
            }
        }

        public int MaximumTenPower
        {
            get { return bornMinMaxTenPower ? maxTenPower : int.MaxValue; }
            set
            {
                if (maxTenPower != value)
                {
                    maxTenPower = value;
                    OnChanged();
                }
            }
        }

        public double MinimumOriginPosition
        {
            get { return bornMinMaxValue ? valueMin : double.MinValue; }
            set
            {
                if (valueMin != value)
                {
                    valueMin = value;
                    OnChanged();
                }
            }
        }

        public double MaximumOriginPosition
        {
            get { return bornMinMaxValue ? valueMax : double.MaxValue; }
            set
            {
                if (valueMax != value)
                {
                    valueMax = value;
                    OnChanged();
                }
            }
        }

        public int StartTenPower
        {
            get => startTenPower;
            set
            {
                // Clamps into minTenPower..maxTenPower only while that flag is on; unlike the
                // limit setters, this one fires onChanged even when the value is unchanged.
                startTenPower = bornMinMaxTenPower ? Mathf.Clamp(value, minTenPower, maxTenPower) : value;
                OnChanged();
            }
        }

        public double StartPosition
        {
            get => startPosition;
            set
            {
                startPosition = value;
                if (BornMinMaxValue)
                {
                    // Upper limit first, then lower, so the lower limit wins when the two overlap.
                    startPosition = Math.Min(startPosition, valueMax);
                    startPosition = Math.Max(startPosition, valueMin);
                }

                OnChanged();
            }
        }

        public event Action onChanged;

        private void OnChanged()
        {

            onChanged?.Invoke();
        }

        public void BornTenPower(int _power, ref INumberLineParameters _parameters)
        {
            _parameters.SetGraduationTenPower(BornTenPower(_power));
        }

        /// <summary>
        /// Returns _power unchanged while the flag is off; otherwise, for limits -3 and 2, an input
        /// of 5 gives 2 and -7 gives -3.
        /// </summary>
        public int BornTenPower(int _power)
        {
            int _checkedPower = _power;

            if (bornMinMaxTenPower)
            {
                _checkedPower = Mathf.Max(_checkedPower, minTenPower);
                _checkedPower = Mathf.Min(_checkedPower, maxTenPower);
            }

            return _checkedPower;
        }

        public void BornOriginPosition(double _originPosition, INumberLinePositionsCalculator _positionCalculator, ref INumberLineParameters _parameters)
        {
            _parameters.SetOriginPosition(BornOriginPosition(_originPosition, _positionCalculator));
        }

        public double BornOriginPosition(double _originPosition, INumberLinePositionsCalculator _positionCalculator)
        {
            double _currentOriginPos = _originPosition;

            if (bornMinMaxValue)
            {
                // World x of the screen's right edge less one unit of margin, recomputed from
                // Camera.main on each call.
                float rightBorder = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x - 1;
                // Abscissa of -valueMin with the origin at zero, using the calculator's current
                // step, zoom and ten power. Example: step 3, zoom 0, ten power 0, valueMin -10 and
                // a border of 8 give 30, so the origin is capped at 38 and valueMin, placed at
                // origin - 30, never passes 8.
                double leftPosMax = _positionCalculator.GetLocalAbscissaPositionFromValue(-valueMin, 0d);
                _currentOriginPos = Math.Min(_currentOriginPos, leftPosMax + rightBorder);

                // Mirror case: with valueMax 10 the origin is held at or above -38, so valueMax,
                // placed at origin + 30, stays at or right of -8.
                double righPosMax = _positionCalculator.GetLocalAbscissaPositionFromValue(-valueMax, 0d);
                _currentOriginPos = Math.Max(_currentOriginPos, righPosMax - rightBorder);
            }

            return _currentOriginPos;
        }

        public double GetCurrentScaleMininmumZoom(int _tenPower)
        {
            double _minimumZoom = minimuZoomBeforeTransition;

            if (bornMinMaxTenPower)
            {
                // At the highest allowed ten power the lower zoom limit becomes 0, so the zoom can
                // no longer reach the threshold that would raise the ten power.
                _minimumZoom = _tenPower < maxTenPower ? _minimumZoom : 0;
            }

            return _minimumZoom;
        }

        public double GetCurrentScaleMaximumZoom(int _tenPower)
        {
            double _maximumZoom = maximumZoomBeforeTransition;

            if (bornMinMaxTenPower)
            {
                // At the lowest allowed ten power the upper zoom limit becomes 0, so the zoom
                // cannot reach the threshold that would lower it.
                _maximumZoom = _tenPower > minTenPower ? _maximumZoom : 0;
            }

            return _maximumZoom;
        }

        public void CalculateTenPowerTransitionFromZoom(double _zoom, ref INumberLineParameters _parameters)
        {
            var maxZoom = GetCurrentScaleMaximumZoom(_parameters.GradutationTenPower);
            var minZoom = GetCurrentScaleMininmumZoom(_parameters.GradutationTenPower);
            // The clamp goes through float, so the zoom keeps only single precision.
            double zoomClamped = Mathf.Clamp((float)_zoom, (float)minZoom, (float)maxZoom);
            _parameters.SetLineZoom(zoomClamped);

            // Reaching the lower threshold raises the ten power and restarts the zoom near the
            // upper end. At -0.5 a step scales by 0.545 per unit; after the switch, 4.75 gives
            // 5.3225 over ten, about 0.532, so the graduations barely jump.
            if (_parameters.LineZoom <= minimuZoomBeforeTransition)
            {
                _parameters.SetLineZoom(maximumZoomBeforeTransition * 0.95f);
                _parameters.SetGraduationTenPower(BornTenPower(_parameters.GradutationTenPower + 1));
                return;
            }
            if (_parameters.LineZoom >= maximumZoomBeforeTransition)
            {
                // Reverse transition: the zoom restarts at about -0.475 and the ten power drops by
                // one, again passed through BornTenPower.
                _parameters.SetLineZoom(minimuZoomBeforeTransition * 0.95f);
                _parameters.SetGraduationTenPower(BornTenPower(_parameters.GradutationTenPower - 1));
                return;
            }
        }
    }
}
