/*
 * Writes the strategy compressed to its start value plus one combined step, ending with the
 * result, or "?" when that value is hidden. The combined step is the sum of all step differences,
 * and it becomes "?" as soon as any step's spline value is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Assertions;
using VALROVIA.NumberLine.HeadMarks;
using Zenject;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyShortEquationGenerator : StrategyEquationGenerator
    {
        public override string GenerateEquation(StrategyData _strategy)
        {
            var builder = new StringBuilder();

            // Needs at least three points, so a start plus one jump yields an empty string.
            if (_strategy.Points.Count <= 2)
            {
                return "";
            }

            builder.Append(GenerateFormula(_strategy.Points));

            var lastPoint = _strategy.Points.Last();

            if (headMarkViewValueHider.ContainPoints(lastPoint))
            {
                builder.Append(" = " + hideValue);
            }
            else
            {
                builder.AppendFormat(" = {0}", lastPoint.FullValue);
            }

            return builder.ToString();
        }

        public override string GenerateEquation(StrategyData _strategy, NumberLinePoint dragPoint)
        {
            var builder = new StringBuilder();

            // Unlike the overload above, two points are enough here because the dragged point adds
            // a further step.
            if (_strategy.Points.Count < 2)
            {
                return "";
            }

            builder.Append(GenerateFormula(_strategy.Points));

            var dif = dragPoint.DecimalValue - _strategy.Points.Last().DecimalValue;

            // For example, points 3 and 5 with a dragged 9 give "3 + 2 + 4 = ?".
            builder.AppendFormat(dif >= 0 ? " + {0}" : " - {0}", Math.Abs(dif).ToString());

            builder.AppendFormat(" = {0}", hideValue);

            return builder.ToString();
        }

        private string GenerateFormula(List<NumberLinePoint> points)
        {
            var builder = new StringBuilder();

            builder.Append(points[0].FullValue);
            var total = 0m;
            var containSpline = false;

            for (int i = 1; i < points.Count; i++)
            {
                var curPoint = points[i];

                // Summing stops at the first hidden step, and the whole total is then shown as
                // "?".
                if (numberLineSplineValueHider.ContainSpline(curPoint))
                {
                    containSpline = true;
                    break;
                }
                total += curPoint.DecimalValue - points[i - 1].DecimalValue;

            }
            // Points 3, 5 and 2 sum to 2 + (-3) = -1, giving "3 - 1". With no step hidden, the
            // total equals the last value minus the first.
            builder.AppendFormat(total >= 0 ? " + {0}" : " - {0}", containSpline ? hideValue : Math.Abs(total).ToString());
            return builder.ToString();
        }
    }
}
