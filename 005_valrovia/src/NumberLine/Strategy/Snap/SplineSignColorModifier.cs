/*
 * When both points are set, colours the spline by the sign of snapped minus origin: zero or above
 * takes positiveColor, below zero takes negativeColor. With either point missing, the colour is
 * left as it was.
 */
using System;
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    public class SplineSignColorModifier : SnapDragResultModifier
    {
        public Color positiveColor;
        public Color negativeColor;
        
        public override void ModifyData(ref SnapDragResult _snapDragResult)
        {
            if (_snapDragResult.originPoint != null && _snapDragResult.snapedPoint != null)
            {
                decimal splineValue = _snapDragResult.snapedPoint.DecimalValue - _snapDragResult.originPoint.DecimalValue;
                
                if(Math.Sign(splineValue) >= 0)
                    _snapDragResult.splineColor = positiveColor;
                else
                    _snapDragResult.splineColor = negativeColor;
            }
        }
    }
}
