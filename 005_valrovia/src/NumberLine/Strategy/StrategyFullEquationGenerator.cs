/*
 * Writes the strategy as a start value followed by every signed step, ending with the result, or
 * "?" when that value is hidden. Formula building, sign choice and per-step hiding are shared by
 * both overloads.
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
    public class StrategyFullEquationGenerator : StrategyEquationGenerator
    {
        public override string GenerateEquation(StrategyData _strategy)
        {
            var builder = new StringBuilder();

            if (_strategy.Points.Count == 0)
            {
                return "";
            }

            builder.Append(GenerateFomula(_strategy.Points));

            if (_strategy.Points.Count > 1)
            {
                var lastPoint = _strategy.Points.Last();
                var containHeadMarkView = headMarkViewValueHider.ContainPoints(lastPoint);

                // Added only with two or more points; a single point yields just its value.
                builder.AppendFormat(" = {0}", containHeadMarkView ? hideValue : lastPoint.FullValue.ToString());
            }

            return builder.ToString();
        }

        public override string GenerateEquation(StrategyData _strategy, NumberLinePoint dragPoint)
        {
            var builder = new StringBuilder();

            if (_strategy.Points.Count == 0)
            {
                // With no points, the equation is just the dragged value.
                return builder.Append(dragPoint.DecimalValue.ToString()).ToString();
            }

            builder.Append(GenerateFomula(_strategy.Points));

            var dif = dragPoint.DecimalValue - _strategy.Points.Last().DecimalValue;

            // The pending step to the dragged point is never hidden, and its result stays as the
            // placeholder.
            builder.AppendFormat(dif >= 0 ? " + {0}" : " - {0}", Math.Abs(dif).ToString());

            builder.AppendFormat(" = {0}", hideValue);

            return builder.ToString();
        }

        private string GenerateFomula(List<NumberLinePoint> points)
        {
            var builder = new StringBuilder();

            // For example, points 3, 5 and 2 give "3 + 2 - 3".
            builder.Append(points[0].FullValue);

            for (int i = 1; i < points.Count; i++)
            {
                var curPoint = points[i];
                var containSplineView = numberLineSplineValueHider.ContainSpline(curPoint);

                var dif = curPoint.DecimalValue - points[i - 1].DecimalValue;
                // The sign comes from the difference even when the amount is replaced by the
                // placeholder.
                builder.AppendFormat(dif >= 0 ? " + {0}" : " - {0}", containSplineView ? hideValue : Math.Abs(dif).ToString());
            }

            return builder.ToString();
        }
    }
}
