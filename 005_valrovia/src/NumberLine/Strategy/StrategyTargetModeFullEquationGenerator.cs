/*
 * Builds the full target-mode equation: the first point's value, then each step between
 * consecutive points as a signed size, then the answer. A step is replaced by the hide value when
 * the spline hider holds its end point, and the answer is replaced when the head mark hider holds
 * it. The drag overload adds one more step, whose size is always hidden, toward the dragged point
 * and shows that point's value as the answer.
 */
using System.Text;
using System;
using System.Linq;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyTargetModeFullEquationGenerator : StrategyEquationGenerator
    {
        public override string GenerateEquation(StrategyData _strategy)
        {
            var rtn = new StringBuilder();

            if (_strategy.Points.Count < 2)
                return "";

            //数式の生成
            rtn.Append(GenerateFomula(_strategy.Points));

            //答えが現在の座標
            var ansPoint = _strategy.Points.Last();
            // For example, points 3, 8 and 5 with nothing hidden give 3 + 5 - 3 = 5.
            bool hideAns = headMarkViewValueHider.ContainPoints(ansPoint);
            rtn.AppendFormat(" = {0}", hideAns ? hideValue : ansPoint.DecimalValue.ToString());
            return rtn.ToString();
        }

        public override string GenerateEquation(StrategyData _strategy, NumberLinePoint dragPoint)
        {
            var rtn = new StringBuilder();

            if (_strategy.Points.Count < 1)
                return "";

            //数式の生成
            rtn.Append(GenerateFomula(_strategy.Points));

            var ansPoint = dragPoint;
            decimal diff = ansPoint.DecimalValue - _strategy.Points.Last().DecimalValue;
            // Only the direction of the drag step is shown; its size is always hidden, while the
            // answer after it is not.
            rtn.AppendFormat(diff >= 0 ? " + {0}" : " - {0}", hideValue);

            rtn.AppendFormat($" = {ansPoint.DecimalValue.ToString()}");
            return rtn.ToString();
        }

        private string GenerateFomula(System.Collections.Generic.List<NumberLinePoint> points)
        {
            var rtn = new StringBuilder();

            //数式の生成
            rtn.Append(points[0].FullValue);
            for (int i = 1; i < points.Count; i++)
            {
                var point = points[i];
                bool hideSpline = numberLineSplineValueHider.ContainSpline(point);
                decimal diff = point.DecimalValue - points[i - 1].DecimalValue;
                // A zero difference counts as +, and the sign carries the direction, so the
                // magnitude uses Math.Abs.
                rtn.AppendFormat(diff >= 0 ? " + {0}" : " - {0}", hideSpline ? hideValue : Math.Abs(diff).ToString());
            }

            return rtn.ToString();
        }
    }
}
