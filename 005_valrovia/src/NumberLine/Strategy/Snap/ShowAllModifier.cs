/*
 * Overwrites the result's pointValue with the snapped point's DecimalValue as text, only when a
 * snapped point is set and forceShowPointValue is on; otherwise the result is left unchanged.
 */
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    // This modifier displays the selected point's value
    public class ShowAllModifier : SnapDragResultModifier
    {
        public bool forceShowPointValue = true;
        public bool forceShowSplineValue = true;
        
        public override void ModifyData(ref SnapDragResult _snapDragResult)
        {
            if (_snapDragResult.snapedPoint != null && forceShowPointValue)
            {
                _snapDragResult.pointValue = _snapDragResult.snapedPoint.DecimalValue.ToString();
            }
        }
    }
}
