/*
 * Builds the short target-mode equation: the start value, one step to the target end point, and
 * the target end as the answer. The step's size stays hidden until the last placed point equals
 * the target end. The drag overload ignores the dragged point but checks HasTargetPoints. The
 * single-argument overload does not check it, so callers must check first, as StrategyEquationView
 * does.
 */
using System.Text;
using System;
using System.Linq;

namespace VALROVIA.NumberLine.Strategy
{
    public class StrategyTargetModeShortEquationGenerator : StrategyEquationGenerator
    {
        public override string GenerateEquation(StrategyData _strategy)
        {
            var rtn = new StringBuilder();

            if (_strategy.Points.Count < 2)
                return "";

            rtn.Append(GenerateFormula(_strategy));

            //答えが目標座標
            var ansPoint = _strategy.TargetEndPoint;
            rtn.AppendFormat(" = {0}", headMarkViewValueHider.ContainPoints(ansPoint) ? hideValue : ansPoint.DecimalValue.ToString());
            return rtn.ToString();
        }

        public override string GenerateEquation(StrategyData _strategy, NumberLinePoint dragPoint)
        {
            var rtn = new StringBuilder();

            if (_strategy.Points.Count < 1 || !_strategy.HasTargetPoints())
                return "";

            rtn.Append(GenerateFormula(_strategy));

            //答えが目標座標
            var ansPoint = _strategy.TargetEndPoint;
            rtn.AppendFormat(" = {0}", headMarkViewValueHider.ContainPoints(ansPoint) ? hideValue : ansPoint.DecimalValue.ToString());
            return rtn.ToString();
        }

        private string GenerateFormula(StrategyData _strategy)
        {
            var rtn = new StringBuilder();

            var startPoint = _strategy.Points[0];
            rtn.Append(startPoint.FullValue);

            var endPoint = _strategy.TargetEndPoint;

            //GoButtonの存在するSplineは必ず伏せる。
            decimal diff = endPoint.DecimalValue - startPoint.DecimalValue;
            // For example, start 3 and target end 10 show 3 + (hide value) = 10 while the last
            // point is 7, and 3 + 7 = 10 once the last point is 10.
            bool hide = !_strategy.Points.Last().Equals(endPoint);
            rtn.AppendFormat(diff >= 0 ? " + {0}" : " - {0}", hide ? hideValue : Math.Abs(diff).ToString());

            return rtn.ToString();
        }
    }
}
