using System;
using UnityEngine;

namespace VALROVIA.NumberLine.Strategy.Snap
{
    // This Modifier Will display the sign of the spline created when a point is selected
    
    public class ShowSignModifier : SnapDragResultModifier
    {
        public bool displaySplineValueSign;

        /// <summary>
        /// Zero counts as positive, so a spline of length 0 gets "+".
        /// </summary>
        public override void ModifyData(ref SnapDragResult _snapDragResult)
        {
            decimal splineValue = _snapDragResult.SplineValue;

            if (displaySplineValueSign)
            {
                // The symbol is left untouched when the flag is off, keeping whatever an earlier
                // modifier wrote.
                _snapDragResult.symbol = Math.Sign(splineValue) >= 0 ? "+" : "-";
            }
        }
    }
}
