using System;
using System.Collections;

namespace valrovia.Expressions
{
    /// <summary>
    /// Arithmetic on boxed values: int with int stays int, anything else with a number is done in double.
    /// </summary>
    public static class NumericOperations
    {
        public static object Negate(object value)
        {
            if (value is int i) return -i;
            return -Convert.ToDouble(value);
        }

        /// <summary>
        /// Numbers compare by value whatever their boxed type; other values by their own order (null first).
        /// </summary>
        public static int Compare(object left, object right)
        {
            if (IsNumber(left) && IsNumber(right))
            {
                // Comparer.Default would hand a boxed double to int.CompareTo, which accepts only
                // an int, so mixed numbers compare as doubles.
                return Convert.ToDouble(left).CompareTo(Convert.ToDouble(right));
            }
            return Comparer.Default.Compare(left, right);
        }

        public static object Add(object left, object right)
        {
            if (left is int a && right is int b) return a + b;
            return Convert.ToDouble(left) + Convert.ToDouble(right);
        }

        public static object Substract(object left, object right)
        {
            if (left is int a && right is int b) return a - b;
            return Convert.ToDouble(left) - Convert.ToDouble(right);
        }

        public static object Multiply(object left, object right)
        {
            if (left is int a && right is int b) return a * b;
            return Convert.ToDouble(left) * Convert.ToDouble(right);
        }

        public static object Divide(double left, object right)
        {
            // Always a double, even for two ints: 7 / 2 gives 3.5.
            return left / Convert.ToDouble(right);
        }

        public static object Modulo(object left, object right)
        {
            // Int remainder keeps the left sign, so -7 % 3 is -1; an int zero divisor throws
            // DivideByZeroException, whereas double gives NaN.
            if (left is int a && right is int b) return a % b;
            return Convert.ToDouble(left) % Convert.ToDouble(right);
        }

        public static object Power(object left, object right)
        {
            double result = Math.Pow(Convert.ToDouble(left), Convert.ToDouble(right));
            // Two ints with a non-negative exponent are cast back to int, so 2^3 gives int 8,
            // while 2^-1 stays double 0.5.
            if (left is int && right is int b && b >= 0) return (int)result;
            return result;
        }

        private static bool IsNumber(object value)
        {
            return value is int || value is double || value is float || value is long;
        }
    }
}
