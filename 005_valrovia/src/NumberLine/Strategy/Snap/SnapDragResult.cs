/*
 * Carries one drag from an origin point to a snapped point, with its display text, spline colour
 * and sign symbol; both computed values fall back to 0 or "" when either point is null.
 */
using System;
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    [Serializable]
    public class SnapDragResult
    {
        
        public NumberLinePoint originPoint = null;
        public NumberLinePoint snapedPoint = null;

        public decimal SplineValue => 
            originPoint == null || snapedPoint == null ? 0M : snapedPoint.DecimalValue - originPoint.DecimalValue;

        public string pointValue;
        
        public Color splineColor;

        public string symbol;
        
        /// <summary>
        /// Symbol plus magnitude, e.g. origin 3, snapped 1, symbol "-": SplineValue is -2 and the
        /// text is "-2".
        /// </summary>
        public string SplineTextValue => 
            originPoint == null || snapedPoint == null ? "" : symbol + Math.Abs(SplineValue);
        
    }
}
