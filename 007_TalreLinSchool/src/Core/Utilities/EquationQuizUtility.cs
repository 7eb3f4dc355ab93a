using System;
using valrovia.Expressions;

namespace TalreLin.School.Core.Utilities
{
    /// <summary>
    /// Reads the quiz expressions: a plain expression ("3*4") or an equation in one unknown x ("x+3=7").
    /// </summary>
    public static class EquationQuizUtility
    {
        /// <summary>
        /// The value of the expression, or the x that makes both sides of the equation equal (the
        /// equations are of the first degree in x).
        /// </summary>
        public static float SolveEquation(string equation)
        {
            var sides = equation.ToLower().Split('=');
            if (sides.Length == 1)
            {
                return (float)Evaluate(sides[0], 0);
            }

            // f(x) = left - right is a line: its root is -f(0) / (f(1) - f(0)).
            double f0 = Evaluate(sides[0], 0) - Evaluate(sides[1], 0);
            double f1 = Evaluate(sides[0], 1) - Evaluate(sides[1], 1);
            return (float)(-f0 / (f1 - f0));
        }

        /// <summary>The two factors of a product "a*b" (reversed: b then a).</summary>
        public static void DecodeStringMultiplication(string equation, bool reversed, ref float factor1, ref float factor2)
        {
            DecodeOperands(equation, '*', reversed, ref factor1, ref factor2);
        }

        /// <summary>The dividend and the divisor of a division "a/b" (reversed: b then a).</summary>
        public static void DecodeStringDivision(string equation, bool reversed, ref float dividend, ref float divisor)
        {
            DecodeOperands(equation, '/', reversed, ref dividend, ref divisor);
        }

        private static void DecodeOperands(string equation, char operation, bool reversed, ref float first, ref float second)
        {
            var operands = equation.Split('=')[0].Split(operation);
            first = SolveEquation(operands[reversed ? 1 : 0]);
            second = SolveEquation(operands[reversed ? 0 : 1]);
        }

        private static double Evaluate(string side, double x)
        {
            var context = new EvaluationContext();
            context.EvaluateParameter = (name, c) => x;
            return Convert.ToDouble(new Expression(side).Evaluate(context));
        }
    }
}
