using System.Linq;

namespace valrovia.Expressions
{
    /// <summary>
    /// Writes an expression back as text that parses to the same tree (brackets where the source had them).
    /// </summary>
    public static class ExpressionPrinter
    {
        public static string Print(this Expression expression)
        {
            return Print(expression.Root);
        }

        private static string Print(ExpressionNode node)
        {
            string text;
            switch (node)
            {
                case ExpressionBinaryOperator binary:
                    text = Print(binary.Left) + " " + binary.Token.Text + " " + Print(binary.Right);
                    break;
                case ExpressionUnaryOperator unary:
                    text = (unary.Type == Token.NEG ? "-" : "!") + Print(unary.Operand);
                    break;
                case ExpressionFunction function:
                    text = function.Token.Text + "(" + string.Join(", ", function.Args.Select(Print)) + ")";
                    break;
                case ExpressionOperand number when number.Type == Token.Constant_Int || number.Type == Token.Constant_Float:
                    // A merged operand holds its new value, not its token's text.
                    text = System.Convert.ToString(number.Value, System.Globalization.CultureInfo.InvariantCulture);
                    break;
                default:
                    text = node.Type == Token.Constant_String ? "\"" + node.Token.Text + "\"" : node.Token.Text;
                    break;
            }
            return node.Token.Parenthesis ? "(" + text + ")" : text;
        }
    }
}
