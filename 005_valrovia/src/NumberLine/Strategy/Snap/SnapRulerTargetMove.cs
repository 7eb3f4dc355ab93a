/*
 * Snaps a screen position to a rounded value and builds a point from it, clamped by the born
 * parameters. In Target mode with an origin set, it first trims the distance from the origin to a
 * whole multiple of the rounding step.
 */
namespace VALROVIA.NumberLine.Strategy.Snap
{
    using UnityEngine;
    using System;

    public class SnapRulerTargetMove : SnapRuler
    {
        public override NumberLinePoint GetSnapValue(INumberLine _numberline, Vector3 _screenPosition)
        {
            NumberLinePoint lpoint = null;

            // The rounding exponent is one power of ten below the graduation, passed through
            // BornTenPower.
            int rounding = bornParameters.BornTenPower(_numberline.LineParametersGetters.GradutationTenPower - 1);

            double v = NumberLineUtils.GetRoundedValueFromScreenPosition(_numberline, _screenPosition, rounding);
            if (snapMode == StrategyMode.Target && originPoint != null)
            {

                double rof = Math.Pow(10, rounding);
                double delta = v - originPoint.FullValue;

                // Trims only for a step above 0.1. Worked: rounding 1 gives step 10; origin 3 and
                // v 27 give delta 24, 24 % 10 = 4, so delta becomes 20 and v becomes 23. Since %
                // keeps the sign, a delta of -24 becomes -20, moving toward the origin as well.
                if (rof > .1f && delta % rof != 0)
                {
                    delta = delta - (delta % rof);
                    v = originPoint.FullValue + delta;
                }
            }

            lpoint = NumberLineUtils.CreateNumberLinePointFromValue(v);
            NumberLineUtils.BornPoint(bornParameters, ref lpoint);
            return lpoint;
        }
    }
}
